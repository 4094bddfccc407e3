/*
 * Supplies the export format panel whose texts come from the Database resource strings filled in
 * with OEM names, implementing IExportFormatter. IncludeFormat is forwarded to
 * SmartClientPlayerFormatViewModel, which is also the DataContext. The comments button opens a
 * modal CommentsWindow seeded from the view model, and copies the edited comments and the
 * always-include flag back only on a true result.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// Interaction logic for SmartClientPlayerExportFormat.xaml
    /// </summary>
    internal partial class SmartClientPlayerExportFormat : UserControl, IExportFormatter
    {
        public SmartClientPlayerFormatViewModel ViewModel { get; set; }

        public SmartClientPlayerExportFormat(ExportData exportData, VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager)
        {
            ViewModel = new SmartClientPlayerFormatViewModel(exportData, controllerManager);
            DataContext = ViewModel;

            InitializeComponent();

            // Set in code after InitializeComponent because _includePlayer exists only once the
            // XAML has loaded; the OEM offline product name is inserted into the format string.
            _includePlayer.Content = string.Format(resources.Strings.DatabaseIncludePlayer, Controllers.OemResourceController.Instance.ProductNameOfflineString);
        }

        public bool IncludeFormat
        {
            get { return ViewModel.IncludeFormat; }
            set { ViewModel.IncludeFormat = value; }
        }


        /// <summary>
        /// Static so the title can be read without an instance; Title returns this same value.
        /// </summary>
        public static string TitleStatic
        {
            get { return string.Format(resources.Strings.DatabaseTitle, Controllers.OemResourceController.Instance.MeltaLioString); }
        }


        public string Title
        {
            get { return TitleStatic; }
        }

        public string Description
        {
            get { return string.Format(resources.Strings.DatabaseDescription, Controllers.OemResourceController.Instance.CompanyNameString, Controllers.OemResourceController.Instance.ProductNameOfflineString); }
        }

        public UserControl UserControl
        {
            get { return this; }
        }

        private void CommentsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var allComments = ViewModel.BuildCommentViewModelsForEditing();

            // The owner is the window that hosts this control.
            var win = new CommentsWindow
            {
                Owner = Common.WindowHelper.GetParentWindow(this)
            };

            win.ViewModel.Initialize(allComments, ViewModel.Model.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment);
            
            // The window is registered with the theme controller before ShowDialog, so this
            // happens before it is shown.
            Application.ControllerManager.ThemeController.AddWpfControl(win, true);

            var result = win.ShowDialog();
            // ShowDialog returns bool?, so only an explicit true applies the edits; false or null
            // leaves the view model untouched.
            if (result == true)
            {
                ViewModel.UpdateComments(win.ViewModel.Comments);

                ViewModel.Model.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment = win.ViewModel.AlwaysIncludeThisProjectComment;
            }
        }
    }
}
