/*
 * Builds a snapshot of this machine as name/value string pairs: memory figures from the native
 * GlobalMemoryStatusEx call, followed by one entry per network interface giving its speed. Each
 * read of Properties gathers both sets again and concatenates them, memory first. Every number is
 * formatted with the invariant culture, so values do not vary with the service's locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;

public class MachineProperties : IMachineProperties
{
    /// <summary>
    /// Nothing is cached, so each get queries the operating system again and may return different
    /// values.
    /// </summary>
    public MachineProperty[] Properties
    {
        get
        {
            var machineProperties = new List<MachineProperty>();
                
            machineProperties.AddRange(GetMemoryStatus());
            machineProperties.AddRange(GetAdapterProperties());

            return machineProperties.ToArray();
        }
    }

    private static IEnumerable<MachineProperty> GetMemoryStatus()
    {
        // The call below fills this structure in place, and the fields are read only after that
        // call returns.
        var memory = new NativeMethods.MEMORYSTATUSEX();
        NativeMethods.GlobalMemoryStatusEx(memory);

        var properties = new List<MachineProperty>
        {
            new("dwMemoryLoad", memory.dwMemoryLoad.ToString(CultureInfo.InvariantCulture)),
            new("ullAvailExtendedVirtual",
                memory.ullAvailExtendedVirtual.ToString(CultureInfo.InvariantCulture)),
            new("ullAvailPageFile", memory.ullAvailPageFile.ToString(CultureInfo.InvariantCulture)),
            new("ullAvailPhys", memory.ullAvailPhys.ToString(CultureInfo.InvariantCulture)),
            new("ullAvailVirtual", memory.ullAvailVirtual.ToString(CultureInfo.InvariantCulture)),
            new("ullTotalPageFile", memory.ullTotalPageFile.ToString(CultureInfo.InvariantCulture)),
            new("ullTotalPhys", memory.ullTotalPhys.ToString(CultureInfo.InvariantCulture)),
            new("ullTotalVirtual", memory.ullTotalVirtual.ToString(CultureInfo.InvariantCulture))
        };

        return properties.ToArray();
    }

    private static IEnumerable<MachineProperty> GetAdapterProperties()
    {
        // The key is the adapter description, so adapters that share a description produce
        // duplicate names and all of them are kept. The value is the reported speed in bits per
        // second.
        return NetworkInterface.GetAllNetworkInterfaces().Select(nic => new MachineProperty(nic.Description, nic.Speed.ToString(CultureInfo.InvariantCulture))).ToArray();
    }
}
