/*
 * Exposes server CPU and bandwidth figures as long values.
 */
using VideoOS.EventServer.Communication;
using VideoOS.Mobile.Common;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Management;
using VideoOS.Common.Telemetry;

namespace VideoOS.Mobile.Server.Service.Utilities
{
    public interface IServerStatistics
    {
        long CPU { get; }
        long Bandwidth { get; }
    }
}
