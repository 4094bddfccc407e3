/*
 * Drives the inline export panel, showing or collapsing it as the application controller reports
 * visibility changes. In simple mode it supplies a fresh SimplifiedExportPanelViewModel each time
 * the panel opens. Export revalidates the panel's data, persists it, queues an ExportJob and hides
 * the panel. Cancel and leaving browse mode also hide the panel and turn timeline selection off.
 * While the panel is visible, workspace switches and simple-mode changes first ask the user, and a
 * No answer cancels them; Dispose releases the data view model and removes every handler added in
 * the constructor.
 */
using System;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using System.Windows;
using System.ComponentModel;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using static VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export {
    internal class ExportPanelViewModel : ViewModelBase, IDisposable {

        #region Private fields
        private readonly IControllerManager _controllerManager;
        private readonly IExportDialogHelper _exportDialogHelper;

        private IExportPanelDataViewModel _exportPanelDataViewModel;
        private bool _disposed;
        private Visibility _exportPanelVisibility = Visibility.Collapsed;
        #endregion

        #region Constructor and initialization methods
        public ExportPanelViewModel(IControllerManager controllerManager, IExportDialogHelper exportDialogHelper) {
            // Both dependencies are required. The constructor subscribes through the controller
            // manager right away, so a null one is rejected before any subscription is made.
            if (controllerManager == null) {
                throw new ArgumentNullException(nameof(controllerManager));
            }

            if (exportDialogHelper == null) {
                throw new ArgumentNullException(nameof(exportDialogHelper));
            }

            _controllerManager = controllerManager;
            _exportDialogHelper = exportDialogHelper;

            // Each of these five subscriptions has a matching removal in Dispose, so any
            // subscription added here needs one there as well.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.ExportPanelVisibilityChangedEvent += ApplicationController_ExportPanelVisibilityChangedEvent;
            _controllerManager.WorkSpaceController.WorkspaceChanging += WorkSpaceController_WorkspaceChanging;
            _controllerManager.ApplicationController.OptionManager.ApplicationSimpleModeChanging += OptionManager_ApplicationSimpleModeChanging;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // The export command is enabled only while IsExportEnabled holds.
            ExportCommand = new DelegateCommand(_ => Export(), _ => IsExportEnabled());
            CancelCommand = new DelegateCommand(_ => Cancel());
        }

        // NOTE: Set exportPanelDataViewModel as part of construction instead of relying on the visibility setter.
        internal ExportPanelViewModel(IControllerManager controllerManager, IExportPanelDataViewModel exportPanelDataViewModel, IExportDialogHelper exportDialogHelper) : this(controllerManager, exportDialogHelper) {
            // Runs after the public constructor, so the data view model exists before the panel is
            // first shown. Besides the public setter, this is the way Export can become enabled
            // outside simple mode.
            _exportPanelDataViewModel = exportPanelDataViewModel;
        }
        #endregion

        #region Properties
        public IExportPanelDataViewModel ExportPanelDataViewModel {
            get { return _exportPanelDataViewModel; }
            set { SetProperty(ref _exportPanelDataViewModel, value, nameof(ExportPanelDataViewModel)); }
        }

        public Visibility ExportPanelVisibility {
            get { return _exportPanelVisibility; }
            set { SetProperty(ref _exportPanelVisibility, value, nameof(ExportPanelVisibility)); }
        }

        public DelegateCommand ExportCommand { get; }

        public DelegateCommand CancelCommand { get; }
        #endregion

        #region Command methods
        private void Export() {
            // Revalidation runs before the availability check. When the check fails, nothing else
            // happens and the panel stays open.
            ExportPanelDataViewModel.Revalidate();

            if (ExportPanelDataViewModel.CheckExportDataAvailability()) {
                IExportData exportData = ExportPanelDataViewModel.ExportData;
                // Settings are persisted before the job is created. The job is then queued through
                // the concrete ApplicationController, whose cast throws InvalidCastException for
                // any other implementation, before the panel is hidden and timeline selection is
                // switched off.
                _exportDialogHelper.PersistExportData(exportData);

                var job = new ExportJob(exportData, _controllerManager);
                job.Initialize();
                ((ApplicationController)_controllerManager.ApplicationController).JobManager.AddJob(job);
                _controllerManager.ApplicationController.IsExportPanelVisible = false;

                _controllerManager.ApplicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;
            }
        }

        private bool IsExportEnabled() {
            // A null data view model disables the command. The visibility handler creates one only
            // in simple mode.
            return (ExportPanelDataViewModel != null) && ExportPanelDataViewModel.IsExportDataValid;
        }

        private void Cancel() {
            _controllerManager.ApplicationController.IsExportPanelVisible = false;
            _controllerManager.ApplicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;
        }
        #endregion

        #region Event handling methods
        private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationModeChangedEventArgs e) {
            // Any mode other than browse hides the panel and ends the timeline selection.
            if (e.ApplicationMode != ApplicationModeType.BrowseMode) {
                _controllerManager.ApplicationController.IsExportPanelVisible = false;
                _controllerManager.ApplicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;
            }
        }

        private void ApplicationController_ExportPanelVisibilityChangedEvent(object sender, ApplicationController.ExportPanelVisibilityChangedEventArgs e) {
            // In simple mode each showing builds a new simplified data view model, with a
            // validator resolved from the container. The one from the previous showing was
            // disposed when the panel last collapsed.
            if (e.IsVisible) {
                if (_controllerManager.ApplicationController.IsSimpleMode) {
                    IExportDataValidator dataValidator = NotRecommendedIoCUtils.ResolveDependency<IExportDataValidator>(true);
                    ExportPanelDataViewModel = new SimplifiedExportPanelViewModel(_controllerManager.ApplicationController, _controllerManager.BrowseController, _exportDialogHelper, dataValidator);
                }

                ExportPanelVisibility = Visibility.Visible;
            }
            else {
                ExportPanelVisibility = Visibility.Collapsed;
                // A data view model may be absent when the panel was shown outside simple mode,
                // so it is disposed only when present.
                ExportPanelDataViewModel?.Dispose();
                // Clearing the reference also makes IsExportEnabled false until a data view model
                // is set again.
                ExportPanelDataViewModel = null;
            }
        }

        private void WorkSpaceController_WorkspaceChanging(object sender, WorkSpaceItemCancelEventArgs e) {
            // Asks only when the panel is open and the workspace is switching to an actual item; a
            // No answer cancels the switch.
            if (ExportPanelVisibility == Visibility.Visible && e.WorkSpaceItem != null) {
                ShowMessageBoxAndCancelEventIfNeeded(e);
            }
        }

        void OptionManager_ApplicationSimpleModeChanging(object sender, ApplicationSimpleModeChangingCancelEventArgs e) {
            // Shows the same prompt before a simple-mode change while the panel is open.
            if (ExportPanelVisibility == Visibility.Visible) {
                ShowMessageBoxAndCancelEventIfNeeded(e);
            }
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e) {
            // A change to ApplicationCustomMode hides an open panel. Timeline selection is then
            // disabled only if the application is not in simple mode after the change.
            if (e.HasOptionChanged(OptionId.ApplicationCustomMode)) {
                if (ExportPanelVisibility == Visibility.Visible) {
                    _controllerManager.ApplicationController.IsExportPanelVisible = false;
                }

                if (_controllerManager.ApplicationController.IsSimpleMode == false) {
                    _controllerManager.ApplicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;
                }
            }
        }

        private void ShowMessageBoxAndCancelEventIfNeeded(CancelEventArgs e) {
            // Shows a message box owned by the main window. Only No cancels the event, so any
            // other result lets the change go ahead.
            WpfMessageBoxResult result = WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.LeaveExportPanel_Text, Strings.LeaveExportPanel_Title,
                WpfMessageBoxButton.YesNo, VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
            if (result == WpfMessageBoxResult.No) {
                e.Cancel = true;
            }
        }
        #endregion

        #region Dispose
        protected virtual void Dispose(bool disposing) {
            // Guards against repeated calls; the flag is set only when disposing is true.
            if (_disposed)
                return;

            if (disposing) {
                _disposed = true;

                // Disposes the data view model first and then detaches all five handlers. Only the
                // option manager is null-checked before its two handlers are removed.
                if (ExportPanelDataViewModel != null) {
                    ExportPanelDataViewModel.Dispose();
                    ExportPanelDataViewModel = null;
                }

                _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
                _controllerManager.ApplicationController.ExportPanelVisibilityChangedEvent -= ApplicationController_ExportPanelVisibilityChangedEvent;
                _controllerManager.WorkSpaceController.WorkspaceChanging -= WorkSpaceController_WorkspaceChanging;

                var optionManager = _controllerManager.ApplicationController.OptionManager;
                if (optionManager != null) {
                    optionManager.ApplicationSimpleModeChanging -= OptionManager_ApplicationSimpleModeChanging;
                    optionManager.OptionChanged -= OptionManager_OptionChanged;
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
