/*
 * Hosts a WPF element in a WinForms content holder through an ElementHost that fills the whole
 * form. Callers place their WPF content through WpfHost. The toolbar and grid spacer are both
 * turned off. Close detaches and disposes the host before the base close, so WpfHost returns null
 * after that.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{
    public class ReportingContentHolderForm : ContentHolderFormBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(468, 418);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // ReportingContentHolderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "ReportingContentHolderForm";
            this.Size = new System.Drawing.Size(468, 418);
            this.ResumeLayout(false);

        }

        #endregion

        public ReportingContentHolderForm()
        {
            InitializeComponent();
        }

        internal System.Windows.Forms.Integration.ElementHost WpfHost
        {
            get
            {
                return this.elementHost1;
            }
        }

		public override bool ToolBarEnabled
		{
			get { return false; }
		}

        public override bool UseGridSpacer
        {
            get { return false; }
        }

        public override void Close()
        {
            if (this.elementHost1 != null)
            {
                // The child is cleared before the host is disposed, so the WPF element is released
                // from the host first. The null check makes a second Close skip this block.
                this.elementHost1.Child = null;
                this.elementHost1.Dispose();
                this.elementHost1.Parent = null;
                this.elementHost1 = null;
            }
            base.Close();
        }
    }
}
