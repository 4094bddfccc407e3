/*
 * Declares design-time data for the camera properties view: the current camera and its live stream
 * choice, image quality and frame rate, display, bounding box and motion or event sound flags,
 * live video buffering, the point-and-click mode and four commands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using CameraPropertiesPointAndClickMode = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem.ViewItemPointAndClickMode;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.CameraPropertiesViewModel")]
    public class CameraPropertiesViewModel : ViewModelBase
    {
        public bool IsEnabled { get; set; }
        public string CurrentCameraName { get; set; }
        /// <summary>
        /// LiveStreamList holds labeled choices while LiveStreamId holds a Guid, and nothing here
        /// checks that the id matches an entry.
        /// </summary>
        public IEnumerable<LabeledValue> LiveStreamList { get; set; }
        public Guid LiveStreamId { get; set; }

        public CameraPropertiesImageQuality ImageQuality { get; set; }
        public CameraPropertiesFrameRate FrameRate { get; set; }

        public bool MaintainAspectRatio { get; set; }
        public bool UseDefaultDisplaySettings { get; set; }
        public bool ShowTitleBar { get; set; }
        public bool ShowBoundingBoxLayersEnabled { get; set; }
        public bool BoundingBoxProvidersEnabled { get; set; }
        public bool ShowBoundingBoxLayers { get; set; }
        public bool KeepImageQualityWhenMaximized { get; set; }
        public bool UpdateOnMotionOnly { get; set; }
        public bool SoundOnMotion { get; set; }
        public bool SoundOnEvent { get; set; }
        /// <summary>
        /// Buffering visibility is a WPF Visibility value rather than a bool, so it can bind
        /// straight to an element's Visibility.
        /// </summary>
        public Visibility LiveVideoBufferingIsVisible { get; set; }
        public bool UseDefaultLiveVideoBuffering { get; set; }
        public int LiveVideoBufferingPriority { get; set; }
        public bool IsPointAndClickModeEnabled { get; set; }
        public CameraPropertiesPointAndClickMode PointAndClickMode { get; set; }

        public ICommand SelectCameraCommand { get; set; }
        public ICommand ApplyToAllCommand { get; set; }
        public ICommand UseDefaultLiveVideoBufferingCommand { get; set; }
        public ICommand ShowBoundingBoxProvidersCommand {get; set; }
    }
}
