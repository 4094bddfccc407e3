/*
 * Contract for an object that can render itself as one log-entry string.
 */
namespace VideoOS.Mobile.Windows.Log
{
    public interface ILogEntry
    {
        string GetLogEntry();
    }
}
