/*
 * Enumerates movement states: stopped, paused, in transition, at position, moving to end.
 */
namespace VideoOS.Recorder
{
    internal enum MoveState
    {
        Stopped,
        Paused,
        InTransition,
        AtPosition,
        MovingToEndPosition
    }
}
