#pragma warning disable 1591

namespace VideoOS.Administration.AddIn
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Common.Controls;

    /// <summary>
    /// DialogBookmark
    /// </summary>
    public partial class DialogBookmark
    {
        private UltraTextEditor savedTxtEditor;

        /// <summary>
        /// Container for required components.
        /// </summary>
        private IContainer components;

        private UltraButton bntCancel;
        private UltraButton btnOk;
        private UltraLabel ultraLabel1;
        private UltraTextEditor txtHeadline;
        private UltraTextEditor txtDescription;
        private UltraLabel ultraLabel2;
        private UltraNumericEditor udTimeBefore;
        private UltraLabel ultraLabel3;
        private UltraLabel ultraLabel4;
        private UltraNumericEditor udTimeAfter;
        private GroupBox groupBox1;
        private LinkLabel linkEventName;
        private LinkLabel linkTriggerTime;
        private LinkLabel linkRuleName;
        private LinkLabel linkDevName;
        private LinkLabel linkRecName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogBookmark"/> class.
        /// </summary>
        public DialogBookmark()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Header.
        /// </summary>
        public string Header
        {
            get { return txtHeadline.Text.Trim(); }
            set { txtHeadline.Text = value; }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get { return txtDescription.Text.Trim(); }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// TimeBefore.
        /// </summary>
        public int TimeBeforeSec
        {
            get { return (int)udTimeBefore.Value; }
            set { udTimeBefore.Value = value; }
        }

        /// <summary>
        /// TimeAfter.
        /// </summary>
        public int TimeAfterSec
        {
            get { return (int)udTimeAfter.Value; }
            set { udTimeAfter.Value = value; }
        }

        #region Event handlers
        private void txtHeadline_TextChanged(object sender, System.EventArgs e)
        {
            btnOk.Enabled = (txtHeadline.Text.Trim().Length > 0);
        }
        private void linkDevName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType.DeviceName);
        }
        private void linkRecName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType.RecorderName);
        }
        private void linkRuleName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType.RuleName);
        }
        private void linkTriggerTime_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType.TriggerTime);
        }
        private void linkEventName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType.EventName);
        }

        /// <summary>
        /// Add system information to text (at cursor position).
        /// </summary>
        /// <param name="alias">Alias type to add</param>
        private void AddSystemInfo(Common.Integration.BookmarkEntryAlias.AliasType alias)
        {
            if (savedTxtEditor != null)
            {
                if (savedTxtEditor.SelectionLength > 0)
                    savedTxtEditor.SelectedText = "";
                var selStart = savedTxtEditor.SelectionStart;
                var userAlias = Common.Integration.BookmarkEntryAlias.GetAliasAsCurrentUICulture(alias);
                savedTxtEditor.SelectedText = userAlias;
                savedTxtEditor.Focus();
                savedTxtEditor.SelectionStart = selStart + userAlias.Length;
                savedTxtEditor.SelectionLength = 0;
            }
        }

        private void EnableLinkLabels()
        {
            linkDevName.Enabled = true;
            linkRecName.Enabled = true;
            linkRuleName.Enabled = true;
            linkTriggerTime.Enabled = true;
            linkEventName.Enabled = true;
        }

        private void DisableLinkLabels()
        {
            linkDevName.Enabled = false;
            linkRecName.Enabled = false;
            linkRuleName.Enabled = false;
            linkTriggerTime.Enabled = false;
            linkEventName.Enabled = false;
        }

        private void txtHeadline_Enter(object sender, System.EventArgs e)
        {
            savedTxtEditor = txtHeadline;
            EnableLinkLabels();
        }

        private void txtDescription_Enter(object sender, System.EventArgs e)
        {
            savedTxtEditor = txtDescription;
            EnableLinkLabels();
        }

        private void udTimeBefore_Enter(object sender, System.EventArgs e)
        {
            DisableLinkLabels();
        }

        private void udTimeAfter_Enter(object sender, System.EventArgs e)
        {
            DisableLinkLabels();
        }

        private void btnOk_Enter(object sender, System.EventArgs e)
        {
            DisableLinkLabels();
        }

        private void bntCancel_Enter(object sender, System.EventArgs e)
        {
            DisableLinkLabels();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogBookmark));
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.bntCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtHeadline = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.udTimeBefore = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.udTimeAfter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.linkEventName = new System.Windows.Forms.LinkLabel();
            this.linkTriggerTime = new System.Windows.Forms.LinkLabel();
            this.linkRuleName = new System.Windows.Forms.LinkLabel();
            this.linkDevName = new System.Windows.Forms.LinkLabel();
            this.linkRecName = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeadline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeBefore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeAfter)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bntCancel
            // 
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Enter += new System.EventHandler(this.bntCancel_Enter);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Enter += new System.EventHandler(this.btnOk_Enter);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            resources.ApplyResources(appearance6, "appearance2");
            resources.ApplyResources(appearance6.FontData, "appearance2.FontData");
            appearance6.ForceApplyResources = "FontData|";
            this.ultraLabel1.Appearance = appearance6;
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // txtHeadline
            // 
            this.txtHeadline.AlwaysInEditMode = true;
            resources.ApplyResources(this.txtHeadline, "txtHeadline");
            this.txtHeadline.Name = "txtHeadline";
            this.txtHeadline.TextChanged += new System.EventHandler(this.txtHeadline_TextChanged);
            this.txtHeadline.Enter += new System.EventHandler(this.txtHeadline_Enter);
            // 
            // txtDescription
            // 
            this.txtDescription.AlwaysInEditMode = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Enter += new System.EventHandler(this.txtDescription_Enter);
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            resources.ApplyResources(appearance13, "appearance3");
            resources.ApplyResources(appearance13.FontData, "appearance3.FontData");
            appearance13.ForceApplyResources = "FontData|";
            this.ultraLabel2.Appearance = appearance13;
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // udTimeBefore
            // 
            resources.ApplyResources(this.udTimeBefore, "udTimeBefore");
            this.udTimeBefore.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.udTimeBefore.MaskInput = "nnnnnnnnn";
            this.udTimeBefore.MaxValue = 59;
            this.udTimeBefore.MinValue = 0;
            this.udTimeBefore.Name = "udTimeBefore";
            this.udTimeBefore.PromptChar = ' ';
            this.udTimeBefore.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.udTimeBefore.Value = 10;
            this.udTimeBefore.Enter += new System.EventHandler(this.udTimeBefore_Enter);
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            resources.ApplyResources(appearance5, "appearance4");
            resources.ApplyResources(appearance5.FontData, "appearance4.FontData");
            appearance5.ForceApplyResources = "FontData|";
            this.ultraLabel3.Appearance = appearance5;
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.ultraLabel4.Appearance = appearance1;
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // udTimeAfter
            // 
            resources.ApplyResources(this.udTimeAfter, "udTimeAfter");
            this.udTimeAfter.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.udTimeAfter.MaskInput = "nnnnnnnnn";
            this.udTimeAfter.MaxValue = 300;
            this.udTimeAfter.MinValue = 0;
            this.udTimeAfter.Name = "udTimeAfter";
            this.udTimeAfter.PromptChar = ' ';
            this.udTimeAfter.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.udTimeAfter.Value = 30;
            this.udTimeAfter.Enter += new System.EventHandler(this.udTimeAfter_Enter);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.linkEventName);
            this.groupBox1.Controls.Add(this.linkTriggerTime);
            this.groupBox1.Controls.Add(this.linkRuleName);
            this.groupBox1.Controls.Add(this.linkDevName);
            this.groupBox1.Controls.Add(this.linkRecName);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // linkEventName
            // 
            resources.ApplyResources(this.linkEventName, "linkEventName");
            this.linkEventName.Name = "linkEventName";
            this.linkEventName.TabStop = true;
            this.linkEventName.UseCompatibleTextRendering = true;
            this.linkEventName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEventName_LinkClicked);
            // 
            // linkTriggerTime
            // 
            resources.ApplyResources(this.linkTriggerTime, "linkTriggerTime");
            this.linkTriggerTime.Name = "linkTriggerTime";
            this.linkTriggerTime.TabStop = true;
            this.linkTriggerTime.UseCompatibleTextRendering = true;
            this.linkTriggerTime.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTriggerTime_LinkClicked);
            // 
            // linkRuleName
            // 
            resources.ApplyResources(this.linkRuleName, "linkRuleName");
            this.linkRuleName.Name = "linkRuleName";
            this.linkRuleName.TabStop = true;
            this.linkRuleName.UseCompatibleTextRendering = true;
            this.linkRuleName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRuleName_LinkClicked);
            // 
            // linkDevName
            // 
            resources.ApplyResources(this.linkDevName, "linkDevName");
            this.linkDevName.Name = "linkDevName";
            this.linkDevName.TabStop = true;
            this.linkDevName.UseCompatibleTextRendering = true;
            this.linkDevName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDevName_LinkClicked);
            // 
            // linkRecName
            // 
            resources.ApplyResources(this.linkRecName, "linkRecName");
            this.linkRecName.Name = "linkRecName";
            this.linkRecName.TabStop = true;
            this.linkRecName.UseCompatibleTextRendering = true;
            this.linkRecName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRecName_LinkClicked);
            // 
            // DialogBookmark
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.bntCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ultraLabel4);
            this.Controls.Add(this.udTimeAfter);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.udTimeBefore);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.txtHeadline);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogBookmark";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.txtHeadline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeBefore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeAfter)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
#pragma warning restore 1591
