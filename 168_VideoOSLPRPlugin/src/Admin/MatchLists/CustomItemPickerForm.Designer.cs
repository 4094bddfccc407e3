using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
	public partial class CustomItemPickerForm
	{
		private IContainer components;
		private Button _cancelButton;
		private Button _okButton;
		private Panel _buttonPanel;
		private Panel _itemPickerPanel;
		private ItemPickerUserControl _itemPicker;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomItemPickerForm));
			_cancelButton = new Button();
			_okButton = new Button();
			_buttonPanel = new Panel();
			_itemPickerPanel = new Panel();
			_itemPicker = new ItemPickerUserControl();
			_buttonPanel.SuspendLayout();
			_itemPickerPanel.SuspendLayout();
			SuspendLayout();
			// 
			// _cancelButton
			// 
			resources.ApplyResources(_cancelButton, "_cancelButton");
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Name = "_cancelButton";
			_cancelButton.UseVisualStyleBackColor = true;
			// 
			// _okButton
			// 
			resources.ApplyResources(_okButton, "_okButton");
			_okButton.DialogResult = DialogResult.OK;
			_okButton.Name = "_okButton";
			_okButton.UseVisualStyleBackColor = true;
			// 
			// _buttonPanel
			// 
			_buttonPanel.Controls.Add(_cancelButton);
			_buttonPanel.Controls.Add(_okButton);
			resources.ApplyResources(_buttonPanel, "_buttonPanel");
			_buttonPanel.Name = "_buttonPanel";
			// 
			// _itemPickerPanel
			// 
			_itemPickerPanel.Controls.Add(_itemPicker);
			resources.ApplyResources(_itemPickerPanel, "_itemPickerPanel");
			_itemPickerPanel.Name = "_itemPickerPanel";
			// 
			// _itemPicker
			// 
			resources.ApplyResources(_itemPicker, "_itemPicker");
			_itemPicker.BackColor = SystemColors.Control;
			_itemPicker.CategoryUserSelectable = false;
			_itemPicker.GroupTabVisible = true;
			_itemPicker.ItemsSelected = (List<Item>)resources.GetObject("_itemPicker.ItemsSelected");
			_itemPicker.KindUserSelectable = true;
			_itemPicker.Name = "_itemPicker";
			_itemPicker.ServerTabVisible = true;
			_itemPicker.ShowDisabledItems = false;
			_itemPicker.SingleSelect = false;
			// 
			// CustomItemPickerForm
			// 
			AcceptButton = _okButton;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = _cancelButton;
			Controls.Add(_itemPickerPanel);
			Controls.Add(_buttonPanel);
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CustomItemPickerForm";
			ShowIcon = false;
			Load += CustomItemPickerForm_Load;
			_buttonPanel.ResumeLayout(false);
			_itemPickerPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
