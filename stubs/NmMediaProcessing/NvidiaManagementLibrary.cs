// Stand-in for NVIDIA's management library (NVML), which the native half of
// VideoOS.Platform.MediaProcessing (069) queries for NVIDIA GPUs and their load. Neither NVML nor an
// NVIDIA card can be had here: the library is never available and finds no device.
using System;

namespace NmHardwareInformation
{
    public static class NvidiaManagementLibrary
    {
        public static bool IsAvailable
        {
            get { return false; }
        }

        public static uint DeviceCount
        {
            get { return 0; }
        }

        public static string GetDeviceName(uint index)
        {
            throw NoDevice(index);
        }

        public static uint GetUtilization(uint index)
        {
            throw NoDevice(index);
        }

        public static uint GetMemoryUsage(uint index)
        {
            throw NoDevice(index);
        }

        public static uint GetDecoderUtilization(uint index)
        {
            throw NoDevice(index);
        }

        private static Exception NoDevice(uint index)
        {
            return new ArgumentOutOfRangeException(nameof(index), index, "No NVIDIA device has this index.");
        }
    }
}
