namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// The continuous PTZ moves of the PTZ actions (a direction or zoom until Stop).
    /// </summary>
    public enum PtzMoveContinuousTypes
    {
        DownRight,
        Stop,
        DownLeft,
        ZoomOut,
        Right,
        Up,
        UpRight,
        Down,
        Left,
        UpLeft,
        ZoomIn
    }
}
