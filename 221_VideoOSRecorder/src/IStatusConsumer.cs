using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Returns true when the change from statusA to statusB matters to this consumer, so irrelevant
    /// changes are not delivered.
    /// </summary>
    interface IStatusConsumer
    {
        bool IsChangesRelevant(StatusBase statusA, StatusBase statusB);
    }
}
