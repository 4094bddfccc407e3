/*
 * Backs the export dialog by wrapping an ExportData model, and many properties read and write
 * straight through to it. A cache of per-view-item settings view models, keyed by Id, and a
 * collection of export lines hold the editable selection. Adding an interval goes through the
 * model first and then becomes an export line. A change to the lines other than selection marks
 * the settings stale and queues a rebuild on the current synchronization context. The rebuild
 * gives each settings object its lines' spans, recomputes TimeInterval and raises
 * SizeEstimationInvalidated, which format view models also trigger.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Export.Formats;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Retrievals;
using Task = System.Threading.Tasks.Task;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    public class ExportViewModel : ViewModelBase, ITimeIntervalProvider, IExportData
    {
        private readonly ExportData                                   _model;
        /// <summary>
        /// Maps each settings Id to one view model instance, shared by the export lines and the
        /// dialog.
        /// </summary>
        private readonly IDictionary<string, ExportSettingsViewModel> _exportSettingsCache;
        private readonly FormatViewModelBase[]                        _exportFormats;
        private readonly ExportLineCollection                         _exportLines;

        private TimeInterval _timeInterval;
        /// <summary>
        /// InvalidateExportSettings sets this and the first queued UpdateExportSettings clears it,
        /// so several invalidations in a row cause a single rebuild.
        /// </summary>
        private bool _exportSettingsInvalidated;

        internal ExportViewModel(IControllerManager controllerManager, IDialogController dialogController, ExportData exportData)
        {
            _model = exportData;
            
            // ToDictionary throws if two included settings share an Id, so the model's settings
            // must have distinct Ids.
            _exportSettingsCache = _model.IncludedViewItemsSettings
                                         .ToDictionary(es => es.Id, es => new ExportSettingsViewModel(es));

            _exportLines = new ExportLineCollection(this);
            // The weak event managers subscribe without the collection keeping this view model
            // alive. The empty property name passes every property change to the handler.
            CollectionChangedEventManager.AddHandler(_exportLines, _exportLines_CollectionChanged);
            PropertyChangedEventManager.AddHandler(_exportLines, _exportLines_PropertyChanged, string.Empty);

            // ToArray runs the lazy iterator once. Without it, each enumeration of ExportFormats
            // would construct fresh format view models with no size-invalidation handler attached.
            _exportFormats = EnumerateAvailableFormats(dialogController, controllerManager).ToArray();
            
            TimeInterval = _model.GetEntireTimeInterval();

            foreach (var format in _exportFormats)
            {
                format.SizeEstimationInvalidated += format_SizeEstimationInvalidated;
            }

            // If no available format is included yet, the first one is included, so a format is
            // chosen whenever any exists. For example, with only still images available, that
            // format is switched on.
            if (!_exportFormats.Any(ef => ef.IsIncluded))
            {
                var supportedFormat = _exportFormats.FirstOrDefault();
                if (supportedFormat != null)
                {
                    supportedFormat.IsIncluded = true;
                }
            }

            // Only the first included format is expanded here.
            var exportFormat = _exportFormats.FirstOrDefault(ef => ef.IsIncluded);
            if (exportFormat != null)
            {
                exportFormat.IsExpanded = true;
            }
        }

        /// <summary>
        /// The empty default handler lets OnSizeEstimationInvalidated raise the event without a
        /// null check.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = delegate { };

        public ExportLineCollection ExportLines
        {
            get { return _exportLines; }
        }

        public IEnumerable<FormatViewModelBase> ExportFormats
        {
            get { return _exportFormats; }
        }

        public bool ExportToOptics
        {
            get { return _model.ExportToOptics; }
            // Each setter hands SetProperty a read lambda and a write lambda on the model instead
            // of a backing field.
            set { SetProperty(() => _model.ExportToOptics, val => _model.ExportToOptics = val, value); }
        }

        public string OpticalRecorderDriveLetter
        {
            get { return _model.OpticalRecorderDriveLetter; }
            set
            {
                SetProperty(() => _model.OpticalRecorderDriveLetter, val => _model.OpticalRecorderDriveLetter = val,
                            value);
            }
        }

        public string ExportName
        {
            get { return _model.ExportName; }
            // Unlike the other setters, the write goes through SetExportName rather than a plain
            // property setter.
            set { SetProperty(() => _model.ExportName, val => _model.SetExportName(val), value); }
        }

        public bool ExportToPath
        {
            get { return _model.ExportToPath; }
            set { SetProperty(() => _model.ExportToPath, val => _model.ExportToPath = val, value); }
        }

        public string ExportPath
        {
            get { return _model.ExportPath; }
            set { SetProperty(() => _model.ExportPath, val => _model.ExportPath = val, value); }
        }

        public string SelectedExportPath
        {
            get { return _model.SelectedExportPath; }
        }

        public VideoClipFormatData VideoClipFormatData
        {
            get { return _model.VideoClipFormatData; }
            set { SetProperty(() => _model.VideoClipFormatData, val => _model.VideoClipFormatData = val, value); }
        }

        public StillImageFormatData StillImageFormatData
        {
            get { return _model.StillImageFormatData; }
            set { SetProperty(() => _model.StillImageFormatData, val => _model.StillImageFormatData = val, value); }
        }

        public SmartClientPlayerFormatData SmartClientPlayerFormatData
        {
            get { return _model.SmartClientPlayerFormatData; }
            set { SetProperty(() => _model.SmartClientPlayerFormatData, val => _model.SmartClientPlayerFormatData = val, value); }
        }

        public TimeInterval DefaultTimeInterval
        {
            get { return _model.DefaultTimeInterval; }
        }

        public TimeInterval TimeInterval
        {
            get { return _timeInterval; }
            // TimeInterval is the one value here kept in a field of the view model.
            // UpdateExportSettings refreshes it from the model after the lines change.
            set { SetProperty(ref _timeInterval, value, "TimeInterval"); }
        }

        public IEnumerable<ExportSettingsViewModel> IncludedViewItemsSettings
        {
            // Lists only cached settings that hold at least one interval. After
            // UpdateExportSettings, a view item whose lines were all removed drops out of this
            // list.
            get { return _exportSettingsCache.Values.Where(es => es.TimeIntervals.Any()); }
        }

        public bool ChangingPrivacyMaskIsAllowed
        {
            get { return _model.ChangingPrivacyMaskIsAllowed; }
            set
            {
                SetProperty(() => _model.ChangingPrivacyMaskIsAllowed, val => _model.ChangingPrivacyMaskIsAllowed = val,
                            value);
            }
        }

        public bool VideoClipFormatExportAvailable
        {
            get { return _model.VideoClipFormatExportAvailable; }
            set { SetProperty(() => _model.VideoClipFormatExportAvailable, val => _model.VideoClipFormatExportAvailable = val, value); }
        }

        public bool StillImageFormatExportAvailable
        {
            get { return _model.StillImageFormatExportAvailable; }
            set { SetProperty(() => _model.StillImageFormatExportAvailable, val => _model.StillImageFormatExportAvailable = val, value); }
        }

        public bool SmartClientPlayerFormatExportAvailable
        {
            get { return _model.SmartClientPlayerFormatExportAvailable; }
            set { SetProperty(() => _model.SmartClientPlayerFormatExportAvailable, val => _model.SmartClientPlayerFormatExportAvailable = val, value); }
        }

        public static bool IsExportAvailable
        {
            // Export needs the general Export option plus at least one of the three format
            // options, each judged by IsAvailable.
            get { return IsAvailable(OptionId.Export) && (IsAvailable(OptionId.ExportSmartClientPlayer) || IsAvailable(OptionId.ExportNative) || IsAvailable(OptionId.ExportASF)); }
        }

        /// <summary>
        /// Returns the cached view model for the Id if there is one; otherwise it caches and
        /// returns the argument. The first instance added for an Id therefore wins.
        /// </summary>
        internal ExportSettingsViewModel GetOrAdd(ExportSettingsViewModel settings)
        {
            ExportSettingsViewModel cachedItem;
            if (!_exportSettingsCache.TryGetValue(settings.Id, out cachedItem))
            {
                _exportSettingsCache.Add(settings.Id, settings);
                cachedItem = settings;
            }
            return cachedItem;
        }

        public bool TryAddInterval(ExportSettingsViewModel settings, TimeInterval interval)
        {
            // A new Id is cached, but an existing entry for that Id is left in place.
            if (!_exportSettingsCache.ContainsKey(settings.Id))
            {
                _exportSettingsCache.Add(settings.Id, settings);
            }

            // The cast throws if settings.Model is not an ExportSettings. The line is added only
            // when the model accepts the interval; otherwise the lines stay unchanged and false is
            // returned.
            if (_model.TryAddInterval((ExportSettings)settings.Model, interval))
            {
                _exportLines.Add(settings, interval);
                return true;
            }

            return false;
        }

        protected virtual void OnSizeEstimationInvalidated()
        {
            SizeEstimationInvalidated(this, EventArgs.Empty);
        }

        private void format_SizeEstimationInvalidated(object sender, EventArgs e)
        {
            OnSizeEstimationInvalidated();
        }

        /// <summary>
        /// Lazy iterator yielding one format view model per available format, in a fixed order:
        /// SmartClientPlayer, then video clip, then still image. This order decides which format
        /// the constructor includes and expands by default.
        /// </summary>
        private IEnumerable<FormatViewModelBase> EnumerateAvailableFormats(IDialogController dialogController, IControllerManager controllerManager)
        {
            if (_model.SmartClientPlayerFormatExportAvailable)
            {
                yield return new SmartClientPlayerFormatViewModel(dialogController, this, controllerManager);
            }

            if (_model.VideoClipFormatExportAvailable)
            {
                yield return new VideoClipExportFormatViewModel(dialogController, this, controllerManager);
            }

            if (_model.StillImageFormatExportAvailable)
            {
                yield return new StillImageFormatViewModel(dialogController, this, controllerManager);
            }
        }

        private static bool IsAvailable(OptionId option)
        {
            // A missing option, or one that is not an EnumOption, yields null here and so counts
            // as available.
            var enumOption = Application.ControllerManager.ApplicationController.OptionManager.GetOption(option) as EnumOption;
            // Only an explicit Unavailable disables an option.
            if (enumOption != null && (OptionAvailable)enumOption.Value == OptionAvailable.Unavailable)
                return false;

            return true;
        }

        private void _exportLines_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to a line's selection alone does not schedule a rebuild; any other property
            // change does.
            if (e.PropertyName.Equals(ExportLineCollection.IsSelectedPropertyName))
                return;

            InvalidateExportSettings();
        }

        private void _exportLines_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InvalidateExportSettings();
        }

        private void InvalidateExportSettings()
        {
            _exportSettingsInvalidated = true;
            // The rebuild is queued rather than run inline. For example, adding three lines in one
            // pass sets the flag three times and queues three updates. The first update clears the
            // flag and rebuilds; the other two find it false and return.
            Task.Factory.RunOnCurrentSynchronizationContext(UpdateExportSettings);
        }

        private void UpdateExportSettings()
        {
            if (_exportSettingsInvalidated)
            {
                _exportSettingsInvalidated = false;

                foreach (var exportSettings in _exportSettingsCache.Values)
                {
                    // Lines are matched to settings by reference, and each settings object
                    // receives the start-to-end spans of its own lines. A settings object with no
                    // lines gets an empty set.
                    exportSettings.SetTimeIntervals(_exportLines.Where(el => el.ExportSettings == exportSettings)
                                                                .Select(el => new TimeInterval(el.StartTime, el.EndTime)));
                }

                // TimeInterval is recomputed only after every settings object has its new
                // intervals, and only then is the size estimate invalidated.
                TimeInterval = GetEntireTimeInterval();
                OnSizeEstimationInvalidated();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The complexity is O[n], thus it can't be considered a property.")]
        public TimeInterval GetEntireTimeInterval()
        {
            return _model.GetEntireTimeInterval();
        }

        #region IExportData
        /// <summary>
        /// Through IExportData, the model's settings are returned unfiltered, unlike the public
        /// IncludedViewItemsSettings, which yields only view models that have intervals.
        /// </summary>
        IEnumerable<IExportSettings> IExportData.IncludedViewItemsSettings
        {
            get { return _model.IncludedViewItemsSettings; }
        }

        string IExportData.BaseExportName => _model.BaseExportName;
        bool IExportData.VideoClipFormatIncludedAndAvailable => _model.VideoClipFormatIncludedAndAvailable;
        VideoClipMergedFormatData IExportData.VideoClipMergedFormatData => _model.VideoClipMergedFormatData;
        bool IExportData.VideoClipMergedFormatIncludedAndAvailable => _model.VideoClipMergedFormatIncludedAndAvailable;
        bool IExportData.StillImageFormatIncludedAndAvailable => _model.StillImageFormatIncludedAndAvailable;
        bool IExportData.SmartClientPlayerFormatIncludedAndAvailable => _model.SmartClientPlayerFormatIncludedAndAvailable;
        IEnumerable<IExportOrderInformation> IExportData.ExportDeviceOrder => _model.ExportDeviceOrder;
        /// <summary>
        /// The telemetry values are read and written on the model directly, without change
        /// notification.
        /// </summary>
        string IExportData.TelemetryJobId { get { return _model.TelemetryJobId; } set { _model.TelemetryJobId = value; } }
        int IExportData.TelemetryReorderTotalMoves { get { return _model.TelemetryReorderTotalMoves; } set { _model.TelemetryReorderTotalMoves = value; } }
        int IExportData.TelemetryReorderNumberOfItemsMoved { get { return _model.TelemetryReorderNumberOfItemsMoved; } set { _model.TelemetryReorderNumberOfItemsMoved = value; } }
        TimeSpan IExportData.GetTotalDuration() => _model.GetTotalDuration();
        long IExportData.GetTotalExportSize() => _model.GetTotalExportSize();
        #endregion IExportData

        public void WriteXml(XmlWriter writer)
        {
            // Serialization is left entirely to the model.
            _model.WriteXml(writer);
        }
    }
}
