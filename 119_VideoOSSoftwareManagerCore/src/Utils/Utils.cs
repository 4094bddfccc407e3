/*
 * Holds logging state for the whole process: one LogClient that points at a local log server and
 * keeps a file queue under the common application data folder, plus application and task loggers
 * built on that client. Each of the three is created lazily on first access, using double-checked
 * locking on one shared lock object, so every caller gets the same instance. SetLogger also goes
 * through the lazy client, and the other members build log folder paths and timestamp strings.
 */
using System.IO;
using System.Threading;
using VideoOS.Log;
using VideoOS.Log.XPSM_en_US;

namespace VideoOS.SoftwareManager.Core.Utils
{
    public static class Utils
    {
        static object _lock;
        static LogClient _logClient;
        static XPSMLog _appLog;
        static XPSMLog.TaskLog _taskLog;

        static Utils()
        {
            _lock = new object();
        }

        /// <summary>
        /// The outer null test skips the lock once the client exists. The inner test stops two
        /// threads that both saw null from each creating a client. The client is fully configured
        /// in a local variable before Interlocked.Exchange publishes it, so other threads never see
        /// an instance that is only partly set up.
        /// </summary>
        private static LogClient LogClient
        {
            get 
            {
                if (_logClient == null)
                { 
                    lock(_lock)
                    {
                        if (_logClient == null)
                        {
                            var logClient = new LogClient();
                            logClient.SetServer("http://localhost:25340");
                            string commonAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                            string smLogPath = Path.Combine(Path.Combine(commonAppDataPath, OEMUtils.CompanyName), OEMUtils.ProductName);
                            // Queued entries go to CommonApplicationData\<company name>\<product
                            // name>, the same folder that LocalTopDirectoryForLogDirectories
                            // extends with a host name.
                            logClient.SetFileQueuePath(smLogPath);
                            logClient.SetFileQueueFlushSize(1);
                            logClient.TrustCultureFiles();
                            Interlocked.Exchange(ref _logClient, logClient);
                        }
                    }
                }
                return _logClient; 
            }
        }

        public static XPSMLog AppLog
        {
            get
            {
                if (_appLog == null)
                {
                    lock (_lock)
                    {
                        if (_appLog == null)
                        {
                            // This reads LogClient while _lock is held. That works because .NET
                            // monitors are reentrant, so the nested lock taken inside LogClient
                            // does not deadlock.
                            var appLog = new XPSMLog(LogClient);
                            Interlocked.Exchange(ref _appLog, appLog);
                        }
                    }
                }
                return _appLog;
            }
        }

        public static XPSMLog.TaskLog TaskLog
        {
            get
            {
                if (_taskLog == null)
                {
                    lock (_lock)
                    {
                        if (_taskLog == null)
                        {
                            // The task logger shares the single LogClient with AppLog, so both
                            // send to the same server and file queue.
                            var taskLog = new XPSMLog.TaskLog(LogClient);
                            Interlocked.Exchange(ref _taskLog, taskLog);
                        }
                    }
                }
                return _taskLog;
            }
        }

        /// <summary>
        /// Set the logger to be used always.
        /// </summary>
        /// <param name="log">The logger to use</param>
        public static void SetLogger(ILog log)
        {
            // Reading LogClient first creates and configures the client if needed, so this can be
            // called before any log has been used.
            LogClient.Initialize(log);
        }

        /// <summary>
        /// Example: CommonApplicationData\Calbevia\Calbevia Software Manager\host1.
        /// </summary>
        public static string LocalTopDirectoryForLogDirectories(string hostname)
        {
            // For hostname "host1" the result is CommonApplicationData\<company name>\<product
            // name>\host1. The folder is not created here.
            string dir = Path.Combine(OEMUtils.CompanyName, OEMUtils.ProductName);
            dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), dir);
            dir = Path.Combine(dir, hostname);
            return dir;
        }

        /// <summary>
        /// Gets be textual version of DateTime.Now used for filenames - example string: 20130213_095833
        /// </summary>
        /// <value>The date time dot now.</value>
        public static string DateTimeDotNow
        {
            get
            {
                // This uses local time on a 24-hour clock, so 21:58:33 gives a suffix of
                // "_215833". The resolution is one second, so two calls within the same second
                // return the same text.
                return System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
            }
        }
    }
}
