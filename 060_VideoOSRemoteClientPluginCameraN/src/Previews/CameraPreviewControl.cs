/*
 * Shows camera previews as a vertical, scrollable list, one per camera, and reports which camera
 * the mouse is over and which one was clicked. Init stores the controller manager, workroom and
 * preview settings that SetCameras later passes to each new CameraPreview, so Init must run first.
 * SetCameras compares the new list with the current one and reuses the previews of dropped cameras
 * for new ones. It then orders and stacks the previews top to bottom and closes the previews left
 * over. Scrolling, resizing and the Hidden property each recompute which previews lie in the
 * visible area, and they hide the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    public class CameraPreviewControl : UserControl
    {
        private IControllerManager _controllerManager;
        private IWorkroom _workroom;
        /// <summary>
        /// Current cameras in display order; SetCameras keeps each preview's child index in
        /// _cameraPreviewPanel equal to its camera's position here.
        /// </summary>
        private List<Camera> _cameras = new List<Camera>();
        private Camera _mouseOverCamera = null;
        private bool _hidden = false;

        private int _previewFrameRate;
        private int _previewImageQuality = 100;
        private bool _previewMaintainAspectRatio = true;

        private IContainer components = null;
        private Panel _scrollPanel;
        /// <summary>
        /// Disabled scrollbar on the right edge, shown only while the previews fit without
        /// scrolling, so that column looks the same whether or not the real scrollbar is present.
        /// </summary>
        private VScrollBar _disabledDummyScrollbar;
        private Panel _cameraPreviewPanel;

        public CameraPreviewControl()
        {
            InitializeComponent();
        }

        public event EventHandler MouseOverCameraChangedEvent;
        private void FireMouseOverCameraChangedEvent()
        {
            if (MouseOverCameraChangedEvent != null)
                MouseOverCameraChangedEvent(this, new EventArgs());
        }

        public delegate void CameraClickedHandler(object sender, Camera camera);
        public event CameraClickedHandler CameraClickedEvent;
        private void FireCameraClickedEvent(Camera camera)
        {
            if (CameraClickedEvent != null)
                CameraClickedEvent(this, camera);
        }

        internal event EventHandler PreviewControlViewItemSelectionEvent;
        private void FirePreviewControlViewItemSelectionEvent()
        {
            if (PreviewControlViewItemSelectionEvent != null)
                PreviewControlViewItemSelectionEvent(this, new EventArgs());
        }

        
        public int CameraCount { get { return _cameras.Count; } }

        public bool Hidden 
        { 
            get
            {
                return _hidden;
            }
            set
            {
                // Setting the same value again does nothing; a change reapplies the hidden state
                // of every preview.
                if (_hidden != value)
                {
                    _hidden = value;
                    UpdateCameraPreviewHiddenStates();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Camera MouseOverCamera 
        { 
            get
            {
                return _mouseOverCamera;
            }
            private set
            {
                // The event fires only on a real change, including a change to or from null.
                if (_mouseOverCamera != value)
                {
                    _mouseOverCamera = value;
                    FireMouseOverCameraChangedEvent();
                }
            }
        }

        /// <summary>
        /// Initialize preview parameters
        /// </summary>
        /// <param name="controllerManager">Controller manager reference</param>
        /// <param name="workroom">The workroom whose image viewers show the previews</param>
        /// <param name="previewFrameRate">Preview frame rate</param>
        /// <param name="previewImageQuality">Preview image JPEG compession</param>
        /// <param name="previewMaintainAspectRatio">Maintain image aspect ratio in preview</param>
        internal void Init(IControllerManager controllerManager, IWorkroom workroom, int previewFrameRate, int previewImageQuality, bool previewMaintainAspectRatio)
        {
            // SetCameras builds new previews from these fields, so a preview created before Init
            // would get null controllers and default settings.
            _controllerManager = controllerManager;
            _workroom = workroom;
            _previewFrameRate = previewFrameRate;
            _previewImageQuality = previewImageQuality;
            _previewMaintainAspectRatio = previewMaintainAspectRatio;
            _controllerManager.ThemeController.AddWinFormControl(this);
        }

        /// <summary>
        /// Set preview parameters
        /// </summary>
        /// <param name="previewFrameRate">Preview frame rate</param>
        /// <param name="previewImageQuality">Preview image quality</param>
        /// <param name="previewMaintainAspectRatio">Maintain image aspect ratio in preview</param>
        internal void SetPreviewParameters(int previewFrameRate, int previewImageQuality, bool previewMaintainAspectRatio)
        {
            // Existing previews are updated only when at least one value differs; new previews
            // read the stored fields in SetCameras.
            if (_previewFrameRate != previewFrameRate || _previewImageQuality != previewImageQuality || _previewMaintainAspectRatio != previewMaintainAspectRatio)
            {
                _previewFrameRate = previewFrameRate;
                _previewImageQuality = previewImageQuality;
                _previewMaintainAspectRatio = previewMaintainAspectRatio;
                foreach (CameraPreview item in _cameraPreviewPanel.Controls)
                {
                    item.SetPreviewParameters(previewFrameRate, previewImageQuality, previewMaintainAspectRatio);
                }
            }
        }

        public void SetCameras(List<Camera> cameras)
        {
            // Example: with old cameras [A,B,C] and new [B,D], B is retained, A and C go to
            // camerasToRemove and D goes to camerasToAdd.
            List<Camera> camerasToAdd = new List<Camera>();
            List<Camera> camerasToRetain = new List<Camera>();
            List<Camera> camerasToRemove = new List<Camera>(_cameras);
            foreach (Camera camera in cameras)
            {
                if (_cameras.Contains(camera))
                {
                    camerasToRemove.Remove(camera);
                    camerasToRetain.Add(camera);
                }
                else
                {
                    camerasToAdd.Add(camera);
                }
            }

            List<CameraPreview> cameraPreviewsToRemove = new List<CameraPreview>();
            foreach (Camera camera in camerasToRemove)
            {
                CameraPreview cameraPreview = GetCameraPreview(camera);
                cameraPreviewsToRemove.Add(cameraPreview);
            }

            // Previews of removed cameras are switched to added cameras pairwise instead of being
            // recreated; in the example A's preview now shows D and only C's preview is still to
            // be removed.
            while (camerasToAdd.Count > 0 && cameraPreviewsToRemove.Count > 0)
            {
                Camera camera = camerasToAdd[0];
                CameraPreview cameraPreview = cameraPreviewsToRemove[0];
                cameraPreview.ChangeCamera(camera);
                camerasToAdd.RemoveAt(0);
                cameraPreviewsToRemove.RemoveAt(0);
            }

            List<CameraPreview> controlsToAdd = new List<CameraPreview>();
            foreach (Camera camera in camerasToAdd)
            {
                CameraPreview cp = new CameraPreview();
                cp.Init(_controllerManager, _workroom, camera, _previewFrameRate, _previewImageQuality, _previewMaintainAspectRatio);
                cp.MouseOverStateChangedEvent += new EventHandler(cameraPreview_MouseOverStateChangedEvent);
                cp.CameraClickedEvent += new EventHandler(cameraPreview_CameraClickedEvent);
                // The width leaves room for a vertical scrollbar, so previews need not be resized
                // when the scrollbar appears.
                cp.SetWidth(_scrollPanel.Size.Width - SystemInformation.VerticalScrollBarWidth);
                controlsToAdd.Add(cp);
            }

            _cameras = new List<Camera>(cameras);
            _cameraPreviewPanel.SuspendLayout();
            foreach (CameraPreview cameraPreview in cameraPreviewsToRemove)
            {
                _cameraPreviewPanel.Controls.Remove(cameraPreview);
            }
            _cameraPreviewPanel.Controls.AddRange(controlsToAdd.ToArray());
            // After the removals and additions every camera in the list has a preview; each
            // preview is moved to its camera's index so that ArrangeCameraPreviewControls stacks
            // them in list order.
            for (int i = 0; i < _cameras.Count; i++)
            {
                CameraPreview cameraPreview = GetCameraPreview(_cameras[i]);
                _cameraPreviewPanel.Controls.SetChildIndex(cameraPreview, i);
            }
            ArrangeCameraPreviewControls();

            // This runs after the previews are arranged, because visibility is judged from the new
            // locations.
            UpdateCameraPreviewHiddenStates();

            _cameraPreviewPanel.ResumeLayout();

            // Close and dispose removed preview controls
            foreach (CameraPreview cameraPreview in cameraPreviewsToRemove)
            {
                // Only previews that were not reused remain in this list; their handlers are
                // detached before Close so their events no longer reach this control.
                cameraPreview.MouseOverStateChangedEvent -= new EventHandler(cameraPreview_MouseOverStateChangedEvent);
                cameraPreview.CameraClickedEvent -= new EventHandler(cameraPreview_CameraClickedEvent);
                cameraPreview.Close(); // Dispose preview video streams
            }

            // The preview that had the mouse may have been removed or switched to another camera,
            // so the mouse-over camera is cleared, which fires the change event if it was set.
            MouseOverCamera = null;
        }

        public void SetHighlightedCameras(List<Camera> highlightedCameras)
        {
            foreach (CameraPreview cameraPreview in _cameraPreviewPanel.Controls)
            {
                // Every preview is updated: a preview whose camera is not in the list loses any
                // earlier highlight.
                if (highlightedCameras.Contains(cameraPreview.Camera))
                    cameraPreview.Highlight = true;
                else
                    cameraPreview.Highlight = false;
            }
        }

        private void cameraPreview_CameraClickedEvent(object sender, EventArgs e)
        {
            FireCameraClickedEvent(((CameraPreview)sender).Camera);
        }

        private void cameraPreview_MouseOverStateChangedEvent(object sender, EventArgs e)
        {
            // Any leave sets null, so if one preview reports a leave after another has reported an
            // enter, MouseOverCamera ends as null.
            if (((CameraPreview)sender).MouseOverState)
            {
                MouseOverCamera = ((CameraPreview)sender).Camera;
            }
            else
            {
                MouseOverCamera = null;
            }
        }

        private void _scrollPanel_SizeChanged(object sender, EventArgs e)
        {
            if (_cameraPreviewPanel.Controls.Count > 0)
            {
                // The width update and re-stacking are queued with BeginInvoke and run after this
                // handler returns, whereas the scrollbar and hidden-state updates below run at
                // once.
                Action act = () =>
                {
                    foreach (CameraPreview cameraPreview in _cameraPreviewPanel.Controls)
                    {
                        cameraPreview.SetWidth(_scrollPanel.Size.Width - SystemInformation.VerticalScrollBarWidth);
                    }
                    ArrangeCameraPreviewControls();
                };
                BeginInvoke(act);
            }
            UpdateDisabledDummyScrollBarVisibility();
            UpdateCameraPreviewHiddenStates();
        }

        private void _cameraPreviewPanel_SizeChanged(object sender, EventArgs e)
        {
            // The preview panel auto-sizes to its children, so adding, removing or resizing
            // previews lands here and rechecks scrolling and visibility.
            UpdateDisabledDummyScrollBarVisibility();
            UpdateCameraPreviewHiddenStates();
        }

        private void _scrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateCameraPreviewHiddenStates();
        }

        private void _scrollPanel_MouseClick(object sender, MouseEventArgs e)
        {
            FirePreviewControlViewItemSelectionEvent();
        }

        private CameraPreview GetCameraPreview(Camera camera)
        {
            // Linear search comparing with ==; returns null when no preview shows the camera.
            foreach (CameraPreview cameraPreview in _cameraPreviewPanel.Controls)
            {
                if (cameraPreview.Camera == camera)
                    return cameraPreview;

            }
            return null;
        }

        // Arranges camera preview controls vertically 
        private void ArrangeCameraPreviewControls()
        {
            // Each preview is placed directly below the previous one in child order; for example,
            // heights of 120 and 90 give Y positions 0 and 120, and the panel grows to 210.
            int y = 0;
            foreach (CameraPreview cameraPreview in _cameraPreviewPanel.Controls)
            {
                cameraPreview.Location = new System.Drawing.Point(0, y);
                y += cameraPreview.Height;
            }
        }

        private void UpdateDisabledDummyScrollBarVisibility()
        {
            Size scrollPanelSize = _scrollPanel.Size;
            // A taller preview panel means the real scrollbar is shown, so the dummy is hidden;
            // otherwise the dummy fills the empty column.
            if (scrollPanelSize.Height < _cameraPreviewPanel.Size.Height)
            {
                _disabledDummyScrollbar.Visible = false;
            }
            else
            {
                _disabledDummyScrollbar.Visible = true;
            }
        }

        private void UpdateCameraPreviewHiddenStates()
        {
            foreach (CameraPreview cameraPreview in _cameraPreviewPanel.Controls)
            {
                bool hide = false;
                // A preview is hidden when the whole control is hidden or the scroll panel has no
                // area. Otherwise its top relative to the viewport is its Y plus the panel's Y,
                // which is negative when scrolled. For example, with a viewport height of 215 and
                // panel Y -300, a preview at Y 400 and height 100 spans 100 to 200 and stays
                // visible. One at Y 100 spans -200 to -100 and is hidden.
                if (_hidden)
                    hide = true;
                else if (_scrollPanel.Width == 0 || _scrollPanel.Height == 0)
                    hide = true;
                else if (cameraPreview.Location.Y + _cameraPreviewPanel.Location.Y <= _scrollPanel.Size.Height 
                         && cameraPreview.Location.Y + _cameraPreviewPanel.Location.Y + cameraPreview.Height >= 0)
                {
                    // Preview control within visible area
                }
                else
                {
                    hide = true;
                }
                cameraPreview.Hidden = hide;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._scrollPanel = new System.Windows.Forms.Panel();
            this._cameraPreviewPanel = new System.Windows.Forms.Panel();
            this._disabledDummyScrollbar = new System.Windows.Forms.VScrollBar();
            this._scrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _scrollPanel
            // 
            this._scrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._scrollPanel.AutoScroll = true;
            this._scrollPanel.Controls.Add(this._cameraPreviewPanel);
            this._scrollPanel.Location = new System.Drawing.Point(0, 0);
            this._scrollPanel.Name = "_scrollPanel";
            this._scrollPanel.Size = new System.Drawing.Size(207, 215);
            this._scrollPanel.TabIndex = 2;
            this._scrollPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this._scrollPanel_Scroll);
            this._scrollPanel.SizeChanged += new System.EventHandler(this._scrollPanel_SizeChanged);
            this._scrollPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this._scrollPanel_MouseClick);
            // 
            // _cameraPreviewPanel
            // 
            this._cameraPreviewPanel.AutoSize = true;
            this._cameraPreviewPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._cameraPreviewPanel.Location = new System.Drawing.Point(0, 0);
            this._cameraPreviewPanel.Name = "_cameraPreviewPanel";
            this._cameraPreviewPanel.Size = new System.Drawing.Size(0, 0);
            this._cameraPreviewPanel.TabIndex = 0;
            this._cameraPreviewPanel.SizeChanged += new System.EventHandler(this._cameraPreviewPanel_SizeChanged);
            // 
            // _disabledDummyScrollbar
            // 
            this._disabledDummyScrollbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._disabledDummyScrollbar.Enabled = false;
            this._disabledDummyScrollbar.Location = new System.Drawing.Point(190, 0);
            this._disabledDummyScrollbar.Name = "_disabledDummyScrollbar";
            this._disabledDummyScrollbar.Size = new System.Drawing.Size(17, 215);
            this._disabledDummyScrollbar.TabIndex = 2;
            // 
            // CameraPreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._disabledDummyScrollbar);
            this.Controls.Add(this._scrollPanel);
            this.Name = "CameraPreviewControl";
            this.Size = new System.Drawing.Size(207, 215);
            this._scrollPanel.ResumeLayout(false);
            this._scrollPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
