/*
 * Enumerates when storage is monitored: never, always, if a bank is added, or until one is.
 */
namespace VideoOS.Recorder
{
    internal enum StorageMonitorOption
    {
        Never,
        Always,
        IfBankAdded,
        UntilBankAdded
    }
}
