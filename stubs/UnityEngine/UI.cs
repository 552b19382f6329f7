// A plain stand-in for the Unity engine, which can't be had here: UI graphics, sliders and
// buttons. A Text prints each change of its text as "[object name] text": the host's only screen.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();

        /// <summary>Applies the alpha at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        private string currentText = string.Empty;

        public string text
        {
            get { return currentText; }
            set
            {
                value = value ?? string.Empty;
                if (value != currentText)
                {
                    currentText = value;
                    Console.WriteLine($"[{name}] {value}");
                }
            }
        }
    }

    public class Slider : UIBehaviour
    {
        private float currentValue;
        private float currentMaxValue = 1f;

        public float maxValue
        {
            get { return currentMaxValue; }
            set { currentMaxValue = value; this.value = currentValue; }
        }

        /// <summary>Kept between 0 and maxValue.</summary>
        public float value
        {
            get { return currentValue; }
            set { currentValue = Mathf.Clamp(value, 0, currentMaxValue); }
        }
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] private ButtonClickedEvent currentOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => currentOnClick;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive())
            {
                currentOnClick.Invoke();
            }
        }
    }
}
