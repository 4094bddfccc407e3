/*
 * Hosts the dialog content for editing a camera's PTZ patrolling profiles, with a live view of
 * that camera beside a profile list bound to a PatrollingProfileListViewModel. Init must run
 * first, since it stores the workroom and camera id, subscribes to device-specific PTZ errors and
 * sets the DataContext. WindowLoaded then builds and connects the image viewer. DeInit undoes
 * both, and Dispose disposes the view model. The list's mouse and key handlers switch profiles in
 * and out of inline name editing, and reject blank names both when the selection moves away and
 * when Return is pressed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using Guid = System.Guid;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
    /// <summary>
    /// Lets the user create, edit and remove PTZ patrolling profiles.
    /// </summary>
    public partial class ManagePatrollingControl : UserControl, IDisposable
    {
        /// <summary>
        /// Set in Init and read by the viewer, error and preset-dialog code, so those paths assume
        /// Init has already run.
        /// </summary>
        [NotNull]
        private IWorkroom _workroom;

        [NotNull]
        private IControllerManager _controllerManager;

        /// <summary>
        /// Stays Guid.Empty until Init, so ServerCommandController_DeviceSpecificError matches no
        /// real device before then.
        /// </summary>
        private Guid _cameraId = Guid.Empty;
        /// <summary>
        /// Looked up once in Init; btnEditPreset_Click passes its DeviceId to the preset dialog.
        /// </summary>
        private VideoOS.Shared.ServerAPI.Camera _cameraDevice;
        private IImageViewerControl _imageViewerControl;
        /// <summary>
        /// Created with a 500 ms interval, and its Tick handler only stops it again; DeInit also
        /// stops it.
        /// </summary>
        private DispatcherTimer _activatePtzPresetDelayTimer;
        /// <summary>
        /// Overlaid on the image viewer's panel and shown only while it reports an error; it exists
        /// only after InitializeImageViewer has run.
        /// </summary>
        private ViewItemErrorMessageUserControl _viewItemErrorMessageUserControl;

        public ManagePatrollingControl()
        {
            // Registers the control with the theme controller before InitializeComponent builds
            // the XAML tree.
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            InitializeComponent();
            this.FlowDirection = LanguageControl.SelectedFlowDirection;
            this._activatePtzPresetDelayTimer = new DispatcherTimer();
            this._activatePtzPresetDelayTimer.Tick += _ptzPresetApplyDelayTimer_Tick;
            this._activatePtzPresetDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
        }

        /// <summary>
        /// Must be called before WindowLoaded, DeInit or any list handler, because they all use the
        /// fields set here or the DataContext.
        /// </summary>
        internal void Init([NotNull] IWorkroom workroom, Guid cameraId)
        {
            workroom.NullCheck(nameof(workroom));

            _workroom = workroom;
            _controllerManager = workroom.WindowManager.ControllerManager;
            _cameraId = cameraId;

            _cameraDevice = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);

            // DeInit removes this subscription again; without that the controller would keep this
            // control alive and keep calling into it.
            _workroom.WindowManager.ControllerManager.ServerCommandController.DeviceSpecificError += ServerCommandController_DeviceSpecificError;
            // The list view model loads profiles for this camera through the repository; every
            // PatrollingProfileListViewModel access below casts this DataContext.
            this.DataContext = new PatrollingProfileListViewModel(new PatrollingProfileRepository(_workroom.WindowManager.ControllerManager), cameraId);
        }

        /// <summary>
        /// Called by the hosting window's Loaded handler, so the viewer is built only once the
        /// control is in a window.
        /// </summary>
        internal void WindowLoaded()
        {
            InitializeImageViewer();
        }

        private PatrollingProfileViewModel SelectedPatrollingProfileViewModel
        {
            get
            {
                return PatrollingProfileListViewModel.SelectedPatrollingProfileViewModel;
            }
        }

        private PatrollingProfileListViewModel PatrollingProfileListViewModel
        {
            // Throws InvalidCastException if DataContext was set to any other type, and returns
            // null before Init.
            get { return (PatrollingProfileListViewModel) this.DataContext; }
        }

        /// <summary>
        /// Releases the subscriptions and the image viewer. On the first call it asks CloseMethod
        /// whether to wait; when the answer is true, it only sets the wait cursor and returns,
        /// leaving cleanup to a later call.
        /// </summary>
        public void DeInit()
        {
            if (firstClose)
            {
                firstClose = false;
                // CloseMethod returns false, so the first call goes straight on to the cleanup
                // below.
                bool wait = CloseMethod();
                if (wait)
                {
                    this.Cursor = Cursors.Wait;
                    return;
                }
            }

            // Resets the wait cursor that an earlier deferred call may have set.
            this.Cursor = null;
            _workroom.WindowManager.ControllerManager.ServerCommandController.DeviceSpecificError -= ServerCommandController_DeviceSpecificError;
            this._activatePtzPresetDelayTimer.Stop();
            if (_viewItemErrorMessageUserControl != null)
            {
                _viewItemErrorMessageUserControl.IsErrorMessageShownChanged -= viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
            }

            // CloseImageViewer disconnects the stream; the block after it then releases the viewer
            // and nulls the field.
            CloseImageViewer();
            if (_imageViewerControl != null)
            {
                _imageViewerControl.Close();
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }
        }

        bool firstClose = true;
        private bool CloseMethod()
        {
            return false;
        }

        #region Handle PTZ errors

        /// <summary>
        /// Runs only for errors raised for this dialog's camera. It reports who currently holds the
        /// PTZ session: a patrol, an anonymous user, or the named user, checked in that order.
        /// </summary>
        private void ServerCommandController_DeviceSpecificError(object sender, DeviceSpecificErrorEventArgs e)
        {
            if (_cameraId == e.DeviceId)
            {
                string userName = null;
                PtzSessionControllerInfo sessionInformation = _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraId);

                // A patrolling session takes priority, so an anonymous flag is never shown when a
                // patrol holds the camera.
                if (sessionInformation.SessionUserType == PtzSessionUserType.Patrolling)
                {
                    userName = Strings.CameraPtzSessionStatusPatrolling;
                }
                else if (sessionInformation.IsAnonymous)
                {
                    userName = Strings.CameraPtzSessionStatusAnonymousUser;
                }
                else
                {
                    userName = sessionInformation.UserName;
                }

                // The resource string is a format pattern whose placeholder receives the chosen
                // holder name.
                this.ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Strings.CameraPtzSessionControlledByErrorMessage, userName));
            }
        }

        private void viewItemErrorMessageUserControl_IsErrorMessageShownChanged(object sender, EventArgs e)
        {
            // Keeps the overlay collapsed while no error is shown, so it does not cover the video.
            this._viewItemErrorMessageUserControl.Visibility = this._viewItemErrorMessageUserControl.IsErrorMessageShown
                                                ? Visibility.Visible
                                                : Visibility.Collapsed;
        }

        private void _ptzPresetApplyDelayTimer_Tick(object sender, EventArgs e)
        {
            this._activatePtzPresetDelayTimer.Stop();
        }

        private void ShowErrorMessage(string errorMessage)
        {
            // Routed through the dispatcher, so the error control is touched on its own thread
            // whichever thread raised the error event.
            this.Dispatcher.BeginInvokeOrCall(() => { this._viewItemErrorMessageUserControl.ShowError(errorMessage); });
        }

        #endregion

        #region View/camera related

        /// <summary>
        /// The null check makes repeated calls harmless: a second WindowLoaded does not create a
        /// second viewer.
        /// </summary>
        private void InitializeImageViewer()
        {
            if (this._imageViewerControl == null)
            {
                // Every interactive feature is switched off below, so the viewer only shows live
                // video for the chosen camera.
                this._imageViewerControl = new ImageViewerControl(_workroom, false, false, false);
                this._imageViewerControl.EnableBrowseMode = false;
                this._imageViewerControl.EnableSetupMode = false;
                this._imageViewerControl.EnableSmartSearch = false;
                this._imageViewerControl.EnableMouseControlledPtz = false;
                this._imageViewerControl.EnableScrollWheel = false;
                this._imageViewerControl.EnableMiddleButtonClick = false;
                this._imageViewerControl.EnableRecordedImageDisplayedEvent = false;
                this._imageViewerControl.ReceiveLiveInformationStatePackages = false;
                this._imageViewerControl.SuppressUpdateOnMotionOnly = false;
                this._imageViewerControl.Selected = false;
                this._imageViewerControl.Hidden = false;

                // The error overlay is 200 by 100 and starts collapsed; the
                // IsErrorMessageShownChanged handler toggles it.
                this._viewItemErrorMessageUserControl = new ViewItemErrorMessageUserControl();
                this._viewItemErrorMessageUserControl.IsErrorMessageShownChanged += viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
                this._viewItemErrorMessageUserControl.Width = 200;
                this._viewItemErrorMessageUserControl.Height = 100;
                this._viewItemErrorMessageUserControl.Visibility = Visibility.Collapsed;
                this._imageViewerControl.WpfPanel.Children.Add(this._viewItemErrorMessageUserControl);

                // The viewer's WPF panel becomes the content of the presenter declared in XAML, so
                // the video appears inside this control.
                this._imageViewerPresenter.Content = this._imageViewerControl.WpfPanel;
                this._imageViewerControl.ShowImageViewer = true;

                // The view item points both the default and the current camera at the same id, so
                // the viewer cannot fall back to another camera.
                var cameraViewItem = new CameraViewItem();
                cameraViewItem.DefaultCameraId = _cameraId;
                cameraViewItem.CameraId = _cameraId;
                cameraViewItem.LastKnownDefaultCameraDisplayName = String.Empty;
                cameraViewItem.UseDefaultDisplaySettings = false;
                cameraViewItem.ShowTitlebar = true;
                cameraViewItem.UpdateOnMotionOnly = false;
                _imageViewerControl.CameraDevice = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);

                // ViewItem and CameraDevice are set first, then Create, Initialize and Connect run
                // in that order, so the viewer is built for this camera before it starts
                // streaming.
                this._imageViewerControl.ViewItem = cameraViewItem;
                this._imageViewerControl.Create(ImageViewerType.ManagePresets);
                this._imageViewerControl.Initialize();
                this._imageViewerControl.Connect();
            }
        }

        private void CloseImageViewer()
        {
            if (this._imageViewerControl != null)
            {
                // Disconnects the stream before closing; DeInit then closes and disposes the
                // viewer itself.
                this._imageViewerControl.Disconnect(true);
                this._imageViewerControl.Close();
            }
        }

        #endregion

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposes the list view model only when it exists; before Init the DataContext is
            // null and nothing is disposed.
            if (disposing && PatrollingProfileListViewModel != null)
            {
                this.PatrollingProfileListViewModel.Dispose();
            }
        }

        #endregion

        #region Events

        private void patrollingProfileListView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to the ListViewItem that contains it; a click on
            // empty space yields no item.
            var item = ItemsControl.ContainerFromElement((ListView)sender, e.OriginalSource as DependencyObject);

            //Unselect item in profile list when click on empty space.
            if (!(item is ListViewItem))
            {
                // Queued on the dispatcher, so the selection is cleared after the ListView has
                // finished its own mouse-down handling.
                this.Dispatcher.BeginInvoke(new Action(() =>
                 {
                     ((ListView)sender).Focus();
                     PatrollingProfileListViewModel.SelectedPatrollingProfileViewModel = null;
                 }));

                return;
            }
        }

        /// <summary>
        /// A double-click puts only the selected profile into name editing; a single click ends
        /// editing on every profile.
        /// </summary>
        private void patrollingProfileListViewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                foreach (var viewModel in PatrollingProfileListViewModel.PatrollingProfileViewModels)
                {
                    if (viewModel != PatrollingProfileListViewModel.SelectedPatrollingProfileViewModel)
                    {
                        viewModel.IsInEditMode = false;
                    }
                }

                if (SelectedPatrollingProfileViewModel != null)
                {
                    SelectedPatrollingProfileViewModel.IsInEditMode = true;
                }
            }
            else
            {
                foreach (var viewModel in PatrollingProfileListViewModel.PatrollingProfileViewModels)
                {
                    viewModel.IsInEditMode = false;
                }
            }
        }

        /// <summary>
        /// Leaving the inline name editor ends editing on every profile, not just the one being
        /// edited.
        /// </summary>
        private void PatrollingProfileListEditProfile_LostFocus(object sender, RoutedEventArgs e)
        {
            foreach (var viewModel in PatrollingProfileListViewModel.PatrollingProfileViewModels)
            {
                viewModel.IsInEditMode = false;
            }
        }

        /// <summary>
        /// Checks the profile being deselected. A new, unsaved profile (Id is Guid.Empty) with a
        /// blank name only triggers a warning. An existing, changed profile with a blank name is
        /// selected again and put back into edit mode.
        /// </summary>
        private void patrollingProfileListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems != null && e.RemovedItems.Count > 0 && e.RemovedItems[0] != null)
            {
                var viewModel = e.RemovedItems[0] as PatrollingProfileViewModel;

                if (viewModel != null)
                {
                    if (viewModel.Id == Guid.Empty)
                    {
                        if (string.IsNullOrWhiteSpace(viewModel.Name))
                        {
                            WpfMessageBox.Show(this, Strings.ManagePtzPatrollingErrorCreateFailedNameEmpty, Strings.ManagePtzPatrollingErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                            return;
                        }
                    }
                    else if (viewModel.IsDirty)
                    {
                        if (string.IsNullOrWhiteSpace(viewModel.Name))
                        {
                            WpfMessageBox.Show(this, Strings.ManagePtzPatrollingErrorUpdateFailedNameEmpty, Strings.ManagePtzPatrollingErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                            // Setting SelectedValue back to the removed item undoes the selection
                            // change, so the user stays on the profile whose name is blank.
                            patrollingProfileListView.SelectedValue = e.RemovedItems[0];
                            viewModel.IsInEditMode = true;
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return commits the inline edit by moving focus back to the list; Escape first restores
        /// NameBeforeEdit. Other keys are left for the text box to handle.
        /// </summary>
        private void EditProfile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // An unsaved profile left with a blank name is deleted after the warning, rather
                // than kept in the list with no name.
                if (SelectedPatrollingProfileViewModel.Id == Guid.Empty)
                {
                    if (string.IsNullOrWhiteSpace(SelectedPatrollingProfileViewModel.Name))
                    {
                        WpfMessageBox.Show(this, Strings.ManagePtzPatrollingErrorCreateFailedNameEmpty, Strings.ManagePtzPatrollingErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                        PatrollingProfileListViewModel.DeleteProfileExecute();
                    }
                }
                else if (string.IsNullOrWhiteSpace(SelectedPatrollingProfileViewModel.Name))
                {
                    // An existing profile keeps editing open, so the user must enter a name or
                    // press Escape.
                    WpfMessageBox.Show(this, Strings.ManagePtzPatrollingErrorUpdateFailedNameEmpty, Strings.ManagePtzPatrollingErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                    SelectedPatrollingProfileViewModel.IsInEditMode = true;
                    e.Handled = true;
                    return;
                }
                
                patrollingProfileListView.Focus();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Restores the name saved when editing began, so Escape throws away the typed
                // text.
                SelectedPatrollingProfileViewModel.Name = SelectedPatrollingProfileViewModel.NameBeforeEdit;
                patrollingProfileListView.Focus();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// F2 starts editing the selected profile and ends editing on all others, like a
        /// double-click; Delete removes the selected profile.
        /// </summary>
        private void patrollingProfileListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                foreach (var viewModel in PatrollingProfileListViewModel.PatrollingProfileViewModels)
                {
                    if (viewModel != SelectedPatrollingProfileViewModel)
                    {
                        viewModel.IsInEditMode = false;
                    }
                }

                if (SelectedPatrollingProfileViewModel != null)
                {
                    SelectedPatrollingProfileViewModel.IsInEditMode = true;
                }
            }

            if (e.Key == Key.Delete)
            {
                PatrollingProfileListViewModel.DeleteProfileExecute();
                patrollingProfileListView.Focus();
                e.Handled = true;
            }

            e.Handled = false;
        }

        /// <summary>
        /// Asks the list view model to resolve the preset names again.
        /// </summary>
        public void ResolvePresetName()
        {
            PatrollingProfileListViewModel.ResolvePresetName();
        }

        #endregion
        
        #region Public Methods
        /// <summary>
        /// Reports the list view model's unsaved-change flag; the dialog reads it when closing.
        /// </summary>
        public bool IsDirty()
        {
            return PatrollingProfileListViewModel.IsDirty;
        }

        /// <summary>
        /// Save returns an error message on failure and null on success. The message is shown and
        /// false is returned, so the caller keeps the window open. Save is called even when nothing
        /// has changed.
        /// </summary>
        public bool SaveIfDirty()
        {
            var result = PatrollingProfileListViewModel.Save();
            if (result != null)
            {
                WpfMessageBox.Show(this, result, Strings.ManagePtzPatrollingErrorWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Opens the preset dialog modally, owned by the hosting window. Once it closes, preset
        /// names are resolved again so the profiles show any preset edits made there.
        /// </summary>
        private void btnEditPreset_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            ManagePresetDialog taskWindow = new ManagePresetDialog();
            taskWindow.Owner = window;
            taskWindow.Init(_workroom, _cameraDevice.DeviceId);
            taskWindow.ShowDialog();
            PatrollingProfileListViewModel.ResolvePresetName();
        }

        /// <summary>
        /// When the inline editor appears, focus is queued on the dispatcher rather than set
        /// inline, so it lands after the visibility change has been processed.
        /// </summary>
        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ((TextBox)sender).Focus();
                }));
            }
        }

        /// <summary>
        /// Blocks typed text whose last character is not a digit; for example "7" is accepted and
        /// "a" is swallowed.
        /// </summary>
        private void txtWaitTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, e.Text.Length - 1))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts a pasted string only if it holds digits alone. The pattern matches any run of
        /// non-digits, so "120" is pasted and "12a" is refused. Pastes with no string data are
        /// always cancelled.
        /// </summary>
        private void txtWaitTime_PasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("[^0-9]+");
                if (rx.IsMatch(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }
    }
}
