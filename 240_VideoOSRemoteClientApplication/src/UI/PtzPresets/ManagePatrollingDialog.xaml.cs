/*
 * Modal window that wraps ManagePatrollingControl, passing it the workroom and camera in Init and
 * starting its video in OnLoaded. OK saves through the control and closes only on success. When
 * the window is closed any other way while changes are pending, the user is asked whether to save
 * first. The buttonClicked flag tells the closing handler that OK or Cancel was used, so it skips
 * that prompt.
 */
using VideoOS.RemoteClient.Application.Common;
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Utilities.Validation;
using WpfMessageBoxImage = VideoOS.Common.Definition.WpfMessageBoxImage;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
    public partial class ManagePatrollingDialog : Window, IDisposable
    {
        public ManagePatrollingDialog()
        {
            // Registers the window with the theme controller before its XAML is built.
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            InitializeComponent();
            this.FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        public void Init([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom, Guid cameraId)
        {
            workroom.NullCheck(nameof(workroom));

            this.Icon = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.ApplicationIcon;

            // Must precede showing the window, since OnLoaded calls WindowLoaded, which needs what
            // Init stored.
            managePatrollingControl.Init(workroom, cameraId);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.managePatrollingControl.WindowLoaded();
        }

        /// <summary>
        /// Answering Yes with a successful save releases the control and sets DialogResult.
        /// Answering No, or a failed save, still releases the control, and the close goes ahead
        /// without saving.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!buttonClicked && managePatrollingControl.IsDirty())
            {
                var result = WpfMessageBox.Show(this, Strings.SaveChangesBeforeClosing, Strings.ManagePTZProfileTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
                if (result == WpfMessageBoxResult.Yes && managePatrollingControl.SaveIfDirty())
                {
                    managePatrollingControl.DeInit();
                    DialogResult = true;
                    return;
                }
                managePatrollingControl.DeInit();
            }
        }

        #region IDisposable code
        /// <summary>
        /// Only records that disposal happened; the flag keeps the body to a single run.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion

        private bool disposedValue;
        private bool buttonClicked;

        /// <summary>
        /// Sets DialogResult only when saving succeeds, so a failed save leaves the window open
        /// with the error message shown.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            buttonClicked = true;
            if (managePatrollingControl.SaveIfDirty())
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Only sets the flag, so the closing handler that follows does not ask about unsaved
        /// changes.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            buttonClicked = true;
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            ApplicationController.ShowHelp(39);
            e.Handled = true;
        }
    }
}
