/*
 * View models for the alarm preview: an empty one for the preview item and one for its properties
 * panel, which mirrors four display switches of a preview item manager. The properties model
 * copies the manager's current values once when it is built, and each setter then sends later
 * changes back to the manager.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    /// <summary>
    /// Has no state or logic of its own.
    /// </summary>
    public class AlarmPreViewItemViewModel : ViewModelBase
    {
        public AlarmPreViewItemViewModel() { }
    }

    internal class AlarmPreviewPropertiesViewModel : ViewModelBase
    {
        public AlarmPreviewPropertiesViewModel(AlarmPreviewItemManager previewItemManager)
        {
            _previewItemManager = previewItemManager;

            // These assignments run through the setters; the values already equal the manager's,
            // so the inequality checks stop any write back.
            ShowDuplicateCamerasCheckBoxChecked = _previewItemManager.ShowDuplicates;
            ShowEventSourceCamerasCheckBoxChecked = _previewItemManager.ShowSource;
            ShowRelatedCamerasCheckBoxChecked = _previewItemManager.ShowRelated;
            ShowOverlayCheckBoxChecked = _previewItemManager.ShowOverlay;
        }
        
        private readonly AlarmPreviewItemManager _previewItemManager;
        private bool _showDuplicateCamerasCheckBoxChecked;
        private bool _showEventSourceCamerasCheckBoxChecked;
        private bool _showRelatedCamerasCheckBoxChecked;
        private bool _showOverlayCheckBoxChecked;

        public bool ShowDuplicateCamerasCheckBoxChecked
        {
            get => _showDuplicateCamerasCheckBoxChecked;
            set
            {
                // The manager is written only when SetProperty reports a change and the new value
                // still differs from the manager's, so assigning the same value again does
                // nothing.
                if (SetProperty(ref _showDuplicateCamerasCheckBoxChecked, value))
                {
                    if (_previewItemManager.ShowDuplicates != _showDuplicateCamerasCheckBoxChecked)
                    {
                        _previewItemManager.ShowDuplicates = _showDuplicateCamerasCheckBoxChecked;
                    }
                }
            }
        }

        public bool ShowEventSourceCamerasCheckBoxChecked
        {
            get => _showEventSourceCamerasCheckBoxChecked;
            set
            {
                // Same pattern as the duplicate-camera setter, applied to the event source switch.
                if (SetProperty(ref _showEventSourceCamerasCheckBoxChecked, value))
                {
                    if (_previewItemManager.ShowSource != _showEventSourceCamerasCheckBoxChecked)
                    {
                        _previewItemManager.ShowSource = _showEventSourceCamerasCheckBoxChecked;
                    }
                }
            }
        }

        public bool ShowRelatedCamerasCheckBoxChecked
        {
            get => _showRelatedCamerasCheckBoxChecked;
            set
            {
                // Same pattern, applied to the related-camera switch.
                if (SetProperty(ref _showRelatedCamerasCheckBoxChecked, value))
                {
                    if (_previewItemManager.ShowRelated != _showRelatedCamerasCheckBoxChecked)
                    {
                        _previewItemManager.ShowRelated = _showRelatedCamerasCheckBoxChecked;
                    }
                }
            }
        }

        public bool ShowOverlayCheckBoxChecked
        {
            get => _showOverlayCheckBoxChecked;
            set
            {
                // Same pattern, applied to the overlay switch.
                if (SetProperty(ref _showOverlayCheckBoxChecked, value))
                {
                    if (_previewItemManager.ShowOverlay != _showOverlayCheckBoxChecked)
                    {
                        _previewItemManager.ShowOverlay = _showOverlayCheckBoxChecked;
                    }
                }
            }
        }
    }
}
