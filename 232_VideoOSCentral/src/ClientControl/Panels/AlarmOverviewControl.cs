/*
 * Hosts an AlarmOverviewTree that fills the panel and connects it to the shared client state.
 * SetBaseReferences must run before most other members. It stores the server and shared GUI data,
 * passes them to the tree, registers the tick-mark menu item, subscribes to the selection,
 * settings and navigation-tree events, and fills the tree. ClearBaseReferences removes those
 * subscriptions. Calls from other threads (logout and status content) are moved to the UI thread
 * before they reach the tree. The tick-mark menu item decides whether selecting an item elsewhere
 * narrows the tree to that item, and its state is kept in GUIsettings.alarmTreeSelect.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.Alarm;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Util;

namespace VideoOS.Central.ClientControl.Panels
{
	/// <summary>
	/// Panel showing the alarm overview.
	/// </summary>
	public class AlarmOverviewControl : System.Windows.Forms.UserControl, ICentralPanel 
    {
        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ServerData serverData; 
		private SharedGUIdata sharedGUIdata;

		/// <summary>
		/// Holds the most recently constructed panel; nothing in this class clears it.
		/// </summary>
		internal static AlarmOverviewControl Instance;

        private VideoOS.Central.ClientControl.Controls.Alarm.AlarmOverviewTree alarmOverviewTree;
        private MenuItem menuItemSelectAlarm;

        public AlarmOverviewControl()
        {
            Instance = this;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The tree is created after InitializeComponent and docked to fill the whole panel. It
            // has no server references until SetBaseReferences runs.
            alarmOverviewTree = new VideoOS.Central.ClientControl.Controls.Alarm.AlarmOverviewTree();
            alarmOverviewTree.Dock = DockStyle.Fill;
            Controls.Add(alarmOverviewTree);
        }

		public void SetBaseReferences(EnvContainer env)
		{
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;
		    alarmOverviewTree.setBaseReferences(serverData, sharedGUIdata);

			sharedGUIdata.AddMenuItem(menuItemSelectAlarm, SharedGUIdata.MenuType.Tickmark);

			sharedGUIdata.selectItemEvent += selectItemHandler;
			sharedGUIdata.GUIsettingsChangedEvent += GUIsettingsChangedHandler;
            sharedGUIdata.AlarmNavigationTreeEvent += AlarmNavigationTreeHandler;

            Caption = sharedGUIdata.stringResourceManager.GetString("ALARM_CAPTION");

		    // The tree is filled here only if a command object already exists; otherwise it stays
		    // empty at this point.
		    if (serverData.cmd!=null)
		    {
                alarmOverviewTree.Fill();
		    }
        }

        /// <summary>
        /// Must follow SetBaseReferences, because sharedGUIdata is only assigned there. It removes
        /// the same three handlers that were added there.
        /// </summary>
        public void ClearBaseReferences()
        {
            sharedGUIdata.selectItemEvent -= selectItemHandler;
            sharedGUIdata.GUIsettingsChangedEvent -= GUIsettingsChangedHandler;
            sharedGUIdata.AlarmNavigationTreeEvent -= AlarmNavigationTreeHandler;
            alarmOverviewTree.ClearBaseReferences();
        }

		public void Logout()
		{
			// Posted with BeginInvoke, so a caller on another thread returns before the tree has
			// logged out.
			if (InvokeRequired)
				BeginInvoke(new VoidFunctionDelegate(logout));
			else
				logout();
		}
		public void statusContentHandler(StatusContentResponse scr)
		{
			if (InvokeRequired) 
			{
				// Unlike Logout, this uses Invoke, so the calling thread waits until the tree has
				// handled the response on the UI thread.
				Invoke(new StatusContentHandlerDelegate(statusContentHandler), new object[] {scr});
				return;
			}

            alarmOverviewTree.statusContentHandler(scr);
        }

		private string captionString = "Alarm Overview";
		public string Caption
		{
			get { return captionString;}
			set
			{
				captionString = value;
				// Subscribers are called after the field is updated, so reading Caption inside a
				// handler gives the new text.
				if (cr != null) cr(this);
			}
		}
		public bool Active
		{
			set 
            {
                if (value)
                {
                    Caption = sharedGUIdata.stringResourceManager.GetString("ALARM_CAPTION");
                }
                else
                {
                    // Deactivation shows the no-session caption and then logs the tree out.
                    Caption = sharedGUIdata.stringResourceManager.GetString("NoServerSession");
                    Logout();
                }
			}
		}
		private CentralPanelEventDelegate cr;
		public event CentralPanelEventDelegate CaptionStringChangedEvent 
		{
			add { cr += value; }
			remove { cr -= value; }
		}

        public bool ShowAlarmsForSelectedItem
        {
            get 
            { 
                return menuItemSelectAlarm.Checked; 
            }
            set 
            { 
                menuItemSelectAlarm.Checked = value; 
            }
        }

	    public bool ShowAlarmNavigationTree
	    {
	        set
	        {
                alarmOverviewTree.AlarmNavigationTree = value;
	        }
	    }

	    public bool ShowLatestAlarms
	    {
	        set
	        {
	            alarmOverviewTree.ShowLatestAlarms = value;
	        }
	    }

	    /// <summary>
        /// Perform update control after GUI settings changed.
        /// </summary>
        public void GUIsettingsChangedHandler()
        {
			// If alarmTreeLayout is changed via GUIsettingsChanged, 
			// then the whole control cannot be updated until the UpdateALIDDataChanged event happens.
            sharedGUIdata.AlarmNavigationTree = sharedGUIdata.GUIsettings.alarmTreeLayout;
			// The layout and both widths are copied straight from the saved GUI settings. The tick
			// mark is restored from alarmTreeSelect, which OnToggleSelectAlarm writes.
			alarmOverviewTree.AlarmNavigationTree = sharedGUIdata.GUIsettings.alarmTreeLayout;
			alarmOverviewTree.AlarmTreeWidth1 = sharedGUIdata.GUIsettings.alarmTreeWidth1;
			alarmOverviewTree.AlarmTreeWidth2 = sharedGUIdata.GUIsettings.alarmTreeWidth2;
            
		    menuItemSelectAlarm.Checked = sharedGUIdata.GUIsettings.alarmTreeSelect;
        }

        internal void AlarmNavigationTreeHandler()
	    {
            alarmOverviewTree.AlarmNavigationTree = sharedGUIdata.AlarmNavigationTree;
	    }

		private void selectItemHandler(TagInfo ti) 
        {
            // Selections elsewhere narrow the tree only while the menu item is ticked; a null
            // TagInfo is ignored.
            if (ti != null && menuItemSelectAlarm.Checked)
            {
                alarmOverviewTree.ItemID = ti.itemID;
			}
		}

		private void keyUp (object sender, KeyEventArgs e)
		{
			sharedGUIdata.keyPressed (e.KeyData);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		internal void logout ()
		{
            alarmOverviewTree.Logout();
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmOverviewControl));
			this.menuItemSelectAlarm = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// menuItemSelectAlarm
			// 
			this.menuItemSelectAlarm.Index = -1;
			resources.ApplyResources(this.menuItemSelectAlarm, "menuItemSelectAlarm");
			this.menuItemSelectAlarm.Click += new System.EventHandler(this.OnToggleSelectAlarm);
			// 
			// AlarmOverviewControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.DoubleBuffered = true;
			this.Name = "AlarmOverviewControl";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnToggleSelectAlarm(object sender, EventArgs e)
		{
            // The click toggles the tick itself and saves it to GUIsettings, so
            // GUIsettingsChangedHandler reapplies the same choice.
            menuItemSelectAlarm.Checked = !menuItemSelectAlarm.Checked;
            sharedGUIdata.GUIsettings.alarmTreeSelect = menuItemSelectAlarm.Checked;
        }

		private void onHelp(object sender, HelpEventArgs hlpevent)
		{
			sharedGUIdata.HelpRequested (this);
			// Marking the event handled ends help processing for this request here.
			hlpevent.Handled = true;
		}

	}
}
