namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The relative PTZ moves of a camera.
    /// </summary>
    public enum PtzMoveRelativeTypes
    {
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
        ZoomIn,
        ZoomOut,
        Home,
        UnZoomAll
    }
}
