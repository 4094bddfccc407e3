namespace VideoOS.Event.PlatformPlugin.Client
{
    partial class AlarmViewPropertiesUserControl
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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmViewPropertiesUserControl));
            this._checkBoxShowNavTree = new System.Windows.Forms.CheckBox();
            this._textBoxMaxRows = new System.Windows.Forms.TextBox();
            this._labelMaxRows = new System.Windows.Forms.Label();
            this._dataSourceComboBox = new System.Windows.Forms.ComboBox();
            this._dataSourceLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _checkBoxShowNavTree
            // 
            resources.ApplyResources(this._checkBoxShowNavTree, "_checkBoxShowNavTree");
            this._checkBoxShowNavTree.Checked = true;
            this._checkBoxShowNavTree.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxShowNavTree.Name = "_checkBoxShowNavTree";
            this._checkBoxShowNavTree.UseVisualStyleBackColor = true;
            this._checkBoxShowNavTree.CheckedChanged += new System.EventHandler(this._checkBoxShowNavTree_CheckedChanged);
            // 
            // _textBoxMaxRows
            // 
            resources.ApplyResources(this._textBoxMaxRows, "_textBoxMaxRows");
            this._textBoxMaxRows.Name = "_textBoxMaxRows";
            this._textBoxMaxRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._textBoxMaxRows_KeyPress);
            this._textBoxMaxRows.Leave += new System.EventHandler(this._textBoxMaxRows_Leave);
            // 
            // _labelMaxRows
            // 
            resources.ApplyResources(this._labelMaxRows, "_labelMaxRows");
            this._labelMaxRows.Name = "_labelMaxRows";
            // 
            // _dataSourceComboBox
            // 
            this._dataSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._dataSourceComboBox.FormattingEnabled = true;
            this._dataSourceComboBox.Items.AddRange(new object[] {
            resources.GetString("_dataSourceComboBox.Items"),
            resources.GetString("_dataSourceComboBox.Items1")});
            resources.ApplyResources(this._dataSourceComboBox, "_dataSourceComboBox");
            this._dataSourceComboBox.Name = "_dataSourceComboBox";
            this._dataSourceComboBox.SelectedIndexChanged += new System.EventHandler(this._dataSourceComboBox_SelectedIndexChanged);
            // 
            // _dataSourceLabel
            // 
            resources.ApplyResources(this._dataSourceLabel, "_dataSourceLabel");
            this._dataSourceLabel.Name = "_dataSourceLabel";
            // 
            // AlarmViewPropertiesUserControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(231)))), ((int)(((byte)(246)))));
            this.Controls.Add(this._dataSourceLabel);
            this.Controls.Add(this._dataSourceComboBox);
            this.Controls.Add(this._labelMaxRows);
            this.Controls.Add(this._textBoxMaxRows);
            this.Controls.Add(this._checkBoxShowNavTree);
            this.Name = "AlarmViewPropertiesUserControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox _checkBoxShowNavTree;
        private System.Windows.Forms.TextBox _textBoxMaxRows;
        private System.Windows.Forms.Label _labelMaxRows;
        private System.Windows.Forms.ComboBox _dataSourceComboBox;
        private System.Windows.Forms.Label _dataSourceLabel;
    }
}
