/*
 * Hosts the server in a window when it runs interactively. Loading the form starts the service
 * through StartFromWindow. A 500 ms timer then shows the current service status. Closing the form
 * by any route, including the Stop button or Enter through AcceptButton, stops the service through
 * StopFromWindow.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Server.Service
{
    public class MainForm : Form
    {
        private ServerService _service;

        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonStop;
        private System.ComponentModel.IContainer components;

        public MainForm(ServerService service)
        {
            _service = service;
            InitializeComponent();
            timerStatus.Start();
            ActiveControl = labelStatus;
        }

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            timerStatus = new System.Windows.Forms.Timer(components);
            labelStatus = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            buttonStop = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // timerStatus
            // 
            timerStatus.Interval = 500;
            timerStatus.Tick += new System.EventHandler(timerStatus_Tick);
            // 
            // labelStatus
            // 
            resources.ApplyResources(labelStatus, "labelStatus");
            labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            labelStatus.Name = "labelStatus";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // buttonStop
            // 
            resources.ApplyResources(buttonStop, "buttonStop");
            buttonStop.Name = "buttonStop";
            buttonStop.Click += new System.EventHandler(buttonStop_Click);
            // 
            // MainForm
            // 
            AcceptButton = buttonStop;
            resources.ApplyResources(this, "$this");
            Controls.Add(labelStatus);
            Controls.Add(label1);
            Controls.Add(buttonStop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "MainForm";
            Closing += new System.ComponentModel.CancelEventHandler(MainForm_Closing);
            Load += new System.EventHandler(MainForm_Load);
            ResumeLayout(false);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Close();
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void timerStatus_Tick(object sender, EventArgs e)
        {
            // Takes the same SyncRoot lock that ServerService.ChangeStatus uses when it writes the
            // status, so this read is ordered with those writes.
            lock (_service.State.SyncRoot)
            {
                labelStatus.Text = _service.State.BasicServiceState.ServiceStatus.ToString();
            }
        }

        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Every error except OutOfMemoryException is swallowed, so the window still closes.
            // StopFromWindow already shows its own errors and kills the process.
            try
            {
                _service.StopFromWindow();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            _service.StartFromWindow();
        }
    }
}
