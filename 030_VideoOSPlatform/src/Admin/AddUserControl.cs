using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// AddUserControl base class for adding details to a NetworkService.
    /// 
    /// When registering the AddTab, this class will be used.
    /// </summary>
    /// <remarks>
    /// It is also used by the NetworkServicePlugin.CaptureServiceAdd\Replace methods
    /// </remarks>
    public class AddUserControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// AddUserControl constructor.
        /// </summary>
        public AddUserControl()
        {
            InitializeComponent();
            // Stays false unless the add/replace capture code sets it to show that the item has
            // already been saved.
            ItemAlreadySaved = false;
        }

        /// <summary>
        /// Is used when implementing this as a NetworkServicePlugin.CaptureServiceAdd\Replace method
        /// 
        /// default is false
        /// </summary>
        public bool ItemAlreadySaved { get; set; }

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

        /// <summary>
        /// Sets only the default size and font scaling; derived controls add their own children.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AddUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AddUserControl";
            this.Size = new System.Drawing.Size(325, 83);
            this.ResumeLayout(false);
        }
    }
}
