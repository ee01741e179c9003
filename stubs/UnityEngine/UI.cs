// Stand-in for Unity's uGUI: UnityEngine.UI graphics and controls, Canvas, CanvasGroup (headless, no drawing).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// This stub's RenderMode leaves out ScreenSpaceCamera (1), which Unity's enum has between the
    /// two values shown.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public Canvas() { UI.Graphic.RequireRect(gameObject); }

        public RenderMode renderMode { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;
        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        protected Graphic() { RequireRect(gameObject); }

        // Like Unity's [RequireComponent(typeof(RectTransform))]: the object's Transform becomes a RectTransform.
        internal static void RequireRect(GameObject go)
        {
            if (go != null && !(go.transform is RectTransform)) go.AddComponent<RectTransform>();
        }

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        // Sizes the rect to the sprite's pixels (a canvas reference of 100 pixels per unit).
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            float k = 100f / sprite.pixelsPerUnit;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width * k, sprite.rect.height * k);
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Here only the interactable flag counts; Unity's Selectable also returns false when an
        /// enclosing CanvasGroup has interactable turned off.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    // Scrolling is not simulated; the content it scrolls is kept.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }
}
