namespace Wedding.Controls
{
    /// <summary>
    /// The direction of the swipe in progress; None until a gesture picks an axis.
    /// </summary>
    public enum SwipeDirection
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
}
