/*
 * Configuration giving the maximum number of firmware updates allowed to run at the same time.
 */
namespace VideoOS.Recorder
{
    public interface IFirmwareUpdateConfig
    {
        int MaximumSimultaneousFirmwareUpdates { get; }
    }
}
