/*
 * Builds the tab's control tree: a 20-pixel WPF title bar docked at the top, and a left/right
 * split container filling the rest. The left side of that container holds the image viewer. The
 * right side nests a top/bottom split with the camera preview above and the WPF hotzone list
 * below. Splitter, size and click events are wired to handlers in the other part of this class.
 */
using System.Drawing;
using System.Windows.Forms;
using VideoOS.UI.Common.Forms;
using WindowsFormsIntegration = System.Windows.Forms.Integration;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    partial class CameraNavigationContentHolderForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Titlebar titlebar1;
        private VideoOS.UI.Common.Forms.SplitContainerWithDots _mainPanel;
        /// <summary>
        /// This is not a separate panel: InitializeComponent assigns it the left half (Panel1) of
        /// _mainPanel, so adding controls here places them beside the right pane.
        /// </summary>
        private System.Windows.Forms.SplitterPanel _imageViewerControlPanel;
        /// <summary>
        /// This split container sits inside the right half of _mainPanel. Its top half hosts the
        /// camera preview and its bottom half hosts the hotzone list.
        /// </summary>
        private VideoOS.UI.Common.Forms.SplitContainerWithDots _rightPanePanel;
        private VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.CameraPreviewControl _cameraPreviewControl;
        private WindowsFormsIntegration.ElementHost elementHost1;
        private HotzoneList hotzoneList1;
        private WindowsFormsIntegration.ElementHost elementHost2;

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
            this._mainPanel = new VideoOS.UI.Common.Forms.SplitContainerWithDots();
            ((System.ComponentModel.ISupportInitialize)(this._mainPanel)).BeginInit();
            this._imageViewerControlPanel = this._mainPanel.Panel1;
            this._rightPanePanel = new VideoOS.UI.Common.Forms.SplitContainerWithDots();
            ((System.ComponentModel.ISupportInitialize)(this._rightPanePanel)).BeginInit();
            this.elementHost2 = new WindowsFormsIntegration.ElementHost();
            this.titlebar1 = new VideoOS.RemoteClient.Plugin.CameraNavigation.Titlebar();
            this._cameraPreviewControl = new VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.CameraPreviewControl();
            this.elementHost1 = new WindowsFormsIntegration.ElementHost();
            this.hotzoneList1 = new VideoOS.RemoteClient.Plugin.CameraNavigation.HotzoneList();
            this._mainPanel.SuspendLayout();
            this._rightPanePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainPanel
            // 
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainPanel.Location = new System.Drawing.Point(0, 20);
            this._mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainPanel.Name = "_mainPanel";
            // 
            // _mainPanel.Panel2
            // 
            this._mainPanel.Panel2.Controls.Add(this._rightPanePanel);
            this._mainPanel.Size = new System.Drawing.Size(320, 236);
            this._mainPanel.TabIndex = 9;
            this._mainPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this._mainPanel.SplitterDistance = 212;
            this._mainPanel.Panel1MinSize = 240;
            this._mainPanel.Panel2MinSize = 150;
            this._mainPanel.TabStop = false;
            this._mainPanel.SplitterWidth = 5;
            this._mainPanel.SizeChanged += new System.EventHandler(this._mainPanel_SizeChanged);
            this._mainPanel.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._mainPanel_SplitterMoved);
            this._mainPanel.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this._mainPanel_SplitterMoving);
            this._mainPanel.MouseClick += new MouseEventHandler(this._mainPanel_MouseClick);
            // 
            // _imageViewerControlPanel
            // 
            this._imageViewerControlPanel.BackColor = System.Drawing.Color.LightGray;
            this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
            this._imageViewerControlPanel.Size = new System.Drawing.Size(212, 236);
            this._imageViewerControlPanel.TabIndex = 1;
            this._imageViewerControlPanel.MouseClick += new MouseEventHandler(this._imageViewerControlPanel_MouseClick);
            // 
            // _rightPanePanel.Panel1
            // 
            this._rightPanePanel.Panel1.Controls.Add(this._cameraPreviewControl);
            // 
            // _rightPanePanel.Panel2
            // 
            this._rightPanePanel.Panel2.Controls.Add(this.elementHost1);
            this._rightPanePanel.Orientation = Orientation.Horizontal;
            this._rightPanePanel.SplitterDistance = 167;
            this._rightPanePanel.SplitterWidth = 5;
            this._rightPanePanel.Dock = DockStyle.Fill;
            this._rightPanePanel.Name = "_rightPanePanel";
            this._rightPanePanel.TabIndex = 0;
            this._rightPanePanel.SizeChanged += new System.EventHandler(this._rightPanePanel_SizeChanged);
            this._rightPanePanel.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._rightPanePanel_SplitterMoved);
            this._rightPanePanel.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this._rightPanePanel_SplitterMoving);
            this._rightPanePanel.MouseClick += new MouseEventHandler(this._rightPanePanel_MouseClick);
            // 
            // elementHost2
            // 
            this.elementHost2.Dock = DockStyle.Top;
            this.elementHost2.Location = new System.Drawing.Point(0, 0);
            this.elementHost2.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size(320, 20);
            this.elementHost2.TabIndex = 10;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.Child = this.titlebar1; // WPF control
            // 
            // _cameraPreviewControl
            // 
            this._cameraPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cameraPreviewControl.Hidden = false;
            this._cameraPreviewControl.Location = new System.Drawing.Point(0, 0);
            this._cameraPreviewControl.Name = "_cameraPreviewControl";
            this._cameraPreviewControl.Size = new System.Drawing.Size(104, 167);
            this._cameraPreviewControl.TabIndex = 2;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 343);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(200, 100);
            this.elementHost1.TabIndex = 3;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.hotzoneList1; // WPF control
            // 
            // CameraNavigationContentHolderForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this._mainPanel);
            this.Controls.Add(this.elementHost2);
            this.Name = "CameraNavigationContentHolderForm";
            this.Size = new System.Drawing.Size(320, 256);
            ((System.ComponentModel.ISupportInitialize)(this._rightPanePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainPanel)).EndInit();
            this._mainPanel.ResumeLayout(false);
            this._rightPanePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
