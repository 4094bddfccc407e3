/*
 * Gathers facts about this machine for the management server through platform calls.
 * MachineProperties returns name and value pairs: eight memory figures from GlobalMemoryStatusEx,
 * followed by one speed per network interface. InstalledServices walks a caller-supplied list of
 * service applications and marks those found here. It checks the failover server with the service
 * control manager and every other entry with Windows Installer by upgrade code. Both classes fall
 * back quietly when a native library or entry point is unavailable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;
using VideoOS.Management.Common;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// The machine's memory status and network adapter speeds, reported to the management server.
    /// The newer worker's version is PerfCounterConfiguration/Commands/ReportMachineConfiguration.
    /// </summary>
    internal static class MachineProperties
    {
        internal static MachineProperty[] GetAllProperties()
        {
            var properties = new List<MachineProperty>();
            properties.AddRange(GetMemoryStatus());
            // Every interface that GetAllNetworkInterfaces returns is included, loopback too. Each
            // is named by its Description, with Speed in bits per second written as invariant
            // digits.
            properties.AddRange(NetworkInterface.GetAllNetworkInterfaces().Select(nic => new MachineProperty(nic.Description, nic.Speed.ToString(CultureInfo.InvariantCulture))));
            return properties.ToArray();
        }

        /// <summary>
        /// Names follow the fields of Windows' memory status; a system without that call (Mono off
        /// Windows) has no memory status to report.
        /// </summary>
        private static IEnumerable<MachineProperty> GetMemoryStatus()
        {
            // dwLength must hold the structure's size before the call, as Windows requires for
            // this structure.
            var memory = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
            try
            {
                GlobalMemoryStatusEx(ref memory);
            }
            catch (DllNotFoundException)
            {
                // An unavailable library or entry point yields no memory properties, while
                // interface speeds are still reported.
                return new MachineProperty[0];
            }
            catch (EntryPointNotFoundException)
            {
                return new MachineProperty[0];
            }

            // Values are invariant-culture digits: dwMemoryLoad is a percentage and the others are
            // byte counts.
            return new[]
            {
                new MachineProperty("dwMemoryLoad", memory.dwMemoryLoad.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullAvailExtendedVirtual", memory.ullAvailExtendedVirtual.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullAvailPageFile", memory.ullAvailPageFile.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullAvailPhys", memory.ullAvailPhys.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullAvailVirtual", memory.ullAvailVirtual.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullTotalPageFile", memory.ullTotalPageFile.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullTotalPhys", memory.ullTotalPhys.ToString(CultureInfo.InvariantCulture)),
                new MachineProperty("ullTotalVirtual", memory.ullTotalVirtual.ToString(CultureInfo.InvariantCulture))
            };
        }

        /// <summary>
        /// Field order and widths mirror the native structure, and Sequential layout keeps that
        /// order when the structure is marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX buffer);
    }

    /// <summary>
    /// Marks which of the server's service applications are installed here: the failover server
    /// by its Windows service, the others by a Windows Installer product with their upgrade code.
    /// A system without Windows Installer (Mono off Windows) has none of those products.
    /// </summary>
    internal static class InstalledServices
    {
        /// <summary>
        /// Entries are changed in place, and the same array is returned. FailoverServer, matched
        /// case-sensitively, has IsInstalled set to true or false. Other entries are only ever set
        /// to true, so an entry that is not found keeps whatever value it had.
        /// </summary>
        internal static ServiceApplication[] EnumServiceApplications(ref ServiceApplication[] applicationList)
        {
            foreach (var service in applicationList)
            {
                if (service.ApplicationName.Equals("FailoverServer"))
                {
                    service.IsInstalled = new ServiceControlManager().IsServiceInstalled(OemResources.Instance.FailoverServer.ServiceName);
                }
                else if (IsProductInstalled(service.UpgradeCode))
                {
                    service.IsInstalled = true;
                }
            }
            return applicationList;
        }

        private static bool IsProductInstalled(string upgradeCode)
        {
            var productCode = new StringBuilder(39);
            try
            {
                // Index 0 asks for the first product related to the upgrade code. A zero return
                // means one was found, and its product code is written into the buffer.
                return MsiEnumRelatedProducts(upgradeCode, 0, 0, productCode) == 0;
            }
            catch (DllNotFoundException)
            {
                // Without msi.dll, the product counts as not installed.
                return false;
            }
        }

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiEnumRelatedProducts(string upgradeCode, int reserved, int index, StringBuilder productCode);
    }
}
