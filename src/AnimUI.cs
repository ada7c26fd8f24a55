/*
 * Slides a UI element's anchored position toward vEndPos every frame. Setting vPosition snaps the
 * RectTransform there and also makes it the new target. Setting vScale sets localScale and records
 * it in vEndScale, which Update does not read. Start caches the RectTransform and records its
 * original size and scale.
 */
using UnityEngine;

public class AnimUI : MonoBehaviour {
    Vector2 velocity = Vector3.zero;
    RectTransform pRectTransform;
    public Vector2 vOrgSize;
    public Vector2 vOrgScale;
    public Quaternion vOrgRotation;
    public int selectIndex;

    public Vector2 vEndScale;
    public Vector2 vEndPos;
    public Quaternion vEndRotation;

    public Vector2 vPosition
    {
        get
        {
            return this.vEndPos;
        }
        set
        {
            // An anchored position, as Update eases toward it.
            GetComponent<RectTransform>().anchoredPosition = value;
            this.vEndPos = value;
        }
    }

    public Vector2 vScale
    {
        get
        {
            return this.vEndScale;
        }
        set
        {
            this.transform.localScale = value;
            this.vEndScale = value;
        }
    }

    // Use this for initialization
    void Start () {
        pRectTransform = GetComponent<RectTransform>();
        vOrgSize = GetComponent<RectTransform>().sizeDelta;
        vOrgScale = GetComponent<RectTransform>().localScale;
    }
	
	// Update is called once per frame
	void Update () {
        // At 60 fps the factor Time.deltaTime*7.5 is 0.125 of the remaining distance. Because the
        // lerp is unclamped, a frame longer than about 0.133 s gives a factor above 1 and
        // overshoots vEndPos. pRectTransform is assigned in Start, so this relies on Start having
        // run.
        pRectTransform.anchoredPosition = Vector2.LerpUnclamped(pRectTransform.anchoredPosition, vEndPos, Time.deltaTime * 7.5f);
    }
}
