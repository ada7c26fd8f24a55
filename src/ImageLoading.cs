/*
 * Toggles between a loading placeholder and a main image. Reset clears the sprite and shows the
 * placeholder. SetSprite shows the main image with the given sprite and hides the placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLoading : MonoBehaviour {
    public Image m_pImgLoading;
    public Image m_pImgMain;
    public bool m_bIsLoading = true;
	// Use this for initialization
	void Start () {
		
	}

    public void Reset()
    {
        m_pImgMain.sprite = null;
        m_pImgMain.gameObject.SetActive(false);
        m_pImgLoading.gameObject.SetActive(true);
    }

    public void SetSprite(Sprite pSprite)
    {
        // A null sprite, or the sprite already shown, leaves both objects exactly as they are.
        if (pSprite == null)
            return;

        if (m_pImgMain.sprite == pSprite)
            return;
        
        m_pImgMain.sprite = pSprite;
        m_pImgMain.gameObject.SetActive(true);
        m_pImgLoading.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
