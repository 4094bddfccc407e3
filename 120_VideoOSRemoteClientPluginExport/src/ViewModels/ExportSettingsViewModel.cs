/*
 * Wraps an ExportSettings model for WPF binding. ExportSettingsViewModel holds the model and, at
 * construction only, builds a device and/or view item child view model for whichever of those
 * settings the model carries. Setters on the child view models write straight through to the model
 * objects and raise change notifications via SetProperty. Equality, hashing and the == and !=
 * operators all defer to the wrapped model, so two view models over equal models compare equal.
 */
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using System;
using System.Collections.Generic;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Plugin.Export.Formats;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// ViewModel for ExportSettings
    /// </summary>
    public class ExportSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Wrapped model; TimeIntervals, Id, Equals and GetHashCode all read from it.
        /// </summary>
        private readonly ExportSettings _model;

        /// <summary>
        /// Stays null when the model had no ExportDeviceSetting at construction; it is never
        /// rebuilt later.
        /// </summary>
        private readonly DeviceExportSettingsViewModel _deviceExportSettings;

        /// <summary>
        /// Stays null when the model had no ExportViewItemSetting at construction; it is never
        /// rebuilt later.
        /// </summary>
        private readonly ViewItemExportSettingsViewModel _viewItemExportSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettingsViewModel"/> class. 
        /// </summary>
        /// <param name="exportSettings">ExportSettings model object.</param>
        public ExportSettingsViewModel([NotNull] ExportSettings exportSettings)
        {
            // Throws before anything is stored, so _model is never null after construction.
            exportSettings.NullCheck(nameof(exportSettings));
            _model = exportSettings;
            // A model may carry a device setting, a view item setting, both or neither; each child
            // view model exists only if its setting does.
            if (exportSettings.ExportDeviceSetting != null)
            {
                _deviceExportSettings = new DeviceExportSettingsViewModel(exportSettings.ExportDeviceSetting);
            }

            if (exportSettings.ExportViewItemSetting != null)
            {
                _viewItemExportSettings = new ViewItemExportSettingsViewModel(exportSettings.ExportViewItemSetting);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettingsViewModel"/> class. 
        /// </summary>
        /// <param name="camera">ICamera interface.</param>
        public ExportSettingsViewModel([NotNull] ICamera camera) : this(new ExportSettings{ ExportDeviceSetting = new ExportDeviceSetting { DeviceId = camera.DeviceId, DeviceName = camera.Name } })
        {
        }

        /// <summary> ExportSettings Model object. </summary>
        public IExportSettings Model => _model;

        /// <summary> Gets all TimeIntervals. </summary>
        public IEnumerable<TimeInterval> TimeIntervals => _model.TimeIntervals;

        /// <summary> Sets TimeIntervals. </summary>
        /// <param name="timeIntervals"> Value to set. </param>
        public void SetTimeIntervals([NotNull] IEnumerable<TimeInterval> timeIntervals)
        {
            // Rejects null before clearing, so a null argument leaves the existing intervals
            // untouched.
            timeIntervals.NullCheck(nameof(timeIntervals));
            // Replaces rather than appends: the model ends up holding exactly the given intervals,
            // in enumeration order.
            _model.TimeIntervals.Clear();
            foreach (TimeInterval timeInterval in timeIntervals)
                _model.TimeIntervals.Add(timeInterval);
        }

        /// <summary> Gets ExportDevice Settings. </summary>
        public DeviceExportSettingsViewModel DeviceExportSettings => _deviceExportSettings;

        /// <summary> Settings display name.  </summary>
        public string DisplayName => DeviceExportSettings != null ? DeviceExportSettings.DeviceName : ViewItemExportSettings != null ? ViewItemExportSettings.DisplayName : string.Empty;

        /// <summary> ExportView Settings </summary>
        public ViewItemExportSettingsViewModel ViewItemExportSettings => _viewItemExportSettings;

        /// <summary> Unique ID. </summary>
        public string Id => _model.Id;

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Same instance short-circuits without touching the models.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Null or any other type is unequal; the pattern also binds the other view model for
            // the model comparison.
            if (!(obj is ExportSettingsViewModel other))
            {
                return false;
            }

            // Equality is the model's equality, so two distinct view models over equal models are
            // equal.
            return _model.Equals(other._model);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the same object Equals compares, keeping hashing consistent with equality for
            // dictionaries and sets.
            return _model.GetHashCode();
        }

        /// <inheritdoc />
        public static bool operator ==(ExportSettingsViewModel first, ExportSettingsViewModel second)
        {
            // Both null counts as equal; this check must come before any call on first.
            if (first is null && second is null)
            {
                return true;
            }

            // Exactly one null is unequal, which keeps Equals from being called on null.
            if (first is null || second is null)
            {
                return false;
            }

            return first.Equals(second);
        }

        /// <inheritdoc />
        public static bool operator !=(ExportSettingsViewModel first, ExportSettingsViewModel second)
        {
            // Defined as the negation of ==, so both operators share the same null handling.
            return !(first == second);
        }
    }

    /// <summary>
    /// ViewModel for DeviceExportSettings
    /// </summary>
    public class DeviceExportSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared model object; every property below reads it directly and writes it through
        /// SetProperty.
        /// </summary>
        private readonly ExportDeviceSetting _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceExportSettingsViewModel"/> class.
        /// </summary>
        /// <param name="model">ExportDeviceSetting model object.</param>
        public DeviceExportSettingsViewModel([NotNull] ExportDeviceSetting model)
        { 
            // Throws on null, so _model is never null after construction.
            model.NullCheck(nameof(model));
            _model = model;
        }

        /// <summary> ExportDeviceSettings Model object. </summary>
        public IExportDeviceSetting Model => _model;

        /// <summary> DeviceId </summary>
        public Guid DeviceId { get => _model.DeviceId; set => SetProperty(() => _model.DeviceId,x => _model.DeviceId = x, value); }

        /// <summary> DeviceName </summary>
        public string DeviceName { get => _model.DeviceName; set => SetProperty(() => _model.DeviceName, x => _model.DeviceName = x, value); }

        /// <summary> PrivacyMask </summary>
        internal PrivacyMask PrivacyMask
        {
            // Mask is stored on the model; a null mask is allowed and reads as no mask.
            get => _model.PrivacyMask;
            set
            {
                // PrivacyMaskHasMask is derived rather than stored, so a change to the mask must
                // also notify that property; nothing is raised when the same value is set again.
                if (SetProperty(() => _model.PrivacyMask, x => _model.PrivacyMask = x, value))
                {
                    OnPropertyChanged(nameof(PrivacyMaskHasMask));
                }
            }
        }
        /// <summary> Shortcut to PrivacyMaskHasMask </summary>
        public bool PrivacyMaskHasMask => _model.PrivacyMask?.HasMask ?? false;

        /// <summary> DigitalZoomRectangle </summary>
        internal DigitalZoomRectangle DigitalZoomRectangle { get => _model.DigitalZoomRectangle; set => SetProperty(() => _model.DigitalZoomRectangle, x => _model.DigitalZoomRectangle = x, value); }

        /// <summary> PanoramicLensPosition </summary>
        internal string PanoramicLensPosition { get => _model.PanoramicLensPosition; set => SetProperty(() => _model.PanoramicLensPosition, x => _model.PanoramicLensPosition = x, value); }
    }

    /// <summary>
    /// ViewModel for ViewItemExportSettings
    /// </summary>
    public class ViewItemExportSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared model object; the properties below write through to it.
        /// </summary>
        private readonly ExportViewItemSetting _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemExportSettingsViewModel"/> class.
        /// </summary>
        /// <param name="model">ExportViewItemSetting model object.</param>
        public ViewItemExportSettingsViewModel([NotNull] ExportViewItemSetting model)
        {
            // Throws on null, so _model is never null after construction.
            model.NullCheck(nameof(model));
            _model = model;
        }

        /// <summary> ExportViewItemSettings Model object. </summary>
        public IExportViewItemSetting Model => _model;

        /// <summary> Original Index </summary>
        internal int OriginalViewItemIndex { get => _model.OriginalViewItemIndex; set => SetProperty(() => _model.OriginalViewItemIndex, x => _model.OriginalViewItemIndex = x, value); }

        /// <summary> IsIOfflineViewItem </summary>
        internal bool IsIOfflineViewItem { get => _model.IsIOfflineViewItem; set => SetProperty(() => _model.IsIOfflineViewItem, x => _model.IsIOfflineViewItem = x, value); }

        /// <summary> DisplayName </summary>
        public string DisplayName { get => _model.DisplayName; set => SetProperty(() => _model.DisplayName, x => _model.DisplayName = x, value); }

        /// <summary> ViewItemId </summary>
        public Guid ViewItemId { get => _model.ViewItemId; set => SetProperty(() => _model.ViewItemId, x => _model.ViewItemId = x, value); }

        /// <summary> ViewItemType FullName </summary>
        public string ViewItemType { get => _model.ViewItemType.FullName; set => SetProperty(() => _model.ViewItemType.FullName, x => _model.ViewItemType = ResolveType(x), value); }

        /// <summary>
        /// Turns a full type name from the ViewItemType setter back into a Type for the model.
        /// </summary>
        private static Type ResolveType(string fullName)
        {
            // First tries Type.GetType, which resolves assembly-qualified names and names in the
            // calling assembly or core library.
            Type type = Type.GetType(fullName, false);
            if (type != null)
                return type;
            // Then scans the assemblies already loaded in the current domain, returning the first
            // match; an assembly not yet loaded is not searched.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                    return type;
            }
            // No match stores null as the model's ViewItemType.
            return null;
        }

        /// <summary> ViewItemXml </summary>
        public string ViewItemXml { get => _model.ViewItemXml; set => SetProperty(() => _model.ViewItemXml, x => _model.ViewItemXml = x, value); }

        /// <summary> OriginatesFromCurrentView </summary>
        internal bool OriginatesFromCurrentView { get => _model.OriginatesFromCurrentView; set => SetProperty(() => _model.OriginatesFromCurrentView, x => _model.OriginatesFromCurrentView = x, value); }
    }
}
