namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// The kind of panoramic lens that a camera has.
    /// </summary>
    public enum PanoramicLensType
    {
        Undefined,
        ImmerVision,
    }

    /// <summary>
    /// How a panoramic camera is mounted.
    /// </summary>
    public enum CameraMountType
    {
        Undefined,
        Ceiling,
        Wall,
        Ground,
    }
}
