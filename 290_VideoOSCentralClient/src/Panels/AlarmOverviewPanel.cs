using System.Windows.Forms;

using VideoOS.Central.Client.TitleBar;

using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.Client.Panels
{
	/// <summary>
	/// Alarm overview panel; it has no level to go up, so the up button stays disabled.
	/// </summary>
	public class AlarmOverviewPanel : PanelControlFormBase
	{
        public VideoOS.Central.ClientControl.Panels.AlarmOverviewControl centralControl;
        /// <summary>
        /// Nothing in this class assigns it, so the null check in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public AlarmOverviewPanel()
		{
			// This call is required by the Windows.Forms Designer.

			InitializeComponent();

            centralControl = new VideoOS.Central.ClientControl.Panels.AlarmOverviewControl();

            _contentsPanelInFrame.Controls.Add(centralControl);
            centralControl.Location = new System.Drawing.Point(0, 0);
            centralControl.Dock = System.Windows.Forms.DockStyle.Fill;
            centralControl.BringToFront();

            // Keeps the up box hidden and its mouse handlers inactive.
            EnableUpButton = false;

            centralControl.CaptionStringChangedEvent += new CentralPanelEventDelegate(CaptionChangedHandler);         
        }

        #region ICentral events

        /// <summary>
        /// Same marshalling as MapDisplayPanel: a call from a worker thread is queued to the UI
        /// thread, then Caption is set from the panel.
        /// </summary>
        public void CaptionChangedHandler(ICentralPanel panel)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CentralPanelEventDelegate(CaptionChangedHandler),new object[] {panel});
                //InvokeRequired required compares the thread ID of the
                //calling thread to the thread ID of the creating thread.
                //If these threads are different, it returns true.
            }
            else
            {
                this.Caption = panel.Caption;
            }            
        }

        #endregion 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.SuspendLayout();
            // 
            // MapDisplayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MapDisplayPanel";
            this.Size = new System.Drawing.Size(478, 437);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
