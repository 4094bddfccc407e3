/*
 * Shows a modal choice between two radio options whose data values, "FileFromMetadata" and
 * "SelectFile", are parsed by name as FileChoice values. The Choice property converts between the
 * option set's string value and the enum in both directions. Callers set Choice to preselect an
 * option, call ShowDialog, and read Choice back when the OK button closed the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class DialogFileMetadata : HelpForm
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet Options;

        public DialogFileMetadata()
        {
            InitializeComponent();
            // Preselects the first item, whose data value is "FileFromMetadata", so Choice has a
            // value to parse even when the caller never assigns one.
            Options.CheckedIndex = 0;
        }

        public FileChoice Choice
        {
            get { return (FileChoice) Enum.Parse(typeof(FileChoice), (string)Options.Value); }
            set { Options.Value = value.ToString();}
        }
        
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogFileMetadata));
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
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
            this.Options.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
            this.Options.ItemOrigin = new System.Drawing.Point(5, 5);
            valueListItem2.DataValue = "FileFromMetadata";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "SelectFile";
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            this.Options.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2,
            valueListItem3});
            this.Options.ItemSpacingVertical = 4;
            this.Options.Name = "Options";
            // 
            // DialogFileMetadata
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
            this.Name = "DialogFileMetadata";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.Options)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
