/*
 * Shows one status message and its time text in read-only boxes, without parsing either string.
 * The close button is both the accept and the cancel button and carries DialogResult.OK, so Enter,
 * Escape and a click all return OK from ShowDialog.
 */
namespace VideoOS.Common.Controls
{
    using System;
    using System.Windows.Forms;

    public class SingleStatusMessageForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private TextBox txtMessage;
        private TextBox txtTime;
        private Button btnClose;

        /// <summary>
        /// Constructor taking time and message.
        /// </summary>
        /// <param name="time">The time formatted to Local Using DateTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")</param>
        /// <param name="message">The actual message.</param>
        public SingleStatusMessageForm(string time, string message)
        {
            InitializeComponent();
            txtTime.Text = time;
            txtMessage.Text = message;
            // Clears the selection and puts the caret at the start, so the message is not shown
            // highlighted when the box takes focus.
            txtMessage.Select(0, 0);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///   Dispose of resources
        /// </summary>
        /// <param name="disposing">true to dispose Managed Resources</param>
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

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleStatusMessageForm));
            label1 = new Label();
            label2 = new Label();
            txtMessage = new TextBox();
            txtTime = new TextBox();
            btnClose = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // txtMessage
            // 
            resources.ApplyResources(txtMessage, "txtMessage");
            txtMessage.Name = "txtMessage";
            txtMessage.ReadOnly = true;
            // 
            // txtTime
            // 
            resources.ApplyResources(txtTime, "txtTime");
            txtTime.Name = "txtTime";
            txtTime.ReadOnly = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // SingleStatusMessageForm
            // 
            AcceptButton = btnClose;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            Controls.Add(btnClose);
            Controls.Add(txtTime);
            Controls.Add(txtMessage);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "SingleStatusMessageForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
