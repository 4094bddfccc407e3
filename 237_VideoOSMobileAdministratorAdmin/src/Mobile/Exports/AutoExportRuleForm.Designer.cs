using System;
using System.Windows.Forms;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    partial class AutoExportRuleForm
    {
        private System.ComponentModel.IContainer components = null;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox textBoxName;
        private Label labelName;
        private TextBox textBoxItem;
        private Label labelItem;
        private Button buttonItem;
        private TextBox textBoxItemType;
        private Label labelItemType;
        private ComboBox comboBoxEventType;
        private Label labelEventType;
        private TextBox textBoxCamera;
        private Button buttonCamera;
        private Label labelCamera;
        private TextBox textBoxDuration;
        private Label labelDuration;
        private Label labelSeconds;
        private ComboBox comboBoxExportType;
        private Label labelExportType;
        private Label label1;
        private ComboBox cbMultipleEvents;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }





        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoOS.Mobile.Administrator.Admin.Mobile.Exports.AutoExportRuleForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxItem = new System.Windows.Forms.TextBox();
            this.labelItem = new System.Windows.Forms.Label();
            this.buttonItem = new System.Windows.Forms.Button();
            this.textBoxItemType = new System.Windows.Forms.TextBox();
            this.labelItemType = new System.Windows.Forms.Label();
            this.comboBoxEventType = new System.Windows.Forms.ComboBox();
            this.labelEventType = new System.Windows.Forms.Label();
            this.textBoxCamera = new System.Windows.Forms.TextBox();
            this.buttonCamera = new System.Windows.Forms.Button();
            this.labelCamera = new System.Windows.Forms.Label();
            this.textBoxDuration = new System.Windows.Forms.TextBox();
            this.labelDuration = new System.Windows.Forms.Label();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.comboBoxExportType = new System.Windows.Forms.ComboBox();
            this.labelExportType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMultipleEvents = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxItem
            // 
            resources.ApplyResources(this.textBoxItem, "textBoxItem");
            this.textBoxItem.Name = "textBoxItem";
            // 
            // labelItem
            // 
            resources.ApplyResources(this.labelItem, "labelItem");
            this.labelItem.Name = "labelItem";
            // 
            // buttonItem
            // 
            resources.ApplyResources(this.buttonItem, "buttonItem");
            this.buttonItem.Name = "buttonItem";
            this.buttonItem.UseVisualStyleBackColor = true;
            this.buttonItem.Click += new System.EventHandler(this.ButtonItemClick);
            // 
            // textBoxItemType
            // 
            resources.ApplyResources(this.textBoxItemType, "textBoxItemType");
            this.textBoxItemType.Name = "textBoxItemType";
            // 
            // labelItemType
            // 
            resources.ApplyResources(this.labelItemType, "labelItemType");
            this.labelItemType.Name = "labelItemType";
            // 
            // comboBoxEventType
            // 
            resources.ApplyResources(this.comboBoxEventType, "comboBoxEventType");
            this.comboBoxEventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEventType.FormattingEnabled = true;
            this.comboBoxEventType.Name = "comboBoxEventType";
            this.comboBoxEventType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEventTypeSelectedIndexChanged);
            // 
            // labelEventType
            // 
            resources.ApplyResources(this.labelEventType, "labelEventType");
            this.labelEventType.Name = "labelEventType";
            // 
            // textBoxCamera
            // 
            resources.ApplyResources(this.textBoxCamera, "textBoxCamera");
            this.textBoxCamera.Name = "textBoxCamera";
            // 
            // buttonCamera
            // 
            resources.ApplyResources(this.buttonCamera, "buttonCamera");
            this.buttonCamera.Name = "buttonCamera";
            this.buttonCamera.UseVisualStyleBackColor = true;
            this.buttonCamera.Click += new System.EventHandler(this.ButtonCameraClick);
            // 
            // labelCamera
            // 
            resources.ApplyResources(this.labelCamera, "labelCamera");
            this.labelCamera.Name = "labelCamera";
            // 
            // textBoxDuration
            // 
            resources.ApplyResources(this.textBoxDuration, "textBoxDuration");
            this.textBoxDuration.Name = "textBoxDuration";
            this.textBoxDuration.Enter += new System.EventHandler(this.NumericFieldEnter);
            this.textBoxDuration.Validating += new System.ComponentModel.CancelEventHandler(this.NumericFieldValidating);
            // 
            // labelDuration
            // 
            resources.ApplyResources(this.labelDuration, "labelDuration");
            this.labelDuration.Name = "labelDuration";
            // 
            // labelSeconds
            // 
            resources.ApplyResources(this.labelSeconds, "labelSeconds");
            this.labelSeconds.Name = "labelSeconds";
            // 
            // comboBoxExportType
            // 
            resources.ApplyResources(this.comboBoxExportType, "comboBoxExportType");
            this.comboBoxExportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExportType.FormattingEnabled = true;
            this.comboBoxExportType.Name = "comboBoxExportType";
            this.comboBoxExportType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxExportTypeSelectedIndexChanged);
            // 
            // labelExportType
            // 
            resources.ApplyResources(this.labelExportType, "labelExportType");
            this.labelExportType.Name = "labelExportType";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbMultipleEvents
            // 
            resources.ApplyResources(this.cbMultipleEvents, "cbMultipleEvents");
            this.cbMultipleEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMultipleEvents.FormattingEnabled = true;
            this.cbMultipleEvents.Name = "cbMultipleEvents";
            this.cbMultipleEvents.SelectedIndexChanged += new System.EventHandler(this.cbMultipleEvents_SelectedIndexChanged);
            // 
            // AutoExportRuleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbMultipleEvents);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelExportType);
            this.Controls.Add(this.comboBoxExportType);
            this.Controls.Add(this.labelSeconds);
            this.Controls.Add(this.labelDuration);
            this.Controls.Add(this.textBoxDuration);
            this.Controls.Add(this.labelCamera);
            this.Controls.Add(this.buttonCamera);
            this.Controls.Add(this.textBoxCamera);
            this.Controls.Add(this.labelEventType);
            this.Controls.Add(this.comboBoxEventType);
            this.Controls.Add(this.labelItemType);
            this.Controls.Add(this.textBoxItemType);
            this.Controls.Add(this.buttonItem);
            this.Controls.Add(this.labelItem);
            this.Controls.Add(this.textBoxItem);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoExportRuleForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
