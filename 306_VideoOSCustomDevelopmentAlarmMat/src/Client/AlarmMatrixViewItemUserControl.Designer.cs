namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    public partial class AlarmMatrixViewItemUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer viewItemSplitContainer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCloseAlarm;
        private System.Windows.Forms.ToolStripMenuItem closeAlarmToolStripMenuItem;
        private System.Windows.Forms.Panel panelAlarmInfo;
        private System.Windows.Forms.Label labelAlarmSourceName;
        private System.Windows.Forms.Label labelTimestamp;
        private System.Windows.Forms.Panel panelAlarmList;
        private System.Windows.Forms.ListView listViewAlarmList;
        private System.Windows.Forms.ColumnHeader columnHeaderId;
        private System.Windows.Forms.ColumnHeader columnHeaderTime;
        private System.Windows.Forms.ColumnHeader columnHeaderAlarmDefinition;
        private System.Windows.Forms.ColumnHeader columnHeaderSource;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmMatrixViewItemUserControl));
            this.contextMenuStripCloseAlarm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeAlarmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewItemSplitContainer = new System.Windows.Forms.SplitContainer();
            this.panelAlarmInfo = new System.Windows.Forms.Panel();
            this.labelTimestamp = new System.Windows.Forms.Label();
            this.labelAlarmSourceName = new System.Windows.Forms.Label();
            this.panelAlarmList = new System.Windows.Forms.Panel();
            this.listViewAlarmList = new System.Windows.Forms.ListView();
            this.columnHeaderId = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAlarmDefinition = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSource = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripCloseAlarm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewItemSplitContainer)).BeginInit();
            this.viewItemSplitContainer.SuspendLayout();
            this.panelAlarmInfo.SuspendLayout();
            this.panelAlarmList.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripCloseAlarm
            // 
            this.contextMenuStripCloseAlarm.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStripCloseAlarm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeAlarmToolStripMenuItem});
            this.contextMenuStripCloseAlarm.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStripCloseAlarm, "contextMenuStripCloseAlarm");
            this.contextMenuStripCloseAlarm.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.AlarmListContextMenuStrip_ItemClicked);
            // 
            // closeAlarmToolStripMenuItem
            // 
            this.closeAlarmToolStripMenuItem.Name = "closeAlarmToolStripMenuItem";
            resources.ApplyResources(this.closeAlarmToolStripMenuItem, "closeAlarmToolStripMenuItem");
            // 
            // viewItemSplitContainer
            // 
            this.viewItemSplitContainer.BackColor = System.Drawing.Color.DarkGray;
            this.viewItemSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.viewItemSplitContainer, "viewItemSplitContainer");
            this.viewItemSplitContainer.Name = "viewItemSplitContainer";
            // 
            // viewItemSplitContainer.Panel1
            // 
            this.viewItemSplitContainer.Panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_Clicked);
            this.viewItemSplitContainer.Panel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_DoubleClicked);
            // 
            // viewItemSplitContainer.Panel2
            // 
            this.viewItemSplitContainer.Panel2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_Clicked);
            this.viewItemSplitContainer.Panel2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_DoubleClicked);
            this.viewItemSplitContainer.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.ViewItemSplitContainer_SplitterMoving);
            this.viewItemSplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.ViewItemSplitContainer_SplitterMoved);
            // 
            // panelAlarmInfo
            // 
            this.panelAlarmInfo.BackColor = System.Drawing.Color.Black;
            this.panelAlarmInfo.Controls.Add(this.labelTimestamp);
            this.panelAlarmInfo.Controls.Add(this.labelAlarmSourceName);
            resources.ApplyResources(this.panelAlarmInfo, "panelAlarmInfo");
            this.panelAlarmInfo.Name = "panelAlarmInfo";
            this.panelAlarmInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_Clicked);
            this.panelAlarmInfo.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_DoubleClicked);
            // 
            // labelTimestamp
            // 
            resources.ApplyResources(this.labelTimestamp, "labelTimestamp");
            this.labelTimestamp.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.labelTimestamp.Name = "labelTimestamp";
            // 
            // labelAlarmSourceName
            // 
            resources.ApplyResources(this.labelAlarmSourceName, "labelAlarmSourceName");
            this.labelAlarmSourceName.BackColor = System.Drawing.Color.Black;
            this.labelAlarmSourceName.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.labelAlarmSourceName.Name = "labelAlarmSourceName";
            // 
            // panelAlarmList
            // 
            this.panelAlarmList.BackColor = System.Drawing.Color.White;
            this.panelAlarmList.Controls.Add(this.listViewAlarmList);
            resources.ApplyResources(this.panelAlarmList, "panelAlarmList");
            this.panelAlarmList.Name = "panelAlarmList";
            this.panelAlarmList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_Clicked);
            this.panelAlarmList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_DoubleClicked);
            // 
            // listViewAlarmList
            // 
            this.listViewAlarmList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderId,
            this.columnHeaderTime,
            this.columnHeaderAlarmDefinition,
            this.columnHeaderSource});
            this.listViewAlarmList.ContextMenuStrip = this.contextMenuStripCloseAlarm;
            resources.ApplyResources(this.listViewAlarmList, "listViewAlarmList");
            this.listViewAlarmList.FullRowSelect = true;
            this.listViewAlarmList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAlarmList.HideSelection = false;
            this.listViewAlarmList.MultiSelect = false;
            this.listViewAlarmList.Name = "listViewAlarmList";
            this.listViewAlarmList.ShowGroups = false;
            this.listViewAlarmList.UseCompatibleStateImageBehavior = false;
            this.listViewAlarmList.View = System.Windows.Forms.View.Details;
            this.listViewAlarmList.SelectedIndexChanged += new System.EventHandler(this.AlarmList_SelectedIndexChanged);
            // 
            // columnHeaderId
            // 
            resources.ApplyResources(this.columnHeaderId, "columnHeaderId");
            // 
            // columnHeaderTime
            // 
            resources.ApplyResources(this.columnHeaderTime, "columnHeaderTime");
            // 
            // columnHeaderAlarmDefinition
            // 
            resources.ApplyResources(this.columnHeaderAlarmDefinition, "columnHeaderAlarmDefinition");
            // 
            // columnHeaderSource
            // 
            resources.ApplyResources(this.columnHeaderSource, "columnHeaderSource");
            // 
            // AlarmMatrixViewItemUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.viewItemSplitContainer);
            this.Controls.Add(this.panelAlarmInfo);
            this.Controls.Add(this.panelAlarmList);
            resources.ApplyResources(this, "$this");
            this.Name = "AlarmMatrixViewItemUserControl";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_Clicked);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AlarmMatrixViewItem_DoubleClicked);
            this.contextMenuStripCloseAlarm.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.viewItemSplitContainer)).EndInit();
            this.viewItemSplitContainer.ResumeLayout(false);
            this.panelAlarmInfo.ResumeLayout(false);
            this.panelAlarmInfo.PerformLayout();
            this.panelAlarmList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion        
    }    
}
