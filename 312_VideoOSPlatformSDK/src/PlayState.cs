/*
 * Names the playback direction as signed values: reverse -1, stopped 0, forward 1.
 */
namespace VideoOS.Platform.SDK
{
    internal enum PlayState
    {
        Reverse = -1,
        Stop = 0,
        Forward = 1,
        CustomPlay = 2
    }
}
