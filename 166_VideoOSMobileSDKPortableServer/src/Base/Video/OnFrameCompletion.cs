namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Handler for image completion
    /// </summary>
    /// <param name="consecutiveFailCount"></param>
    public delegate void OnFrameCompletion(int consecutiveFailCount);
}
