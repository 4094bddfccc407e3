/*
 * Start blocks until a database connection opens through the retryable connection manager, which
 * clears DbNotInitialized and returns true. It also stops if Close is called from another thread.
 * After each failure it waits 15 seconds in one-second steps, checking the volatile _close flag at
 * every step. So Close ends the wait within about a second, and Start then returns false.
 */
using System;
using System.Globalization;
using System.Threading;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;

namespace VideoOS.Event.Server
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class SQLManager
    {
        private volatile bool _close;

        public SQLManager()
        {
            this._close = false;
        }

        public bool Start()
        {
            while (!this._close)
            {
                try
                {
                    DBConnectionManager.SqlConnectionManager.ExecuteRetryable((sqlConnection =>
                    {
                        sqlConnection.Open();
                        DBConnectionManager.DbNotInitialized = false;
                    }));
                    Log.Info(this, "Database connection established.");
                    return true;
                }
                catch (Exception e)
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to connect to the database with message: {0}\r\nRetrying in 15 seconds.", (object)e.Message), e);
                    for (int index = 0; index < 15 && !this._close; ++index)
                        Thread.Sleep(1000);
                }
            }
            return false;
        }

        public void Close()
        {
            this._close = true;
        }
    }
}
