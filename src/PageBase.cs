/*
 * Empty Show and Hide hooks for pages, with a CanvasGroup required alongside.
 */
using UnityEngine;
[RequireComponent(typeof(CanvasGroup))]
public class PageBase : MonoBehaviour
{

    public virtual void Show()
    {

    }

    public virtual void Hide()
    {

    }
}
