// Stand-in for the Unity engine (UnityEngine.UI): the UI components; they keep their values and draw nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI {
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic {
        public virtual string text { get; set; } = "";
    }
    public class Image : MaskableGraphic {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float _fillAmount = 1f;
        /// <summary>An asset sets it as "_type" ("type" names the component).</summary>
        Type _type;
        public Sprite sprite { get; set; }
        public Type type { get { return _type; } set { _type = value; } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }
    public class RawImage : MaskableGraphic {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
    }
    /// <summary>A click (OnPointerClick) on an active, interactable button invokes onClick.</summary>
    public class Button : Selectable, IPointerClickHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored, so any pointer button clicks. Unity's Button returns early unless
        /// eventData.button is the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
    /// <summary>Setting isOn to a new value invokes onValueChanged, as in Unity; a click flips it.</summary>
    public class Toggle : Selectable, IPointerClickHandler {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
    }
    /// <summary>Setting text to a new value shows it in textComponent and invokes onValueChanged; onEndEdit is
    /// invoked by whoever ends the editing.</summary>
    public class InputField : Selectable {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        string _text = "";
        public Text textComponent { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text {
            get { return _text; }
            set {
                value = value ?? "";
                if (_text == value) return;
                _text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Keeps the normalized position (0..1 on each axis) and reports changes through onValueChanged.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 _normalizedPosition;
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        /// <summary>
        /// The value is stored as given and onValueChanged is invoked at once, and content is never
        /// moved. Unity computes this value from the content's position, sets it by moving content,
        /// and raises onValueChanged later, when it sees the content has moved.
        /// </summary>
        public Vector2 normalizedPosition {
            get { return _normalizedPosition; }
            set { if (_normalizedPosition == value) return; _normalizedPosition = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get { return _normalizedPosition.x; } set { normalizedPosition = new Vector2(value, _normalizedPosition.y); } }
        public float verticalNormalizedPosition { get { return _normalizedPosition.y; } set { normalizedPosition = new Vector2(_normalizedPosition.x, value); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
        public float flexibleWidth { get; set; } = -1f;
        public float flexibleHeight { get; set; } = -1f;
    }

    /// <summary>There is no layout to compute: rebuilding does nothing.</summary>
    public static class LayoutRebuilder {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
