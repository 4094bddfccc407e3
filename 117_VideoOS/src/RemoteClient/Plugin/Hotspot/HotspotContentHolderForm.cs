using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application;

using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Hotspot
{
    /// <summary>
    /// Hosts one image viewer control in a panel and turns mouse input on the form or the panel
    /// into ClickEvent, RightClickEvent and DoubleClickEvent.
    /// </summary>
    internal class HotspotContentHolderForm : ContentHolderFormBase
    {
        private Container components = null;
        private Panel _imageViewerControlPanel;

        static HotspotContentHolderForm()
        {
        }

        #region Constructor

        /// <summary>
        /// This form is used at runtime.
        /// </summary>
        public HotspotContentHolderForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // This call is required by the Win Form Designer.     
            InitializeComponent();

            // Register form with the ThemeController, to get consistent colors
            Application.Application.ControllerManager.ThemeController.AddWinFormControl(this);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from a finalizer. The
            // base class is disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotspotContentHolderForm));
            this._imageViewerControlPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _imageViewerControlPanel
            // 
            this._imageViewerControlPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._imageViewerControlPanel, "_imageViewerControlPanel");
            this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
            this._imageViewerControlPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HotspotContentHolderForm_MouseClick);
            this._imageViewerControlPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.HotspotContentHolderForm_MouseDoubleClick);
            // 
            // HotspotContentHolderForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._imageViewerControlPanel);
            this.Name = "HotspotContentHolderForm";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.CameraContentHolderForm_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HotspotContentHolderForm_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.HotspotContentHolderForm_MouseDoubleClick);
            this.ResumeLayout(false);
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Fired when user left clicks in the form
        /// </summary>
        public event System.EventHandler ClickEvent;

        /// <summary>
        /// Fire the Click event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireClickEvent(EventArgs e)
        {
            // The event is null when nothing has subscribed, so the call is skipped.
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        /// <summary>
        /// Fired when user left double clicks in the form
        /// </summary>
        public event System.EventHandler DoubleClickEvent;

        /// <summary>
        /// Fire the DoubleClick event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Fired when user right clicks in the form
        /// </summary>
        public event System.EventHandler RightClickEvent;

        /// <summary>
        /// Fire the RightClick event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
            {
                RightClickEvent(this, e);
            }
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// Handle mouse clicks on the hotspot form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HotspotContentHolderForm_MouseClick(object sender, MouseEventArgs e)
        {
            // Middle and extra buttons raise nothing. The MouseEventArgs is passed on as
            // EventArgs, so handlers can cast it back to read the button and position.
            if (e.Button == MouseButtons.Left)
            {
                FireClickEvent(e);
            }
            else if (e.Button == MouseButtons.Right)
            {
                FireRightClickEvent(e);
            }
        }

        /// <summary>
        /// Handle mouse double clicks on the hotspot form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HotspotContentHolderForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A left double click also raises MouseClick first, so subscribers get ClickEvent
            // before DoubleClickEvent.
            if (e.Button == MouseButtons.Left)
            {
                FireDoubleClickEvent(e);
            }
        }

        /// <summary>
        /// Handle resize of hotspot form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraContentHolderForm_SizeChanged(object sender, EventArgs e)
        {
        }
        #endregion


        /// <summary>
        /// Replaces whatever viewer was hosted; passing null leaves the panel empty. Controls.Clear
        /// only removes the old control and does not dispose it, so whoever created it must dispose
        /// it.
        /// </summary>
        public void SetImageViewerControl(Control imageViewerControl)
        {
            _imageViewerControlPanel.Controls.Clear();

            if (imageViewerControl != null)
            {
                // Fill docking keeps the viewer the same size as the panel, so no resize code is
                // needed.
                imageViewerControl.Dock = DockStyle.Fill;
                _imageViewerControlPanel.Controls.Add(imageViewerControl);
            }
        }
    }
}
