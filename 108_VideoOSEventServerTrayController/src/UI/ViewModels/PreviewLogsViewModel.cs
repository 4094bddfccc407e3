/*
 * Backs a window that shows the lines of the most recently modified log file in one LogDirectory
 * and keeps following that file while the window is open. StartLogFetching picks the file, fills
 * the lines once, and starts a one-second DispatcherTimer. Each tick calls TargetFileChanged,
 * which hands the current line list and the file path to LogHelper.UpdateLogLines and raises Logs.
 * UpdateData, called from outside when a newer log file appears, switches the path, empties the
 * lines and resets the helper, so the next tick reads the new file from scratch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using VideoOS.Event.Server.TrayController.Logs;
using VideoOS.Event.Server.TrayController.Resources;
using VideoOS.Event.Server.TrayController.UI.Views;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Event.Server.TrayController.UI.ViewModels
{
    internal class PreviewLogsViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        private readonly PreviewLogsWindow _previewLogsWindow;
        private string _filePath;
        private bool _disposed;
        private DispatcherTimer _timer;
        private LogDirectory _directory;
        /// <summary>
        /// Lines shown so far. Logs joins them with Environment.NewLine, so an empty list shows as
        /// an empty string.
        /// </summary>
        private List<string> _logLines = new List<string>();
        private LogHelper _logHelper;

        #endregion

        #region Constructors

        public PreviewLogsViewModel(LogDirectory directory, PreviewLogsWindow previewLogsWindow)
        {
            _directory = directory;
            _previewLogsWindow = previewLogsWindow;
            _logHelper = new LogHelper(directory);
            OpenLogFolderCommand = new DelegateCommand(_ => OpenLogFolder());
            OpenLogFileCommand = new DelegateCommand(_ => OpenLogFile());
            CloseCommand = new DelegateCommand(_ => Close());
        }

        #endregion

        #region Properties

        public string Logs => string.Join(Environment.NewLine, _logLines);

        public string PreviewLogsWindowTitle
        {
            get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.PreviewLogsWindowTitle, _filePath); }
        }

        public DelegateCommand OpenLogFolderCommand { get; private set; }

        public DelegateCommand OpenLogFileCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before the window needs a title; if the directory has no log file, the preview
        /// closes once it is shown, as UpdateData closes it.
        /// </summary>
        public void StartLogFetching()
        {
            // The timer is created only here, so Close and Dispose, which both stop it, expect
            // this method to have run first.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += TimerCallback;
            var lastModifiedLogFile = _logHelper.GetLastModifiedLogFile();
            if (lastModifiedLogFile == null)
            {
                // This runs in the window's constructor, before its caller shows it; a window
                // closed here could not be shown, so the close waits for the dispatcher.
                _previewLogsWindow.Dispatcher.BeginInvoke(new Action(Close));
                return;
            }

            _filePath = lastModifiedLogFile.FullName;
            OnPropertyChanged("PreviewLogsWindowTitle");
            // Fills the view at once rather than waiting a second for the first tick.
            TargetFileChanged();
            _timer.Start();
        }

        public void UpdateData()
        {
            var lastModifiedLogFile = _logHelper.GetLastModifiedLogFile();
            if (lastModifiedLogFile == null)
            {
                Close();
                return;
            }

            _filePath = lastModifiedLogFile.FullName;
            OnPropertyChanged("PreviewLogsWindowTitle");
            // No lines are read here. The view stays empty until the next tick, up to a second
            // later, loads them from the new file.
            _logLines = new List<string>();
            _logHelper.Reset();
            _previewLogsWindow.scrollViewer.ScrollToBottom();
        }

        #endregion

        #region Private methods

        private void OpenLogFolder()
        {
            // Process.Start can return null when no new process is started; using skips Dispose on
            // null. Disposing releases only the handle, not the program that was opened.
            using (Process.Start(_directory.FullName))
            {
            }
        }

        private void TargetFileChanged()
        {
            // A file deleted between ticks closes the preview. Ticks never look for a replacement
            // file; only UpdateData does.
            if (!File.Exists(_filePath))
            {
                Close();
                return;
            }

            _logLines = _logHelper.UpdateLogLines(_logLines, _filePath);
            OnPropertyChanged("Logs");
        }

        private void OpenLogFile()
        {
            using (Process.Start(_filePath))
            {
            }
        }

        private void Close()
        {
            _timer.Stop();
            _previewLogsWindow.Close();
        }

        private void TimerCallback(object sender, EventArgs eventArgs)
        {
            TargetFileChanged();
        }

        #endregion

        #region IDispose Members

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _logLines.Clear();
                _logLines = null;
                OpenLogFileCommand = null;
                OpenLogFolderCommand = null;
                CloseCommand = null;
                // Dispose stops the timer but does not close the window.
                _timer.Stop();
                _timer.Tick -= TimerCallback;
                _logHelper.Dispose();
                _logHelper = null;
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
