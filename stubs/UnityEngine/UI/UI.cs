// Plain stand-in for the Unity engine: UnityEngine.UI components (graphics, selectables, groups), values kept, nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>True when the point hits this graphic; the stand-in has no rect test.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) => isActiveAndEnabled;
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        /// <summary>Setting a changed value fires onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    /// <summary>Range 0..1, so the value is its normalized value.</summary>
    public class Slider : Selectable
    {
        float v;
        public float normalizedValue { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>0..1 each way; (0, 1) is the top.</summary>
        public Vector2 normalizedPosition;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1f;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
