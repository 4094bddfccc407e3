namespace SELRANO.SmartDesk.Alarm
{
    partial class FixedLiveForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixedLiveForm));
            this._CameraSelectPanel = new System.Windows.Forms.Panel();
            this._camerasComboBox = new System.Windows.Forms.ComboBox();
            this._PanelVideo = new SELRANO.Calbevia.UI.CustomControl.VideoControl();
            this._TimerHidePanels = new System.Windows.Forms.Timer(this.components);
            this._CameraSelectPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _CameraSelectPanel
            // 
            this._CameraSelectPanel.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this._CameraSelectPanel.Controls.Add(this._camerasComboBox);
            this._CameraSelectPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._CameraSelectPanel.Location = new System.Drawing.Point(0, 31);
            this._CameraSelectPanel.Name = "_CameraSelectPanel";
            this._CameraSelectPanel.Size = new System.Drawing.Size(429, 36);
            this._CameraSelectPanel.TabIndex = 9;
            // 
            // _camerasComboBox
            // 
            this._camerasComboBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this._camerasComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._camerasComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._camerasComboBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this._camerasComboBox.FormattingEnabled = true;
            this._camerasComboBox.Location = new System.Drawing.Point(12, 6);
            this._camerasComboBox.Name = "_camerasComboBox";
            this._camerasComboBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._camerasComboBox.Size = new System.Drawing.Size(253, 23);
            this._camerasComboBox.TabIndex = 7;
            this._camerasComboBox.SelectedIndexChanged += new System.EventHandler(this._camerasComboBox_SelectedIndexChanged);
            // 
            // _PanelVideo
            // 
            this._PanelVideo.BackColor = System.Drawing.Color.Black;
            this._PanelVideo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_PanelVideo.BackgroundImage")));
            this._PanelVideo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this._PanelVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PanelVideo.Location = new System.Drawing.Point(0, 67);
            this._PanelVideo.Name = "_PanelVideo";
            this._PanelVideo.Size = new System.Drawing.Size(429, 272);
            this._PanelVideo.TabIndex = 10;
            // 
            // _TimerHidePanels
            // 
            this._TimerHidePanels.Interval = 3000;
            this._TimerHidePanels.Tick += new System.EventHandler(this._TimerHidePanels_Tick);
            // 
            // FixedLiveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 339);
            this.CloseBox = false;
            this.Controls.Add(this._PanelVideo);
            this.Controls.Add(this._CameraSelectPanel);
            this.EmptyTopPanel = this._CameraSelectPanel;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
            this.MinimumSize = new System.Drawing.Size(320, 250);
            this.Name = "FixedLiveForm";
            this.SetTitleText = "Live";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StandardControlBox = false;
            this.Shown += new System.EventHandler(this.FixedLiveForm_Shown);
            this.Controls.SetChildIndex(this._CameraSelectPanel, 0);
            this.Controls.SetChildIndex(this._PanelVideo, 0);
            this._CameraSelectPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel _CameraSelectPanel;
        private System.Windows.Forms.ComboBox _camerasComboBox;
        private SELRANO.Calbevia.UI.CustomControl.VideoControl _PanelVideo;
        private System.Windows.Forms.Timer _TimerHidePanels;
    }
}
