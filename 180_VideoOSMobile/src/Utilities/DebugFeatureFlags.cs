namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Feature switches for development builds, ORed into the licence and OEM checks. Nothing in
    /// this build sets them: every flag is false, so only the licence (and OEM setting) decides.
    /// </summary>
    public sealed class DebugFeatureFlags
    {
        private DebugFeatureFlags()
        {
        }

        public static DebugFeatureFlags Instance { get; } = new DebugFeatureFlags();

        public bool MobileEnabled => false;
        public bool AbsEnabled => false;
        public bool PushEnabled => false;
        public bool DirectStreamingEnabled => false;
        public bool AdaptiveStreamingEnabled => false;
        public bool SmartMapEnabled => false;
        public bool TwoStepsVerificationEnabled => false;
        public bool FootagesEnabled => false;
    }
}
