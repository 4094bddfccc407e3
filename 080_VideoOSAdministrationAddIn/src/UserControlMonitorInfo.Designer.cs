using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    partial class UserControlMonitorInfo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlMonitorInfo));
            Infragistics.Win.ValueListItem valueListItem24 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem27 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem28 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem29 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem30 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem31 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem32 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem33 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem34 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem35 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem36 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem37 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem38 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem39 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem40 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem41 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem42 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem43 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem44 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem45 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem46 = new Infragistics.Win.ValueListItem();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.grbMonitorInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.grbViewProperties = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblEmptyViewItems = new Infragistics.Win.Misc.UltraLabel();
            this.cboEmptyPresetItems = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblEmptyPreset = new Infragistics.Win.Misc.UltraLabel();
            this.cboEmptyPreset = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboElementInsertion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblInsertMethod = new Infragistics.Win.Misc.UltraLabel();
            this.grbMonitorSize = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.cboAspectRatio = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.cboSize = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSize = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbMonitorInfo)).BeginInit();
            this.grbMonitorInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grbViewProperties)).BeginInit();
            this.grbViewProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboEmptyPresetItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEmptyPreset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboElementInsertion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbMonitorSize)).BeginInit();
            this.grbMonitorSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboAspectRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSize)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // grbMonitorInfo
            // 
            this.grbMonitorInfo.Controls.Add(this.grbViewProperties);
            this.grbMonitorInfo.Controls.Add(this.txtDescription);
            this.grbMonitorInfo.Controls.Add(this.grbMonitorSize);
            this.grbMonitorInfo.Controls.Add(this.lblDescription);
            this.grbMonitorInfo.Controls.Add(this.txtName);
            this.grbMonitorInfo.Controls.Add(this.lblName);
            resources.ApplyResources(this.grbMonitorInfo, "grbMonitorInfo");
            this.grbMonitorInfo.Name = "grbMonitorInfo";
            // 
            // grbViewProperties
            // 
            resources.ApplyResources(this.grbViewProperties, "grbViewProperties");
            this.grbViewProperties.Controls.Add(this.lblEmptyViewItems);
            this.grbViewProperties.Controls.Add(this.cboEmptyPresetItems);
            this.grbViewProperties.Controls.Add(this.lblEmptyPreset);
            this.grbViewProperties.Controls.Add(this.cboEmptyPreset);
            this.grbViewProperties.Controls.Add(this.cboElementInsertion);
            this.grbViewProperties.Controls.Add(this.lblInsertMethod);
            this.grbViewProperties.Name = "grbViewProperties";
            // 
            // lblEmptyViewItems
            // 
            resources.ApplyResources(this.lblEmptyViewItems, "lblEmptyViewItems");
            this.lblEmptyViewItems.Name = "lblEmptyViewItems";
            // 
            // cboEmptyPresetItems
            // 
            this.cboEmptyPresetItems.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboEmptyPresetItems, "cboEmptyPresetItems");
            this.cboEmptyPresetItems.Name = "cboEmptyPresetItems";
            this.cboEmptyPresetItems.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblEmptyPreset
            // 
            resources.ApplyResources(this.lblEmptyPreset, "lblEmptyPreset");
            this.lblEmptyPreset.Name = "lblEmptyPreset";
            // 
            // cboEmptyPreset
            // 
            this.cboEmptyPreset.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboEmptyPreset, "cboEmptyPreset");
            this.cboEmptyPreset.Name = "cboEmptyPreset";
            this.cboEmptyPreset.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // cboElementInsertion
            // 
            this.cboElementInsertion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboElementInsertion, "cboElementInsertion");
            this.cboElementInsertion.Name = "cboElementInsertion";
            this.cboElementInsertion.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblInsertMethod
            // 
            resources.ApplyResources(this.lblInsertMethod, "lblInsertMethod");
            this.lblInsertMethod.Name = "lblInsertMethod";
            // 
            // grbMonitorSize
            // 
            resources.ApplyResources(this.grbMonitorSize, "grbMonitorSize");
            this.grbMonitorSize.Controls.Add(this.ultraLabel2);
            this.grbMonitorSize.Controls.Add(this.cboAspectRatio);
            this.grbMonitorSize.Controls.Add(this.ultraLabel1);
            this.grbMonitorSize.Controls.Add(this.cboSize);
            this.grbMonitorSize.Controls.Add(this.lblSize);
            this.grbMonitorSize.Name = "grbMonitorSize";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // cboAspectRatio
            // 
            this.cboAspectRatio.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboAspectRatio, "cboAspectRatio");
            this.cboAspectRatio.Name = "cboAspectRatio";
            this.cboAspectRatio.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // cboSize
            // 
            valueListItem24.DataValue = "7";
            resources.ApplyResources(valueListItem24, "valueListItem24");
            valueListItem24.ForceApplyResources = "";
            valueListItem26.DataValue = "12,1";
            resources.ApplyResources(valueListItem26, "valueListItem26");
            valueListItem26.ForceApplyResources = "";
            valueListItem27.DataValue = "15";
            resources.ApplyResources(valueListItem27, "valueListItem27");
            valueListItem27.ForceApplyResources = "";
            valueListItem28.DataValue = "15,6";
            resources.ApplyResources(valueListItem28, "valueListItem28");
            valueListItem28.ForceApplyResources = "";
            valueListItem29.DataValue = "17";
            resources.ApplyResources(valueListItem29, "valueListItem29");
            valueListItem29.ForceApplyResources = "";
            valueListItem30.DataValue = "18,5";
            resources.ApplyResources(valueListItem30, "valueListItem30");
            valueListItem30.ForceApplyResources = "";
            valueListItem31.DataValue = "19";
            resources.ApplyResources(valueListItem31, "valueListItem31");
            valueListItem31.ForceApplyResources = "";
            valueListItem32.DataValue = "20";
            resources.ApplyResources(valueListItem32, "valueListItem32");
            valueListItem32.ForceApplyResources = "";
            valueListItem33.DataValue = "21";
            resources.ApplyResources(valueListItem33, "valueListItem33");
            valueListItem33.ForceApplyResources = "";
            valueListItem34.DataValue = "22";
            resources.ApplyResources(valueListItem34, "valueListItem34");
            valueListItem34.ForceApplyResources = "";
            valueListItem35.DataValue = "23";
            resources.ApplyResources(valueListItem35, "valueListItem35");
            valueListItem35.ForceApplyResources = "";
            valueListItem36.DataValue = "24";
            resources.ApplyResources(valueListItem36, "valueListItem36");
            valueListItem36.ForceApplyResources = "";
            valueListItem37.DataValue = "26";
            resources.ApplyResources(valueListItem37, "valueListItem37");
            valueListItem37.ForceApplyResources = "";
            valueListItem38.DataValue = "32";
            resources.ApplyResources(valueListItem38, "valueListItem38");
            valueListItem38.ForceApplyResources = "";
            valueListItem39.DataValue = "37";
            resources.ApplyResources(valueListItem39, "valueListItem39");
            valueListItem39.ForceApplyResources = "";
            valueListItem40.DataValue = "40";
            resources.ApplyResources(valueListItem40, "valueListItem40");
            valueListItem40.ForceApplyResources = "";
            valueListItem41.DataValue = "42";
            resources.ApplyResources(valueListItem41, "valueListItem41");
            valueListItem41.ForceApplyResources = "";
            valueListItem42.DataValue = "46";
            resources.ApplyResources(valueListItem42, "valueListItem42");
            valueListItem42.ForceApplyResources = "";
            valueListItem43.DataValue = "47";
            resources.ApplyResources(valueListItem43, "valueListItem43");
            valueListItem43.ForceApplyResources = "";
            valueListItem44.DataValue = "50";
            resources.ApplyResources(valueListItem44, "valueListItem44");
            valueListItem44.ForceApplyResources = "";
            valueListItem45.DataValue = "52";
            resources.ApplyResources(valueListItem45, "valueListItem45");
            valueListItem45.ForceApplyResources = "";
            valueListItem46.DataValue = "65";
            resources.ApplyResources(valueListItem46, "valueListItem46");
            valueListItem46.ForceApplyResources = "";
            this.cboSize.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem24,
            valueListItem26,
            valueListItem27,
            valueListItem28,
            valueListItem29,
            valueListItem30,
            valueListItem31,
            valueListItem32,
            valueListItem33,
            valueListItem34,
            valueListItem35,
            valueListItem36,
            valueListItem37,
            valueListItem38,
            valueListItem39,
            valueListItem40,
            valueListItem41,
            valueListItem42,
            valueListItem43,
            valueListItem44,
            valueListItem45,
            valueListItem46});
            resources.ApplyResources(this.cboSize, "cboSize");
            this.cboSize.Name = "cboSize";
            this.cboSize.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblSize
            // 
            resources.ApplyResources(this.lblSize, "lblSize");
            this.lblSize.Name = "lblSize";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grbMonitorInfo);
            this.Name = "UserControlMonitorInfo";
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbMonitorInfo)).EndInit();
            this.grbMonitorInfo.ResumeLayout(false);
            this.grbMonitorInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grbViewProperties)).EndInit();
            this.grbViewProperties.ResumeLayout(false);
            this.grbViewProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboEmptyPresetItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEmptyPreset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboElementInsertion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbMonitorSize)).EndInit();
            this.grbMonitorSize.ResumeLayout(false);
            this.grbMonitorSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboAspectRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSize)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraGroupBox grbMonitorInfo;
        private Infragistics.Win.Misc.UltraLabel lblSize;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboSize;
        private Infragistics.Win.Misc.UltraGroupBox grbMonitorSize;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboAspectRatio;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraGroupBox grbViewProperties;
        private Infragistics.Win.Misc.UltraLabel lblEmptyPreset;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboEmptyPreset;
        private Infragistics.Win.Misc.UltraLabel lblInsertMethod;
        private Infragistics.Win.Misc.UltraLabel lblEmptyViewItems;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboEmptyPresetItems;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboElementInsertion;
    }
}
