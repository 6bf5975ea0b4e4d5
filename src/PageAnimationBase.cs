/*
 * Moves UI RectTransforms by tweening their anchored position with DOTween, as building blocks for
 * page transitions. The RunIn and Run helpers first snap the element to a start position and then
 * tween it to a given target. The RunOut helpers leave the element where it is and tween it to its
 * current position with one axis replaced. Every helper first kills any tweens already on the
 * element and builds its positions in the shared scratch field _tempAnchor. Most helpers return
 * the Tweener so callers can chain further settings.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using System;
public class PageAnimationBase : MonoBehaviour
{

    /// <summary>
    /// Not shown in the Inspector, and not read or written by any code in this class.
    /// </summary>
    [HideInInspector]
    public bool IsRunning = false;
    /// <summary>
    /// Scratch vector reused by every helper. Vector2 is a struct, so anchoredPosition and
    /// DOAnchorPos receive copies, and overwriting it in a later call does not change a tween that
    /// is already running.
    /// </summary>
    private Vector2 _tempAnchor;
    /// <summary>
    /// Tween length in seconds, used by every helper except the callback overload of RunOutX.
    /// </summary>
    public float Duration = 0.5f;

    /// <summary>
    /// Does nothing unless overridden, and callBack is not invoked here.
    /// </summary>
    public virtual void RunAnimationOut(Action callBack = null)
    {

    }

    public virtual void RunAnimationIn(Action callBack = null)
    {

    }
    /// <summary>
    /// Example: with anchoredPosition (50, 0), RunInY(panel, -800, Vector2.zero) snaps to (50,
    /// -800) and tweens to (0, 0) over Duration. The snap happens at once, so during the delay the
    /// element waits at the start offset. A call with four arguments binds to the overload without
    /// callBack, so this overload is chosen only when a callback is passed.
    /// </summary>
    public Tweener RunInY(RectTransform obj, int y, Vector2 target, float delay = 0, Action callBack = null)
    {
        // Stops any tween still moving this element so it cannot fight the new one.
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;
        obj.anchoredPosition = _tempAnchor;

        // The callback runs only if the tween completes, so a tween killed early by a later DOKill
        // skips it.
        return obj.DOAnchorPos(target, Duration).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        }).SetDelay(delay);
    }

    public Tweener RunInY(RectTransform obj, int y, Vector2 target, float delay = 0)
    {
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;
        obj.anchoredPosition = _tempAnchor;

        return obj.DOAnchorPos(target, Duration).SetDelay(delay);
    }
    public Tweener RunInY(RectTransform obj, int y, Vector2 target)
    {
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;
        obj.anchoredPosition = _tempAnchor;
        return obj.DOAnchorPos(target, Duration);
    }

    /// <summary>
    /// Same as RunInY on the horizontal axis: y is kept and x is replaced by the start value.
    /// </summary>
    public Tweener RunInX(RectTransform obj, int x, Vector2 target, float delay = 0, Action callBack = null)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        obj.anchoredPosition = _tempAnchor;

        return obj.DOAnchorPos(target, Duration).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        }).SetDelay(delay);
    }

    public Tweener RunInX(RectTransform obj, int x, Vector2 target, float delay = 0)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        obj.anchoredPosition = _tempAnchor;

        return obj.DOAnchorPos(target, Duration).SetDelay(delay);
    }
    public Tweener RunInX(RectTransform obj, int x, Vector2 target)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        obj.anchoredPosition = _tempAnchor;

        return obj.DOAnchorPos(target, Duration);
    }



    /// <summary>
    /// There is no snap, so the tween starts from the current position. For example, (50, 0) with y
    /// 900 ends at (50, 900).
    /// </summary>
    public Tweener RunOutY(RectTransform obj, int y, float delay = 0, Action callBack = null)
    {
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;

        return obj.DOAnchorPos(_tempAnchor, Duration).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        }).SetDelay(delay);
    }
    public Tweener RunOutY(RectTransform obj, int y, float delay = 0)
    {
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;
        return obj.DOAnchorPos(_tempAnchor, Duration).SetDelay(delay);
    }
    /// <summary>
    /// A call with two arguments binds here. The tween is not returned, so callers cannot chain
    /// onto it.
    /// </summary>
    public void RunOutY(RectTransform obj, int y)
    {
        obj.DOKill();

        _tempAnchor.y = y;
        _tempAnchor.x = obj.anchoredPosition.x;
        obj.DOAnchorPos(_tempAnchor, Duration);
    }

    public Tweener RunOutX(RectTransform obj, int x, float delay = 0, Action callBack = null)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        // Runs for a fixed 0.3 seconds regardless of Duration, unlike the other overloads.
        return obj.DOAnchorPos(_tempAnchor, 0.3f).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        }).SetDelay(delay);
    }

    public Tweener RunOutX(RectTransform obj, int x, float delay = 0)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        return obj.DOAnchorPos(_tempAnchor, Duration).SetDelay(delay);
    }
    public Tweener RunOutX(RectTransform obj, int x)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = obj.anchoredPosition.y;
        return obj.DOAnchorPos(_tempAnchor, Duration);
    }


    /// <summary>
    /// Snaps both axes to (x, y) before tweening to target.
    /// </summary>
    public Tweener Run(RectTransform obj, int x, int y, Vector2 target, float delay = 0, Action callBack = null)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = y;
        obj.anchoredPosition = _tempAnchor;
        return obj.DOAnchorPos(target, Duration).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        }).SetDelay(delay);
    }
    public Tweener Run(RectTransform obj, int x, int y, Vector2 target, float delay = 0)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = y;
        obj.anchoredPosition = _tempAnchor;
        return obj.DOAnchorPos(target, Duration).SetDelay(delay);
    }

    public Tweener Run(RectTransform obj, int x, int y, Vector2 target)
    {
        obj.DOKill();

        _tempAnchor.x = x;
        _tempAnchor.y = y;
        obj.anchoredPosition = _tempAnchor;
        return obj.DOAnchorPos(target, Duration);
    }
}
