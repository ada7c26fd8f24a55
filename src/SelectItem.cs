/*
 * Drives a horizontal carousel of UI items under m_objContent by writing target values (vEndPos,
 * vEndScale, vEndRotation) into each item's Item component. Start registers the content's children
 * through AddItem and can clone one indicator dot per child. Arrow keys, swipes, dot clicks and
 * item clicks all change m_nCurrentIndex, either through SetCurrentIndex or through GoForward and
 * GoBackward. Those calls then run ApplyCurrentItem, which pins the current item at the origin and
 * updates the dots. Every frame, Update lays out every other item relative to the current item's
 * target, and a drag moves only the current item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectItem : MonoBehaviour,
                            IPointerDownHandler, 
                            IBeginDragHandler, 
                            IEndDragHandler, 
                            IDragHandler,
                            IPointerEnterHandler
{

	public enum SelectedPosition
    {
        START,
        MIDDLE,
        END
    }

    public enum SlideEffect
    {
        SnapChild,
        EasySlide
    }

    public enum IndicatorType
    {
        dotSlide,
        dotZoom,
        spriteToggle
    }
    
    public GameObject m_objChild;
    public SelectedPosition m_eSelectedPosition;
    /// <summary>
    /// An item whose target x lies within this distance of zero becomes the focus in Update, which
    /// SnapChild uses at drag end.
    /// </summary>
    public float m_fMinSnapDistance;
    /// <summary>
    /// dotSlide moves m_objDotActive to the current dot's position, dotZoom scales the current dot
    /// by 1.5, and spriteToggle switches the current dot's SpriteToggle on.
    /// </summary>
    public IndicatorType m_eIndicatorType;

    /// <summary>
    /// Items in paging order; AddItem sets each item's selectIndex to its position here.
    /// </summary>
    [HideInInspector]
    public List<GameObject> m_listObjChildren;
    /// <summary>
    /// Indicator dots with the template first; each dot's AnimUI.selectIndex is its position here
    /// and the item index it jumps to.
    /// </summary>
    [HideInInspector]
    private List<GameObject> m_listObjDotBase;


    /// <summary>
    /// Captured in OnBeginDrag; OnDrag derives the current item's target from the pointer's
    /// movement since then.
    /// </summary>
    Vector2 m_vMouseStart;
    Vector2 m_vMouseEnd;
    Vector2 m_vObjStartPos;
    Vector2 m_vObjEndPos;

    /// <summary>
    /// True between OnBeginDrag and OnEndDrag. While it is set, Update orders siblings around the
    /// drag focus and skips ApplyCurrentItem, so the item follows the pointer.
    /// </summary>
    bool m_bIsDragging;

    public GameObject m_objContent;
    public GameObject m_objDotContainer;
    public GameObject m_objDotBase;
    public GameObject m_objDotActive;

    /// <summary>
    /// Item at m_nCurrentIndex, set by ApplyCurrentItem; Update does nothing until it is set.
    /// </summary>
    public GameObject m_objCurrent;
    /// <summary>
    /// Item near the centre during a drag, found in Update; m_objLastFocus follows it and gives the
    /// snap target in SnapChild mode.
    /// </summary>
    GameObject m_objCurrentFocus;
    GameObject m_objLastFocus;

    int m_nListLength;
    int m_nCurrentIndex;

    int m_nLastIndex = -1;
    /// <summary>
    /// Stays -1 until a spriteToggle or dotZoom dot is switched on, so the early return on the
    /// same index in UpdateCurrentIndicator only applies in those modes.
    /// </summary>
    int m_nLastDotBaseIndex = -1;

    /// <summary>
    /// Set in Start when a dot template is assigned, and it guards all dot work.
    /// </summary>
    bool m_bIsUseIndicator = false;

    // -------------------------------

    public float m_fSpaceBetween = 200;
    /// <summary>
    /// Scale factor for non-current items is m_fScaleRatio / |x| clamped to 0..1, so with 200 an
    /// item at x = 400 gets half its original scale.
    /// </summary>
    public float m_fScaleRatio = 200;

    /// <summary>
    /// Yaw is x × 0.06 × m_fAngular × m_fAngleFactor²; at defaults an item at x = 200 turns -2.4
    /// degrees.
    /// </summary>
    public float m_fAngular = -0.2f;

    /// <summary>
    /// Added per index step on top of m_fSpaceBetween: at defaults an item two steps right sits 2 ×
    /// 200 + 2 × 1 = 402 from the current item.
    /// </summary>
    public float m_fPositionFactor = 1;
    public float m_fScaleFactor = 1;
    public float m_fAngleFactor = 1;

    /// <summary>
    /// When set, paging past either end wraps; otherwise the index stays at the end and no change
    /// event fires.
    /// </summary>
    public bool m_bIsLoopSlide = true;

    public float m_fDotSpacing = 50;
    
    /// <summary>
    /// EasySlide pages once on a swipe longer than 20 pixels; SnapChild makes the item near the
    /// centre current at drag end.
    /// </summary>
    public SlideEffect m_eSlideEffect = SlideEffect.EasySlide;

    /// <summary>
    /// When false, Start neither registers the content's children nor creates dots, so items come
    /// only from AddItem.
    /// </summary>
    public bool m_bIsInitListFromChilds = true;
    // -------------------------------

    public int nCurrentIndex
    {
        get { return m_nCurrentIndex; }
        // Goes through SetCurrentIndex, so it re-lays out the items and the dots but raises no
        // OnItemChanged.
        set { SetCurrentIndex(value); }
    }

    void Awake()
    {
        m_bIsDragging = false;
        
        m_listObjChildren = new List<GameObject>();
        m_listObjDotBase = new List<GameObject>();
    }


    void Start()
    {
        // The dot template also serves as dot 0.
        if (m_objDotBase != null)
            m_bIsUseIndicator = true;

        // The children at start; GoForward and GoBackward page over m_listObjChildren, which
        // AddItem also extends later.
        m_nListLength = m_objContent.transform.childCount;
        
        // Children are numbered in child order, so the first child becomes index 0.
        if (m_bIsInitListFromChilds)
        {
            for (int i = 0; i < m_nListLength; i++)
            {
                GameObject objChild = m_objContent.transform.GetChild(i).gameObject;
                AddItem(objChild);
            }
            
            if (m_bIsUseIndicator)
            {
                // The template is reused as the first dot, so the loop below makes only
                // m_nListLength - 1 clones.
                m_listObjDotBase.Add(m_objDotBase);
                m_objDotBase.GetComponent<AnimUI>().selectIndex = 0;
                m_objDotBase.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    OnDotBaseClick(m_objDotBase);
                });

	            for (int i = 1; i < m_nListLength; i++)
	            {
		            GameObject objDotBase = Instantiate(m_objDotBase);
		            objDotBase.transform.SetParent(m_objDotContainer.transform, false);

                    objDotBase.GetComponent<AnimUI>().selectIndex = i;
                    // objDotBase is declared inside the loop, so each click handler captures its
                    // own dot.
                    objDotBase.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                    {
                        OnDotBaseClick(objDotBase);
                    });
					
		            m_listObjDotBase.Add(objDotBase);
	            }
            }
        }

        // Dots are laid out before the first SetCurrentIndex, so dotSlide copies a position that
        // has already been arranged.
        if (m_bIsUseIndicator)
        {
            ArrangeDotBases ();
            // The active marker sits last among its siblings, so it draws over the dots.
            m_objDotActive.transform.SetAsLastSibling();
        }

        SetCurrentIndex(0);
        // START also resolves to index 0; MIDDLE or END here would replace the index set on the
        // line above.
        SetDefaultIndex(SelectedPosition.START);
    }

    void OnDotBaseClick (GameObject objDotBase)
    {
        // Only a dot for another item changes the page and raises OnItemChanged; clicking the
        // current item's dot does nothing.
        int nItemIndex = objDotBase.GetComponent<AnimUI>().selectIndex;
        if (nItemIndex != m_nCurrentIndex)
        {
            SetCurrentIndex(nItemIndex);
			OnItemChanged.Invoke();
        }
    }

    /// <summary>
    /// Centres the dots on x = 0 in steps of m_fDotSpacing. With 4 dots and spacing 50, (i - 2) ×
    /// 50 + 25 gives -75, -25, 25, 75; with 3 dots the offset is 0 and (i - 1) × 50 gives -50, 0,
    /// 50.
    /// </summary>
    void ArrangeDotBases()
    {
        int nCount = m_listObjDotBase.Count;

        for (int i = 0; i < nCount; i++)
        {
            GameObject objDotBase = m_listObjDotBase[i];
            float offset = (nCount % 2.0f != 0f) ? 0f : m_fDotSpacing * 0.5f;
            objDotBase.GetComponent<AnimUI>().vEndPos.x = (i - nCount/2) * m_fDotSpacing + offset;
        }

        // Only dotSlide uses the separate marker; the other modes mark the current dot itself.
        if (m_eIndicatorType != IndicatorType.dotSlide)
        {
            m_objDotActive.SetActive (false);
        }
    }

    /// <summary>
    /// The index is the list count before Add, so it matches the item's list position. A Button
    /// gets wired to OnButtonClick, and no indicator dot is added.
    /// </summary>
    public void AddItem(GameObject obj)
    {
        obj.transform.SetParent(m_objContent.transform,false);
        obj.GetComponent<Item>().selectIndex = m_listObjChildren.Count;

		Item objItem = obj.GetComponent<Item>();

        m_listObjChildren.Add(obj);

	    if (obj.GetComponent<Button>()!=null)
	    {
		    obj.GetComponent<Button>().onClick.AddListener(() =>
		    {
				OnButtonClick(objItem);
		    });
	    }
    }

    public void OnPointerEnter(PointerEventData data)
    {
    }

	/// <summary>
	/// MIDDLE picks Count / 2 (index 2 for both 4 and 5 items); END picks Count - 1.
	/// </summary>
	public void SetDefaultIndex(SelectedPosition position)
    {
        int index = 0;

        if (position == SelectedPosition.START)
        {
            index = 0;
        }
        else if (position == SelectedPosition.MIDDLE)
        {
            index = m_listObjChildren.Count / 2;
        }
        else if (position == SelectedPosition.END)
        {
            index = m_listObjChildren.Count - 1;
        }

        SetCurrentIndex(index);
    }

	/// <summary>
	/// OnItemSelect fires when the current item is clicked again. OnItemChanged fires on page
	/// changes from item or dot clicks, swipes and arrow keys, but not from SetCurrentIndex alone.
	/// </summary>
	public UnityEvent OnItemSelect, OnItemChanged;
	void OnButtonClick(Item obj)
	{
		Debug.Log(obj.selectIndex);
		// Events fire before the index changes, so listeners still read the previous
		// nCurrentIndex.
		if (m_nCurrentIndex == obj.selectIndex)
			OnItemSelect.Invoke();
		else OnItemChanged.Invoke();
        
        SetCurrentIndex(obj.selectIndex);
	}

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Both focus fields start at the current item, so a SnapChild drag that never reaches another
    /// item snaps back to it.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {  
        m_bIsDragging = true;

        m_vMouseStart = eventData.position;
        
        m_vObjStartPos = m_objCurrent.GetComponent<Item>().vEndPos;
        
        m_objCurrentFocus = m_objCurrent;
        m_objLastFocus = m_objCurrentFocus;
    }

    public bool IsDragging()
    {
        return m_bIsDragging;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_bIsDragging)
        {
            return;
        }

        m_vMouseEnd = eventData.position;

        // The item moves twice as far as the pointer: a 30-pixel drag right shifts its target x by
        // 60.
        m_vObjEndPos = m_vObjStartPos + (m_vMouseEnd - m_vMouseStart) * 2;

		// Slide
		m_objCurrent.GetComponent<Item>().vEndPos = new Vector2(m_vObjEndPos.x, 0);

        m_objCurrent.GetComponent<RectTransform>().SetAsLastSibling();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_bIsDragging = false;

        // The 20-pixel threshold measures distance in both axes; a release with a smaller x pages
        // forward, and any other release past the threshold pages backward.
        if (m_eSlideEffect == SlideEffect.EasySlide)
        {
            m_vMouseEnd = eventData.position;
            if (Vector2.Distance(m_vMouseEnd, m_vMouseStart) > 20)
            {            
                if (m_vMouseEnd.x < m_vMouseStart.x)
                {
                    GoForward();
                }
                else
                {
                    GoBackward();
                }
            }
        } else if (m_eSlideEffect == SlideEffect.SnapChild)
        {
            // The last item found near the centre becomes current and is recentred; no
            // OnItemChanged fires here.
            SetCurrentIndex(m_objLastFocus.GetComponent<Item>().selectIndex);
        }
    }

    /// <summary>
    /// Searches the content's children rather than m_listObjChildren. If no selectIndex matches, it
    /// returns the last child, and it returns null only for empty content.
    /// </summary>
    GameObject FindObjectAtIndex(int index)
    {
        GameObject obj = null;
        foreach (Transform child in m_objContent.transform)
        {
            obj = child.gameObject;
            if (obj.GetComponent<Item>().selectIndex == index)
            {
                return obj;
            }
        }
        return obj;
    }

    /// <summary>
    /// Stores the index without a range check or event, and leaves FindObjectAtIndex to resolve it.
    /// </summary>
    public void SetCurrentIndex(int index)
    {
        m_nCurrentIndex = index;

        ApplyCurrentItem();
    }

    /// <summary>
    /// With 3 items at index 2, looping wraps to 0. Without looping the index stays at 2, nothing
    /// is re-applied and no event fires.
    /// </summary>
    void GoForward()
    {
        m_nCurrentIndex++;
        if (m_nCurrentIndex > m_listObjChildren.Count - 1)
        {
            if (m_bIsLoopSlide)
            {
                m_nCurrentIndex = 0;

                ApplyCurrentItem();
				OnItemChanged.Invoke();
            }
            else
            {
                m_nCurrentIndex = m_listObjChildren.Count - 1;
            }
        }
        else
        {
            ApplyCurrentItem();
			OnItemChanged.Invoke();
        }
    }

    /// <summary>
    /// Mirrors GoForward: below 0 it wraps to the last item when looping, or else stays at 0.
    /// </summary>
    void GoBackward()
    {
        m_nCurrentIndex--;
        if (m_nCurrentIndex < 0)
        {
            if (m_bIsLoopSlide)
            {
                m_nCurrentIndex = m_listObjChildren.Count - 1;

                ApplyCurrentItem();
				OnItemChanged.Invoke();
            }
            else
            {
                m_nCurrentIndex = 0;
            }
        }
        else
        {
            ApplyCurrentItem();
			OnItemChanged.Invoke();
        }
    }

    /// <summary>
    /// Pins the current item at the origin with unit scale and no rotation, and draws it on top.
    /// Update lays out every other item relative to this target, so this must run whenever
    /// m_nCurrentIndex changes.
    /// </summary>
    void ApplyCurrentItem()
    {
        GameObject objCurrent = FindObjectAtIndex(m_nCurrentIndex);
        m_objCurrent = objCurrent;

        RectTransform rectTransform = objCurrent.GetComponent<RectTransform>();
        Item item = objCurrent.GetComponent<Item>();

        rectTransform.SetAsLastSibling();

        item.vEndPos = new Vector2(0, 0);
        item.vEndScale = new Vector2(1, 1);
        item.vEndRotation = Quaternion.identity;

        if (m_bIsUseIndicator)
        {
            UpdateCurrentIndicator();
        }
    }

    void UpdateCurrentIndicator()
	{
		// Dots are made at start, for the children then: a later item, or a list not made from the
		// children, has no dot to show.
		if (m_nCurrentIndex == m_nLastDotBaseIndex || m_nCurrentIndex >= m_listObjDotBase.Count)
			return;

		if (m_eIndicatorType == IndicatorType.dotSlide)
		{
			m_objDotActive.GetComponent<AnimUI>().vEndPos = m_listObjDotBase[m_nCurrentIndex].GetComponent<AnimUI>().vEndPos;
		}
		else if (m_eIndicatorType == IndicatorType.dotZoom)
		{
			// The previous dot returns to its original scale first, so only one dot is enlarged at
			// a time.
			if (m_nLastDotBaseIndex >= 0)
			{
				AnimUI pLastDot = m_listObjDotBase[m_nLastDotBaseIndex].GetComponent<AnimUI>();
				pLastDot.vScale = pLastDot.vOrgScale;
			}

			AnimUI pCurrentDot = m_listObjDotBase[m_nCurrentIndex].GetComponent<AnimUI>();
			pCurrentDot.vScale = pCurrentDot.vOrgScale * 1.5f;
			m_nLastDotBaseIndex = m_nCurrentIndex;
		}
		else if (m_eIndicatorType == IndicatorType.spriteToggle)
		{
			if (m_nLastDotBaseIndex >= 0)
				m_listObjDotBase[m_nLastDotBaseIndex].GetComponent<SpriteToggle>().bIsOn = false;

			m_listObjDotBase[m_nCurrentIndex].GetComponent<SpriteToggle>().bIsOn = true;
			m_nLastDotBaseIndex = m_nCurrentIndex;
		}
    }

    // Update is called once per frame
    void Update()
    {
		// Nothing can be laid out until ApplyCurrentItem has set a current item.
		if (!m_objCurrent)
			return;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GoBackward();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GoForward();
        }

        for (int i = 0; i < m_listObjChildren.Count; i++)
        {
            GameObject objChild = m_listObjChildren[i];
            Item item = objChild.GetComponent<Item>();
            RectTransform rectTransform = objChild.GetComponent<RectTransform>();

            int index = item.selectIndex;

            // If several items are this close, the last one in list order becomes the focus.
            if (Mathf.Abs( item.vEndPos.x ) <= m_fMinSnapDistance)
            {
                m_objCurrentFocus = objChild;
            }
            
            int offSetIndex = index - m_nCurrentIndex;
            int offSetSiblingIndex = offSetIndex;
            if (m_bIsDragging)
            {
                offSetSiblingIndex = index - m_objLastFocus.GetComponent<Item>().selectIndex;
            }            
           
            // Requests sibling index |Count - offset|: with 5 items and current 2, items 0 to 4
            // request 7, 6, 5, 4, 3. The current item or drag focus is then moved on top.
            rectTransform.SetSiblingIndex( Mathf.Abs( (m_listObjChildren.Count - offSetSiblingIndex) ) );
            

            // The current item keeps the target set by ApplyCurrentItem or OnDrag.
            if (index == m_nCurrentIndex)
            {
                continue;
            }
            
            // SLIDE
            item.vEndPos = m_objCurrent.GetComponent<Item>().vEndPos + new Vector2(offSetIndex * m_fSpaceBetween, 0)+ new Vector2( m_fPositionFactor* offSetIndex, 0);


            // SCALE
            item.vEndScale = item.vOrgScale * Mathf.Clamp(m_fScaleRatio * (1.0f /Mathf.Abs(item.vEndPos.x)), 0f, 1f) ;

            // ROTATION
            float fRotationY = (item.vEndPos.x ) * 0.06f * m_fAngular * m_fAngleFactor* m_fAngleFactor;
            // Yaw is added to the original rotation each frame, not accumulated from the last
            // frame.
            Vector3 vRotationEnd = item.vOrgRotation.eulerAngles + new Vector3(0, fRotationY, 0);
            item.vEndRotation = Quaternion.Euler(vRotationEnd);
        }

        // When idle, ApplyCurrentItem re-pins the current item every frame, which pulls a released
        // drag back to the centre.
        if (!m_bIsDragging)
        {
            ApplyCurrentItem();            
        }
        else
        {
            if (m_objLastFocus != m_objCurrentFocus)
            {
                m_objLastFocus = m_objCurrentFocus;
            }
            
            // While dragging, the focus draws on top, and the dragged item shrinks with its
            // distance from the centre like the others.
            m_objCurrentFocus.GetComponent<RectTransform>().SetAsLastSibling();

            Item item = m_objCurrent.GetComponent<Item>();
            // At x = 400 with ratio 200 this gives half scale; at x = 0 the division gives
            // infinity, which clamps to 1.
            item.vEndScale = item.vOrgScale * Mathf.Clamp(m_fScaleRatio * (1.0f / Mathf.Abs(item.vEndPos.x)), 0f, 1f);
        }
    }
}
