using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// DetailedUserControl base class for details of a NetworkService.
    ///
    /// When registering the DetailedTab, this class will be used.
    /// </summary>
    public class DetailedUserControl : UserControl
    {
        private IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public DetailedUserControl()
        {
            // Derived tabs add their controls after this base layout.
            InitializeComponent();
        }

        /// <summary>
        /// Title of the TabHelp (Not Implemented yet).
        /// </summary>
        public virtual string TabHelpId { get; set; }

        /// <summary>
        /// Icon will show to the left of the TabDisplayName in the TabControl
        /// </summary>
        public virtual Image Image { get; set; }

        /// <summary>
        /// Title of the Tab will show in the TabControl
        /// </summary>
        public virtual string TabDisplayName { get; set; }

        /// <summary>
        /// Will be called when the tab is being selected.
        /// </summary>
        /// <remarks>
        /// Use this to load details.
        /// </remarks>
        public virtual void Selected()
        { }

        /// <summary>
        /// Will be called when the tab is being deselected.
        /// </summary>
        /// <param name="saveDetails">Decides wether details should be saved. When ValidateDetails returns false this will be false as well.</param>
        /// <remarks>
        /// Use this to save details.
        /// </remarks>
        public virtual void Deselected(bool saveDetails)
        { }

        /// <summary>
        /// Will be called when the tab is being changed.
        /// </summary>
        /// <remarks>
        /// Use this to save details. Return false if there are details to save and they are currently not valid.
        /// Rectangle Location and size must be validated.
        /// </remarks>
        public virtual bool ValidateDetails()
        { return true; }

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DetailedUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "DetailedUserControl";
            this.Size = new System.Drawing.Size(425, 283);
            this.ResumeLayout(false);
        }
    }
}
