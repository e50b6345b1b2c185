/// <summary>
/// Events EventDispatcher routes; ScrollRectSnap posts this one with the page.
/// </summary>
public enum EventID
{
    DragScrollViewCompleted
}
