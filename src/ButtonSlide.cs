/*
 * Implements an on/off slide switch. Clicking either the knob's Button or the background's Button
 * plays a click sound, flips the state through SetOn, and raises OnChanged. SetOn swaps the knob's
 * sprite and tint and chooses the on or off marker as the target. Update then eases the knob's
 * world position toward that target at m_fSpeed. Awake must resolve both Buttons before OnEnable
 * attaches listeners. OnDisable removes every listener on both Buttons, including any added
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonSlide : MonoBehaviour
{
    public Image m_pImgBackground;
    public Image m_pImgSlide;
    public Sprite m_pOnSprite;
    public Sprite m_pOffSprite;
    public GameObject m_objOnPosition;
    public GameObject m_objOffPosition;
    public UnityEvent OnChanged;

    public float m_fSpeed = 10;

    Button m_pBtnSlide;
    Button m_pButton;

    /// <summary>
    /// The switch starts on. Start applies this state through SetOn so that m_objTargetPosition is
    /// set before Update first reads it.
    /// </summary>
    bool m_bIsOn = true;

    GameObject m_objTargetPosition;
    public bool bIsOn
    {
        get
        {
            return m_bIsOn;
        }
    }

    void Awake()
    {
        m_pBtnSlide = m_pImgSlide.GetComponent<Button>();
        m_pButton = m_pImgBackground.GetComponent<Button>();
    }

    void OnEnable()
    {
        m_pBtnSlide.onClick.AddListener(() => { OnButtonClick(m_pBtnSlide); });
        m_pButton.onClick.AddListener(() => { OnButtonClick(m_pButton); });
    }

    void OnDisable()
    {
        m_pBtnSlide.onClick.RemoveAllListeners();
        m_pButton.onClick.RemoveAllListeners();
    }

    // Use this for initialization
    void Start () {
        SetOn(m_bIsOn);
    }

    void OnButtonClick(Button pButton)
    {
        SoundManager.Instance.PlayGameSound(GameSound.Click);

        if (m_pBtnSlide == pButton || m_pButton == pButton)
        {
            // SetOn itself raises no event, so OnChanged fires only for clicks and not for code
            // that calls SetOn directly.
            SetOn(!m_bIsOn);
            OnChanged.Invoke();
        }
    }

    public void SetOn(bool bSet)
    {
        m_bIsOn = bSet;
        if(bSet)
        {
            // A null sprite keeps the current one; only the tint then shows the state, white for
            // on and gray for off.
            if(m_pOnSprite != null)
            {
                m_pImgSlide.sprite = m_pOnSprite;
            }
            m_pImgSlide.color = Color.white;
            m_objTargetPosition = m_objOnPosition;
        }
        else
        {
            if (m_pOffSprite != null)
            {
                m_pImgSlide.sprite = m_pOffSprite;
            }
            m_pImgSlide.color = Color.gray;
            m_objTargetPosition = m_objOffPosition;
        }
    }
	// Update is called once per frame
	void Update () {
        if(m_pImgSlide.transform.position != m_objTargetPosition.transform.position)
        {
            // With the default m_fSpeed of 10 at 60 fps, each frame covers about a sixth of the
            // remaining distance to the marker.
            m_pImgSlide.transform.position = Vector3.Lerp(m_pImgSlide.transform.position, m_objTargetPosition.transform.position, Time.deltaTime * m_fSpeed);
        }
    }
}
