namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Makes the log client of a user context; the SDK's log assembly sets one on MultiUserEnvironment.
    /// </summary>
    public interface ILogClientFactory
    {
        VideoOS.Platform.Log.LogClient GetLogByContext(UserContext userContext);
    }
}
