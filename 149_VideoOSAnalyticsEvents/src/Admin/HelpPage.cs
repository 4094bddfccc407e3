namespace VideoOS.Analytics.Events.Admin
{
    using VideoOS.Platform.Admin;

    /// <summary>
    /// A simple help page.
    /// </summary>
    public class HelpPage : ItemNodeUserControl
    {
        /// <summary>
        /// This page has no controls of its own. The container is created in InitializeComponent so
        /// Dispose has something to release.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public HelpPage()
        {
            // Only sets the container and font scaling. Content comes from the base
            // ItemNodeUserControl.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
