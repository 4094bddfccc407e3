/*
 * Log severity levels, numbered from Error (0) to Debug (3).
 */
namespace VideoOS.Log
{
    public enum Severity
    {
        Error = 0,
        Warning = 1,
        Info = 2,
        Debug = 3
    }
}
