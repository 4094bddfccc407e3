/*
 * Wraps a VideoControl obtained from the ClientControl singleton and places it in _grid. UpdateUI
 * copies live mode, playback time and the camera list onto it. Its SelectedCameraChanged is
 * re-raised as this control's own event. Close removes, unsubscribes and closes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    /// <summary>
    /// Client.VideControl is really slow to build and to destroy so we do the rendering to a user control and keep that one instead 
    /// </summary>
    public partial class CameraUserControl
    {
        private VideoControl _videoControl;

        /// <summary>
        /// Starting with an empty delegate lets the event be raised without a null check.
        /// </summary>
        public event EventHandler SelectedCameraChanged = delegate { };

        public CameraUserControl()
        {
            InitializeComponent();
            _videoControl = ClientControl.Instance.GenerateVideoControl();
            _videoControl.SelectedCameraChanged += _videoControl_SelectedCameraChanged;
            _grid.Children.Add(_videoControl);
        }

        public bool AutoSelectFirstCamera
        {
            get => _videoControl.AutoSelectFirstCamera;
            set => _videoControl.AutoSelectFirstCamera = value;
        }

        public FQID SelectedCamera => _videoControl.SelectedCamera;

        #region Internal methods

        internal void UpdateUI(bool enableFrames, DateTime time, List<FQID> incomingSelectedCameras)
        {
            _videoControl.Live = enableFrames;
            _videoControl.PlaybackTime = time;
            _videoControl.Cameras = incomingSelectedCameras;
        }

        internal void Close()
        {
            // The null check makes a second Close call do nothing.
            if (_videoControl != null)
            {
                // The video control leaves the visual tree before it is closed and released.
                _grid.Children.Clear();
                _videoControl.SelectedCameraChanged -= _videoControl_SelectedCameraChanged;
                _videoControl.Close();
                _videoControl = null;
            }
        }

        #endregion Internal methods

        private void _videoControl_SelectedCameraChanged(object sender, EventArgs e)
        {
            // Re-raises with this control as sender, so listeners read SelectedCamera from the
            // wrapper.
            SelectedCameraChanged(this, new EventArgs());
        }
    }
}
