namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// The PTZ moves of the PTZ buttons (one step in a direction, zoom, home).
    /// </summary>
    public enum PtzTypes
    {
        Home,
        Down,
        Up,
        Right,
        Left,
        UpRight,
        UpLeft,
        DownRight,
        DownLeft,
        ZoomIn,
        ZoomOut
    }
}
