/*
 * Internal playback state, in which Reverse is negative, Stop is zero, and Forward and CustomPlay
 * are positive.
 */
namespace VideoOS.Platform.Client
{
    internal enum PlayState
    {
        Reverse = -1,
        Stop = 0,
        Forward = 1,
        CustomPlay = 2
    }
}
