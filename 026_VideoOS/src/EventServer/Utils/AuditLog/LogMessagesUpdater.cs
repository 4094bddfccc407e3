/*
 * Uploads the culture files from the LogServiceMsgs folder beside the running assembly to the log
 * server, on a pool thread. The write lock shared with the audit loggers is held while the
 * LogClient is pointed at the server and while the upload runs. That way no logger uses the client
 * while its server changes.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.Log;

namespace VideoOS.EventServer.Utils.AuditLog
{
    /// <summary>
    /// Uploads the event server's log message culture files (the LogServiceMsgs folder beside the
    /// executing assembly) to the log server that the audit loggers write to, under their shared lock.
    /// </summary>
    public class LogMessagesUpdater
    {
        private readonly LogClient _logClient;
        private readonly ReaderWriterLockSlim _lockObject;
        private readonly ServerRegisteredServices _serverRegisteredServices;

        public LogMessagesUpdater(LogClient logClient, ReaderWriterLockSlim lockObject, ServerRegisteredServices serverRegisteredServices)
        {
            _logClient = logClient;
            _lockObject = lockObject;
            _serverRegisteredServices = serverRegisteredServices;
        }

        public Task<bool> UploadAsync()
        {
            return Task.Run(() =>
            {
                string directory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LogServiceMsgs");
                _lockObject.EnterWriteLock();
                try
                {
                    // When no log server address is found, the client keeps the server it was
                    // already set to, and the upload goes there. The task's result is whatever
                    // UploadCultureFiles returns. The finally releases the lock even when the
                    // upload throws.
                    string logServerAddress = MapLogger.GetLogServerAddress(_serverRegisteredServices);
                    if (logServerAddress != null)
                    {
                        _logClient.SetServer(logServerAddress);
                    }
                    return _logClient.UploadCultureFiles(directory, false, false, true);
                }
                finally
                {
                    _lockObject.ExitWriteLock();
                }
            });
        }
    }
}
