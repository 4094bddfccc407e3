/*
 * Code-behind for the evidence lock search view. It themes itself at construction and creates its
 * search model on load when none was supplied. It then pushes grid selection and device picks into
 * that model. Picking the model's special device entry opens the camera dialog, seeded with the
 * current search devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// User control for search evidencelocks.
    /// </summary>
    public partial class EvidenceLockSearchControl
    {
        private IControllerManager _controllerManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLockSearchControl"/> class.
        /// </summary>
        /// <param name="controllerManager">Controller manager.</param>
        public EvidenceLockSearchControl(IControllerManager controllerManager)
        {
            InitializeComponent();
            _controllerManager = controllerManager;
            _controllerManager.ThemeController.AddWpfControl(this, false);
        }

        private void EvidenceLockSearchControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // A DataContext set from outside is kept; only a missing one gets a new model tied to
            // this control's dispatcher.
            if (this.DataContext == null)
            {
                this.DataContext = new EvidenceLockSearchModel(Dispatcher);
            }
        }

        private void _searchResultsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Starts empty so the model receives an empty list, never null, when the grid reports
            // no selection.
            IEnumerable<MarkedData> selectedItems = new MarkedData[] { };
            DataGrid dataGrid = (DataGrid)sender;
            if (dataGrid.SelectedItems != null)
            {
                // Every selected row is expected to be MarkedData; Cast throws on rows of any
                // other type.
                selectedItems = dataGrid.SelectedItems.Cast<MarkedData>();
            }

            ((EvidenceLockSearchModel)DataContext).SelectedItems = selectedItems.ToList<MarkedData>();
        }

        private void DeviceCombobox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EvidenceLockSearchModel searchModel = (EvidenceLockSearchModel)DataContext;

            ComboBox combobox = sender as ComboBox;

            // Only the model's DeviceSelectComboBoxItem opens the dialog; other items or a cleared
            // selection leave SearchDevices as they were.
            if (combobox != null && combobox.SelectedItem != null && searchModel.DeviceSelectComboBoxItem.Equals(combobox.SelectedItem))
            {
                IEnumerable<Camera> selectedCameras = SelectCamerasDialog.DoShowDialog(searchModel.SearchDevices, Window.GetWindow(this));
                // A cancelled dialog returns null and an empty pick is ignored, so the previous
                // devices stay in place.
                if (selectedCameras != null && selectedCameras.Any<Camera>())
                {
                    searchModel.SearchDevices = selectedCameras.ToList<Camera>();
                }
            }
        }
    }
}
