using VideoOS.Mobile.Administrator.Migration.UserControls;
using VideoOS.Mobile.Utilities.UI;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
  partial class ExportsUserControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportsUserControl));
      this.groupBoxSettings = new System.Windows.Forms.GroupBox();
      this.labelFailedExportData = new System.Windows.Forms.Label();
      this.cbFailedExportData = new System.Windows.Forms.ComboBox();
      this.customProgressBarMoving = new CustomProgressBar();
      this.labelInvestigationExports = new System.Windows.Forms.Label();
      this.textBoxOnlyForAlign5 = new System.Windows.Forms.TextBox();
      this.checkBoxViewOtherUsersExports = new System.Windows.Forms.CheckBox();
      this.textBoxOnlyForAlign3 = new System.Windows.Forms.TextBox();
      this.labelAviCodec = new System.Windows.Forms.Label();
      this.comboBoxAviCodec = new System.Windows.Forms.ComboBox();
      this.textBoxOnlyForAlign2 = new System.Windows.Forms.TextBox();
      this.checkBoxIncludeTimestamps = new System.Windows.Forms.CheckBox();
      this.labelDeleteBigger = new System.Windows.Forms.Label();
      this.checkBoxDeleteBigger = new System.Windows.Forms.CheckBox();
      this.textBoxDeleteBigger = new System.Windows.Forms.TextBox();
      this.labelDeleteOlder = new System.Windows.Forms.Label();
      this.checkBoxDeleteOlder = new System.Windows.Forms.CheckBox();
      this.textBoxDeleteOlder = new System.Windows.Forms.TextBox();
      this.buttonExportLocation = new System.Windows.Forms.Button();
      this.textBoxExportLocation = new System.Windows.Forms.TextBox();
      this.textBoxOnlyForAlign = new System.Windows.Forms.TextBox();
      this.labelExportLocation = new System.Windows.Forms.Label();
      this.checkBoxExportEnabled = new System.Windows.Forms.CheckBox();
      this.groupBoxRecordings = new System.Windows.Forms.GroupBox();
      this.investigationsUserControl = new InvestigationsUserControl();
      this.groupBoxSettings.SuspendLayout();
      this.groupBoxRecordings.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxSettings
      // 
      resources.ApplyResources(this.groupBoxSettings, "groupBoxSettings");
      this.groupBoxSettings.Controls.Add(this.labelFailedExportData);
      this.groupBoxSettings.Controls.Add(this.cbFailedExportData);
      this.groupBoxSettings.Controls.Add(this.customProgressBarMoving);
      this.groupBoxSettings.Controls.Add(this.labelInvestigationExports);
      this.groupBoxSettings.Controls.Add(this.textBoxOnlyForAlign5);
      this.groupBoxSettings.Controls.Add(this.checkBoxViewOtherUsersExports);
      this.groupBoxSettings.Controls.Add(this.textBoxOnlyForAlign3);
      this.groupBoxSettings.Controls.Add(this.labelAviCodec);
      this.groupBoxSettings.Controls.Add(this.comboBoxAviCodec);
      this.groupBoxSettings.Controls.Add(this.textBoxOnlyForAlign2);
      this.groupBoxSettings.Controls.Add(this.checkBoxIncludeTimestamps);
      this.groupBoxSettings.Controls.Add(this.labelDeleteBigger);
      this.groupBoxSettings.Controls.Add(this.checkBoxDeleteBigger);
      this.groupBoxSettings.Controls.Add(this.textBoxDeleteBigger);
      this.groupBoxSettings.Controls.Add(this.labelDeleteOlder);
      this.groupBoxSettings.Controls.Add(this.checkBoxDeleteOlder);
      this.groupBoxSettings.Controls.Add(this.textBoxDeleteOlder);
      this.groupBoxSettings.Controls.Add(this.buttonExportLocation);
      this.groupBoxSettings.Controls.Add(this.textBoxExportLocation);
      this.groupBoxSettings.Controls.Add(this.textBoxOnlyForAlign);
      this.groupBoxSettings.Controls.Add(this.labelExportLocation);
      this.groupBoxSettings.Controls.Add(this.checkBoxExportEnabled);
      this.groupBoxSettings.Name = "groupBoxSettings";
      this.groupBoxSettings.TabStop = false;
      // 
      // labelFailedExportData
      // 
      resources.ApplyResources(this.labelFailedExportData, "labelFailedExportData");
      this.labelFailedExportData.Name = "labelFailedExportData";
      // 
      // cbFailedExportData
      // 
      resources.ApplyResources(this.cbFailedExportData, "cbFailedExportData");
      this.cbFailedExportData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFailedExportData.FormattingEnabled = true;
      this.cbFailedExportData.Items.AddRange(new object[] {
            resources.GetString("cbFailedExportData.Items"),
            resources.GetString("cbFailedExportData.Items1")});
      this.cbFailedExportData.Name = "cbFailedExportData";
      this.cbFailedExportData.SelectedIndexChanged += new System.EventHandler(this.cbFailedExportData_SelectedIndexChanged);
      // 
      // customProgressBarMoving
      // 
      resources.ApplyResources(this.customProgressBarMoving, "customProgressBarMoving");
      this.customProgressBarMoving.CustomText = null;
      this.customProgressBarMoving.Name = "customProgressBarMoving";
      // 
      // labelInvestigationExports
      // 
      resources.ApplyResources(this.labelInvestigationExports, "labelInvestigationExports");
      this.labelInvestigationExports.Name = "labelInvestigationExports";
      // 
      // textBoxOnlyForAlign5
      // 
      resources.ApplyResources(this.textBoxOnlyForAlign5, "textBoxOnlyForAlign5");
      this.textBoxOnlyForAlign5.Name = "textBoxOnlyForAlign5";
      // 
      // checkBoxViewOtherUsersExports
      // 
      resources.ApplyResources(this.checkBoxViewOtherUsersExports, "checkBoxViewOtherUsersExports");
      this.checkBoxViewOtherUsersExports.Name = "checkBoxViewOtherUsersExports";
      this.checkBoxViewOtherUsersExports.UseVisualStyleBackColor = true;
      this.checkBoxViewOtherUsersExports.CheckedChanged += new System.EventHandler(this.CheckBoxViewOtherUsersExportsCheckedChanged);
      // 
      // textBoxOnlyForAlign3
      // 
      resources.ApplyResources(this.textBoxOnlyForAlign3, "textBoxOnlyForAlign3");
      this.textBoxOnlyForAlign3.Name = "textBoxOnlyForAlign3";
      // 
      // labelAviCodec
      // 
      resources.ApplyResources(this.labelAviCodec, "labelAviCodec");
      this.labelAviCodec.Name = "labelAviCodec";
      // 
      // comboBoxAviCodec
      // 
      resources.ApplyResources(this.comboBoxAviCodec, "comboBoxAviCodec");
      this.comboBoxAviCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxAviCodec.FormattingEnabled = true;
      this.comboBoxAviCodec.Name = "comboBoxAviCodec";
      this.comboBoxAviCodec.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAviCodecSelectedIndexChanged);
      // 
      // textBoxOnlyForAlign2
      // 
      resources.ApplyResources(this.textBoxOnlyForAlign2, "textBoxOnlyForAlign2");
      this.textBoxOnlyForAlign2.Name = "textBoxOnlyForAlign2";
      // 
      // checkBoxIncludeTimestamps
      // 
      resources.ApplyResources(this.checkBoxIncludeTimestamps, "checkBoxIncludeTimestamps");
      this.checkBoxIncludeTimestamps.Name = "checkBoxIncludeTimestamps";
      this.checkBoxIncludeTimestamps.UseVisualStyleBackColor = true;
      this.checkBoxIncludeTimestamps.CheckedChanged += new System.EventHandler(this.CheckBoxIncludeTimestampsCheckedChanged);
      // 
      // labelDeleteBigger
      // 
      resources.ApplyResources(this.labelDeleteBigger, "labelDeleteBigger");
      this.labelDeleteBigger.Name = "labelDeleteBigger";
      // 
      // checkBoxDeleteBigger
      // 
      resources.ApplyResources(this.checkBoxDeleteBigger, "checkBoxDeleteBigger");
      this.checkBoxDeleteBigger.Name = "checkBoxDeleteBigger";
      this.checkBoxDeleteBigger.UseVisualStyleBackColor = true;
      this.checkBoxDeleteBigger.CheckedChanged += new System.EventHandler(this.CheckBoxDeleteBiggerCheckedChanged);
      // 
      // textBoxDeleteBigger
      // 
      resources.ApplyResources(this.textBoxDeleteBigger, "textBoxDeleteBigger");
      this.textBoxDeleteBigger.Name = "textBoxDeleteBigger";
      this.textBoxDeleteBigger.TextChanged += new System.EventHandler(this.OnUserChange);
      this.textBoxDeleteBigger.Enter += new System.EventHandler(this.NumericFieldEnter);
      this.textBoxDeleteBigger.Validating += new System.ComponentModel.CancelEventHandler(this.NumericFieldValidating);
      // 
      // labelDeleteOlder
      // 
      resources.ApplyResources(this.labelDeleteOlder, "labelDeleteOlder");
      this.labelDeleteOlder.Name = "labelDeleteOlder";
      // 
      // checkBoxDeleteOlder
      // 
      resources.ApplyResources(this.checkBoxDeleteOlder, "checkBoxDeleteOlder");
      this.checkBoxDeleteOlder.Name = "checkBoxDeleteOlder";
      this.checkBoxDeleteOlder.UseVisualStyleBackColor = true;
      this.checkBoxDeleteOlder.CheckedChanged += new System.EventHandler(this.CheckBoxDeleteOlderCheckedChanged);
      // 
      // textBoxDeleteOlder
      // 
      resources.ApplyResources(this.textBoxDeleteOlder, "textBoxDeleteOlder");
      this.textBoxDeleteOlder.Name = "textBoxDeleteOlder";
      this.textBoxDeleteOlder.TextChanged += new System.EventHandler(this.OnUserChange);
      this.textBoxDeleteOlder.Enter += new System.EventHandler(this.NumericFieldEnter);
      this.textBoxDeleteOlder.Validating += new System.ComponentModel.CancelEventHandler(this.NumericFieldValidating);
      // 
      // buttonExportLocation
      // 
      resources.ApplyResources(this.buttonExportLocation, "buttonExportLocation");
      this.buttonExportLocation.Name = "buttonExportLocation";
      this.buttonExportLocation.UseVisualStyleBackColor = true;
      this.buttonExportLocation.Click += new System.EventHandler(this.ButtonExportLocationClick);
      // 
      // textBoxExportLocation
      // 
      resources.ApplyResources(this.textBoxExportLocation, "textBoxExportLocation");
      this.textBoxExportLocation.Name = "textBoxExportLocation";
      this.textBoxExportLocation.ReadOnly = true;
      // 
      // textBoxOnlyForAlign
      // 
      resources.ApplyResources(this.textBoxOnlyForAlign, "textBoxOnlyForAlign");
      this.textBoxOnlyForAlign.Name = "textBoxOnlyForAlign";
      // 
      // labelExportLocation
      // 
      resources.ApplyResources(this.labelExportLocation, "labelExportLocation");
      this.labelExportLocation.Name = "labelExportLocation";
      // 
      // checkBoxExportEnabled
      // 
      resources.ApplyResources(this.checkBoxExportEnabled, "checkBoxExportEnabled");
      this.checkBoxExportEnabled.Name = "checkBoxExportEnabled";
      this.checkBoxExportEnabled.UseVisualStyleBackColor = true;
      this.checkBoxExportEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxExportEnabledCheckedChanged);
      // 
      // groupBoxRecordings
      // 
      resources.ApplyResources(this.groupBoxRecordings, "groupBoxRecordings");
      this.groupBoxRecordings.Controls.Add(this.investigationsUserControl);
      this.groupBoxRecordings.Name = "groupBoxRecordings";
      this.groupBoxRecordings.TabStop = false;
      // 
      // investigationsUserControl
      // 
      resources.ApplyResources(this.investigationsUserControl, "investigationsUserControl");
      this.investigationsUserControl.Name = "investigationsUserControl";
      this.investigationsUserControl.ServerParams = null;
      // 
      // ExportsUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.WhiteSmoke;
      this.Controls.Add(this.groupBoxRecordings);
      this.Controls.Add(this.groupBoxSettings);
      this.Name = "ExportsUserControl";
      this.Controls.SetChildIndex(this.groupBoxSettings, 0);
      this.Controls.SetChildIndex(this.groupBoxRecordings, 0);
      this.groupBoxSettings.ResumeLayout(false);
      this.groupBoxSettings.PerformLayout();
      this.groupBoxRecordings.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBoxSettings;
    private System.Windows.Forms.TextBox textBoxDeleteBigger;
    private System.Windows.Forms.Label labelDeleteOlder;
    private System.Windows.Forms.CheckBox checkBoxDeleteOlder;
    private System.Windows.Forms.TextBox textBoxDeleteOlder;
    private System.Windows.Forms.Button buttonExportLocation;
    private System.Windows.Forms.TextBox textBoxExportLocation;
    private System.Windows.Forms.TextBox textBoxOnlyForAlign;
    private System.Windows.Forms.Label labelExportLocation;
    private System.Windows.Forms.CheckBox checkBoxExportEnabled;
    private System.Windows.Forms.Label labelDeleteBigger;
    private System.Windows.Forms.CheckBox checkBoxDeleteBigger;
    private System.Windows.Forms.GroupBox groupBoxRecordings;
    private System.Windows.Forms.TextBox textBoxOnlyForAlign2;
    private System.Windows.Forms.CheckBox checkBoxIncludeTimestamps;
    private System.Windows.Forms.Label labelAviCodec;
    private System.Windows.Forms.ComboBox comboBoxAviCodec;
    private System.Windows.Forms.CheckBox checkBoxViewOtherUsersExports;
    private System.Windows.Forms.TextBox textBoxOnlyForAlign3;
    private System.Windows.Forms.TextBox textBoxOnlyForAlign5;
    private System.Windows.Forms.Label labelInvestigationExports;
    private InvestigationsUserControl investigationsUserControl;
    private CustomProgressBar customProgressBarMoving;
    private System.Windows.Forms.Label labelFailedExportData;
    private System.Windows.Forms.ComboBox cbFailedExportData;
  }
}
