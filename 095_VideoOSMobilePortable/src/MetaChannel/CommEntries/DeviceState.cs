namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Configuration state of a registered device, as sent in a heartbeat.
    /// </summary>
    public enum DeviceState
    {
        Disabled = 0,
        Enabled,
        MarkedForDeletion,
        Authorized,
        Discarded,
    }
}
