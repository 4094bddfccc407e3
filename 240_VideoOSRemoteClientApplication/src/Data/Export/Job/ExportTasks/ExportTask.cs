/*
 * Base for export tasks. Cancel sets a flag and then calls the DoCancel hook. Execute runs
 * DoExecute and logs any exception, with its inner-exception messages, instead of letting it
 * escape.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    internal abstract class ExportTask
    {
        private ExportJobData _exportJobData;

        /// <summary>
        /// Set by Cancel before DoCancel runs, for DoExecute implementations to check.
        /// </summary>
        protected bool _isCancelled;

        public ExportTask(ExportJobData exportJobData)
        {
            _exportJobData = exportJobData;
        }

        public virtual int Progress { get; protected set; }

        public abstract bool SupportNoVideoData { get; }

        protected ExportJobData ExportJobData => _exportJobData;

        public void Cancel()
        {
            _isCancelled = true;
            DoCancel();
        }

        public virtual void DoCancel()
        { }

        /// <summary>
        /// Messages are chained with " --&gt; ", so an outer A with inner B is logged as A --&gt;
        /// B. The exception is not rethrown, so a thread running this method ends normally.
        /// </summary>
        internal void Execute()
        {
            try
            {
                DoExecute();
            }
            catch (Exception e)
            {
                var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
                if (logger != null) {
                    var msg = e.Message;
                    for (var ex = e.InnerException; ex != null; ex = ex.InnerException)
                        msg += " --> " + ex.Message;

                    logger.LogError("{Name}:Execute() throws an exception with message: {Message}", GetType().Name, msg);
                }
            }
        }

        protected virtual void DoExecute()
        { }
    }
}
