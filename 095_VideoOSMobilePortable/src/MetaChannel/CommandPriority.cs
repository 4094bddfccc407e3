namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Queue priority of a command (CommandMetaData.CommandPriority). Queues put lower values
    /// first, so High is below the default (Normal) and Low above it.
    /// </summary>
    public enum CommandPriority
    {
        High = -1,
        Normal = 0,
        Low = 1,
    }
}
