// Stand-in for the Unity engine's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems) and the SocialPlatforms namespace that the files name.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> m_listListeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listListeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_listListeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction pCall in m_listListeners.ToArray())
                pCall();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    /// <summary>
    /// This Button only holds onClick. Unlike Unity's Button, it has no interactable flag and no
    /// pointer click handling, so onClick runs only when code invokes it.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}
