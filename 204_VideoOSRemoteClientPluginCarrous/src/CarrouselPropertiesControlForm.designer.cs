using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
	internal class CarrouselPropertiesControlForm : VideoOS.RemoteClient.Application.Data.ContentTypes.ContentPropertiesControlFormBase
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _imageQualityComboBox;
        private System.Windows.Forms.ComboBox _frameRateComboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox _maintainImageAspectRatioCheckBox;
        private System.Windows.Forms.Panel panelTreeView;
        private System.Windows.Forms.TreeView _selectionTreeView;
        private System.ComponentModel.IContainer components;
        public static System.Drawing.Image TreeImageEngine;
        public static System.Drawing.Image TreeImageCamera;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _intervalTextBox;
        private System.Windows.Forms.Panel panel1;
        public static System.Windows.Forms.ImageList _imageList;

        public enum TreeNodeImageIndexes
        {
            Engine = 0,
            Camera = 1
        }

        static CarrouselPropertiesControlForm()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string myAssemblyName = myAssembly.GetName().Name;

            TreeImageEngine = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(myAssemblyName + @".resources.Server 16 n p.png"));
            TreeImageCamera = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(myAssemblyName + @".resources.Camera 16 n p.png"));
            _imageList = new ImageList();
            _imageList.Images.Add(TreeImageEngine);
            _imageList.Images.Add(TreeImageCamera);

        }

        public CarrouselPropertiesControlForm():
            base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings",
                          System.Reflection.Assembly.GetExecutingAssembly()))
		{
			InitializeComponent();
            _selectionTreeView.ImageList = _imageList;
            _selectionTreeView.Sorted = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CarrouselPropertiesControlForm));
            this.label2 = new System.Windows.Forms.Label();
            this._imageQualityComboBox = new System.Windows.Forms.ComboBox();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this.panelTreeView = new System.Windows.Forms.Panel();
            this._selectionTreeView = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this._intervalTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelTreeView.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // _imageQualityComboBox
            // 
            resources.ApplyResources(this._imageQualityComboBox, "_imageQualityComboBox");
            this._imageQualityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._imageQualityComboBox.Name = "_imageQualityComboBox";
            this._imageQualityComboBox.SelectionChangeCommitted += new System.EventHandler(this._imageQualityComboBox_SelectionChangeCommitted);
            // 
            // _frameRateComboBox
            // 
            resources.ApplyResources(this._frameRateComboBox, "_frameRateComboBox");
            this._frameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._frameRateComboBox.Name = "_frameRateComboBox";
            this._frameRateComboBox.SelectionChangeCommitted += new System.EventHandler(this._frameRateComboBox_SelectionChangeCommitted);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // _maintainImageAspectRatioCheckBox
            // 
            resources.ApplyResources(this._maintainImageAspectRatioCheckBox, "_maintainImageAspectRatioCheckBox");
            this._maintainImageAspectRatioCheckBox.Name = "_maintainImageAspectRatioCheckBox";
            this._maintainImageAspectRatioCheckBox.UseVisualStyleBackColor = true;
            this._maintainImageAspectRatioCheckBox.CheckedChanged += new System.EventHandler(this._maintainImageAspectRatioCheckBox_CheckedChanged);
            // 
            // panelTreeView
            // 
            this.panelTreeView.BackColor = System.Drawing.Color.Transparent;
            this.panelTreeView.Controls.Add(this._selectionTreeView);
            resources.ApplyResources(this.panelTreeView, "panelTreeView");
            this.panelTreeView.Name = "panelTreeView";
            // 
            // _selectionTreeView
            // 
            this._selectionTreeView.CheckBoxes = true;
            resources.ApplyResources(this._selectionTreeView, "_selectionTreeView");
            this._selectionTreeView.Name = "_selectionTreeView";
            this._selectionTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("_selectionTreeView.Nodes")))});
            this._selectionTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this._selectionTreeView_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _intervalTextBox
            // 
            resources.ApplyResources(this._intervalTextBox, "_intervalTextBox");
            this._intervalTextBox.Name = "_intervalTextBox";
            this._intervalTextBox.Leave += new System.EventHandler(this._intervalTextBox_Leave);
            this._intervalTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._intervalTextBox_KeyPress);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._intervalTextBox);
            this.panel1.Controls.Add(this._imageQualityComboBox);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this._frameRateComboBox);
            this.panel1.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // CarrouselPropertiesControlForm
            // 
            this.Controls.Add(this.panelTreeView);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(0, 210);
            this.Name = "CarrouselPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this.panelTreeView.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        public event EventHandler SettingsChangedEvent;
        protected virtual void FireSettingsChangedEvent()
        {
            if (SettingsChangedEvent != null)
                SettingsChangedEvent(this, new EventArgs());
        }

        public object CurrentImageQuality
        {
            get
            {
                return _imageQualityComboBox.SelectedItem;
            }
            set
            {
                _imageQualityComboBox.SelectedItem = value;
            }
        }

        public object CurrentFrameRate
        {
            get
            {
                return _frameRateComboBox.SelectedItem;
            }
            set
            {
                _frameRateComboBox.SelectedItem = value;
            }
        }

        public Int32 CurrentInterval
        {
            get
            {
                Int32 interval = 10;
                try
                {
                    interval = Int32.Parse(_intervalTextBox.Text);
                }
                catch (Exception)
                {
                }

                return interval;
            }
            set
            {
                _intervalTextBox.Text = "" + value;
            }
        }

        public bool MaintainAspectRatioEnabled
        {
            get
            {
                return _maintainImageAspectRatioCheckBox.Enabled;
            }
            set
            {
                _maintainImageAspectRatioCheckBox.Enabled = value;
            }
        }

        public bool MaintainAspectRatioCheckState
        {
            get
            {
                return _maintainImageAspectRatioCheckBox.Checked;
            }
            set
            {
                _maintainImageAspectRatioCheckBox.Checked = value;
            }
        }

        internal TreeView SelectionTreeView
        {
            get
            {
                return _selectionTreeView;
            }
        }

        internal ImageList SelectionImageList
        {
            get
            {
                return _imageList;
            }
        }

        private void _imageQualityComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _frameRateComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _selectionTreeView_SelectionChangeCommitted(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Nodes != null)
            {
                bool check = e.Node.Checked;
                foreach (TreeNode subNode in e.Node.Nodes)
                {
                    subNode.Checked = check;
                }
            }
            FireSettingsChangedEvent();
        }

        private void _maintainImageAspectRatioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _intervalTextBox_Leave(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _intervalTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back)
                return;

            if (Char.IsDigit(e.KeyChar))
                return;

            e.Handled = true;
        }

        public void SetImageQualityOptions(object[] imageQualities)
        {
            _imageQualityComboBox.Items.Clear();

            foreach (object imageQuality in imageQualities)
            {
                _imageQualityComboBox.Items.Add(imageQuality);
            }
        }

        public void SetFrameRateOptions(object[] frameRates)
        {
            _frameRateComboBox.Items.Clear();

            foreach (object frameRate in frameRates)
            {
                _frameRateComboBox.Items.Add(frameRate);
            }
        }
	}
}
