using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Picks one camera of the configuration from the camera group tree.
    /// </summary>
    public partial class SelectCameraDialog
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="ownerWindow">The owner window, or null.</param>
        /// <returns>The camera that the user chose, or null if the user cancelled.</returns>
        public static Camera DoShowDialog(Window ownerWindow = null)
        {
            var dialog = new SelectCameraDialog { Owner = ownerWindow };
            Application.ControllerManager.ThemeController.AddWpfControl(dialog, true);

            return dialog.ShowDialog() == true ? dialog.SelectedCamera : null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectCameraDialog"/> class.
        /// </summary>
        public SelectCameraDialog()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
            Title = Strings.SelectCameraDialog_Title;
            _okButton.Content = Strings.SelectCameraDialog_OKButton;
            _cancelButton.Content = Strings.SelectCameraDialog_CancelButton;
            _cameraSelectorTree.CameraTreeView.SelectedItemChanged += CameraTreeView_SelectedItemChanged;
            _cameraSelectorTree.CameraTreeView.ItemDoubleClickedEvent += CameraTreeView_ItemDoubleClickedEvent;
        }

        /// <summary>
        /// The camera of the selected tree node; null while a group or nothing is selected.
        /// </summary>
        public Camera SelectedCamera => (_cameraSelectorTree.CameraTreeView.SelectedItem as TreeViewItemData)?.Identifier as Camera;

        private void CameraTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _okButton.IsEnabled = SelectedCamera != null;
        }

        private void CameraTreeView_ItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs e)
        {
            // A double click on a camera chooses it, as OK does.
            if (SelectedCamera != null)
            {
                DialogResult = true;
            }
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
