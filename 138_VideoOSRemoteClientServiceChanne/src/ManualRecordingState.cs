/*
 * Two-state recording flag with explicit values: Inactive is 0, Active is 1.
 */
namespace VideoOS.RemoteClient.ServiceChannel
{
    public enum ManualRecordingState
    {
        Inactive = 0,
        Active = 1
    }
}
