using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps its Image between an on and an off sprite.
/// </summary>
public class SpriteToggle : MonoBehaviour {
    public Sprite m_pOnSprite;
    public Sprite m_pOffSprite;

    bool m_bIsOn;

    public bool bIsOn
    {
        get
        {
            return m_bIsOn;
        }
        set
        {
            m_bIsOn = value;
            GetComponent<Image>().sprite = value ? m_pOnSprite : m_pOffSprite;
        }
    }
}
