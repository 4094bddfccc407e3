/*
 * Stores the hardware acceleration display string and the combined Intel plus Nvidia connection
 * count on the server status; 2 Intel and 1 Nvidia give "Nvidia, Intel" and 3.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Portable.Utilities.ServerHelpers
{
    public static class ServerStatusExtensions
    {
        public static void FillHwAccelratingInfoForTrayManager(this ServerStatus serverStatus)
        {
            string accelType = HwAccelerationHelper.GetHwAccelerationString(serverStatus, out int intelAccelerated, out int nvidiaAccelerated);
            serverStatus.HwAcceleratedType = accelType;
            serverStatus.HwAcceleratedCount = intelAccelerated + nvidiaAccelerated;
        }
    }
}
