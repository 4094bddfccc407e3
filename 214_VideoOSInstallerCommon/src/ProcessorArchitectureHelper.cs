/*
 * Determines the processor platform in two ways: GetPlatformType asks Windows through
 * GetNativeSystemInfo and maps the architecture code onto PlatformType, and ConvertToPlatform
 * parses a platform name string. Codes or names that match no case fall back to
 * PlatformType.Unknown.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Installer.Common
{
    public static class ProcessorArchitectureHelper
    {
        /// <summary>
        /// GetNativeSystemInfo reports the machine's real architecture even when a 32-bit process
        /// runs under WOW64, which GetSystemInfo would hide.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetNativeSystemInfo", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern void GetNativeSystemInfo(ref SystemInfo sysInfo);

        internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;
        
        public static PlatformType GetPlatformType()
        {
            SystemInfo sysInfo = new SystemInfo();
            GetNativeSystemInfo(ref sysInfo);
            ushort processorArchitecture = sysInfo.wProcessorArchitecture;

            switch (processorArchitecture)
            {
                case PROCESSOR_ARCHITECTURE_INTEL:
                    return PlatformType.X86;
                case PROCESSOR_ARCHITECTURE_IA64:
                    return PlatformType.IA64;
                case PROCESSOR_ARCHITECTURE_AMD64:
                    return PlatformType.X64;
                default:
                    return PlatformType.Unknown;
            }
        }

        /// <summary>
        /// Comparison is against the enum names after upper-casing, so "x64" and "X64" both give
        /// X64 while "amd64" gives Unknown; a null platform throws on ToUpper.
        /// </summary>
        public static PlatformType ConvertToPlatform(this string platform)
        {
            if (platform.ToUpper() == PlatformType.X64.ToString())
                return PlatformType.X64;
            if (platform.ToUpper() == PlatformType.X86.ToString())
                return PlatformType.X86;
            if (platform.ToUpper() == PlatformType.IA64.ToString())
                return PlatformType.IA64;
            if (platform.ToUpper() == PlatformType.ANY.ToString())
                return PlatformType.ANY;
            return PlatformType.Unknown;
        }

        #region Nested type: SYSTEM_INFO

        /// <summary>
        /// Fields are declared in the order and with the widths of the native SYSTEM_INFO, because
        /// the struct is filled by reference from kernel32; reordering or resizing a field would
        /// shift every value after it.
        /// </summary>
        internal struct SystemInfo
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }

        #endregion
    }
}
