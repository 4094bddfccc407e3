/*
 * Shows a schedule description in a read-only text editor with vertical scrolling and no tab stop;
 * the text is read and written only through the Description property.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Description of SummaryControl.
    /// </summary>
    public class SummaryControl : UserControl
    {
        private IContainer components;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        /// <summary>
        /// Creates an instance of SummaryControl.
        /// </summary>
        public SummaryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the description text.
        /// </summary>
        public string  Description
        {
            get
            {
                // Returns the editor's current text, which ScheduleControl rebuilds on each
                // description change.
                return txtDescription.Text;
            }
            set
            {
                // Writing replaces the whole text; the editor's read-only setting blocks user
                // edits, not this setter.
                txtDescription.Text = value;
            }
        }

        #region Designer Code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryControl));
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.txtDescription);
            this.Name = "SummaryControl";
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
