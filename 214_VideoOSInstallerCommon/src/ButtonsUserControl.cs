/*
 * Base for the button strips used by the message box: subclasses call RaseOnButtonClicked with the
 * DialogResult of the pressed button, and the internal OnButtonClicked event passes it to the
 * owning form.
 */
using System.Windows.Forms;

namespace VideoOS.Installer.Common
{
    public delegate void ButtonClicked(DialogResult e);
    public class ButtonsUserControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        internal event ButtonClicked OnButtonClicked;

        public ButtonsUserControl()
        {
            InitializeComponent();
        }

        internal void RaseOnButtonClicked(DialogResult e)
        {
            // Copying the event into a local before the null check means a handler removed in
            // between cannot lead to a null call.
            ButtonClicked handler = OnButtonClicked;
            if (handler != null)
                handler(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsUserControl));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ButtonsUserControl";
            this.ResumeLayout(false);
        }
    }
}
