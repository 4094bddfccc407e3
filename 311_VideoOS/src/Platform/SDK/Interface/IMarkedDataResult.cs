/*
 * Outcome of one marked-data operation: the marked data, a status and any devices that faulted.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataResult
    {
        IFaultDevice[] FaultDevices { get; set; }
        IMarkedData MarkedData { get; set; }
        IResultStatus Status { get; set; }
    }
}
