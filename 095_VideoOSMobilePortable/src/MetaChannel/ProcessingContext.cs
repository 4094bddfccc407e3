namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Whether a command must be processed in order with the others or may run alongside them.
    /// </summary>
    public enum ProcessingContext
    {
        SyncOnly = 0,
        AsyncPossible,
    }
}
