/*
 * Shows a modal dialog with two radio options, the current layout or selecting a layout, plus OK
 * and Cancel. The chosen option is held as the option set's string data value, and Choice converts
 * it to and from the DialogChoice enum by name.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Common.Controls;

    public class DialogCurrentAndLayout : HelpForm
    {
        internal enum DialogChoice
        {
            CurrentLayout,
            SelectLayout
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UltraButton btnCancel;
        private UltraButton btnOk;
        private UltraOptionSet Options;

        /// <summary>
        /// Converts by name: the item data values set in InitializeComponent are exactly the enum
        /// member names, so renaming either side makes Enum.Parse fail.
        /// </summary>
        internal DialogChoice Choice
        {
            get
            {
                return (DialogChoice)Enum.Parse(typeof(DialogChoice), (string)Options.Value);
            }
            set
            {
                Options.Value = value.ToString();
            }
        }

        public DialogCurrentAndLayout()
        {
            InitializeComponent();
            // Checks the first item so that Options.Value holds a string before Choice is read.
            Options.CheckedIndex = 0;
        }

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

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(DialogCurrentAndLayout));
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.Options = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.Options)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            // 
            // Options
            // 
            resources.ApplyResources(this.Options, "Options");
            this.Options.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.Options.ItemOrigin = new System.Drawing.Point(5, 5);
            valueListItem1.DataValue = "CurrentLayout";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem3.DataValue = "SelectLayout";
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            this.Options.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem3});
            this.Options.ItemSpacingVertical = 4;
            this.Options.Name = "Options";
            // 
            // DialogCurrentAndLayout
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.Options);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogCurrentAndLayout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.Options)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
