/*
 * Recorder watch states; Watching and WatchingStartup take the implicit values 2 and 3.
 */
namespace VideoOS.Failover.Service
{
    public enum RecorderWatchState
    {
	    Indeterminate = 0,
	    Connecting = 1,
        Watching,
        WatchingStartup,
	    PossibleFailover = 4,
	    Failover = 5,
    }
}
