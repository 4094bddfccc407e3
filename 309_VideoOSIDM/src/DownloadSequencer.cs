/*
 * Runs the installer download as a two-step task suite: DownloadTask fetches the file, then
 * ExecuteInstallerTask launches it, and DownloadTaskSuite passes the file path between them. Set
 * LanguageId, PartnerId and IDMId before Download, because they are copied into the tasks when the
 * suite is built. Download blocks until the suite finishes, so the Begin/End pairs run it, or
 * Cancel, on a thread-pool thread through delegate BeginInvoke. Cancel, Pause, IsRunning and
 * IsDownloading act on the suite from other threads; until Download has created it, they do
 * nothing or report false.
 */
using System;

using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Sequencer;
using VideoOS.SoftwareManager.Core.Utils;

using VideoOS.IDM.IDM2LocalService;

namespace VideoOS.IDM
{
    /// <summary>
    /// Task sequnecer managing the download task
    /// </summary>
    public class DownloadSequencer : TaskSequencer
    {
        #region Instance variables
        private WebService _webService;

        private TaskSequencerSuite _taskSuite;
        private DownloadTask _downloadTask;
        private ExecuteInstallerTask _executeTask;

        public string LanguageId { get; set; }
        public string PartnerId { get; set; }
        public Guid IDMId { get; set; }

        #endregion

        public TaskSuite TaskSuite
        {
            get { return _taskSuite; }
        }

        public DownloadSequencer(WebService webService) : base()
        {
            _downloadTask = null;
            _webService = webService;
            Constants.AUDITLOG_ENABLED = false;
        }

        #region asynchronous Begin and End support
        public IAsyncResult BeginDownload(AsyncCallback callback, object asyncState)
        {
            DownloadDelegate dd = new DownloadDelegate(Download);
            // The delegate itself is passed as the async state so that EndDownload can recover it
            // from the IAsyncResult and call EndInvoke, which returns the TaskResult or rethrows
            // an exception raised by Download.
            return dd.BeginInvoke(callback, dd);
        }

        public TaskResult EndDownload(IAsyncResult asyncResult)
        {
            DownloadDelegate dd = (DownloadDelegate)asyncResult.AsyncState;
            return dd.EndInvoke(asyncResult);
        }

        private delegate TaskResult DownloadDelegate();

        public IAsyncResult BeginCancel(AsyncCallback callback, object asyncState)
        {
            BeginCancelDelegate beginCancelDelegate = new BeginCancelDelegate(Cancel);
            return beginCancelDelegate.BeginInvoke(callback, beginCancelDelegate);
        }

        public void EndCancel(IAsyncResult asyncResult)
        {
            BeginCancelDelegate beginCancelDelegate = (BeginCancelDelegate)asyncResult.AsyncState;
            beginCancelDelegate.EndInvoke(asyncResult);
        }

        private delegate void BeginCancelDelegate();
        #endregion

        public TaskResult Download()
        {
            DownloadTaskSuiteObserver obs = new DownloadTaskSuiteObserver(this);
            _taskSuite = new DownloadTaskSuite(VideoOS.Installer.Sequencer.TaskSeqencerDirection.Forward);

            _downloadTask = new DownloadTask(_webService, LanguageId);
            _executeTask = new ExecuteInstallerTask(LanguageId, PartnerId, IDMId);
            
            // Order matters here: DownloadTaskSuite expects the ExecuteInstallerTask at the index
            // right after the DownloadTask.
            _taskSuite.AddTask(_downloadTask);
            _taskSuite.AddTask(_executeTask);

            _taskSuite.AttachObserver(obs);

            return _taskSuite.Start();
        }

        public void Cancel()
        {

            if (_taskSuite != null)
                _taskSuite.Stop();
        }

        public void Pause()
        {
            if (_taskSuite != null)
                _taskSuite.CurrentTask.Pause();
        }

        public bool IsRunning()
        {
            return _taskSuite != null && _taskSuite.Status == TaskStatus.Running;
        }

        internal bool IsDownloading()
        {
            return _downloadTask != null && _downloadTask.IsDownloading();
        }
    }
}
