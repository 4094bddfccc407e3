/*
 * Exposes the machine properties that a data collector reports.
 */
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration
{
    public interface IMachineProperties
    {
        MachineProperty[] Properties { get; }
    }
}
