namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The panoramic lens of a camera.
    /// </summary>
    public enum PanoramicLensType
    {
        Undefined,
        ImmerVision
    }

    /// <summary>
    /// How a camera with a panoramic lens is mounted.
    /// </summary>
    public enum CameraMountType
    {
        Undefined,
        Ceiling,
        Wall,
        Ground
    }
}
