using VideoOS.RemoteClient.Application.UI.Retrievals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.Export.Formats;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Threading.Tasks;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;

// ReSharper disable once CheckNamespace - Easier compare with code from SmartClient
namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    ///     Holds information needed for export.
    /// </summary>
    public class ExportDataViewModel : ViewModelBase, ITimeIntervalProvider, IExportData
    {
        #region Private fields

        private readonly ExportData _model;

        /// <summary>
        ///     Holds a <see cref="ExportSettingsViewModel"/> for each <see cref="ExportSettings"/>.
        /// </summary>
        private readonly IDictionary<string, ExportSettingsViewModel> _exportSettingsViewModels;

        /// <summary>
        ///     Holds available export formats.
        /// </summary>
        private readonly FormatViewModelBase[] _exportFormats;

        private readonly ExportLineCollection _exportLines;

        private TimeInterval _timeInterval;

        private TimeSpan _totalDuration;

        private readonly IControllerManager _controllerManager;
        #endregion Private fields

        #region ctor
        internal ExportDataViewModel([NotNull] IControllerManager controllerManager, [NotNull] IDialogController dialogController, [NotNull] ExportData exportData)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            dialogController.NullCheck(nameof(dialogController));
            exportData.NullCheck(nameof(exportData));

            _model = exportData;
            _controllerManager = controllerManager;
            // This subscription keeps the view model reachable from the export manager until Close
            // removes it.
            _controllerManager.ApplicationController.ExportManager.ExportSettingsAddIntervalEvent += Model_ExportSettingsAddIntervalEvent;

            // ToDictionary throws if two included settings share an Id.
            _exportSettingsViewModels = exportData.IncludedViewItemsSettings.ToDictionary(es => es.Id, es => new ExportSettingsViewModel(es));

            _exportLines = new ExportLineCollection(this);
            // Weak event managers are used so the collection does not keep this view model alive;
            // Close still removes the handlers explicitly.
            CollectionChangedEventManager.AddHandler(_exportLines, _exportLines_CollectionChanged);
            // An empty property name subscribes to every property change on the collection.
            PropertyChangedEventManager.AddHandler(_exportLines, _exportLines_PropertyChanged, string.Empty);

            // Must run after _exportLines exists, since each format view model is given this
            // instance. Only formats the model marks as available are created, so the array may be
            // empty.
            _exportFormats = InitializeAvailableFormats(dialogController, controllerManager).ToArray();
            // The initial interval and duration come straight from the model; later values come
            // from UpdateExportSettings.
            TimeInterval = _model.GetEntireTimeInterval();
            TotalDuration = _model.GetTotalDuration();

            foreach (FormatViewModelBase format in _exportFormats)
            {
                format.SizeEstimationInvalidated += format_SizeEstimationInvalidated;
            }

            // Ensure at least one format is selected
            if (!_exportFormats.Any(ef => ef.IsIncluded))
            {
                FormatViewModelBase firstFormat = _exportFormats.FirstOrDefault();
                if (firstFormat != null)
                    firstFormat.IsIncluded = true;
            }
        }


        /// <summary>
        /// Must be called when the dialog ends to detach from the export manager and the format and
        /// line events, and to close the export line collection.
        /// </summary>
        public void Close()
        {
            foreach (FormatViewModelBase format in _exportFormats)
            {
                format.SizeEstimationInvalidated -= format_SizeEstimationInvalidated;
            }
            CollectionChangedEventManager.RemoveHandler(_exportLines, _exportLines_CollectionChanged);
            PropertyChangedEventManager.RemoveHandler(_exportLines, _exportLines_PropertyChanged, string.Empty);
            _exportLines.Close();

            _controllerManager.ApplicationController.ExportManager.ExportSettingsAddIntervalEvent -= Model_ExportSettingsAddIntervalEvent;
        }
        #endregion ctor

        #region Public properties

        /// <summary>
        ///     Holds items such as cameras together with corresponding timeinterval.
        /// </summary>
        public ExportLineCollection ExportLines => _exportLines;

        /// <summary>
        ///     Holds available export formats.
        /// </summary>
        public FormatViewModelBase[] ExportFormats => _exportFormats;

        /// <summary>
        ///     Used to call the properties exposed by the smart client player format.
        /// </summary>
        public FormatViewModelBase SmartClientPlayerFormatViewModel { get; private set; }

        /// <summary>
        ///     Used to call the properties exposed by the video clip format.
        /// </summary>
        public FormatViewModelBase VideoClipExportFormatViewModel { get; private set; }

        /// <summary>
        ///     Used to call the properties exposed by the merged format.
        /// </summary>
        public FormatViewModelBase VideoClipMergedExportFormatViewModel { get; private set; }

        /// <summary>
        ///     Used to call the properties exposed by the still images format.
        /// </summary>
        public FormatViewModelBase StillImageFormatViewModel { get; private set; }

        /// <summary>
        /// Indicates whether the export is targeted toward an optical calibrated writer.
        /// </summary>
        public bool ExportToOptics
        {
            get => _model.ExportToOptics;
            set => SetProperty(() => _model.ExportToOptics, val => _model.ExportToOptics = val, value);
        }

        /// <summary>
        /// Contains the drive letter for an optical writer when the <see cref="ExportToOptics"/> selection is true.
        /// </summary>
        public string OpticalRecorderDriveLetter
        {
            get => _model.OpticalRecorderDriveLetter;
            set => SetProperty(() => _model.OpticalRecorderDriveLetter, val => _model.OpticalRecorderDriveLetter = val, value);
        }

        /// <summary>
        ///     Holds the destination for these evidences as a string, if format requires it.
        /// </summary>
        public string BaseExportName
        {
            get => _model.BaseExportName;
            set => SetProperty(() => _model.BaseExportName, val => _model.BaseExportName = val, value);
        }

        /// <summary>
        ///     Holds the destination for these evidences as a string, if format requires it.
        /// </summary>
        public string ExportName => _model.ExportName;

        /// <summary>
        ///     Indicates whether the export is targeted toward a path, as opposed to device.
        /// </summary>
        public bool ExportToPath
        {
            get => _model.ExportToPath;
            set => SetProperty(() => _model.ExportToPath, val => _model.ExportToPath = val, value);
        }

        /// <summary>
        ///     Holds the identifier of the telemetry training. Only used for Telemetry purposes.
        /// </summary>
        public string TelemetryJobId
        {
            get => _model.TelemetryJobId;
            set => SetProperty(() => _model.TelemetryJobId, val => _model.TelemetryJobId = val, value);
        }

        /// <summary>
        ///     Holds the number of times a camera was "dropped" on a new location. Only used for Telemetry purposes.
        /// </summary>
        public int TelemetryReorderTotalMoves
        {
            get => _model.TelemetryReorderTotalMoves;
            set => SetProperty(() => _model.TelemetryReorderTotalMoves, val => _model.TelemetryReorderTotalMoves = val, value);
        }

        /// <summary>
        ///     Holds the number of camera positions changed. The same camera may be moved more than once. Only used for Telemetry purposes.
        /// </summary>
        public int TelemetryReorderNumberOfItemsMoved
        {
            get => _model.TelemetryReorderNumberOfItemsMoved;
            set => SetProperty(() => _model.TelemetryReorderNumberOfItemsMoved, val => _model.TelemetryReorderNumberOfItemsMoved = val, value);
        }

        /// <summary>
        ///     Holds the destination for these evidences as a path, if <see cref="ExportToPath" /> is <c>true</c>.
        /// </summary>
        public string ExportPath
        {
            get => _model.ExportPath;
            set => SetProperty(() => _model.ExportPath, val => _model.ExportPath = val, value);
        }

        public string SelectedExportPath => _model.SelectedExportPath;


        public VideoClipFormatData VideoClipFormatData
        {
            get => _model.VideoClipFormatData;
            set => SetProperty(() => _model.VideoClipFormatData, val => _model.VideoClipFormatData = val, value);
        }

        public VideoClipMergedFormatData VideoClipMergedFormatData
        {
            get => _model.VideoClipMergedFormatData;
            set => SetProperty(() => _model.VideoClipMergedFormatData, val => _model.VideoClipMergedFormatData = val, value);
        }

        public StillImageFormatData StillImageFormatData
        {
            get => _model.StillImageFormatData;
            set => SetProperty(() => _model.StillImageFormatData, val => _model.StillImageFormatData = val, value);
        }

        public SmartClientPlayerFormatData SmartClientPlayerFormatData
        {
            get => _model.SmartClientPlayerFormatData;
            set => SetProperty(() => _model.SmartClientPlayerFormatData, val => _model.SmartClientPlayerFormatData = val, value);
        }

        /// <summary>
        ///     Holds the default time interval (which should be export when nothing is selected).
        /// </summary>
        public TimeInterval DefaultTimeInterval => _model.DefaultTimeInterval;

        /// <summary>
        ///     Holds the entire time interval which should be exported.
        /// </summary>
        public TimeInterval TimeInterval
        {
            set => SetProperty(ref _timeInterval, value);
            get => _timeInterval;
        }

        /// <summary>
        ///     Holds the total duration for all time intervals, which should be exported.
        /// </summary>
        public TimeSpan TotalDuration
        {
            set => SetProperty(ref _totalDuration, value);
            get => _totalDuration;
        }


        /// <summary>
        ///     Holds only defined settings for export which has time intervals associated.
        /// </summary>
        public IEnumerable<ExportSettingsViewModel> IncludedViewItemsSettings => _exportSettingsViewModels.Values.Where(es => es.TimeIntervals.Any());

        /// <summary>
        ///     Indicates the order to perform export on for devices.
        /// </summary>
        public IEnumerable<IExportOrderInformation> ExportDeviceOrder
        {
            get => _model.ExportDeviceOrder;
            set => _model.ExportDeviceOrder = value;
        }

        /// <summary>
        ///     Indicates whether the privacy mask-setting in MeltaLio Smart Client is activated.
        /// </summary>
        public bool ChangingPrivacyMaskIsAllowed
        {
            get => _model.ChangingPrivacyMaskIsAllowed;
            set => SetProperty(() => _model.ChangingPrivacyMaskIsAllowed, val => _model.ChangingPrivacyMaskIsAllowed = val, value);
        }

        /// <summary>
        /// Indicates whether the ExportToVideoFormat is included, visible and therefore available.
        /// </summary>
        public bool VideoClipFormatExportAvailable
        {
            get => _model.VideoClipFormatExportAvailable;
            set
            {
                SetProperty(() => _model.VideoClipFormatExportAvailable,
                    val => _model.VideoClipFormatExportAvailable = val, value);
                // The derived property reads from the model, so its change is raised by hand after
                // the setter stores the new value.
                OnPropertyChanged(nameof(VideoClipFormatIncludedAndAvailable));
            }
        }

        /// <summary>
        /// Indicates whether the ExportToVideoFormatViewModel is included and available.
        /// </summary>
        public bool VideoClipFormatIncludedAndAvailable => _model.VideoClipFormatIncludedAndAvailable;

        /// <summary>
        /// Indicates whether the ExportToVideoMergedFormatViewModel is included and available.
        /// </summary>
        public bool VideoClipMergedFormatIncludedAndAvailable => _model.VideoClipMergedFormatIncludedAndAvailable;
        /// <summary>
        /// Indicates whether the ExportToVideoMergedFormat is included, visible and therefore available.
        /// </summary>
        public bool VideoClipMergedFormatExportAvailable
        {
            get => _model.VideoClipMergedFormatExportAvailable;
            set
            {
                SetProperty(() => _model.VideoClipMergedFormatExportAvailable,
                    val => _model.VideoClipMergedFormatExportAvailable = val, value);
            }
        }
        /// <summary>
        /// Indicates whether the ExportToVideoFormat or the ExportToMergedVideoFormat is included, visible and therefore available.
        /// </summary>
        public bool AnyVideoClipFormatExportAvailable => _model.AnyVideoClipFormatExportAvailable;

        public bool StillImageFormatExportAvailable
        {
            get => _model.StillImageFormatExportAvailable;
            set
            {
                SetProperty(() => _model.StillImageFormatExportAvailable,
                    val => _model.StillImageFormatExportAvailable = val, value);
                OnPropertyChanged(nameof(StillImageFormatIncludedAndAvailable));
            }
        }
        /// <summary>
        /// Indicates whether the StillImageFormatViewModel is included and available.
        /// </summary>
        public bool StillImageFormatIncludedAndAvailable => _model.StillImageFormatIncludedAndAvailable;

        /// <summary>
        /// Returns Boolean indicating whether export is done from the DRARIVEL. 
        /// </summary>
        /// <returns>True, if export is done from DRARIVEL.</returns>
        public bool IsComingFromDRARIVEL => _model.IsComingFromDRARIVEL;

        /// <summary>
        /// Indicates whether the ExportToSmartClientPlayerFormat is included, visible and therefore available.
        /// </summary>
        public bool SmartClientPlayerFormatExportAvailable
        {
            get => _model.SmartClientPlayerFormatExportAvailable;
            set
            {
                SetProperty(() => _model.SmartClientPlayerFormatExportAvailable,
                    val => _model.SmartClientPlayerFormatExportAvailable = val, value);
                OnPropertyChanged(nameof(SmartClientPlayerFormatIncludedAndAvailable));
            }
        }
        /// <summary>
        /// Indicates whether the SmartClientPlayerFormatViewModel is included and available.
        /// </summary>
        public bool SmartClientPlayerFormatIncludedAndAvailable => _model.SmartClientPlayerFormatIncludedAndAvailable;
        #endregion Public properties

        #region Private methods
        private void Model_ExportSettingsAddIntervalEvent(object sender,
            ExportSettingsAddIntervalEventArgs e)
        {
            ExportSettingsViewModel exportSettings;
            // Settings arriving from the export manager may not have been in the initial set; a
            // view model is created for them once and reused afterwards, keyed by Id.
            if (!_exportSettingsViewModels.ContainsKey(e.ExportSettings.Id))
            {
                exportSettings = new ExportSettingsViewModel(e.ExportSettings);
                _exportSettingsViewModels.Add(e.ExportSettings.Id, exportSettings);
            }
            else
            {
                exportSettings = _exportSettingsViewModels[e.ExportSettings.Id];
            }

            // The line is added through the collection for both new and known settings, so the
            // collection and property handlers then schedule the settings update.
            _exportLines.TryAdd(exportSettings, e.TimeInterval);
        }
        #endregion Private methods

        #region Public methods
        /// <summary>
        /// Try to add interval to export.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public AddToExportResult TryAddInterval([NotNull] ExportSettingsViewModel settings, TimeInterval interval)
        {
            settings.NullCheck(nameof(settings));

            // Registering the settings here lets the interval later raised by the export manager
            // find the same view model instead of creating another one for that Id.
            if (!_exportSettingsViewModels.ContainsKey(settings.Id))
            {
                _exportSettingsViewModels.Add(settings.Id, settings);
            }
            // This only forwards the request; the export line itself is added when the export
            // manager raises ExportSettingsAddIntervalEvent.
            return _controllerManager.ApplicationController.ExportManager.TryAddInterval((ExportSettings)settings.Model, interval);
        }
        #endregion Public methods

        #region Inherited
        /// <summary>
        /// Initialised with an empty delegate so the event can be raised without a null check.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = delegate
        {
        };
        #endregion Inherited

        #region Protected methods
        protected virtual void OnSizeEstimationInvalidated()
        {
            SizeEstimationInvalidated(this, EventArgs.Empty);
        }
        #endregion Protected methods
        private void format_SizeEstimationInvalidated(object sender, EventArgs e)
        {
            OnSizeEstimationInvalidated();
        }

        /// <summary>
        /// Formats are added in a fixed order, which is also the order of ExportFormats; a format
        /// property stays null when its format is unavailable.
        /// </summary>
        private IEnumerable<FormatViewModelBase> InitializeAvailableFormats(IDialogController dialogController,
            IControllerManager controllerManager)
        {
            var result = new List<FormatViewModelBase>();

            if (_model.SmartClientPlayerFormatExportAvailable)
            {
                SmartClientPlayerFormatViewModel =
                    new SmartClientPlayerFormatViewModel(dialogController, this, controllerManager);
                result.Add(SmartClientPlayerFormatViewModel);
            }
            if (_model.VideoClipFormatExportAvailable)
            {
                VideoClipExportFormatViewModel =
                    new VideoClipExportFormatViewModel(dialogController, this, controllerManager);
                result.Add(VideoClipExportFormatViewModel);
            }
            if (_model.VideoClipMergedFormatExportAvailable)
            {
                VideoClipMergedExportFormatViewModel =
                    new VideoClipMergedExportFormatViewModel(dialogController, this, controllerManager);
                result.Add(VideoClipMergedExportFormatViewModel);
            }
            if (_model.StillImageFormatExportAvailable)
            {
                StillImageFormatViewModel =
                    new StillImageFormatViewModel(dialogController, this, controllerManager);
                result.Add(StillImageFormatViewModel);
            }

            return result;
        }

        private void _exportLines_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // There is an issue in the ExportLines control, which sets IsSelected on it's ListBoxItems. For that reason
            // we need to filter out that property.
            if (e.PropertyName.Equals(ExportLineCollection.IsSelectedPropertyName))
            {
                return;
            }
            InvalidateExportSettings();
        }

        private void _exportLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateExportSettings();
        }

        /// <summary>
        ///     Used as a flag which is set when items in export lists has changed.
        /// </summary>
        /// <remarks>
        ///     Flag is used to handle the case when multiple changes occur in a short period.<br />
        ///     By only updating once <see cref="IncludedViewItemsSettings" /> the size estimation becomes more responsive.
        /// </remarks>
        private bool _exportSettingsInvalidated;

        private void InvalidateExportSettings()
        {
            _exportSettingsInvalidated = true;

            // Posting the update instead of running it inline coalesces a burst of line changes:
            // each change only sets the flag, and the first queued update clears it, so later
            // queued updates find it false and do nothing.
            Task.Factory.RunOnCurrentSynchronizationContext(UpdateExportSettings);
        }

        /// <summary>
        ///     Updates <see cref="IncludedViewItemsSettings" />.
        /// </summary>
        private void UpdateExportSettings()
        {
            // Several queued updates can arrive for one burst of changes; only the first does the
            // work, since it resets the flag before recomputing.
            if (_exportSettingsInvalidated)
            {
                _exportSettingsInvalidated = false;
                foreach (ExportSettingsViewModel exportSettings in _exportSettingsViewModels.Values)
                {
                    // Time intervals are rebuilt from the export lines on every update, so a
                    // settings entry with no lines ends up with an empty set and drops out of
                    // IncludedViewItemsSettings.
                    exportSettings.SetTimeIntervals(_exportLines.Where(el => el.ExportSettings == exportSettings)
                        .Select(el => new TimeInterval(el.StartTime, el.EndTime)));
                }

                // Interval and duration are recomputed only after every settings entry has its new
                // intervals, because the model derives both from those intervals.
                TimeInterval = GetEntireTimeInterval();
                TotalDuration = GetTotalDuration();
                // Raised last so listeners re-estimate size against the updated intervals,
                // interval and duration.
                OnSizeEstimationInvalidated();
            }
        }
        #region IExportData Members
        /// <summary>
        ///     Returns the time interval for the entire period in current export,
        ///     from earliest start time until latest end time.
        /// </summary>
        /// <returns>Null if nothing to export.</returns>
        public TimeInterval GetEntireTimeInterval()
        {
            return _model.GetEntireTimeInterval();
        }

        /// <summary>
        ///     Gets total duration for all settings in <see cref="ExportData.IncludedViewItemsSettings" />
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetTotalDuration()
        {
            return _model.GetTotalDuration();
        }

        /// <summary>
        ///     Gets the roughly estimated number of bytes the export will use.
        /// </summary>
        public long GetTotalExportSize()
        {
            return _model.GetTotalExportSize();
        }

        /// <summary>
        /// The explicit interface member exposes the model's settings, whereas the public
        /// IncludedViewItemsSettings returns the view models.
        /// </summary>
        IEnumerable<IExportSettings> IExportData.IncludedViewItemsSettings => _model.IncludedViewItemsSettings;
        #endregion IExportData Members

        public void WriteXml([NotNull] XmlWriter writer)
        {
            writer.NullCheck(nameof(writer));
            _model.WriteXml(writer);
        }
    }
}
