using System;
using System.Collections.Generic;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Represents the models and view models associated with an item to
    /// export.
    /// </summary>
    public class ExportSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Equality and hashing delegate to this model, so two view models wrapping equal models
        /// count as equal.
        /// </summary>
        readonly ExportSettings _model;
        readonly DeviceExportSettingsViewModel _deviceExportSettings;
        readonly ViewItemExportSettingsViewModel _viewItemExportSettings;

        /// <summary>
        /// Constructs an instance of the ExportSettingsViewModel class.
        /// </summary>
        /// <param name="exportSettings">An ExportSettings object from which to construct.</param>
        public ExportSettingsViewModel(ExportSettings exportSettings)
        {
            _model = exportSettings;
            // Either child view model can be null; callers must check before use.
            if (exportSettings.ExportDeviceSetting != null)
                _deviceExportSettings = new DeviceExportSettingsViewModel(exportSettings.ExportDeviceSetting);
            if (exportSettings.ExportViewItemSetting != null)
                _viewItemExportSettings = new ViewItemExportSettingsViewModel(exportSettings.ExportViewItemSetting);
        }

        /// <summary>
        /// Constructs an ExportSettingsViewModel using a default model built
        /// from the provided camera.
        /// </summary>
        /// <param name="camera">The camera from which to base the model.</param>
        public ExportSettingsViewModel(ICamera camera)
            : this(new ExportSettings
            {
                ExportDeviceSetting = new ExportDeviceSetting
                {
                    DeviceId = camera.DeviceId,
                    DeviceName = camera.Name,
                }
            })
        { }

        /// <summary>
        /// Gets the underlying ExportSettings model.
        /// </summary>
        public IExportSettings Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the time intervals to be included in the export for this item.
        /// </summary>
        public IEnumerable<TimeInterval> TimeIntervals
        {
            get { return _model.TimeIntervals; }
        }

        /// <summary>
        /// Set the new intervals to export, replacing the current ones.
        /// </summary>
        /// <param name="timeIntervals">The intervals replacing the current ones to be included.</param>
        public void SetTimeIntervals(IEnumerable<TimeInterval> timeIntervals)
        {
            // Intervals are changed in place on the model's list, so anything holding the same
            // list sees the change. This method raises no change notification.
            _model.TimeIntervals.Clear();
            foreach (var ti in timeIntervals)
                _model.TimeIntervals.Add(ti);
        }

        /// <summary>
        /// Gets the view model for any device export settings. May be null.
        /// </summary>
        public DeviceExportSettingsViewModel DeviceExportSettings
        {
            get { return _deviceExportSettings; }
        }

        /// <summary>
        /// Gets the display name of this export settings instance.
        /// </summary>
        public string DisplayName
        {
            get {
                // The device name takes precedence, then the view item name, with an empty string
                // when neither is present.
                if (DeviceExportSettings != null)
                    return this.DeviceExportSettings.DeviceName;

                if (ViewItemExportSettings != null)
                    return this.ViewItemExportSettings.DisplayName;

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the view model for any item export settings. May be null.
        /// </summary>
        public ViewItemExportSettingsViewModel ViewItemExportSettings
        {
            get { return _viewItemExportSettings; }
        }

        /// <summary>
        /// Gets the unique Id of the export task.
        /// </summary>
        public string Id
        {
            get { return _model.Id; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            // Non-view-model objects compare unequal even when they wrap an equal model.
            if (obj is ExportSettingsViewModel export)
                return _model.Equals(export._model);

            return false;
        }

        public override int GetHashCode()
        {
            return _model.GetHashCode();
        }

        public static bool operator ==(ExportSettingsViewModel first, ExportSettingsViewModel second)
        {
            // Null checks come first so that comparing with null never calls Equals on a null
            // reference.
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null || second is null)
            {
                return false;
            }

            return first.Equals(second);
        }

        public static bool operator !=(ExportSettingsViewModel first, ExportSettingsViewModel second)
        {
            return !(first == second);
        }


    }

    /// <summary>
    /// Represents the view model for device-associated export settngs.
    /// </summary>
    public class DeviceExportSettingsViewModel : ViewModelBase
    {
        private readonly ExportDeviceSetting _model;

        /// <summary>
        /// Constructs an instance of the DeviceExportSettingsViewModel class.
        /// </summary>
        /// <param name="model">An <see cref="ExportDeviceSetting"/> with which to
        /// populate the view model.</param>
        public DeviceExportSettingsViewModel(ExportDeviceSetting model)
        {
            _model = model;
        }

        /// <summary>
        /// Gets the underlying device export settings model.
        /// </summary>
        public IExportDeviceSetting Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the camera as used on the server.
        /// </summary>
        public Guid DeviceId
        {
            get { return _model.DeviceId; }
            // The setters write through to the shared model, so every holder of that model sees
            // the new value.
            set { base.SetProperty(() => _model.DeviceId, val => _model.DeviceId = val, value); }
        }

        /// <summary>
        /// Gets or sets the human friendly name, as assigned in the Management
        /// Application, of the camera.
        /// </summary>
        public string DeviceName
        {
            get { return _model.DeviceName; }
            set { base.SetProperty(() => _model.DeviceName, val => _model.DeviceName = val, value); }
        }

        /// <summary>
        /// Gets or sets the privacy rectangle to be applied to video produced
        /// from this camera.
        /// </summary>
        internal PrivacyMask PrivacyMask
        {
            get { return _model.PrivacyMask; }
            set { base.SetProperty(() => _model.PrivacyMask, val => _model.PrivacyMask = val, value); }
        }

        /// <summary>
        /// Gets or sets the digital zoom rectangle to be applied to
        /// video produced from this camera.
        /// </summary>
        internal DigitalZoomRectangle DigitalZoomRectangle
        {
            get { return _model.DigitalZoomRectangle; }
            set { base.SetProperty(() => _model.DigitalZoomRectangle, val => _model.DigitalZoomRectangle = val, value); }
        }

        /// <summary>
        /// Gets or sets the lens position to be applied to
        /// video produced from this camera.
        /// </summary>
        internal string PanoramicLensPosition
        {
            get { return _model.PanoramicLensPosition; }
            set { base.SetProperty(() => _model.PanoramicLensPosition, val => _model.PanoramicLensPosition = val, value); }
        }
    }
}
