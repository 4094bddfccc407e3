namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A registered log entry definition: a plain <see cref="LogEntryDefinition"/>, or a state or
    /// change-state wrapper around several, which the log manager tells apart by type.
    /// </summary>
    public interface ILogEntryDefinition
    {
    }
}
