namespace VideoOS.LPR.Plugin.Admin
{
    partial class CustomItemPickerForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomItemPickerForm));
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this._itemPickerPanel = new System.Windows.Forms.Panel();
            this._itemPicker = new VideoOS.Platform.UI.ItemPickerUserControl();
            this._buttonPanel.SuspendLayout();
            this._itemPickerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this._cancelButton);
            this._buttonPanel.Controls.Add(this._okButton);
            resources.ApplyResources(this._buttonPanel, "_buttonPanel");
            this._buttonPanel.Name = "_buttonPanel";
            // 
            // _itemPickerPanel
            // 
            this._itemPickerPanel.Controls.Add(this._itemPicker);
            resources.ApplyResources(this._itemPickerPanel, "_itemPickerPanel");
            this._itemPickerPanel.Name = "_itemPickerPanel";
            // 
            // _itemPicker
            // 
            resources.ApplyResources(this._itemPicker, "_itemPicker");
            this._itemPicker.BackColor = System.Drawing.SystemColors.Control;
            this._itemPicker.CategoryUserSelectable = false;
            this._itemPicker.GroupTabVisible = true;
            this._itemPicker.ItemsSelected = ((System.Collections.Generic.List<VideoOS.Platform.Item>)(resources.GetObject("_itemPicker.ItemsSelected")));
            this._itemPicker.KindUserSelectable = true;
            this._itemPicker.Name = "_itemPicker";
            this._itemPicker.ServerTabVisible = true;
            this._itemPicker.ShowDisabledItems = false;
            this._itemPicker.SingleSelect = false;
            // 
            // CustomItemPickerForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._itemPickerPanel);
            this.Controls.Add(this._buttonPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomItemPickerForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.CustomItemPickerForm_Load);
            this._buttonPanel.ResumeLayout(false);
            this._itemPickerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Panel _buttonPanel;
        private System.Windows.Forms.Panel _itemPickerPanel;
        private VideoOS.Platform.UI.ItemPickerUserControl _itemPicker;
    }
}
