// Stand-in for Unity UI (com.unity.ugui: UnityEngine.UI, UnityEngine.EventSystems): images, buttons that the host
// clicks through OnPointerClick, and the pointer handler interfaces. Nothing is drawn and no layout is computed.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData p_eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout is computed by this stand-in.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform p_layoutRoot)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData p_eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData p_eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData p_eventData);
    }
}
