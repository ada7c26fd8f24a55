/*
 * Eases a UI element's anchored position, local scale and rotation toward vEndPos, vEndScale and
 * vEndRotation every frame. Start records the starting size, scale and rotation and caches the
 * RectTransform that Update uses.
 */
using UnityEngine;

public class Item : MonoBehaviour {
    Vector2 velocity = Vector3.zero;
    RectTransform pRectTransform;
    public Vector2 vOrgSize;
    public Vector2 vOrgScale;
    public Quaternion vOrgRotation;
    public int selectIndex;

    public Vector2 vEndScale;
    public Vector2 vEndPos;
    public Quaternion vEndRotation;

	// Use this for initialization
	void Start () {
        pRectTransform = GetComponent<RectTransform>();
        vOrgSize = GetComponent<RectTransform>().sizeDelta;
        vOrgScale = transform.localScale;
        vOrgRotation = transform.rotation;
    }
	
	// Update is called once per frame
	void Update () {
        
        // At 60 fps, Time.deltaTime*7.5 closes about 0.125 of each remaining gap per frame. The
        // lerps are unclamped, so a frame over about 0.133 s overshoots the end values.
        pRectTransform.anchoredPosition = Vector2.LerpUnclamped(pRectTransform.anchoredPosition, vEndPos, Time.deltaTime * 7.5f);
        // The Vector2 result becomes a Vector3 with z equal to 0 when assigned to localScale.
        pRectTransform.localScale = Vector2.LerpUnclamped(pRectTransform.localScale, vEndScale, Time.deltaTime * 7.5f);
        pRectTransform.rotation = Quaternion.LerpUnclamped(pRectTransform.rotation, vEndRotation, Time.deltaTime * 7.5f);
    }
}
