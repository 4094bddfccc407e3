/*
 * Shows a properties control supplied by a platform view item's plugin manager inside a content
 * properties form. The constructor asks the view item's plugin manager to create the control,
 * sizes the form to the control's height and docks the control to fill the form. Init and Close
 * are passed directly to that control.
 */
using System.Windows.Forms;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    public class PlatformPropertiesControlForm : ContentPropertiesControlFormBase
    {
        private System.ComponentModel.IContainer components;
        private PropertiesUserControl _userControl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            #region Framework generated code
            // 
            // PlatformPropertiesControlForm
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Name = "PlatformPropertiesControlForm";
            this.ResumeLayout(false);
            #endregion Framework generated code
        }

        public PlatformPropertiesControlForm(PlatformViewItem viewItem)
        {
            InitializeComponent();
  
            _userControl = viewItem.PlatformPluginViewItemManager.GeneratePropertiesUserControl();

            // The control's own height is read before docking, because Fill later sizes the
            // control to the form and not the other way round.
            Height = _userControl.Height;
            _userControl.Dock = DockStyle.Fill;

            Controls.Add(_userControl);
        }

        public UserControl PluginUserControl { get { return _userControl; } }

        public void Init()
        {
            _userControl.Init();
        }

        public void Close()
        {
            _userControl.Close();
        }
    }
}
