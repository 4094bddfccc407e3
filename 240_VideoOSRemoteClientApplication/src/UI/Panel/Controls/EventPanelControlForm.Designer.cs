using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.UI.Panel;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    partial class EventPanelControlForm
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventPanelControlForm));
            this._fireButton = new System.Windows.Forms.Button();
            this._elementHostTreeView = new System.Windows.Forms.Integration.ElementHost();
            this._eventTreeControl = new PaneTreeView();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._fireButton);
            this._contentsPanel.Controls.Add(this._elementHostTreeView);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _fireButton
            // 
            resources.ApplyResources(this._fireButton, "_fireButton");
            this._fireButton.Name = "_fireButton";
            this._fireButton.Font = System.Windows.Forms.Control.DefaultFont;
            this._fireButton.Click += new System.EventHandler(this._fireButton_Click);
            // 
            // _elementHostTreeView
            // 
            resources.ApplyResources(this._elementHostTreeView, "_elementHostTreeView");
            this._elementHostTreeView.Name = "_elementHostTreeView";
            this._elementHostTreeView.TabStop = false;
            this._elementHostTreeView.Child = this._eventTreeControl;
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "EventPanelControlForm";
            this.UserSizeable = true;
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion
    }
}
