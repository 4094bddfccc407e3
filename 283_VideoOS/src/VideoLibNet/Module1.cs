namespace VideoLibNet
{
    /// <summary>
    /// The module functions over the native VideoLib renderer. That renderer cannot be had and
    /// XpcoHwndHost makes none, so these are never handed one.
    /// </summary>
    internal static class Module1
    {
        internal static unsafe void StopImVideoLibRenderer(VideoLib.ImVideoLibRenderer* renderer)
        {
            if (renderer != null)
            {
                throw new System.NotSupportedException("The native VideoLib renderer is not available");
            }
        }

        internal static unsafe void ReleaseImVideoLibRenderer2(VideoLib.ImVideoLibRenderer* renderer)
        {
            if (renderer != null)
            {
                throw new System.NotSupportedException("The native VideoLib renderer is not available");
            }
        }
    }
}
