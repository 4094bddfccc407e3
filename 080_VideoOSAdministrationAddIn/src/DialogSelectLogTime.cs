/*
 * Modal date-and-time picker: callers set SelectedDateTime, call SetValue to load it into the
 * editor, show the dialog, then read SelectedDateTime after an OK result.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public class DialogSelectLogTime : HelpForm
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor LogDateTime;

        public DateTime SelectedDateTime { get; set; }

        public DialogSelectLogTime(string dialogHelpTopic)
        {
            InitializeComponent();

            helpTopic = dialogHelpTopic;             
        }

        /// <summary>
        /// Call this after setting SelectedDateTime and before showing the dialog, because the
        /// editor is not updated from the property otherwise.
        /// </summary>
        public void SetValue()
        {   
            LogDateTime.Value = SelectedDateTime;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The editor can be empty, since its Value starts as null; only a DateTime closes with
            // OK, and anything else shows a message and keeps the dialog open.
            if (LogDateTime.Value is DateTime)
            {
                SelectedDateTime = (DateTime)LogDateTime.Value;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName,
                                          Properties.LogResources.MsgBoxLogSelectTime, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel needs no handler: its DialogResult and CancelButton close the form.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectLogTime));
            this.LogDateTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).BeginInit();
            this.SuspendLayout();
            // 
            // LogDateTime
            // 
            this.LogDateTime.DateTime = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            resources.ApplyResources(this.LogDateTime, "LogDateTime");
            this.LogDateTime.MaskInput = "{date} {longtime}";
            this.LogDateTime.Name = "LogDateTime";
            this.LogDateTime.Value = null;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // DialogSelectLogTime
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.LogDateTime);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSelectLogTime";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
