// Stand-in for Unity's UnityEngine.UI (and the engine's CanvasGroup): components that hold their state;
// nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Radial360 }
        public enum Origin360 { Bottom }
        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        float _fillAmount = 1;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>As in Unity: interactable, and no CanvasGroup on it or above it forbids it.</summary>
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return interactable;
        }

        public void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>A copy made by Instantiate starts with no listeners.</summary>
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>As in Unity: a click on an active, interactable button invokes onClick.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Scrollbar : Selectable
    {
        float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        [NonSerialized] public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        string _text = "";

        /// <summary>As in Unity, a text longer than a characterLimit above 0 is cut to it.</summary>
        public string text
        {
            get { return _text; }
            set { _text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
        }

        public void ActivateInputField() { }
    }
}
