using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserInfo
{
    partial class UserActivityForm : Form
    {
        private IContainer components;
        private Label labelUserId;
        private Label labelUserName;
        private TextBox textBoxUserId;
        private TextBox textBoxUserName;
        private ListView listViewConnections;
        private ColumnHeader columnHeaderStreamId;
        private ColumnHeader columnHeaderSignal;
        private ColumnHeader columnHeaderStreamType;
        private ColumnHeader columnHeaderDeviceName;
        private Label labelConnections;
        private Button buttonStartStop;
        private Button buttonExit;
        private Button buttonKill;
        private Timer timerRefresh;
        private TextBox textBoxVideoId;
        private ColumnHeader columnHeaderDataType;
        private ColumnHeader columnHeaderHwAcceleration;
        private ColumnHeader columnHeaderBandwidth;
        private ColumnHeader columnHeaderFps;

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
            this.components = new System.ComponentModel.Container();
            this.labelUserId = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserId = new System.Windows.Forms.TextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.listViewConnections = new System.Windows.Forms.ListView();
            this.columnHeaderStreamId = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDataType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSignal = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStreamType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderHwAcceleration = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderBandwidth = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFps = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDeviceName = new System.Windows.Forms.ColumnHeader();
            this.labelConnections = new System.Windows.Forms.Label();
            this.buttonStartStop = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonKill = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.textBoxVideoId = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelUserId
            // 
            this.labelUserId.AutoSize = true;
            this.labelUserId.Location = new System.Drawing.Point(18, 23);
            this.labelUserId.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelUserId.Name = "labelUserId";
            this.labelUserId.Size = new System.Drawing.Size(68, 20);
            this.labelUserId.TabIndex = 0;
            this.labelUserId.Text = "User ID:";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(18, 65);
            this.labelUserName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(93, 20);
            this.labelUserName.TabIndex = 1;
            this.labelUserName.Text = "User Name:";
            // 
            // textBoxUserId
            // 
            this.textBoxUserId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserId.Location = new System.Drawing.Point(122, 18);
            this.textBoxUserId.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxUserId.Name = "textBoxUserId";
            this.textBoxUserId.ReadOnly = true;
            this.textBoxUserId.Size = new System.Drawing.Size(997, 26);
            this.textBoxUserId.TabIndex = 2;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserName.Location = new System.Drawing.Point(122, 60);
            this.textBoxUserName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.ReadOnly = true;
            this.textBoxUserName.Size = new System.Drawing.Size(997, 26);
            this.textBoxUserName.TabIndex = 3;
            // 
            // listViewConnections
            // 
            this.listViewConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewConnections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderStreamId,
            this.columnHeaderDataType,
            this.columnHeaderSignal,
            this.columnHeaderStreamType,
            this.columnHeaderHwAcceleration,
            this.columnHeaderBandwidth,
            this.columnHeaderFps,
            this.columnHeaderDeviceName});
            this.listViewConnections.FullRowSelect = true;
            this.listViewConnections.GridLines = true;
            this.listViewConnections.Location = new System.Drawing.Point(22, 146);
            this.listViewConnections.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listViewConnections.Name = "listViewConnections";
            this.listViewConnections.Size = new System.Drawing.Size(1096, 487);
            this.listViewConnections.TabIndex = 4;
            this.listViewConnections.UseCompatibleStateImageBehavior = false;
            this.listViewConnections.View = System.Windows.Forms.View.Details;
            this.listViewConnections.SelectedIndexChanged += new System.EventHandler(this.ListViewConnectionsSelectedIndexChanged);
            // 
            // columnHeaderStreamId
            // 
            this.columnHeaderStreamId.Text = "Stream ID";
            this.columnHeaderStreamId.Width = 200;
            // 
            // columnHeaderDataType
            // 
            this.columnHeaderDataType.Text = "Data type";
            this.columnHeaderDataType.Width = 80;
            // 
            // columnHeaderSignal
            // 
            this.columnHeaderSignal.Text = "Signal";
            this.columnHeaderSignal.Width = 80;
            // 
            // columnHeaderStreamType
            // 
            this.columnHeaderStreamType.Text = "Stream type";
            this.columnHeaderStreamType.Width = 80;
            // 
            // columnHeaderHwAcceleration
            // 
            this.columnHeaderHwAcceleration.Text = "HW";
            // 
            // columnHeaderBandwidth
            // 
            this.columnHeaderBandwidth.Text = "kB/s";
            // 
            // columnHeaderFps
            // 
            this.columnHeaderFps.Text = "FPS";
            // 
            // columnHeaderDeviceName
            // 
            this.columnHeaderDeviceName.Text = "Device";
            this.columnHeaderDeviceName.Width = 200;
            // 
            // labelConnections
            // 
            this.labelConnections.AutoSize = true;
            this.labelConnections.Location = new System.Drawing.Point(18, 109);
            this.labelConnections.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelConnections.Name = "labelConnections";
            this.labelConnections.Size = new System.Drawing.Size(98, 20);
            this.labelConnections.TabIndex = 5;
            this.labelConnections.Text = "Connections";
            // 
            // buttonStartStop
            // 
            this.buttonStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartStop.Location = new System.Drawing.Point(1008, 102);
            this.buttonStartStop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new System.Drawing.Size(112, 35);
            this.buttonStartStop.TabIndex = 6;
            this.buttonStartStop.Text = "Pause";
            this.buttonStartStop.UseVisualStyleBackColor = true;
            this.buttonStartStop.Click += new System.EventHandler(this.ButtonStartStopClick);
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Location = new System.Drawing.Point(1008, 645);
            this.buttonExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(112, 35);
            this.buttonExit.TabIndex = 7;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.ButtonExitClick);
            // 
            // buttonKill
            // 
            this.buttonKill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonKill.Location = new System.Drawing.Point(22, 645);
            this.buttonKill.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonKill.Name = "buttonKill";
            this.buttonKill.Size = new System.Drawing.Size(112, 35);
            this.buttonKill.TabIndex = 8;
            this.buttonKill.Text = "Kill";
            this.buttonKill.UseVisualStyleBackColor = true;
            this.buttonKill.Click += new System.EventHandler(this.ButtonKillClick);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 5000;
            this.timerRefresh.Tick += new System.EventHandler(this.TimerRefreshTick);
            // 
            // textBoxVideoId
            // 
            this.textBoxVideoId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxVideoId.Location = new System.Drawing.Point(144, 646);
            this.textBoxVideoId.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxVideoId.Name = "textBoxVideoId";
            this.textBoxVideoId.ReadOnly = true;
            this.textBoxVideoId.Size = new System.Drawing.Size(853, 26);
            this.textBoxVideoId.TabIndex = 9;
            // 
            // UserActivityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1138, 698);
            this.Controls.Add(this.textBoxVideoId);
            this.Controls.Add(this.buttonKill);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonStartStop);
            this.Controls.Add(this.labelConnections);
            this.Controls.Add(this.listViewConnections);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.textBoxUserId);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.labelUserId);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UserActivityForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "User Activity";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserActivityFormFormClosing);
            this.Load += new System.EventHandler(this.UserActivityFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
