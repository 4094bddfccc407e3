/*
 * Shows the incident tools/options settings bound to the view model passed in, and checks whether
 * the user may read these global settings once the control has loaded. It then shows either the
 * settings content or an unavailable-information panel.
 */
using System.Windows;
using System.Windows.Controls;

using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.ToolsOptions
{
    /// <summary>
    /// Dialog for Incident settings on tools/options
    /// </summary>
    internal partial class IncidentsOptionsView : UserControl
    {
        public IncidentsOptionsView(IncidentsOptionsViewModel incidentsOptionsViewModel)
        {
            incidentsOptionsViewModel.NullCheck(nameof(incidentsOptionsViewModel));

            InitializeComponent();
            DataContext = incidentsOptionsViewModel;

            Loaded += (sender, args) => { CheckPermissions(); }; // need loaded, because ViewModel is changed to page when checked on IncidentOptionsDialogPlugin
        }

        #region Private Methods - Start

        private void CheckPermissions()
        {
            // Read permission decides which grid is shown. Exactly one of the two is visible at a
            // time. Hidden still keeps its layout space, so the two grids occupy the same area and
            // simply swap.
            if (GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_READ"))
            {
                Grid_ToolsOptionsContent.Visibility = Visibility.Visible;
                Grid_InformationUnavailableForGlobalSettings.Visibility = Visibility.Hidden;
            }
            else
            {
                Grid_ToolsOptionsContent.Visibility = Visibility.Hidden;
                Grid_InformationUnavailableForGlobalSettings.Visibility = Visibility.Visible;
            }
        }

        #endregion Private Methods - End
    }
}
