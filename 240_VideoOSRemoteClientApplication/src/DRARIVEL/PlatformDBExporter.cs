/*
 * Builds a Smart Client Player-format export job from the camera, audio and metadata items and
 * option properties set on the instance, then reports that job's progress and errors through
 * polled properties. StartExport copies the settings into an ExportData, adds one interval per
 * device, maps the encryption strength, validates, and hands a new ExportJob to the application's
 * job manager. Progress, LastError and LastErrorString read the job's state. Before a job exists,
 * they fall back to the message StartExport stored when it rejected the export. EndExport detaches
 * from the job and resets the device lists, so polling has to finish before it is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using EncryptionStrength = VideoOS.Platform.Data.EncryptionStrength;
using Item = VideoOS.Platform.Item;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Export class that can be used to start export in VideoOS Remote Client
    /// </summary>
    public class PlatformDBExporter : IDBExporter
    {
        /// <summary>
        /// Resolved once in the constructor. StartExport uses it to pick a free export name, to run
        /// full validation and to turn a failed result into error text.
        /// </summary>
        private readonly IExportDataValidator _exportDataValidator;

        /// <summary>
        /// Creates a new <see cref="PlatformDBExporter"/> instance.
        /// </summary>
        public PlatformDBExporter()
        {
            _exportDataValidator = NotRecommendedIoCUtils.ResolveDependency<IExportDataValidator>(true);

            // Defaults apply until the caller sets the properties: no compression, no encryption,
            // AES256 strength, and output to disk only.
            Compression = false;
            Encryption = false;
            Password = "";
            // The default name joins the current date and time, each formatted by the current
            // culture. Each string is passed through FilePathValidator.ReplaceInvalidChars before
            // the two are joined with a space.
            ExportName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToShortDateString()), FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToLongTimeString()));
            EncryptionStrength = EncryptionStrength.AES256;
            ExportToDisk = true;
            ExportToMediaBurner = false;
        }

        /// <summary>
        /// This method will be called directly after new and before all other methods.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// This method will be called before dispose
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// The backing field is read directly by StartExport. The setter swaps null for an empty
        /// list, and EndExport replaces the field with a fresh list.
        /// </summary>
        private List<Item> _cameraList = new List<Item>();

        /// <summary>
        /// Gets or sets the camera list.
        /// </summary>
        /// <value>
        /// The camera list.
        /// </value>
        public override List<Item> CameraList
        {
            get { return _cameraList; }
            // Assigning null gives an empty list, so later enumeration never meets a null list set
            // through this property.
            set { _cameraList = value ?? new List<Item>(); }
        }

        private List<Item> _audioList = new List<Item>();

        /// <summary>
        /// Gets or sets the audio list.
        /// </summary>
        /// <value>
        /// The audio list.
        /// </value>
        public override List<Item> AudioList
        {
            get { return _audioList; }
            set { _audioList = value ?? new List<Item>(); }
        }

        private List<Item> _metadataList = new List<Item>();

        /// <summary>
        /// Gets or sets the metadata list.
        /// </summary>
        /// <value>
        /// The metadata list.
        /// </value>
        public override List<Item> MetadataList
        {
            get { return _metadataList; }
            set { _metadataList = value ?? new List<Item>(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [compression].
        /// </summary>
        /// <value><c>true</c> if [compression]; otherwise, <c>false</c>.</value>
        public override bool Compression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [encryption].
        /// </summary>
        /// <value><c>true</c> if [encryption]; otherwise, <c>false</c>.</value>
        public override bool Encryption { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public override string Password { get; set; }

        /// <summary>
        /// Gets the viewer paths.
        /// </summary>
        /// <value>The viewer paths.</value>
        public override string[] ViewerPaths { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        public override string Path { get; set; }

        /// <summary>
        /// Gets or sets the encryption strength.
        /// </summary>
        public override EncryptionStrength EncryptionStrength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include player].
        /// </summary>
        public override bool IncludePlayer { get; set; }

        /// <summary>
        /// Holds the reason the last StartExport refused to create a job. When no job exists,
        /// LastError reports 101 if this is non-blank, and LastErrorString returns it.
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        /// <summary>
        /// Start export
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        public override bool StartExport(DateTime start, DateTime end)
        {
            // Cleared on every call so that a message from an earlier rejected attempt is not
            // reported for this one.
            _lastErrorMessage = string.Empty;

            ExportData exportData = new ExportData(true);
            exportData.BaseExportName = ExportName;
            exportData.ExportPath = Path;
            exportData.ExportToOptics = ExportToMediaBurner;

            // The default interval matches the interval given to each device below, so every
            // device covers the same start-to-end span.
            exportData.DefaultTimeInterval = new TimeInterval(start, end);

            if (exportData.ExportToOptics)
            {
                // Detection runs only when no recorder is known yet. The drive letter is then
                // taken from MediaBurnerDriverLetter regardless of what detection found.
                if (Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectedRecorders.Count == 0) //try to detect recorder
                {
                    Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectRecorders();
                }

                exportData.OpticalRecorderDriveLetter = MediaBurnerDriverLetter.ToString();
            }

            exportData.ExportToPath = ExportToDisk;

            if (_cameraList != null)
            {
                // Each camera becomes its own ExportSettings, keyed by the item's FQID.ObjectId
                // and named after the item, and is added with the full start-to-end interval. The
                // audio and metadata loops below add their items in the same way.
                foreach (Item item in _cameraList)
                {
                    ExportSettings exportSettings = new ExportSettings();
                    exportSettings.ExportDeviceSetting = new ExportDeviceSetting();
                    exportSettings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    exportSettings.ExportDeviceSetting.DeviceName = item.Name;
                    exportData.TryAddInterval(exportSettings, new TimeInterval(start, end));
                }
            }

            if (_audioList != null)
            {
                foreach (Item item in _audioList)
                {
                    ExportSettings exportSettings = new ExportSettings();
                    exportSettings.ExportDeviceSetting = new ExportDeviceSetting();
                    exportSettings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    exportSettings.ExportDeviceSetting.DeviceName = item.Name;
                    exportData.TryAddInterval(exportSettings, new TimeInterval(start, end));
                }
            }

            if (_metadataList != null)
            {
                foreach (Item item in _metadataList)
                {
                    ExportSettings exportSettings = new ExportSettings();
                    exportSettings.ExportDeviceSetting = new ExportDeviceSetting();
                    exportSettings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    exportSettings.ExportDeviceSetting.DeviceName = item.Name;
                    exportData.TryAddInterval(exportSettings, new TimeInterval(start, end));
                }
            }

            // Only the Smart Client Player format is produced: the still image and video clip
            // formats are switched off further down. The encryption flag and password are copied
            // unchanged from the properties.
            exportData.SmartClientPlayerFormatExportAvailable = true;
            exportData.SmartClientPlayerFormatData.IncludeFormat = true;
            exportData.SmartClientPlayerFormatData.EncryptData = Encryption;
            exportData.SmartClientPlayerFormatData.EncryptionPassword = Password;
            // Maps the platform enum to the export data's own enum one case at a time. A value
            // outside these four cases leaves whatever strength the player-format data already
            // holds.
            switch (EncryptionStrength)
            {
                case EncryptionStrength.DES56:
                    exportData.SmartClientPlayerFormatData.EncryptionStrength = VideoOS.RemoteClient.Application.Data.Export.EncryptionStrength.DES56;
                    break;
                case EncryptionStrength.AES128:
                    exportData.SmartClientPlayerFormatData.EncryptionStrength = VideoOS.RemoteClient.Application.Data.Export.EncryptionStrength.AES128;
                    break;
                case EncryptionStrength.AES192:
                    exportData.SmartClientPlayerFormatData.EncryptionStrength = VideoOS.RemoteClient.Application.Data.Export.EncryptionStrength.AES192;
                    break;
                case EncryptionStrength.AES256:
                    exportData.SmartClientPlayerFormatData.EncryptionStrength = VideoOS.RemoteClient.Application.Data.Export.EncryptionStrength.AES256;
                    break;
            }
            // Rejects a strength not allowed for export before any job is created. The message is
            // formatted with the product name, and because no job exists, LastError then reports
            // 101.
            if (!ValidateEncryptionStrength.IsEncryptionStrengthValidForExport(exportData.SmartClientPlayerFormatData.EncryptionStrength))
            {
                _lastErrorMessage = String.Format(CultureInfo.CurrentCulture, RemoteClient.Application.Data.Export.resources.Strings.Validation_DrarivelExportSelectedEncryptionNotAllowed, OemResourceController.Instance.ProductNameString);
                return false;
            }

            exportData.SmartClientPlayerFormatData.IncludePlayer = IncludePlayer;
            exportData.SmartClientPlayerFormatData.LockForReExport = PreventReExport;
            exportData.SmartClientPlayerFormatData.SignData = SignExport;

            exportData.StillImageFormatData.IncludeFormat = false;
            exportData.VideoClipFormatData.IncludeFormat = false;

            // A job is created only when exportData holds included view items and at least one
            // destination, optical media or disk, is chosen. Otherwise the method returns false
            // without setting a message, so LastError reads 0 unless an earlier job is still held.
            if (exportData.IncludedViewItemsSettings.Any())
            {
                if (exportData.ExportToOptics || exportData.ExportToPath)
                {
                    IOptionManager options = Application.ControllerManager.ApplicationController.OptionManager;
                    // Name selection runs first, and full validation runs only if it succeeds.
                    // Whichever result is not OK is turned into text for LastErrorString, and
                    // false is returned.
                    ValidationResult result = ExportDataHelper.TrySelectAvailableExportName(exportData, _exportDataValidator);
                    if (result == ValidationResult.OK)
                    {
                        result = _exportDataValidator.ValidateExportDataFull(exportData, options);
                    }

                    if (result != ValidationResult.OK)
                    {
                        _lastErrorMessage = _exportDataValidator.GetErrorMessage(result);
                        return false;
                    }

                    // The job is initialized and the progress handler attached before the job is
                    // queued, so progress events raised while it runs reach
                    // _exportJob_ProgressChanged. Any job held from an earlier call is replaced
                    // without detaching its handler.
                    _exportJob = new ExportJob(exportData, Application.ControllerManager);
                    _exportJob.Initialize();
                    _exportJob.ProgressChanged += _exportJob_ProgressChanged;
                    ((ApplicationController)Application.ControllerManager.ApplicationController).JobManager.AddJob(_exportJob);

                    return true;
                }
            }
            return false;
        }

        #region Progress

        private ExportJob _exportJob = null;
        private int _progress = 0;

        /// <summary>
        /// Caches the latest percentage reported by the job. The Progress property reads it rather
        /// than querying the job.
        /// </summary>
        private void _exportJob_ProgressChanged(object sender, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ProgressEventArgs e)
        {
            _progress = e.Progress;
        }

        /// <summary>
        /// Gets the current progress.
        /// </summary>
        /// <value>The progress.</value>
        public override int Progress
        {
            // Reported values: no job or NotStarted gives 0, active states give the cached value
            // capped at 99, and every terminal state, including Failed, gives 100. For example, a
            // cached 100 while still Exporting reads as 99, so 100 appears only once the job has
            // finished.
            get
            {
                if (_exportJob != null)
                {
                    switch (_exportJob.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                            return 0;

                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Waiting:
                            return Math.Min(99, _progress);

                        case ExportJob.ExportStates.Cancelled:
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                            return 100;

                        case ExportJob.ExportStates.Failed:
                            return 100;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel()
        {
            // Without a started job, this does nothing.
            if (_exportJob != null)
            {
                _exportJob.Cancel();
            }
        }

        #endregion Progress

        #region Error handling

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <value>The last error.</value>
        public override int LastError
        {
            // Codes while a job exists: -1 while it is not finished, 0 when completed, 1 when
            // cancelling or cancelled, 100 when completed with errors, and 102 when failed.
            // Without a job, 101 means StartExport stored a message, and 0 means it did not.
            get
            {
                if (_exportJob != null)
                {
                    switch (_exportJob.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Waiting:
                            return -1;

                        case ExportJob.ExportStates.CompletedWithErrors:
                            return 100;

                        case ExportJob.ExportStates.Completed:
                            return 0;

                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Cancelled:
                            return 1;

                        case ExportJob.ExportStates.Failed:
                            return 102;
                    }
                }
                else if (!String.IsNullOrWhiteSpace(_lastErrorMessage))
                {
                    return 101;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the last error string.
        /// </summary>
        /// <value>The last error string.</value>
        public override string LastErrorString
        {
            get
            {
                // The lookup order is fixed. A cancelled job yields a fixed text. Otherwise the
                // first Error-level message is taken from the device-independent results, then,
                // for each device in turn, from its general results and then its player-format
                // results. If none is found, the stored message is returned, which is empty after
                // a StartExport that created a job.
                if (_exportJob != null)
                {
                    if (_exportJob.ExportState == ExportJob.ExportStates.Cancelled)
                        return "Exporting has been canceled!";
                    if (_exportJob.ExportDetails?.ExportResults != null)
                    {
                        VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.IExportResults exportResults = _exportJob.ExportDetails.ExportResults;
                        foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult exportResult in exportResults.DeviceIndependentExportResultCollection.ExportResults)
                        {
                            if (exportResult.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                                return exportResult.Message;
                        }
                        foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportDeviceInformation deviceInformation in exportResults.ExportDeviceInformations)
                        {
                            // The per-device lookups can yield null, so each collection is checked
                            // before it is enumerated.
                            if (exportResults.GeneralExportResultCollection[deviceInformation] != null)
                                foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult exportResult in exportResults.GeneralExportResultCollection[deviceInformation])
                                {
                                    if (exportResult.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                                        return exportResult.Message;
                                }
                            if (exportResults.SmartClientPlayerExportResultCollection[deviceInformation] != null)
                                foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult exportResult in exportResults.SmartClientPlayerExportResultCollection[deviceInformation])
                                {
                                    if (exportResult.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                                        return exportResult.Message;
                                }
                        }
                    }
                }
                return _lastErrorMessage;
            }
        }

        #endregion Error handling

        /// <summary>
        /// This method will be called as the last. So cleanup etc can be done.
        /// </summary>
        public override void EndExport()
        {
            // Detaching the handler and clearing the job and cached progress means a later
            // StartExport begins from 0, and the old job's events no longer update this instance.
            if (_exportJob != null)
            {
                _exportJob.ProgressChanged -= _exportJob_ProgressChanged;
                _exportJob = null;
                _progress = 0;
            }

            // The fields get new empty lists rather than clearing the existing ones. Lists the
            // caller passed in through the setters are therefore left as they were.
            _cameraList = new List<Item>();
            _audioList = new List<Item>();
            _metadataList = new List<Item>();
        }
    }
}
