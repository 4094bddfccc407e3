namespace VideoOS.Generic.Events.Admin
{
    using VideoOS.Platform.Admin;

    /// <summary>
    /// The page shown when the plug-in's own node is selected; it has no controls of its own.
    /// </summary>
    public class HelpPage : ItemNodeUserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public HelpPage()
        {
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
