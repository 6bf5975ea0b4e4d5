// Stand-in for Unity UI (UnityEngine.UI: Graphic, Image, Text, Selectable, Button), UnityEngine.Events
// (UnityAction, UnityEvent), UnityEngine.EventSystems.UIBehaviour and UnityEngine.CanvasGroup.
// No rendering and no pointer raycasts: the host decides what a tap hits and calls Button.onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners added at run time. The class is [Serializable], so Instantiate gives a clone its own
    // list holding the same delegates.
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        // Runs the listeners present when the call starts; one added or removed by a listener
        // takes effect from the next Invoke.
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) ((UnityAction)call)();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        Color _color = Color.white;
        bool _raycastTarget = true;

        public Color color { get => _color; set => _color = value; }
        public bool raycastTarget { get => _raycastTarget; set => _raycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;

        // Unity sizes the rect to the sprite's pixel size. The placeholder art carries no pixels,
        // so the rect keeps its size.
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite _sprite;
        float _fillAmount = 1f;

        public Sprite sprite { get => _sprite; set => _sprite = value; }

        // Unity keeps the fill within 0..1.
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Text : MaskableGraphic
    {
        string _text = "";

        // Unity stores a null text as "".
        public string text { get => _text; set => _text = value ?? ""; }
    }

    public class Selectable : UIBehaviour
    {
        bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha { get => _alpha; set => _alpha = value; }
    }
}
