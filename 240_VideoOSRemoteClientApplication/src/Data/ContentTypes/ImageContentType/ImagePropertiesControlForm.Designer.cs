#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using VideoOS.RemoteClient.Application.Properties;
#endregion

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    public class ImagePropertiesControlForm : ContentPropertiesControlFormBase
    {
        private Container components;
        private Label label1;
        private TextBox _imageLocationTextBox;
        private CheckBox _maintainImageAspectRatioCheckBox;
        private Button _selectImageButton;

        private bool _controlValueChangedFromCode;

        public ImagePropertiesControlForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImagePropertiesControlForm));
            this.label1 = new System.Windows.Forms.Label();
            this._imageLocationTextBox = new System.Windows.Forms.TextBox();
            this._selectImageButton = new System.Windows.Forms.Button();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _imageLocationTextBox
            // 
            resources.ApplyResources(this._imageLocationTextBox, "_imageLocationTextBox");
            this._imageLocationTextBox.Name = "_imageLocationTextBox";
            this._imageLocationTextBox.ReadOnly = true;
            // 
            // _selectImageButton
            // 
            resources.ApplyResources(this._selectImageButton, "_selectImageButton");
            this._selectImageButton.Name = "_selectImageButton";
            this._selectImageButton.Click += new System.EventHandler(this._selectImageButton_Click);
            // 
            // _maintainImageAspectRatioCheckBox
            // 
            resources.ApplyResources(this._maintainImageAspectRatioCheckBox, "_maintainImageAspectRatioCheckBox");
            this._maintainImageAspectRatioCheckBox.Name = "_maintainImageAspectRatioCheckBox";
            this._maintainImageAspectRatioCheckBox.UseVisualStyleBackColor = true;
            this._maintainImageAspectRatioCheckBox.CheckedChanged += new System.EventHandler(this._maintainImageAspectRatioCheckBox_CheckedChanged);
            // 
            // ImagePropertiesControlForm
            // 
            this.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this.Controls.Add(this._selectImageButton);
            this.Controls.Add(this._imageLocationTextBox);
            this.Controls.Add(this.label1);
            this.Name = "ImagePropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public event EventHandler SelectImageEvent;

        protected virtual void FireSelectImageEvent()
        {
            if (SelectImageEvent != null)
            {
                SelectImageEvent(this, new EventArgs());
            }
        }

        public event EventHandler SettingsChangedEvent;

        protected virtual void FireSettingsChangedEvent()
        {
            if (SettingsChangedEvent != null && !_controlValueChangedFromCode)
            {
                SettingsChangedEvent(this, new EventArgs());
            }
        }

        public string ImageLocationText
        {
            set { _imageLocationTextBox.Text = value; }
        }

        public bool MaintainAspectRatioCheckState
        {
            get { return _maintainImageAspectRatioCheckBox.Checked; }

            set
            {
                _controlValueChangedFromCode = true;
                _maintainImageAspectRatioCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        private void _selectImageButton_Click(object sender, EventArgs e)
        {
            FireSelectImageEvent();
        }

        private void _maintainImageAspectRatioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }
    }
}
