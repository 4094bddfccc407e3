namespace VideoOS.Mobile.TrayController.Common
{
    partial class StatusForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ok = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbCPUHistory = new System.Windows.Forms.PictureBox();
            this.tbUpSince = new System.Windows.Forms.TextBox();
            this.tbUsersCount = new System.Windows.Forms.TextBox();
            this.tbCPUUsagePercentage = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.timerUpdateInfo = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.tbHardwareAcceleratedStreams = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCPUHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.Name = "ok";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pbCPUHistory);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pbCPUHistory
            // 
            resources.ApplyResources(this.pbCPUHistory, "pbCPUHistory");
            this.pbCPUHistory.Name = "pbCPUHistory";
            this.pbCPUHistory.TabStop = false;
            // 
            // tbUpSince
            // 
            resources.ApplyResources(this.tbUpSince, "tbUpSince");
            this.tbUpSince.Name = "tbUpSince";
            // 
            // tbUsersCount
            // 
            resources.ApplyResources(this.tbUsersCount, "tbUsersCount");
            this.tbUsersCount.Name = "tbUsersCount";
            // 
            // tbCPUUsagePercentage
            // 
            resources.ApplyResources(this.tbCPUUsagePercentage, "tbCPUUsagePercentage");
            this.tbCPUUsagePercentage.Name = "tbCPUUsagePercentage";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // timerUpdateInfo
            // 
            this.timerUpdateInfo.Interval = 1000;
            this.timerUpdateInfo.Tick += new System.EventHandler(this.timerUpdateInfo_Tick);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbHardwareAcceleratedStreams
            // 
            resources.ApplyResources(this.tbHardwareAcceleratedStreams, "tbHardwareAcceleratedStreams");
            this.tbHardwareAcceleratedStreams.Name = "tbHardwareAcceleratedStreams";
            // 
            // StatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbHardwareAcceleratedStreams);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbCPUUsagePercentage);
            this.Controls.Add(this.tbUsersCount);
            this.Controls.Add(this.tbUpSince);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatusForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbCPUHistory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbUpSince;
        private System.Windows.Forms.TextBox tbUsersCount;
        private System.Windows.Forms.TextBox tbCPUUsagePercentage;
        private System.Windows.Forms.PictureBox pbCPUHistory;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Timer timerUpdateInfo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbHardwareAcceleratedStreams;
    }
}
