/*
 * Lists GPU value kinds; DecoderLoad is zero, so default values select it.
 */
namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

public enum NvidiaSampleType
{
    DecoderLoad,
    DeviceLoad,
    GetMemoryUsage,
    None
}
