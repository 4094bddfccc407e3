/*
 * Hosts the properties panel for one matrix view item by binding a view model to a view. When the
 * view model reports a settings change, the edited values are copied onto the item, window numbers
 * are rechecked across the view, and the item is marked modified. It also reacts to global option
 * changes for adaptive streaming and buffering priority. Close detaches both event handlers.
 */
using System;
using System.Security;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System.Windows;
using VideoOS.RemoteClient.Plugin.Matrix.MatrixViewModels;
using VideoOS.RemoteClient.Plugin.Matrix.MatrixViews;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    public class MatrixPropertiesControl : ContentPropertiesControlBase
    {
        private readonly MatrixPropertiesControlViewModel _viewModel;

        public MatrixPropertiesControl(MatrixViewItem viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            _viewModel = new MatrixPropertiesControlViewModel(viewItem, _controllerManager);

            _uiComponentControl.SetContent(new MatrixPropertiesControlView { DataContext = _viewModel }, "MatrixPropertiesControlView");

            _viewModel.SettingsChangedEvent += MatrixPropertiesControl_SettingsChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            // Sets the initial state before any edit, so the connection fields start enabled only
            // on window 1.
            UpdateConnectionSettingsEnabledState(); 
        }

        private void MatrixPropertiesControl_SettingsChangedEvent(object sender, EventArgs e)
        {
            ApplyMatrixSettings((MatrixViewItem)_viewItem);
            // Runs after applying, because the window number may just have changed.
            UpdateConnectionSettingsEnabledState();
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.AdaptiveStreaming))
            {
                Workroom.ViewSelector.RequestViewItemSelectionChange(null, false, false, true);
            }
            else if (e.HasOptionChanged(OptionId.LiveVideoBufferingGlobalPriority))
            {
                _viewModel.UpdateMatrixControls();
            }
        }

        public override void Close()
        {
            if (_viewModel != null)
            {
                // Unsubscribing from the long-lived option manager stops it from holding a
                // reference to this closed control and calling into it.
                _viewModel.SettingsChangedEvent -= MatrixPropertiesControl_SettingsChangedEvent;
            }

            if (_controllerManager != null)
            {
                _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            }
            base.Close();
        }

        private void UpdateConnectionSettingsEnabledState()
        {
            // Port and password can be edited only on window 1, matching MatrixManager, which
            // reads connection settings from the window 1 item.
            _viewModel.ConnectionSettingsEnabled = ((MatrixViewItem)_viewItem).MatrixWindow == 1;
        }

        protected void ApplyMatrixSettings(MatrixViewItem matrixViewItem)
        {
            // Each setting is copied only when it differs, and any copy sets changed, so an
            // unedited panel does not mark the item modified.
            bool changed = false;

            bool mainTainImageAspectRatio = _viewModel.MaintainImageAspectRatio;
            if (mainTainImageAspectRatio != matrixViewItem.MainTainImageAspectRatio)
            {
                matrixViewItem.MainTainImageAspectRatio = mainTainImageAspectRatio;
                changed = true;
            }

            // The selector index is zero-based, so index 0 maps to window 1.
            int windowIndex = _viewModel.SelectedMatrixWindowIndex + 1;
            if (windowIndex != matrixViewItem.MatrixWindow)
            {
                matrixViewItem.MatrixWindow = windowIndex;
                changed = true;
            }

            int port = _viewModel.MatrixPort;
            if(port != matrixViewItem.MatrixPort)
            {
                matrixViewItem.MatrixPort = port;
                changed = true;
            }

            SecureString password = _viewModel.MatrixPassword;
            // SecureString defines no equality operator, so this compares instances; a different
            // instance counts as a change even when its characters match.
            if(password !=  matrixViewItem.MatrixPassword)
            {
                matrixViewItem.MatrixPassword = password;
                changed = true;
            }

            bool useDefaultDisplaySettings = _viewModel.UseDefaultDisplaySettings;
            if (useDefaultDisplaySettings != matrixViewItem.UseDefaultDisplaySettings)
            {
                matrixViewItem.UseDefaultDisplaySettings = useDefaultDisplaySettings;
                changed = true;
            }

            bool showTitleBar = _viewModel.ShowTitleBar;
            if (showTitleBar != matrixViewItem.ShowTitlebar)
            {
                matrixViewItem.ShowTitlebar = showTitleBar;
                changed = true;
            }

            // A true result from these helpers is treated as a change. The priority is written
            // only when default buffering is off, using the value held in the selected entry's
            // Tag.
            if (VideoQualityManager.SetLiveVideoBufferingEnabled(matrixViewItem, !_viewModel.UseDefaultVideoBuffering)) 
            {
                changed = true;
            }

            if (!_viewModel.UseDefaultVideoBuffering && 
                VideoQualityManager.SetLiveVideoBufferingPriority(matrixViewItem, (int)_viewModel.SelectedLiveVideoBufferingPriority.Tag))
            {
                changed = true;
            }           

            if (changed)
            {
                // Renumbering runs before NotifyModified, so other items may be renumbered around
                // this one and the notification reflects the final numbers.
                MatrixManager.GetMatrixManager().CheckMatrixConfiguration(_workroom, (MatrixViewItem)_viewItem);
                _viewItem.NotifyModified();
            }
        }
    }
}
