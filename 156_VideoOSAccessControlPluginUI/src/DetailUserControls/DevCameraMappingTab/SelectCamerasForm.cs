/*
 * A modal camera picker. The caller sets SelectedSurveillanceItems, calls ShowDialog and reads the
 * property back when the result is OK; the property forwards straight to the embedded
 * ItemPickerUserControl. That picker is created in the constructor after InitializeComponent,
 * because the group box it docks into must already exist. It receives its list of cameras on Load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevCameraMappingTab
{
    using Configuration = VideoOS.Platform.Configuration;

    public class SelectCamerasForm : Form
    {
        private ItemPickerUserControl _surveillanceItemPickerUserControl;
        private System.ComponentModel.IContainer components = null;
        private GroupBox _selectSurveillanceItemsGroupBox;
        private Button _cancelButton;
        private Button _okButton;
        public AccessControlSystemManager AccessControlSystemManager { get; set; }
        public List<Item> SelectedSurveillanceItems
        {
            get { return _surveillanceItemPickerUserControl.ItemsSelected; }
            set { _surveillanceItemPickerUserControl.ItemsSelected = value; }
        }

        public SelectCamerasForm()
        {
            this.InitializeComponent();
            this._surveillanceItemPickerUserControl = new ItemPickerUserControl();
            this._surveillanceItemPickerUserControl.Dock = DockStyle.Fill;
            // Which clicked items count as selected is decided by the validation handler below.
            this._surveillanceItemPickerUserControl.ValidateSelectionEvent += _surveillanceItemPickerUserControl_ValidateSelectionEvent;
            this._selectSurveillanceItemsGroupBox.Controls.Add(this._surveillanceItemPickerUserControl);
        }

        private void MappingForm_Load(object sender, EventArgs e)
        {
            // Category and kind are fixed, so the user can only browse the camera list supplied on
            // the next line.
            this._surveillanceItemPickerUserControl.Init();
            this._surveillanceItemPickerUserControl.CategoryUserSelectable = false;
            this._surveillanceItemPickerUserControl.KindUserSelectable = false;
            this._surveillanceItemPickerUserControl.ItemsToSelectFrom = Configuration.Instance.GetItemsByKind(Kind.Camera);
        }

        private void _surveillanceItemPickerUserControl_ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
        {
            // Accepts only items whose kind is camera and whose FolderType is No, so camera folder
            // entries are not accepted here. For any other item AcceptSelection is left as the
            // picker set it.
            if (e.Item.FQID.Kind == Kind.Camera && e.Item.FQID.FolderType == FolderType.No)
            {
                e.AcceptSelection = true;
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // ShowDialog returns this value to the caller, which only takes the selection on OK.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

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
            this._selectSurveillanceItemsGroupBox = new GroupBox();
            this._cancelButton = new Button();
            this._okButton = new Button();
            this.SuspendLayout();
            // 
            // _selectSurveillanceItemsGroupBox
            // 
            this._selectSurveillanceItemsGroupBox.Location = new System.Drawing.Point(12, 12);
            this._selectSurveillanceItemsGroupBox.Name = "_selectSurveillanceItemsGroupBox";
            this._selectSurveillanceItemsGroupBox.Size = new System.Drawing.Size(493, 257);
            this._selectSurveillanceItemsGroupBox.TabIndex = 1;
            this._selectSurveillanceItemsGroupBox.TabStop = false;
            this._selectSurveillanceItemsGroupBox.Text = "Select Surveillance Items";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.Location = new System.Drawing.Point(430, 275);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._okButton.Location = new System.Drawing.Point(349, 275);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 4;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this._okButton_Click);
            // 
            // MappingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 310);
            this.Controls.Add(this._selectSurveillanceItemsGroupBox);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Name = "MappingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Item Mapping";
            this.Load += new EventHandler(this.MappingForm_Load);
            this.ResumeLayout(false);
        }
    }
}
