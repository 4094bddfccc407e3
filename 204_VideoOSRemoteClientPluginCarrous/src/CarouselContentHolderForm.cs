/*
 * Hosts an image viewer control in a fill panel and turns mouse input into three plain events.
 * InitializeComponent wires the same click and double-click handlers to both the form and the
 * panel, so a click on either surface raises the same event. Callers place a viewer with
 * SetImageViewerControl and take it out with RemoveImageViewerControl; InLive is a flag the form
 * only stores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;


namespace VideoOS.RemoteClient.Plugin.Carrousel
{
	internal class CarouselContentHolderForm : Application.Data.ContentTypes.ContentHolderFormBase
	{
		private IContainer components;

		private bool _inLive = true;

		private Panel _imageViewerControlPanel;



		public CarouselContentHolderForm() : base(new ResourceManager(string.Format("{0}.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name), System.Reflection.Assembly.GetExecutingAssembly()))
		{
            InitializeComponent();

			// Runs after InitializeComponent, so the panel is already a child of the form when the
			// form is handed to the theme controller.
			Application.Application.ControllerManager.ThemeController.AddWinFormControl(this);
		}

		public bool InLive
		{
			get { return _inLive; }
			set { _inLive = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if(this.components != null)
					this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CarouselContentHolderForm));
			this._imageViewerControlPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// _imageViewerControlPanel
			// 
            resources.ApplyResources(this._imageViewerControlPanel, "_imageViewerControlPanel");
			this._imageViewerControlPanel.BackColor = System.Drawing.SystemColors.Control;
            this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
            this._imageViewerControlPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseClick);
            this._imageViewerControlPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseDoubleClick);
			// 
            // this
			// 
			this.BackColor = Color.ForestGreen;
			this.Controls.Add(this._imageViewerControlPanel);
            this.Name = "CarouselContentHolderForm";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseDoubleClick);
            this.Controls.SetChildIndex(this._imageViewerControlPanel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#region Public event

		public event EventHandler ClickEvent;
		protected virtual void FireClickEvent(EventArgs e)
		{
			if (this.ClickEvent != null)
				this.ClickEvent(this, e);
		}

		public event EventHandler DoubleClickEvent;
		protected virtual void FireDoubleClickEvent(EventArgs e)
		{
			if (this.DoubleClickEvent != null)
				this.DoubleClickEvent(this, e);
		}

		public event EventHandler RightClickEvent;
		protected virtual void FireRightClickEvent(EventArgs e)
		{
			if (this.RightClickEvent != null)
				this.RightClickEvent(this, e);
		}

		#endregion

		/// <summary>
		/// Left clicks raise ClickEvent and right clicks raise RightClickEvent; middle and extra
		/// buttons raise nothing. The MouseEventArgs is passed on as the event's EventArgs.
		/// </summary>
		private void CarrouselContentHolderForm_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				FireClickEvent(e);
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
				FireRightClickEvent(e);
		}

		private void CarrouselContentHolderForm_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				FireDoubleClickEvent(e);
		}


        /// <summary>
        /// Null is ignored. The viewer is docked to fill the panel, and the panel goes to the back
        /// of the form's z-order; a second viewer added without removing the first joins it in the
        /// panel.
        /// </summary>
        public void SetImageViewerControl(Control imageViewerControl)
        {
            if(imageViewerControl != null)
            {
                imageViewerControl.Dock = DockStyle.Fill;
                _imageViewerControlPanel.SendToBack();

                _imageViewerControlPanel.Controls.Add(imageViewerControl);
            }
        }

        public void RemoveImageViewerControl(Control imageViewerControl)
        {
            if(imageViewerControl != null)
            {
                _imageViewerControlPanel.Controls.Remove(imageViewerControl);
            }
        }
	}
}
