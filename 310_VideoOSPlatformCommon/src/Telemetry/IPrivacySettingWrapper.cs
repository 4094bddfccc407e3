/*
 * One query: whether telemetry collection is enabled by the privacy setting.
 */
namespace VideoOS.Platform.Common.Telemetry
{
    internal interface IPrivacySettingWrapper
    {
        bool GetCollectTelemetryEnabled();
    }
}
