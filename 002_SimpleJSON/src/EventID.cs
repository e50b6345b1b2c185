public enum EventID
{
    DragScrollViewCompleted
}
