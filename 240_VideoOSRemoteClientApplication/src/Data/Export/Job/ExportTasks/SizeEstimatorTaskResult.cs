/*
 * Collects an estimated export size in bytes and presents it as text through BytesToTextConverter.
 */
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    public class SizeEstimatorTaskResult : TaskResult
    {
        public ulong SizeInBytes
        {
            get; private set;
        }

        public string SizeInHumanReadable
        {
            get
            {
               return BytesToTextConverter.ConvertBytesToText(SizeInBytes);
            }
        }

        public SizeEstimatorTaskResult()
        {
            SizeInBytes = 0;
        }

        #region ThreadSafeMethods
        private object _lockObject = new object();

        /// <summary>
        /// Adds to the running total under a lock so that concurrent callers don't lose updates; a
        /// zero value leaves the total unchanged.
        /// </summary>
        public void IncreaseSize(ulong value)
        {
            lock (_lockObject)
            {
                if (value > 0)
                {
                    SizeInBytes += value;
                }
            }
        }


        #endregion

    }
}
