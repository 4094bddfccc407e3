namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The steps of moving a device's media from one storage to another, in the order they run.
    /// </summary>
    public enum MoveDeviceSteps
    {
        Prepare,
        Move,
        Complete
    }
}
