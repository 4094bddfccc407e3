/*
 * Code-behind for the export workspace view, which gets an ExportViewModel as its DataContext and
 * implements IView for ExportWorkspaceState. On each data-context change it gives the export line
 * list a confirmation callback, so clearing the list asks the user first. It copies the table's
 * selection into each ExportLineViewModel's IsSelected flag. It also routes privacy mask button
 * events to the line details view model and confirms a mask reset with a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.CommonData;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.DisplayCommands;
using VideoOS.RemoteClient.Application.Services;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.UI;
using VideoOS.RemoteClient.UI.Common.WPF.Extensions;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : IView<ExportWorkspaceState>, IDisposable
    {
        #region IDisposable Support

        /// <summary>
        /// Set by Dispose(bool) on the first call, so later calls do nothing more.
        /// </summary>
        private bool _disposedValue; // To detect redundant calls

        /// <summary>
        /// SmartClient Player Format.
        /// </summary>
        public static string SmartClientPlayerFormat
        {
            // Fills the Strings.ExportAsSmartClientPlayerFormat format with the OEM MeltaLioString
            // under the current culture.
            get { return string.Format(CultureInfo.CurrentCulture, Strings.ExportAsSmartClientPlayerFormat, OemResourceController.Instance.MeltaLioString); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExportView()
        {
            InitializeComponent();

            // Subscribed in the constructor so the confirmation callback is attached whenever a
            // view model is assigned later.
            DataContextChanged += ExportView_DataContextChanged;
        }

        /// <summary>
        /// Replaces ConfirmClearCommandFunc on each new ExportViewModel. Other data contexts are
        /// ignored, and an earlier view model keeps its callback to this view.
        /// </summary>
        void ExportView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel viewModel = DataContext as VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel;
            if (viewModel != null)
            {
                viewModel.ExportData.ExportLines.ConfirmClearCommandFunc = ConfirmClearCommand;
            }
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void Button_Help(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            ApplicationController.ShowHelp(1132);
        }

        /// <summary>
        /// Initializes the specified view state.
        /// </summary>
        /// <param name="state"></param>
        public void Initialize(ExportWorkspaceState state)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Make a state object from current view
        /// </summary>
        /// <returns></returns>
        public ExportWorkspaceState BuildState()
        {
            ExportWorkspaceState workspaceState = new ExportWorkspaceState();

            return workspaceState;
        }

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Rewrites IsSelected on every row from the table's SelectedItems. The flags therefore
        /// match the whole current selection, not just the rows that changed. Every item in
        /// ItemsSource must be an ExportLineViewModel, because the foreach casts each one.
        /// </summary>
        private void ExportTable_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            VideoOSTable table = e.Source as VideoOSTable;
            if (table != null)
            {
                foreach (ExportLineViewModel item in table.ItemsSource)
                {
                    item.IsSelected = table.SelectedItems.Contains(item);
                }
            }
        }

        /// <summary>
        /// While the pointer is over the privacy mask buttons, the line details are told to block
        /// finishing the mask edit. MouseLeave lifts the block again.
        /// </summary>
        private void PrivacyMaskButtons_OnMouseEnter(object sender, MouseEventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel viewModel = DataContext as VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel;
            if (viewModel != null)
            {
                viewModel.LineDetails.PrivacyMaskBlockFinishEditing = true;
            }
        }

        private void PrivacyMaskButtons_OnMouseLeave(object sender, MouseEventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel viewModel = DataContext as VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel;
            if (viewModel != null)
            {
                viewModel.LineDetails.PrivacyMaskBlockFinishEditing = false;
            }
        }

        /// <summary>
        /// Lifts the block and finishes the current mask edit before asking the user. Cancel is the
        /// default button, and the reset runs only if the user picks OK.
        /// </summary>
        private void PrivacyMaskResetButton_OnClick(object sender, RoutedEventArgs e)
        {
            VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel viewModel = DataContext as VideoOS.RemoteClient.Plugin.Export.ViewModels.ExportViewModel;
            if (viewModel != null)
            {
                viewModel.LineDetails.PrivacyMaskBlockFinishEditing = false;
                viewModel.LineDetails.PrivacyMaskFinishEditing();
                VideoOSMessageBox.Result result = VideoOSMessageBox.Show(Window.GetWindow(this), Strings.PrivacyMaskResetMask, Strings.PrivacyMaskResetMask, Strings.PrivacyMaskResetMaskConfirmDescription,
                                                                                                VideoOSMessageBox.Buttons.OKCancel, VideoOSMessageBox.ResultButtons.Cancel, null, false, new VideoOSMessageBox.Options{OKButtonText = Strings.PrivacyMaskResetMaskConfirm});
                if (result.Button == VideoOSMessageBox.ResultButtons.OK)
                {
                    viewModel.LineDetails.PrivacyMaskReset();
                }
            }
        }

        /// <summary>
        /// Conform a clear Export List command.
        /// </summary>
        /// <returns></returns>
        public bool ConfirmClearCommand()
        {
            // Used by the export line list as ConfirmClearCommandFunc. Returns true only when OK
            // is chosen; Cancel or any other result gives false.
            VideoOSMessageBox.Result result = VideoOSMessageBox.Show(Window.GetWindow(this), Strings.ClearExportListConfirmTitle, Strings.ClearExportListConfirmTitle, Strings.ClearExportListConfirmDescription,
                                                                                            VideoOSMessageBox.Buttons.OKCancel, VideoOSMessageBox.ResultButtons.Cancel, null, false, new VideoOSMessageBox.Options { OKButtonText = Strings.ClearExportListLabel });
            if (result.Button == VideoOSMessageBox.ResultButtons.OK)
            {
                return true;
            }

            return false;
        }
    }
}
