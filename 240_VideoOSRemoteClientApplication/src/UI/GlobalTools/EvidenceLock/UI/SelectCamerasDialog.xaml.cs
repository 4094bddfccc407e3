/*
 * Modal dialog for picking cameras. DoShowDialog creates a SelectCamerasModel from the workroom
 * and a search manager resolved from the container, then preloads the cameras passed in. It shows
 * the themed dialog over the owner window and returns the model's selection only when the user
 * confirms with OK. The OK and Cancel handlers set DialogResult, which is the value DoShowDialog
 * checks.
 */
using System.Collections.Generic;
using System.Windows;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.UI
{
    /// <summary>
    /// Interaction logic for SelectCamerasDialog.xaml
    /// </summary>
    public partial class SelectCamerasDialog
    {
        /// <summary>
        /// A null selectedCameras simply starts the dialog with nothing selected. The owner window
        /// and workroom are checked with NullCheck before use.
        /// </summary>
        public static IEnumerable<Camera> DoShowDialog(IEnumerable<Camera> selectedCameras, [NotNull] Window ownerWindow, 
            [NotNull] IWorkroom workroom)
        {
            ownerWindow.NullCheck();
            workroom.NullCheck();

            var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
            var model = new SelectCamerasModel(workroom, searchManager);
            if (selectedCameras != null)
            {
                foreach (var selectedCamera in selectedCameras)
                {
                    model.SelectedCameras.Add(selectedCamera);
                }
            }

            var selectCamerasDialog = new SelectCamerasDialog
            {
                Owner = ownerWindow,
                DataContext = model,
            };

            // Registered with the theme controller before ShowDialog, so the dialog opens in the
            // current theme.
            Application.ControllerManager.ThemeController.AddWpfControl(selectCamerasDialog, true);
            var dialogResult = selectCamerasDialog.ShowDialog();
            // ShowDialog returns null or false for Cancel or for closing the window, so only an
            // explicit OK returns the selection.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // Returns the model's own collection, including the preloaded cameras and any
                // changes the user made.
                return model.SelectedCameras;
            }

            return null;
        }

        public SelectCamerasDialog()
        {
            InitializeComponent();
            // Follows the application's selected language direction, so right-to-left languages
            // mirror the layout.
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        private void SelectCamerasDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var defaultCellNodes = new List<Item>();

            // Assumes DataContext is the SelectCamerasModel set in DoShowDialog; any other value
            // makes the cast throw.
            var model = (SelectCamerasModel)DataContext;
            foreach (var camera in model.SelectedCameras)
            {
                defaultCellNodes.Add(Configuration.Instance.GetItem(camera.DeviceId, Kind.Camera));
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // The true result is what makes DoShowDialog return the selected cameras.
            DialogResult = true;
            Close();
        }
    }
}
