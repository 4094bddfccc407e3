using SharpDX.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    /// <summary>
    /// Environment is a helper static class for initializing MediaFactory, before calling other stuff from here.
    /// </summary>
    public static class Environment
    {
        public static void Initialize()
        {
            // Passes the version value that MediaFactory.Startup expects; everything in this
            // namespace assumes this has run first.
            MediaFactory.Startup(0x20070, 0);
        }

        public static void Cleanup()
        {
            MediaFactory.Shutdown();
        }
    }
}
