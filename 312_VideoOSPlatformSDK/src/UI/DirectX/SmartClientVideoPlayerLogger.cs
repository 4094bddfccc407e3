/*
 * Sends the video player's four log levels to the platform environment log under the "VideoPlayer"
 * source. Only LogError passes true as the first argument; debug, info and warning all pass false.
 */
using VideoOS.UI.Common.WPF.VideoPlayer;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    internal class SmartClientVideoPlayerLogger : LoggerBase
    {
        public override void LogDebug(string message)
        {
            EnvironmentManager.Instance.Log(false, "VideoPlayer", message);
        }
        public override void LogInfo(string message)
        {
            EnvironmentManager.Instance.Log(false, "VideoPlayer", message);
        }
        public override void LogWarning(string message)
        {
            EnvironmentManager.Instance.Log(false, "VideoPlayer", message);
        }
        public override void LogError(string message)
        {
            EnvironmentManager.Instance.Log(true, "VideoPlayer", message);
        }

    }
}
