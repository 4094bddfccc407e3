namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// What an alarm line session's poll tells the provider (<see cref="AlarmProvider"/>): all changes were read, the
    /// capacity was grown and the session must be read again, or the session is at its maximum capacity.
    /// </summary>
    public enum AlarmSessionPollOutcome
    {
        Complete,
        GrowAndRetry,
        MaximumCapacityReached
    }
}
