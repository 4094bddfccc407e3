using System.Windows.Forms.Integration;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Platform.Client
{
	/// <summary>
	/// Side panel
	/// </summary>
	internal class SidePanelWpfUserControlWinFormsWrapper : SidePanelUserControl
	{
		/// <summary>
		/// Wraps a WPF side panel control in a Windows Forms ElementHost so it can be used where a
		/// SidePanelUserControl is expected.
		/// </summary>
		public SidePanelWpfUserControlWinFormsWrapper()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Sets the hosted WPF control.
        /// </summary>
        /// <value>The hosted WPF control.</value>
        public SidePanelWpfUserControl WpfControl
        {
            set 
            {
                // The field is kept alongside the host's Child so Init and Close can reach the WPF
                // control directly; there is no getter.
                _wpfControl = value;
                _childHost.Child = value; 
            }
        }

        /// <see cref="SidePanelUserControl.Init"/>
        public override void Init()
        {
            // The WPF control is initialised before the base panel, and only when one has been
            // set.
            if (_wpfControl != null)
                _wpfControl.Init();

            base.Init();
        }

        /// <see cref="SidePanelUserControl.Close"/>
        public override void Close()
        {
            // The host releases the WPF child before being disposed, and only then is the WPF
            // control closed and dropped, so Close runs on a control no longer hosted.
            _childHost.Child = null;
            _childHost.Dispose();

            if (_wpfControl != null)
            {
                _wpfControl.Close();
                // Clearing the field makes a later Init skip the WPF control, since the host is
                // already disposed.
                _wpfControl = null;
            }

            base.Close();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Fields

        private SidePanelWpfUserControl _wpfControl;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost _childHost;
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this._childHost = new System.Windows.Forms.Integration.ElementHost();
			this.SuspendLayout();
			// 
			// childHost
			// 
			this._childHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this._childHost.Location = new System.Drawing.Point(0, 0);
			this._childHost.Name = "_childHost";
			this._childHost.Size = new System.Drawing.Size(150, 150);
			this._childHost.TabIndex = 0;
			this._childHost.Child = null;
			// 
			// SidePanelWpfUserControlWinFormsWrapper
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._childHost);
			this.Name = "SidePanelWpfUserControlWinFormsWrapper";
			this.ResumeLayout(false);

        }
        #endregion
    }
}
