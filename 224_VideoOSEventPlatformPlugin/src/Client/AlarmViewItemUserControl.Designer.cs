using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// Visible item, meaning ViewItem.
    /// </summary>
    public partial class AlarmViewItemUserControl : ViewItemUserControl
    {
        private System.ComponentModel.IContainer components;

        #region IDisposable Members
        /// <summary>
        /// Releases the resources used by the <see cref="T:System.Windows.Forms.UserControl"/>.
        /// Cleanup any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmViewItemUserControl));
            this.contextMenuStripcopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // contextMenuStripcopy
            // 
            this.contextMenuStripcopy.Name = "contextMenuStripcopy";
            resources.ApplyResources(this.contextMenuStripcopy, "contextMenuStripcopy");
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            // 
            // AlarmViewItemUserControl
            // 
            this.Name = "AlarmViewItemUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripcopy;
        internal System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
    }
}
