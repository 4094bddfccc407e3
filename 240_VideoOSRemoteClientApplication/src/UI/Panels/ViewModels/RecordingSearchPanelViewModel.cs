/*
 * Supplies a recording search panel whose content is a single RecordingSearchControl built from
 * the controller manager and registered with the theme controller. Whether the panel option is
 * enabled comes from the "EnableRecordingSearch" app setting, with false passed as the default.
 */
using System.Configuration;
using VideoOS.Common.Configuration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ViewsToolbar;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    public class RecordingSearchPanelViewModel : PanelViewModelBase
    {
        /// <summary>
        /// Created once in the constructor; Content hands back this same instance every time.
        /// </summary>
        private readonly RecordingSearchControl _recordingSearchControl;

        public RecordingSearchPanelViewModel(SidePanelsViewModel parentViewModel, IControllerManager controllerManager)
            : base(parentViewModel, controllerManager)
        {
            _recordingSearchControl = new RecordingSearchControl(controllerManager);

            // Removes any locally set Width and Height so sizing falls back to styles or the auto
            // default.
            _recordingSearchControl.ClearValue(System.Windows.FrameworkElement.WidthProperty);
            _recordingSearchControl.ClearValue(System.Windows.FrameworkElement.HeightProperty);

            controllerManager.ThemeController.AddWpfControl(_recordingSearchControl, true);
        }

        #region IViewItem Members

        public object Content
        {
            get
            {
                return _recordingSearchControl;
            }
        }

        #endregion

        #region IPanelViewModel Members

        internal override void ApplyAvailabilityOption()
        {
            // Reads the setting when called, so a changed config value applies on the next call.
            IsOptionEnabled = ConfigurationManager.AppSettings.GetBoolValueOrDefault("EnableRecordingSearch", false);
        }

        #endregion
    }
}
