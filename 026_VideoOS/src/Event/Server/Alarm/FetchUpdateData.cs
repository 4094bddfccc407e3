namespace VideoOS.Event.Server.Alarm
{
    using VideoOS.Event.Server.WebService.Alarm;

    /// <summary>
    /// The fetch update data class.
    /// </summary>
    public abstract class FetchUpdateData
    {
    }
}
