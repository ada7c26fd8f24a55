/*
 * Shows or hides its own GameObject around its DOTweenAnimation. Showing activates the object at
 * once and activates it again once the tween's full duration has passed. Hiding plays the tween
 * backwards and deactivates the object after that duration. Any exception along the way is
 * swallowed, such as one from a missing DOTweenAnimation or tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DotweenActiveManager : MonoBehaviour {

    DOTweenAnimation m_pDotweenAnim;

    // Use this for initialization
    void Start()
    {

    }

    public void SetActive(bool bActive)
    {
        SetActiveDotweenObject(gameObject, bActive);
    }

    void SetActiveDotweenObject(GameObject objDotween, bool bShow)
    {
        try
        {
            if (bShow)
            {
                // A deactivation still pending from a hide must not undo this show.
                StopAllCoroutines();
                objDotween.SetActive(bShow);
                float fTime = objDotween.GetComponent<DOTweenAnimation>().tween.Duration(true);
                StartCoroutine(OnActivateObject(objDotween, fTime));
            }
            else
            {
                objDotween.GetComponent<DOTweenAnimation>().tween.PlayBackwards();
                // Duration(true) includes loops, so the wait covers the whole backward play before
                // the object is deactivated.
                float fTime = objDotween.GetComponent<DOTweenAnimation>().tween.Duration(true);
                // Deactivation is only scheduled for an active object; an inactive one is already
                // hidden.
                if (objDotween.active)
                {
                    StartCoroutine(OnDeactivateObject(objDotween, fTime));
                }

            }
        }
        catch
        {
        }
    }

    IEnumerator OnActivateObject(GameObject objActive, float fTime)
    {
        yield return new WaitForSeconds(fTime);
        objActive.SetActive(true);
    }

    IEnumerator OnDeactivateObject(GameObject objDeactive, float fTime)
    {
        yield return new WaitForSeconds(fTime);
        objDeactive.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
