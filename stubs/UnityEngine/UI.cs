// Stand-in for Unity's UI packages: UnityEngine.UI (Text, Image, InputField, Button, ScrollRect),
// UnityEngine.EventSystems (the end of a drag), UnityEngine.Events and TextMeshPro's text
// components. Nothing is drawn; the host prints the texts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class InputField : Behaviour
    {
        /// <summary>0: no limit; else typed text is cut to this many characters.</summary>
        public int characterLimit;
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Events.UnityAction> listeners = new List<Events.UnityAction>();

            public void AddListener(Events.UnityAction call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Events.UnityAction call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float viewportWidth = 600f;
        public float horizontalNormalizedPosition;

        /// <summary>The host drags the content by some pixels and lets go.</summary>
        public void Drag(float pixels)
        {
            // Unity's ScrollRect has no such method and takes its viewport from layout, not a
            // field. Here the position drops by pixels over content width minus viewport width
            // (1200-wide content, a 600 px drag from 1 gives 0), and then every IEndDragHandler on
            // the object is called.
            float range = content.sizeDelta.x - viewportWidth;
            horizontalNormalizedPosition = range <= 0 ? 0 : Mathf.Clamp01(horizontalNormalizedPosition - pixels / range);
            foreach (IEndDragHandler handler in gameObject.GetComponents<IEndDragHandler>())
            {
                handler.OnEndDrag(new PointerEventData());
            }
        }
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
