/*
 * Hosts the export size estimate. It creates its view model as DataContext before the XAML loads,
 * passes the export data and controller manager to it in Initialize, and disposes it when the
 * control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    /// <summary>
    /// Shows the estimated size of the export.
    /// </summary>
    public partial class SizeEstimatorControl : UserControl
    {
        internal SizeEstimatorViewModel ViewModel { get; set; }

        public SizeEstimatorControl()
        {
            ViewModel = new SizeEstimatorViewModel();
            DataContext = ViewModel;

            InitializeComponent();
        }

        internal void Initialize(ExportData exportData, ControllerManager controllerManager)
        {
            // Only forwards to the view model. The control itself keeps no export state.
            ViewModel.Initialize(exportData, controllerManager);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The view model's lifetime ends with the control's Unloaded event, not with its
            // owner.
            ViewModel.Dispose();
        }
    }
}
