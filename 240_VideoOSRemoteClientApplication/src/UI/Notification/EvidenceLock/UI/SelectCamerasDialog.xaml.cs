/*
 * Modal dialog for choosing cameras. DoShowDialog resolves the search manager and builds a
 * SelectCamerasModel preloaded with the given cameras. It then themes and shows the dialog. The
 * model's selection is returned only when OK closed it. On load the dialog looks up a
 * configuration item for each preselected camera by device id.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse.Services;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI
{
    /// <summary>
    /// Interaction logic for SelectCamerasDialog.xaml
    /// </summary>
    public partial class SelectCamerasDialog
    {
        /// <summary>
        /// Show camerasearch dialog.
        /// </summary>
        /// <param name="selectedCameras">The preselected cameras.</param>
        /// <param name="ownerWindow">The owner window.</param>
        /// <returns>The cameras selected by user or null if user cancelled.</returns>
        public static IEnumerable<Camera> DoShowDialog(IEnumerable<Camera> selectedCameras, Window ownerWindow)
        {
            ISearchManager searchManager = VideoOS.UI.Common.IoC.DoNotUse.NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
            SelectCamerasModel model = new SelectCamerasModel(searchManager);

            // A null preselection starts the dialog with an empty list.
            if (selectedCameras != null)
            {
                foreach (Camera camera in selectedCameras)
                {
                    model.SelectedCameras.Add(camera);
                }
            }

            // The owner window makes the dialog belong to the caller's window; the model is the
            // binding source for the XAML.
            SelectCamerasDialog dialog = new SelectCamerasDialog { Owner = ownerWindow, DataContext = model };
            Application.ControllerManager.ThemeController.AddWpfControl(dialog, true);

            bool? dialogResult = dialog.ShowDialog();
            // Cancel, or any close without OK, returns null. Success returns the model's live
            // ObservableCollection.
            if (dialogResult != null && dialogResult == true)
            {
                return model.SelectedCameras;
            }

            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectCamerasDialog"/> class.
        /// </summary>
        public SelectCamerasDialog()
        {
            this.InitializeComponent();
            // Layout direction follows the selected language.
            this.FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        private void SelectCamerasDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            List<VideoOS.Platform.Item> allCameras = new List<VideoOS.Platform.Item>();

            SelectCamerasModel model = (SelectCamerasModel)DataContext;
            foreach (Camera camera in model.SelectedCameras)
            {
                allCameras.Add(VideoOS.Platform.Configuration.Instance.GetItem(camera.DeviceId, Kind.Camera));
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Makes ShowDialog return false, so DoShowDialog returns null.
            this.DialogResult = false;
            this.Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // Makes ShowDialog return true, so DoShowDialog returns the model's selection.
            this.DialogResult = true;
            this.Close();
        }
    }
}
