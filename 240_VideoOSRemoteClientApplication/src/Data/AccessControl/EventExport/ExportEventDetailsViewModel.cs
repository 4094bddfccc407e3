/*
 * Provides the view models for the access-control event export. ExportEventDetailsViewModel
 * derives status text, visibilities and error rows from the ExportState and faulted systems in
 * ExportSettings, and opens the finished report or its folder through the shell. The
 * ExportEventErrorMessage types are the rows it returns. ExportEventDialogViewModel holds the
 * report name, destination and options before the export. It fills in the event count
 * asynchronously and enables the report button only once a valid file path exists and a count has
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Read-only view model; every property is recomputed from ExportSettings on each read, and the
    /// class raises no change notifications.
    /// </summary>
    internal class ExportEventDetailsViewModel
    {
        private readonly ExportSettings _exportSettings;

        public ICommand OpenReportCommand { get; private set; }
        public ICommand OpenFolderCommand { get; private set; }

        public ExportEventDetailsViewModel(ExportSettings exportSettings)
        {
            OpenReportCommand = new DelegateCommand(o => OpenReport());
            OpenFolderCommand = new DelegateCommand(o => OpenFolder());

            _exportSettings = exportSettings;
        }

        /// <summary>
        /// Depends only on faulted systems, not on the export state.
        /// </summary>
        public bool ExportHasErrorsOrImportantInfo
        {
            get
            {
                return HasAnyErrorsOrImportantInfo;
            }
        }

        /// <summary>
        /// Visible only when a destination file is set and the state is Complete or
        /// CompletedWithErrors; every other state, including Failed, hides it.
        /// </summary>
        public Visibility ExportLocationVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ExportLocation))
                {
                    switch (_exportSettings.ExportState)
                    {
                        case ExportState.NotStarted:
                        case ExportState.InProgress:
                        case ExportState.Stopping:
                        case ExportState.Stopped:
                            return Visibility.Hidden;

                        case ExportState.Complete:
                        case ExportState.CompletedWithErrors:
                            return Visibility.Visible;

                        case ExportState.Failed:
                            return Visibility.Hidden;

                        default:
                            break;
                    }
                }
                return Visibility.Hidden;
            }
        }

        public string ExportLocationFolder
        {
            get
            {
                return _exportSettings.DestinationFolder;
            }
        }

        public string ExportLocation
        {
            get
            {
                return _exportSettings.DestinationFile;
            }
        }

        public Uri ExportLocationUri
        {
            get
            {
                try
                {
                    return new Uri("file://" + ExportLocation);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unfinished and stopped states show no status text.
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (_exportSettings.ExportState)
                {
                    case ExportState.NotStarted:
                    case ExportState.InProgress:
                    case ExportState.Stopping:
                    case ExportState.Stopped:
                        return "";

                    case ExportState.Complete:
                        return Resources.Strings.ExportDetailsStatusTextCompleted;
                    case ExportState.CompletedWithErrors:
                        return Resources.Strings.ExportDetailsStatusTextCompletedWithErrors;
                    case ExportState.Failed:
                        return Resources.Strings.ExportDetailsStatusTextFailed;
                    default:
                        break;
                }
                return "";
            }
        }

        /// <summary>
        /// Unlike ExportLocationVisibility, this does not check whether a destination file is set.
        /// </summary>
        public Visibility OpenButtonVisibility
        {
            get
            {
                switch (_exportSettings.ExportState)
                {
                    case ExportState.Complete:
                    case ExportState.CompletedWithErrors:
                        return Visibility.Visible;

                    default:
                        return Visibility.Hidden;
                }
            }
        }

        public Visibility ExportErrorResultVisibility
        {
            get
            {
                return GetVisibility(ExportErrorResults);
            }
        }

        /// <summary>
        /// A new list is built on each read. Failed yields one unknown-error row, and
        /// CompletedWithErrors yields one row per faulted system, so two faulted systems give two
        /// rows.
        /// </summary>
        public List<ExportEventErrorMessage> ExportErrorResults
        {
            get
            {
                switch (_exportSettings.ExportState)
                {
                    case ExportState.NotStarted:
                    case ExportState.InProgress:
                    case ExportState.Stopping:
                    case ExportState.Stopped:
                    case ExportState.Complete:
                        return new List<ExportEventErrorMessage>();
                    case ExportState.Failed:
                        return new List<ExportEventErrorMessage> { new ExportUnknownErrorMessage() };
                    case ExportState.CompletedWithErrors:
                        return _exportSettings.FaultedSystems.Select(t => new ExportEventServerErrorMessage(t)).ToList<ExportEventErrorMessage>();
                    default:
                        return new List<ExportEventErrorMessage>();
                }
            }
        }

        /// <summary>
        /// LocalPath turns the file URI back into a local path. Only the three caught exception
        /// types are logged with the path; any other exception propagates to the command.
        /// </summary>
        private void OpenReport()
        {
            string path = "";
            try
            {
                path = ExportLocationUri.LocalPath;
                Process.Start(new ProcessStartInfo(path));
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                WriteExceptionLog(fileNotFoundException, path);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                WriteExceptionLog(win32Exception, path);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                WriteExceptionLog(invalidOperationException, path);
            }
        }

        /// <summary>
        /// Same flow as OpenReport, but it uses the destination folder directly instead of a URI.
        /// </summary>
        private void OpenFolder()
        {
            string path = "";
            try
            {
                path = ExportLocationFolder;
                Process.Start(new ProcessStartInfo(path));
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                WriteExceptionLog(fileNotFoundException, path);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                WriteExceptionLog(win32Exception, path);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                WriteExceptionLog(invalidOperationException, path);
            }
        }

        /// <summary>
        /// If no logger named ClientLogger is returned, the failure is silently dropped.
        /// </summary>
        private static void WriteExceptionLog(Exception ex, string path)
        {
            var log = LogManager.GetLogger("ClientLogger");
            if (log != null)
            {
                log.LogError("Opening the Access Control report path failed with exception: " + ex.Message + ". The path was: " + path);
            }
        }

        /// <summary>
        /// Collapsed rather than Hidden, so an empty error list reserves no layout space.
        /// </summary>
        private static Visibility GetVisibility(IEnumerable<ExportEventErrorMessage> results)
        {
            return results.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool HasAnyErrorsOrImportantInfo
        {
            get
            {
                if (_exportSettings.FaultedSystems.Count() > 0)
                {
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// One error row shown in the details view: its text and severity level.
    /// </summary>
    internal class ExportEventErrorMessage
    {
        public string Message { get; set; }
        public MessageLevel MessageLevel { get; set; }
    }

    /// <summary>
    /// The message is formatted with the server name, and its level is always Error.
    /// </summary>
    internal class ExportEventServerErrorMessage : ExportEventErrorMessage
    {
        public ExportEventServerErrorMessage(string server)
        {
            Message = string.Format(CultureInfo.CurrentCulture, Resources.Strings.ExportServerFailMessage, server);
            MessageLevel = MessageLevel.Error;
        }
    }

    internal class ExportUnknownErrorMessage : ExportEventErrorMessage
    {
        public ExportUnknownErrorMessage()
        {
            Message = Resources.Strings.ExportUnknownErrorMessage;
            MessageLevel = MessageLevel.Error;
        }
    }


    /// <summary>
    /// Dialog state for starting an export; it notifies bindings through PropertyChanged.
    /// </summary>
    public class ExportEventDialogViewModel : INotifyPropertyChanged
    {
        private string _eventCountText = "";
        private int? _eventCount = null;
        private string _destination = "";
        private string _name = "";
        private IEnumerable<ExportFilterData> _filter;
        private ExportEventUserData _exportEventUserData;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // RapportButtonEnabled is notified too, because FullPath and therefore its
                // validity depend on Name.
                _name = value;
                NotifyPropertyChanged("Name");
                NotifyPropertyChanged("RapportButtonEnabled");
            }
        }
        public string Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
                // The value is also written into the user data, so PersistUserData saves the last
                // chosen destination.
                _exportEventUserData.ExportPath = value;
                NotifyPropertyChanged("Destination");
                NotifyPropertyChanged("RapportButtonEnabled");
            }
        }
        public string Comment { get; set; }
        public int EventCount
        {
            get
            {
                // Reads 0 while the count is still unknown (null); RapportButtonEnabled uses the
                // null state, not this value.
                if (_eventCount == null)
                {
                    return 0;
                }

                return _eventCount.Value;
            }
            set
            {
                // Comparing with the nullable field means the first assignment, even 0, counts as
                // a change, so the text updates and the button can become enabled.
                if (_eventCount != value)
                {
                    _eventCount = value;
                    EventCountText = string.Format(CultureInfo.CurrentCulture, Resources.Strings.ExportNumberOfEvents, _eventCount);
                    NotifyPropertyChanged("RapportButtonEnabled");
                }
            }
        }
        public string EventCountText
        {
            get
            {
                return _eventCountText;
            }
            set
            {
                _eventCountText = value;
                NotifyPropertyChanged("EventCountText");

            }
        }
        public IEnumerable<ExportFilterData> Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
                NotifyPropertyChanged("Filter");
            }
        }
        public bool IncludeSnapshots { get; set; }
        public bool RapportButtonEnabled
        {
            get
            {
                // Requires both a valid .pdf path and a loaded count; until GetEstimatedEventCount
                // succeeds the button stays disabled.
                return FilePathValidator.IsFilePathValid(FullPath) && _eventCount != null;
            }
        }

        public string FullPath
        {
            get
            {
                // For Destination "C:\Reports" and Name "Report" this gives
                // "C:\Reports\Report.pdf".
                return Path.Combine(Destination, Name + ".pdf");
            }

        }

        public ExportEventDialogViewModel(ExportEventUserData exportUserData, IEnumerable<ExportFilterData> filter)
        {
            var timeZoneManager = TinyIoC.TinyIoCContainer.Current.Resolve<VideoOS.UI.Common.Managers.ITimeZoneManager>();

            // The user data is loaded before its ExportPath is read below.
            exportUserData.LoadExportEventUserData();

            // This must be assigned before Destination is set, because the Destination setter
            // writes into this object.
            _exportEventUserData = exportUserData;
            Filter = filter;
            // The default name embeds the current local time, with characters that are invalid in
            // file names replaced.
            var time = FilePathValidator.ReplaceInvalidChars(timeZoneManager.ConvertAndFormat("G", DateTime.Now));
            Name = string.Format(CultureInfo.CurrentCulture, Resources.Strings.ExportDocumentAccessReportWithTime, time);
            Destination = exportUserData.ExportPath;
            IncludeSnapshots = true;
            // The field is set directly with a loading placeholder; no notification is raised
            // here.
            _eventCountText = string.Format(CultureInfo.CurrentCulture, Resources.Strings.ExportNumberOfEvents, Resources.Strings.ExportNumberOfEventsLoading);
        }

        /// <summary>
        /// async void: exceptions from the count query are not observed by the caller, and
        /// EventCount is set when the query succeeds; failures are logged.
        /// </summary>
        public async void GetEstimatedEventCount(VideoOS.EventServer.Communication.AccessControl.Client.SearchGroup searchGroup,
                VideoOS.EventServer.Communication.AccessControl.Client.SearchOrders searchOrders, IEnumerable<Guid> systems)
        {
            // Each query gets a fresh id.
            Guid id = Guid.NewGuid();
            try
            {
                var result = await VideoOS.RemoteClient.AccessControl.AccessControlManager.Instance.SearchEventCountAsync(id, searchGroup, searchOrders, systems);
                // EventCount is set only on success; after a failure it stays null, so the report
                // button stays disabled.
                EventCount = result.Count;
            }
            catch (Exception ex)
            {
                var log = LogManager.GetLogger("ClientLogger");
                if (log != null)
                {
                    log.LogError("Access Control event count query failed with exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Saves the user data, including the destination written by the Destination setter.
        /// </summary>
        internal void PersistUserData()
        {
            _exportEventUserData.PersistLoadExportEventUserData();
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied first so an unsubscribe between the null check and the call
            // cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged
    }
}
