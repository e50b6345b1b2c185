using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Snaps a horizontal scroll view to whole pages when a drag ends and posts the page reached.
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IEndDragHandler
{
    public ScrollRect scrollRect;
    private int _screens = 1;

    public void SetScreen(int screens)
    {
        _screens = screens;
        scrollRect.horizontalNormalizedPosition = 0;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int page = 0;
        if (_screens > 1)
        {
            page = Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (_screens - 1));
            scrollRect.horizontalNormalizedPosition = page / (float)(_screens - 1);
        }
        this.PostEvent(EventID.DragScrollViewCompleted, page);
    }
}
