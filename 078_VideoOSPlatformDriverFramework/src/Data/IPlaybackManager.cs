/*
 * Search options for PlaybackManager: how MoveTo picks a position by time, how Navigate steps, and
 * which sequences GetSequences lists.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public enum MoveCriteria
    {
        Before,
        AtOrBefore,
        After,
        AtOrAfter
    }

    public enum NavigateCriteria
    {
        First,
        Last,
        Next,
        Previous,
        NextSequence,
        PreviousSequence
    }

    public enum SequenceType
    {
        Recording,
        Motion
    }
}
