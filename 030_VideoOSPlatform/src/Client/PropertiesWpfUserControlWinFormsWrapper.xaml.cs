using VideoOS.Platform.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace VideoOS.Platform.Client
{
    /// <summary>
    /// User controls that are used by configuration windows must be based on this class for objects to be initialized and handled correctly.
    /// </summary>
    class PropertiesWpfUserControlWinFormsWrapper : PropertiesUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Kept so Init and Close can be forwarded to the hosted WPF control.
        /// </summary>
        private PropertiesWpfUserControl _wpfControl;
        private System.Windows.Forms.Integration.ElementHost _childHost;

        /// <summary>
        /// Constructor class to be used by plugin framework.
        /// </summary>
        /// <remarks>Do not use this class directly. Only used by classes that inherit from this class</remarks>
        public PropertiesWpfUserControlWinFormsWrapper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Content of child host set by wrapper.
        /// </summary>
        public PropertiesWpfUserControl WpfControl
        {
            set
            {
                _wpfControl = value;
                // The ElementHost is docked to fill, so the WPF control takes the wrapper's whole
                // area.
                _childHost.Child = value;
            }
        }

        /// <summary>
        /// Called whenever the user control is used, after user control has been constructed. 
        /// 
        /// Should be used instead of the class constructor
        /// 
        /// This function should create the UI and enable logic that doesn't rely on the Item object being filled out.
        /// </summary>
        public override void Init()
        {
            // Nothing is forwarded until WpfControl has been set.
            if (_wpfControl != null)
            {
                _wpfControl.Init();
            }
            base.Init();
        }

        /// <summary>
        /// Called before user control will be deleted by the using object.
        /// 
        /// Can be used to release resources, but notice that user controls use quick disposal, so garbage collection may not occur soon enough to
        /// release resources needed by other items.
        /// </summary>
        public override void Close()
        {
            // Child is detached before the host is disposed, and the WPF control's own Close runs
            // afterwards.
            _childHost.Child = null;
            _childHost.Dispose();
            if (_wpfControl != null)
            {
                _wpfControl.Close();
                // WPF controls are not IDisposable, so only Close is called before the reference
                // is dropped.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._childHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // _childHost
            // 
            this._childHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._childHost.Location = new System.Drawing.Point(0, 0);
            this._childHost.Name = "_childHost";
            this._childHost.Size = new System.Drawing.Size(267, 71);
            this._childHost.TabIndex = 0;
            this._childHost.Child = null;
            // 
            // PropertiesWpfUserControlWinFormsWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._childHost);
            this.Name = "PropertiesWpfUserControlWinFormsWrapper";
            this.Size = new System.Drawing.Size(267, 71);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
