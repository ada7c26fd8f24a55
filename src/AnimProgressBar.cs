/*
 * Animates an Image's fill toward a target value. Callers set the target with SetTargetFillAmount.
 * Each frame, Update moves the current value part of the way toward it and writes the result to
 * the Image's fillAmount, but does nothing while bIsActive is false. Reset snaps both values and
 * the fill to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimProgressBar : MonoBehaviour {
    float m_fCurrentValue;
    float m_fTargetValue;

    bool m_bIsActive = true;

    public bool bIsActive
    {
        get
        {
            return m_bIsActive;
        }
        set
        {
            m_bIsActive = value;
        }
    }

    // Use this for initialization
    void Start () {
        m_fCurrentValue = m_fTargetValue = 0;
    }

    public void SetTargetFillAmount(float fTarget)
    {
        m_fTargetValue = fTarget;
    }

    public void Reset()
    {
        m_fCurrentValue = 0;
        m_fTargetValue = 0;
        GetComponent<Image>().fillAmount = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (!bIsActive)
            return;

        if (m_fCurrentValue == m_fTargetValue)
        {
            return;
        }

        // The factor is Time.deltaTime*10, so at 60 fps each frame closes about a sixth of the
        // gap: going from 0 to 1, the first frame gives about 0.167. Lerp clamps, so a frame of
        // 0.1 s or longer lands exactly on the target.
        m_fCurrentValue = Mathf.Lerp(m_fCurrentValue, m_fTargetValue, Time.deltaTime * 10);
        GetComponent<Image>().fillAmount = m_fCurrentValue;
    }
}
