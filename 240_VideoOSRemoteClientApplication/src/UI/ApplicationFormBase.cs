using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Base-class for Windows Form's that is part of the RemoteClient Shell.
    /// This is the Forms Host's version, the WPF version is <see cref="ApplicationWindowBase"/>
    /// </summary>
    public class ApplicationFormBase : Form
    {
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Panel _contentPanel;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public ApplicationFormBase()
        {
            InitializeComponent();
            // With Opaque set the form paints no background, so the content panel has to cover the
            // client area.
            SetStyle(ControlStyles.Opaque, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the content control for this Window
        /// </summary>
        /// <param name="contentControl"></param>
        public void SetContentControl(Control contentControl)
        {
            _contentPanel.SuspendLayout();
            // Replaces any earlier content. Clear does not dispose the removed control, so the
            // caller still owns it.
            _contentPanel.Controls.Clear();
            _contentPanel.Controls.Add(contentControl);
            _contentPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Write-only: true gives a sizable border, false a fixed dialog border.
        /// </summary>
        public bool AllowResize
        {
            set
            {
                if (value)
                {
                    FormBorderStyle = FormBorderStyle.Sizable;
                }
                else
                {
                    FormBorderStyle = FormBorderStyle.FixedDialog;
                }
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                // Clears style bits 22-31, such as WS_CAPTION, WS_BORDER, WS_VISIBLE,
                // WS_CLIPCHILDREN and WS_POPUP. Sizing frame, system menu and min/max box bits
                // stay. The mask is applied again whenever the styles are rebuilt, for example
                // after AllowResize changes the border.
                myCp.Style &= 0x003FFFFF;
                return myCp;
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ApplicationFormBase));
            _contentPanel = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // _contentPanel
            // 
            resources.ApplyResources(_contentPanel, "_contentPanel");
            _contentPanel.Name = "_contentPanel";
            // 
            // ApplicationFormBase
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(_contentPanel);
            Name = "ApplicationFormBase";
            ResumeLayout(false);

        }
        #endregion
    }
}
