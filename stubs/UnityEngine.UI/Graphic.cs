// Part of the stand-in for Unity's UI (Unity can't be had here): the UI components and the state
// that they hold: colours, materials, an Image's sprite and fill, a Text's string, a Selectable's
// interactable flag and colours, a Slider's value within its range. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public partial class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public partial class RawImage : Graphic { }

    public partial class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
    }

    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Pressed and selected start white here, while Unity's default block makes them slightly
        /// grey; Unity's block also holds highlighted and disabled colours, a multiplier and a fade
        /// duration.
        /// </summary>
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, pressedColor = Color.white, selectedColor = Color.white };
    }

    public partial class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public partial class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current, min, max = 1f;

        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public RectTransform fillRect { get; set; }
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        // Kept within minValue and maxValue; onValueChanged is raised when it changes.
        public float value
        {
            get => current;
            set
            {
                var v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public partial class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        int current;

        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get => current;
            set
            {
                // Any int is kept and raised here, while Unity clamps the value to the indices of
                // its options and ignores a set while it has none.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
