namespace VideoOS.Mobile.Portable.Log
{
    /// <summary>
    /// Receiver of log events; Logger.Instance forwards to its Implementer.
    /// </summary>
    public interface ILog
    {
        void Log(LogContent content, string origin, string text, object dump = null);
    }
}
