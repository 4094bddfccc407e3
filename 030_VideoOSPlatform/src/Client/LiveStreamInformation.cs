namespace VideoOS.Platform.Client
{
    /// <summary>
    /// A delegate providing live information of a camera.
    /// </summary>
    public delegate void LiveStreamInformationHandler(object sender, LiveStreamInformationEventArgs liveInformation);
}
