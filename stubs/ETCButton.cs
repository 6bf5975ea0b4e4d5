// Stand-in for EasyTouch Controls' ETCBase and ETCButton (global namespace): a touch button whose
// onDown / onPressed / onUp events are raised by the host's Press() and Release() (its "press" and
// "release" commands). Whether a touch reaches the button (active object, raycast target) is the host's call.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class ETCBase : MonoBehaviour
{
    // A deactivated control ignores touches.
    public bool activated = true;
}

public class ETCButton : ETCBase
{
    [Serializable] public class OnDownHandler : UnityEvent { }
    [Serializable] public class OnPressedHandler : UnityEvent { }
    [Serializable] public class OnUPHandler : UnityEvent { }

    public OnDownHandler onDown = new OnDownHandler();
    public OnPressedHandler onPressed = new OnPressedHandler();
    public OnUPHandler onUp = new OnUPHandler();

    // Shown on the button's Image while it is up / held.
    public Sprite normalSprite;
    public Sprite pressedSprite;

    [NonSerialized] bool _held;

    // A touch goes down on the button: onDown once, then onPressed every frame until Release.
    public void Press()
    {
        if (!activated || _held) return;
        _held = true;
        ShowSprite(pressedSprite);
        onDown.Invoke();
    }

    // The touch is lifted: onUp.
    public void Release()
    {
        if (!_held) return;
        _held = false;
        ShowSprite(normalSprite);
        onUp.Invoke();
    }

    void Update()
    {
        if (_held) onPressed.Invoke();
    }

    // An inactive button gets no more pointer events, so a touch held on it is dropped without onUp.
    void OnDisable()
    {
        if (!_held) return;
        _held = false;
        ShowSprite(normalSprite);
    }

    void ShowSprite(Sprite sprite)
    {
        var image = GetComponent<Image>();
        if (image != null && sprite != null) image.sprite = sprite;
    }
}
