/*
 * Groups fixed telemetry action strings into nested static classes, so callers name an action by
 * its path, such as SmartMapInteraction.Navigation.CameraSentToView; because they are const, each
 * value is compiled into the calling code.
 */
namespace VideoOS.RemoteClient.GisMapData.Telemetry
{
    /// <summary>
    /// Constants representing actions used in DRARIVEL Telemetry
    /// </summary>
    class TelemetryStringConstants
    {
        public const string FromSmartMap = "From smart map";

        public static class SmartMapInteraction
        {
            public const string View = "View";
            public const string Status = "Status";
            
            public static class Navigation
            {
                public const string CameraPreviewClicked = "Camera preview clicked";
                public const string ManualRecordingStarted = "Manual recording started";
                public const string ManualRecordingStopped = "Manual recording stopped";
                public const string CameraSentToView = "Camera sent to view";
            }
        }
    }
}
