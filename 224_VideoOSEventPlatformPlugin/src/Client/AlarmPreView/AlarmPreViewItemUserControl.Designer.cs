namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    partial class AlarmPreViewItemUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPreViewItemUserControl));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._playBackControlPanel = new System.Windows.Forms.Panel();
            this._previewSplitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this._previewSplitContainer)).BeginInit();
            this._previewSplitContainer.Panel1.SuspendLayout();
            this._previewSplitContainer.Panel2.SuspendLayout();
            this._previewSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Click += new System.EventHandler(this.ImageViewerUserControl_ClickEvent);
            this._tableLayoutPanel.DoubleClick += new System.EventHandler(this.ImageViewerUserControl_DoubleClickEvent);
            // 
            // _playBackControlPanel
            // 
            resources.ApplyResources(this._playBackControlPanel, "_playBackControlPanel");
            this._playBackControlPanel.Name = "_playBackControlPanel";
            // 
            // _previewSplitContainer
            // 
            resources.ApplyResources(this._previewSplitContainer, "_previewSplitContainer");
            this._previewSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this._previewSplitContainer.Name = "_previewSplitContainer";
            // 
            // _previewSplitContainer.Panel1
            // 
            this._previewSplitContainer.Panel1.Controls.Add(this._tableLayoutPanel);
            // 
            // _previewSplitContainer.Panel2
            // 
            this._previewSplitContainer.Panel2.Controls.Add(this._playBackControlPanel);
            // 
            // AlarmPreViewItemUserControl
            // 
            this.Controls.Add(this._previewSplitContainer);
            this.Name = "AlarmPreViewItemUserControl";
            resources.ApplyResources(this, "$this");
            this._previewSplitContainer.Panel1.ResumeLayout(false);
            this._previewSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._previewSplitContainer)).EndInit();
            this._previewSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Panel _playBackControlPanel;
        private System.Windows.Forms.SplitContainer _previewSplitContainer;
    }
}
