using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using static VideoOS.Management.Common.MarkedDataDefinitions;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Reference to marked data on a set of devices.
    /// </summary>
    [DataContract(Name = "MarkedDataReferenceInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class MarkedDataReference2
    {
        /// <summary>
        /// Gets or sets the Marked Data reference.
        /// </summary>
        /// <value>The reference.</value>
        [DataMember]
        public string Reference
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device time.
        /// </summary>
        /// <value>The time.</value>
        [DataMember]
        public DateTime Time
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the devices including the marked data.
        /// </summary>
        /// <value>The devices.</value>
        [DataMember]
        public string[] Devices
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Periodically cleans up expired marked data.
    /// </summary>
    internal class MarkedDataSynchronizationManager : IDisposable
    {
        System.Threading.Timer syncTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedDataSynchronizationManager"/> class.
        /// </summary>
        public MarkedDataSynchronizationManager()
        {
            // No timer runs under module tests, so the cleanup never fires there, and Stop finds a
            // null timer.
            if (GeminiApplicationCore.IsExecutingModuleTest == false)
            {
                const int firstSyncDue = 1 * 60 * 1000; // 1 minute

                // This is a one-shot timer with an infinite period. Each run schedules the next
                // one in its finally block, so runs can never overlap.
                syncTimer = new System.Threading.Timer(SyncTimerCallback, null, firstSyncDue, System.Threading.Timeout.Infinite);
            }
        }

        private void SyncTimerCallback(object state)
        {
            using (GeminiRequestContext requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                try
                {                    
                    MarkedData.CleanExpiredMarkedData(requestContext);                              
                }
                catch (DatabaseException ex)
                {
                    // SQL failures are logged only at Info level and the full exception is kept;
                    // the next run retries.
                    GeminiTrace.Info(TraceType.Security, "An SQL error occurred during cleanup of marked data. Exception={0}", ex.ToString());
                }
                catch (System.Exception ex)
                {
                    // For other failures only the message is logged, without the stack trace.
                    GeminiTrace.Error(TraceType.Security, "A system error occurred in MarkedDataSynchronizationManager clearing expired marked data. Exception message: {0}", ex.Message);
                }
                finally
                {
                    // The 15-minute rearm runs even after a failure, so cleanup keeps going. If
                    // Stop has already disposed the timer or set it to null, the rearm is skipped.
                    System.Threading.Timer timer = syncTimer;
                    if (timer != null)
                    {
                        try
                        {
                            timer.Change((int)TimeSpan.FromMinutes(15).TotalMilliseconds, System.Threading.Timeout.Infinite);
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops the manager. No synchronization is active.
        /// </summary>
        public void Stop()
        {
            if (syncTimer != null)
            {
                // Setting the field to null afterwards makes repeated Stop or Dispose calls
                // harmless.
                syncTimer.Dispose();
                syncTimer = null;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);        
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Finalizer-path calls, with disposing false, leave the timer alone because it is a
            // managed object.
            if (disposing)
            {
                Stop();
            }        
        }
    }
}
