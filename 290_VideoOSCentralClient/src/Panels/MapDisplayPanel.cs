/*
 * Hosts a map display control inside the collapsible panel frame. The control fills the inner
 * content area, and the header's up button is enabled and routed to the control's upLevelClicked.
 * Caption changes reported by the control are copied onto the panel header.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Central.Client.TitleBar;

using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.Client.Panels
{
	public partial class MapDisplayPanel : PanelControlFormBase
	{
        public VideoOS.Central.ClientControl.Panels.MapDisplayControl centralControl;

        public MapDisplayPanel()
		{
			InitializeComponent();

            centralControl = new VideoOS.Central.ClientControl.Panels.MapDisplayControl();

            // _contentsPanelInFrame is the base class's inner content panel, so docking Fill sizes
            // the control to that frame rather than to the whole panel.
            _contentsPanelInFrame.Controls.Add(centralControl); 
			centralControl.Location = new System.Drawing.Point(0, 0);
			centralControl.Dock = System.Windows.Forms.DockStyle.Fill;
            centralControl.BringToFront();

            // The base raises UpByUserEvent only while the up button is enabled, which is why
            // EnableUpButton is set to true below.
            this.UpByUserEvent += new System.EventHandler(centralControl.upLevelClicked); 

            EnableUpButton = true;

            centralControl.CaptionStringChangedEvent += new CentralPanelEventDelegate(CaptionChangedHandler);         
        }

        #region ICentral events

        /// <summary>
        /// Caption changes may arrive on another thread. BeginInvoke queues this same handler on
        /// the UI thread without waiting, and on that second call InvokeRequired is false, so the
        /// caption is assigned.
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
    }
}
