/*
 * Code-behind for an export panel. Initialize builds a selection tree from the export data's
 * included view-item settings and subscribes to the tree's events. Checking or unchecking a tree
 * item adds or removes that item's ExportSettings in the shared ExportData list, and mirrors the
 * new state on the detail panel being shown. Selecting an item disposes the previous
 * CameraExportDetail, asks the view model for a new one and shows it. Browse sets the export
 * folder, and unloading disposes the detail, unhooks the handlers and shuts the tree down.
 */
#region

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Common.SelectionTree;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

#endregion

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    /// <summary>
    /// Interaction logic for GeneralSection.xaml
    /// </summary>
    public partial class GeneralSection : UserControl
    {
        /// <summary>
        /// Set by Initialize and used by the checkbox handlers to edit IncludedViewItemsSettings,
        /// so Initialize must run before any checkbox event reaches them.
        /// </summary>
        private ExportData _exportData;

        /// <summary>
        /// Gets the View Model.
        /// </summary>
        /// <value>The view model.</value>
        public GeneralSectionViewModel ViewModel
        {
            get
            {
                // Null when DataContext is unset or holds another type; the selection handler
                // checks for this before using it.
                return DataContext as GeneralSectionViewModel;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GeneralSection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the Selection Tree
        /// </summary>
        internal void Initialize(ExportData exportData, ControllerManager controllerManager)
        {
            _exportData = exportData;
            // Each settings object already in the included list becomes one tree item, wrapped in
            // an ExportSelectionItem so that check events can be mapped back to it.
            Collection<SelectionItem> selectionItems = new Collection<SelectionItem>();
            foreach (ExportSettings exportSettings in exportData.IncludedViewItemsSettings)
                selectionItems.Add(new ExportSelectionItem(exportSettings));

            ExportSelectionHelper exportSelectionHelper = new ExportSelectionHelper();
            //needs to happen first
            _selectionTree.Initialize(selectionItems, exportSelectionHelper, controllerManager);
            // Handlers are attached only after the tree is initialized, so events raised during
            // that setup never reach them; UserControl_Unloaded detaches these same three.
            _selectionTree.SelectedItemChanged += SelectionTree_SelectedItemChanged;
            _selectionTree.CheckBoxChecked += _selectionTree_CheckboxChecked;
            _selectionTree.CheckBoxUnchecked += _selectionTree_CheckboxUnchecked;
        }

        /// <summary>
        /// Selected Item Changed handler  for the selection tree
        /// </summary>
        private void SelectionTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            HandleSelectionTreeSelectedItemChanged();
        }

        /// <summary>
        /// Selected Item Changed handler
        /// </summary>
        private void HandleSelectionTreeSelectedItemChanged()
        {
            // Without a view model no detail can be built, so the current detail is left as it is.
            if (ViewModel == null)
                return;

            //need to dispose the content here before possibly creating a new one

            CameraExportDetail oldCameraExportDetail = _pluginContentArea.Content as CameraExportDetail;
            // The old detail is disposed and cleared before a new one is requested, so at most one
            // detail is alive at a time, and an empty or unusable selection leaves the area blank.
            if (oldCameraExportDetail != null)
            {
                oldCameraExportDetail.Dispose();
            }
            _pluginContentArea.Content = null;

            TreeViewItemData selectedItemData = _selectionTree.SelectedItem as TreeViewItemData;

            if (selectedItemData == null)
                return;
            
            // Null means the view model has no detail for this item, and the area stays empty.
            CameraExportDetail cameraExportDetail = ViewModel.GetCameraExportDetail(selectedItemData);
            
            if (cameraExportDetail == null)
                return;

            //assign the current check box to the setting
            SelectionTreeViewItemData selectionItemData = selectedItemData as SelectionTreeViewItemData;
            // Plain TreeViewItemData has no check state, so in that case the detail keeps the
            // IncludeExportSetting the view model gave it.
            if (selectionItemData != null)
            {
                cameraExportDetail.IncludeExportSetting = selectionItemData.IsChecked;
            }
            
            _pluginContentArea.Content = cameraExportDetail;
        }

        /// <summary>
        /// Handler when a checkbox is unchecked
        /// </summary>
        void _selectionTree_CheckboxUnchecked(object sender, SelectionItemEventArgs e)
        {
            // An item that is not an ExportSelectionItem leaves the export list unchanged; in both
            // cases the flag is cleared on the detail currently displayed.
            ExportSelectionItem exportSelectionItem = e.SelectionItem as ExportSelectionItem;

            if (exportSelectionItem != null)
            {
                _exportData.IncludedViewItemsSettings.Remove(exportSelectionItem.ExportSettings);
            }

            CameraExportDetail cameraExportDetail = _pluginContentArea.Content as CameraExportDetail;

            if (cameraExportDetail != null)
            {
                cameraExportDetail.IncludeExportSetting = false;
            }
        }

        /// <summary>
        /// Handler when a checkbox is checked
        /// </summary>
        void _selectionTree_CheckboxChecked(object sender, SelectionItemEventArgs e)
        {
            // Mirror of the unchecked handler: the item's settings are put back into the included
            // list, and the detail currently displayed is flagged as included.
            ExportSelectionItem exportSelectionItem = e.SelectionItem as ExportSelectionItem;
            
            if (exportSelectionItem != null)
            {
                _exportData.IncludedViewItemsSettings.Add(exportSelectionItem.ExportSettings);
            }

            CameraExportDetail cameraExportDetail = _pluginContentArea.Content as CameraExportDetail;

            if (cameraExportDetail != null)
            {
                cameraExportDetail.IncludeExportSetting = true;
            }
        }

        /// <summary>
        /// Handles the Root Folder pick
        /// </summary>
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            // A WinForms folder dialog that opens at the current export path and writes back only
            // on OK, so Cancel leaves ExportPath unchanged.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();

            fbd.ShowNewFolderButton = true;
            fbd.Description = resources.Strings.GeneralFolderBrowserInstruction;
            fbd.SelectedPath = ViewModel.ExportPath;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ViewModel.ExportPath = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// When the bound name is updated, we focus the name box and select the text
        /// </summary>
        private void _txtExportName_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Runs on each binding update of the name box, so a name pushed by the view model is
            // focused and fully selected for typing over.
            _txtExportName.Focus();
            _txtExportName.SelectAll();
        }

        /// <summary>
        /// Undoes Initialize: disposes the shown detail, then detaches the three handlers, then
        /// shuts the tree down.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CameraExportDetail cameraExportDetail = _pluginContentArea.Content as CameraExportDetail;
            if (cameraExportDetail != null)
            {
                cameraExportDetail.Dispose();
            }
            _pluginContentArea.Content = null;
            _selectionTree.SelectedItemChanged -= SelectionTree_SelectedItemChanged;
            _selectionTree.CheckBoxChecked -= _selectionTree_CheckboxChecked;
            _selectionTree.CheckBoxUnchecked -= _selectionTree_CheckboxUnchecked;

            // Shut down last, after the handlers are removed, so events the tree raises while
            // shutting down do not reach this control.
            _selectionTree.Shutdown();
        }
    }
}
