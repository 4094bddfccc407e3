using VideoOS.RemoteClient.Plugin.Transact.Base.Properties;
namespace VideoOS.RemoteClient.Plugin.Transact.Base.Receipt
{
    partial class AddSerarchForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSerarchForm));
            this._simpleSearchPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._useSearchMethodComboBox = new System.Windows.Forms.ComboBox();
            this._caseSensetiveCheckBox = new System.Windows.Forms.CheckBox();
            this._findTextBox = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._typeComboBox = new System.Windows.Forms.ComboBox();
            this._simpleSearchPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _simpleSearchPanel
            // 
            resources.ApplyResources(this._simpleSearchPanel, "_simpleSearchPanel");
            this._simpleSearchPanel.Controls.Add(this.label2);
            this._simpleSearchPanel.Controls.Add(this._useSearchMethodComboBox);
            this._simpleSearchPanel.Controls.Add(this._caseSensetiveCheckBox);
            this._simpleSearchPanel.Controls.Add(this._findTextBox);
            this._simpleSearchPanel.Name = "_simpleSearchPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _useSearchMethodComboBox
            // 
            this._useSearchMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._useSearchMethodComboBox, "_useSearchMethodComboBox");
            this._useSearchMethodComboBox.Items.AddRange(new object[] {
            resources.GetString("_useSearchMethodComboBox.Items"),
            resources.GetString("_useSearchMethodComboBox.Items1"),
            resources.GetString("_useSearchMethodComboBox.Items2")});
            this._useSearchMethodComboBox.Name = "_useSearchMethodComboBox";
            // 
            // _caseSensetiveCheckBox
            // 
            resources.ApplyResources(this._caseSensetiveCheckBox, "_caseSensetiveCheckBox");
            this._caseSensetiveCheckBox.Name = "_caseSensetiveCheckBox";
            // 
            // _findTextBox
            // 
            resources.ApplyResources(this._findTextBox, "_findTextBox");
            this._findTextBox.Name = "_findTextBox";
            this._findTextBox.TextChanged += new System.EventHandler(this._findTextBox_TextChanged);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.TextChanged += new System.EventHandler(this._findTextBox_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _typeComboBox
            // 
            this._typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._typeComboBox, "_typeComboBox");
            this._typeComboBox.Items.AddRange(new object[] {
            resources.GetString("_typeComboBox.Items"),
            resources.GetString("_typeComboBox.Items1"),
            resources.GetString("_typeComboBox.Items2"),
            resources.GetString("_typeComboBox.Items3")});
            this._typeComboBox.Name = "_typeComboBox";
            // 
            // AddSerarchForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._typeComboBox);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._simpleSearchPanel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddSerarchForm";
            this.Load += new System.EventHandler(this.AddSerarchForm_Load);
            this._simpleSearchPanel.ResumeLayout(false);
            this._simpleSearchPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel _simpleSearchPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _useSearchMethodComboBox;
        private System.Windows.Forms.CheckBox _caseSensetiveCheckBox;
        private System.Windows.Forms.TextBox _findTextBox;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox _typeComboBox;
    }
}
