using System.Diagnostics.CodeAnalysis;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.RemoteClient.Application.DRARIVEL;

public class PlatformDebugLog
{
    /// <summary>
    /// Prints lines to the DRARIVEL logger at Debug log level. This exists because the platform logging methods are not exposed and we consider it unacceptable to expose them by DRARIVEL breaking changes.
    /// </summary>
    /// <param name="logLines"></param>
    [SuppressMessage("Design", "CA1031:Do not catch general exception types")]
    public static void DebugLog(params string[] logLines)
    {
        // Any failure here, including a null logger or a null array, is swallowed so callers are
        // never affected by logging.
        try
        {
            foreach (string logLine in logLines)
                LogManager.GetLogger("DRARIVELLogger").LogDebug(logLine);
        }
        catch
        {
            /* Logging is not essential functionality */
        }
    }
}
