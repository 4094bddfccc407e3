/*
 * Kinds of sequence that SequencesGetAroundWithSpan can be asked for.
 */
namespace VideoOS.DatabaseUtility
{
    public enum SequenceType
    {
        MotionSequence = 1,
        RecordingSequence = 0,
        RecordingWithTriggerSequence = 2
    }
}
