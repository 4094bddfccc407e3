/*
 * Shows details for the selected server or device and a scrolling list of alarm preview boxes in
 * one tabbed user control. SetBaseReferences wires the control to shared server data, the shared
 * GUI state and the command thread. Selecting an item sends a request, and the response handlers
 * fill the server or device tab; a counter and a single pending item hold back newer selections
 * until the answer arrives. Alarms pushed from server data wait in a key-sorted queue until
 * checkDisplayPreview turns them into preview boxes, whose images are then requested in batches
 * and drawn as responses arrive. Handlers called off the UI thread re-post themselves with
 * BeginInvoke before touching controls.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Util;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Command;

using VideoOS.Central.PlugIn;

using VideoOS.Central.ClientControl.Controls.General;

using TimerCheck = VideoOS.Central.Util.TimerCheck;

namespace VideoOS.Central.ClientControl.Panels
{
	/// <summary>
	/// InfoPanelControl is plugged into the ClientControlForm
	/// </summary>

	public class InfoPanelControl : System.Windows.Forms.UserControl, ICentralPanel
	{
		private System.ComponentModel.IContainer components;
		public InfoPanelControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			Controls.Add(tabInfo);
			tabInfo.Dock = DockStyle.Fill;
			// Origin for the preview panel's vertical scrolling; scrollPreview and the layout code
			// set panelPreview.Top to this value minus the scroll distance.
			panel3OrigTop = panelPreview.Top + 12;

			// Adds 15 pixels to whatever small scroll step the designer gave the scroll bar.
			vScrollBar1.SmallChange += 15;

            // Events
			Click += new EventHandler(OnClick); 
			// Clicks on the control, the tab control and the server tab all go to OnClick, which
			// raises UnusedClick.
			tabInfo.Click += new EventHandler(OnClick);
			tabPage1.Click += new EventHandler(OnClick);
		}

		/// <summary>
		/// Sets container the within the control is working
		/// </summary>
		/// <param name="envContainer"></param>
		public void SetBaseReferences(EnvContainer envContainer)
		{
			// Must run before any member that reads serverData, sharedGUIdata or
			// serverCommandThread, because all three are null until set here.
			serverData = envContainer.serverData;
			sharedGUIdata = envContainer.sharedGUIdata;
			serverCommandThread = envContainer.serverCommandThread;
			
			// The control opens on the alarm preview tab.
			tabInfo.SelectedTab = tabPage4;

			// Panel caption
			Caption = sharedGUIdata.stringResourceManager.GetString("INFORMATION_CAPTION");

			// Set response events
			serverCommandThread.imageResponseEvent += new ServerCommandThread.imageResponseDelegate(imageResponseEventHandler);
			// These subscriptions stay until ClearBaseReferences runs; calling SetBaseReferences
			// twice without it attaches every handler twice.
			serverData.serverTreeStateChangedEvent += new ServerData.serverTreeStateChangedDelegate(serverTreeStateChangedHandler);
			serverData.pushAlarmPreviewEvent += new ServerData.pushAlarmPreviewDelegate(pushAlarmPreview);

			serverCommandThread.activeServerResponseEvent += new ServerCommandThread.activeServerResponseDelegate(displayHostInfo);
			serverCommandThread.activeCameraResponseEvent += new ServerCommandThread.activeCameraResponseDelegate(displayBaseItem);
			sharedGUIdata.selectItemEvent += new SharedGUIdata.selectItemDelegate(selectItemHandler);
		}

		/// <summary>
		/// Clears reference of the container
		/// </summary>
		public void ClearBaseReferences()
		{
			// Reset response events
			serverCommandThread.imageResponseEvent -= new ServerCommandThread.imageResponseDelegate(imageResponseEventHandler);
			// Removing with a freshly built delegate works because delegates compare equal by
			// target and method, so each line undoes the matching subscription made in
			// SetBaseReferences.
			serverData.serverTreeStateChangedEvent -= new ServerData.serverTreeStateChangedDelegate(serverTreeStateChangedHandler);
			serverData.pushAlarmPreviewEvent -= new ServerData.pushAlarmPreviewDelegate(pushAlarmPreview);

			serverCommandThread.activeServerResponseEvent -= new ServerCommandThread.activeServerResponseDelegate(displayHostInfo);
			serverCommandThread.activeCameraResponseEvent -= new ServerCommandThread.activeCameraResponseDelegate(displayBaseItem);
			sharedGUIdata.selectItemEvent -= new SharedGUIdata.selectItemDelegate(selectItemHandler);
		}

		/// <summary>
		/// Reset all visual information, when logged out
		/// </summary>
		public void Logout()
		{
			// Logout may be called from a non-UI thread; the clear is then posted to the UI thread
			// and happens after this method has returned.
			if (InvokeRequired)
			{
				BeginInvoke(new Util.VoidFunctionDelegate(clearDisplyedInfo));
				return;
			}
			clearDisplyedInfo();
		}

		/// <summary>
		/// If the element activated changes state, the result might arrive
		/// later than the changed activation, this call compensate for this
		///
		/// Called when Background client gets updated information
		/// </summary>
		/// <param name="scr"></param>
		public void statusContentHandler(StatusContentResponse scr)
		{
			// Re-displays device and server details from the fresh status, each only when a
			// selection of that kind is active and the response carries the data, then flushes any
			// queued alarm previews.
			if  ( sharedGUIdata.ActiveBaseInfoId != "" && scr.item != null)
				displayBaseItem(scr.item);
		
			// Update display with server information also 
			if (sharedGUIdata.ActiveServerInfoId != Guid.Empty && scr.serverSessionInfo != null)
				displayHostInfo(scr.serverSessionInfo);
			checkDisplayPreview();
		}

        #region Caption handling of Info Panel

        private string captionString = "";
        public string Caption
        {
            get { return captionString; }
            set 
            { 
                // Listeners registered through CaptionStringChangedEvent are notified on every
                // set, even when the text has not changed.
                captionString = value;
                if (captionStringChanged != null)
                    captionStringChanged(this);
            }
        }

        public bool Active
        {
            set
            {
                // Chooses between the normal information caption and the no-session text from the
                // string resources.
                if (value == true)
                {
                    Caption = sharedGUIdata.stringResourceManager.GetString("INFORMATION_CAPTION");
                }
                else
                {
                    Caption = sharedGUIdata.stringResourceManager.GetString("NoServerSession");
                }
            }
        }
        private CentralPanelEventDelegate captionStringChanged;
        public event CentralPanelEventDelegate CaptionStringChangedEvent
        {
            add
            {
                captionStringChanged += value;
            }
            remove
            {
                captionStringChanged -= value;
            }
        }
        #endregion Caption handling of Info Panel
        /// <summary>
        /// displayPreviewBox beeps for each new preview when either this flag or beepMode on the
        /// shared GUI data is set.
        /// </summary>
        private bool beepOnAlarm = false;
        public bool BeepOnAlarm
        {
            set
            {
                beepOnAlarm = value;
            }
        }

        public void selectItemHandler(TagInfo tagInfo)
		{
			if (tagInfo == null)
				return;
			
			activateInfo(tagInfo.itemID);
		}
		
		/// <summary>
		/// Shift to info tab, if console has enough height
		/// </summary>
		/// <param name="itemID"></param>
		public void activateInfo(ItemID itemID)
		{
            if ((tabInfo.Height + 20) < this.Height)
            {
                tabInfo.Size = new Size(this.Height - 12, this.Width - 12);
            }

			// While an earlier info request is unanswered, only the latest selection is kept;
			// displayHostInfo or displayBaseItem replays it after the reply, so rapid selections
			// A, B, C send A and then C, and B is never requested.
			if (activeRequestInQueue > 0)
			{
				activateID = itemID;
				return;
			}
			
			// item is a camera
			if (itemID.TypeOfID == ItemType.camera || itemID.TypeOfID == ItemType.input ||
				itemID.TypeOfID == ItemType.plugin || itemID.TypeOfID == ItemType.microphone)
			{
				// Cameras, inputs, plug-ins and microphones share the device tab; the active id is
				// stored before the request so statusContentHandler can later refresh the same
				// item.
				sharedGUIdata.ActiveBaseInfoId = itemID.ID;
				serverCommandThread.getActiveBaseInfo(itemID.ID);
				tabInfo.SelectedTab = tabPage2;
				activeRequestInQueue ++;
			}
			// item is a Video Source Server 
			else if (itemID.TypeOfID == ItemType.server)
			{
				// The server item id must be a GUID string; new Guid throws FormatException
				// otherwise.
				sharedGUIdata.ActiveServerInfoId = new Guid(itemID.ID);
				serverCommandThread.getActiveServerInfo(sharedGUIdata.ActiveServerInfoId);
				tabInfo.SelectedTab = tabPage1;
				activeRequestInQueue ++;
			}
		}

		#region Server Host Status
		/// <summary>
		/// Key of the newest alarm turned into a preview; pushAlarmPreview ignores keys that are
		/// not above it.
		/// </summary>
		long maxKey = 0;
		/// <summary>
		/// Number of info requests sent and not yet answered.
		/// </summary>
		int activeRequestInQueue = 0;
		/// <summary>
		/// Latest selection made while a request was pending; null when nothing is waiting.
		/// </summary>
		ItemID activateID = null;

		/// <summary>
		/// Display Detailed Server info
		/// </summary>
		/// <param name="ssi"></param>
		public delegate bool DisplayHostInfoDelegate(ServerSessionInfo ssi);
		public bool displayHostInfo(ServerSessionInfo ssi)
		{
			if (InvokeRequired)
			{
				DisplayHostInfoDelegate d = new DisplayHostInfoDelegate(displayHostInfo);
				object[] args = new object[1];
				args[0] = ssi;

				BeginInvoke(d, args);
				return true;
			}

			// Every response, including a null one, counts as the answer to one outstanding
			// request.
			if (activeRequestInQueue > 0)
				activeRequestInQueue --;

			if (ssi == null)
				return true;

		

			textBoxEngineName.Text = ssi.engineName;
			textBoxAddress.Text = ssi.address;
			serverInfoState.Text = ssi.getState().ToString();
			try
			{
				// If converting or formatting trafficTime throws, the field is left empty instead
				// of aborting the rest of the update.
				serverInfoLast.Text = ssi.trafficTime.ToLocalTime().ToLongTimeString();
			}
			catch (Exception) { serverInfoLast.Text = ""; }
			// Shows the connect time as a local date in year-month-day order followed by the
			// culture's long time.
			serverInfoStartTime.Text = ssi.connectTime.ToLocalTime().ToString("yyyy-MM-dd") + " " + ssi.connectTime.ToLocalTime().ToLongTimeString();
			
			// Integer division truncates to whole kilobytes: 5000 bytes shows as 4KB.
			serverInfoPktsRcv.Text = ssi.pckRcv + " / " + (ssi.bytesRcv/1024) + "KB";
			serverInfoPktsSent.Text = ssi.pckSent + " / " + (ssi.bytesSent/1024) + "KB";

			// snooze server?
			if (ssi.getViewState()[0] == '3')
			{
				// When the view state starts with '3', the field shows the snooze end time, or
				// "Operational again" when no end time is set, in black text.
				if (ssi.snoozeUntil > 0)
				{
					// The value is stored as ticks; new DateTime gives an unspecified kind, which
					// ToLocalTime treats as UTC.
					DateTime snoozeUntil = new DateTime(ssi.snoozeUntil);
					snoozeUntil = snoozeUntil.ToLocalTime();
					textBoxServerSnooze.Text = snoozeUntil.ToShortDateString() + " " + snoozeUntil.ToLongTimeString();;
				}
				else
					textBoxServerSnooze.Text = "Operational again";

				textBoxServerSnooze.ForeColor = Color.Black;
			}
			else
			{
				// Otherwise a snooze time is shown in gray only while it still lies in the future;
				// zero or a past time leaves the field empty.
				textBoxServerSnooze.Text = "";
				if (ssi.snoozeUntil > 0)
				{
					DateTime snoozeUntil = new DateTime(ssi.snoozeUntil);
					snoozeUntil = snoozeUntil.ToLocalTime();
					DateTime nu = DateTime.Now;
					if (snoozeUntil.Ticks > nu.Ticks)
					{
						textBoxServerSnooze.Text = snoozeUntil.ToShortDateString() + " " + snoozeUntil.ToLongTimeString();;
						textBoxServerSnooze.ForeColor = Color.Gray;
					}
				}
			}

			// The alarm-disable deadline is held as UTC ticks, so it is compared with the current
			// UTC time; a zero or expired value clears the field.
			if (ssi.disableNewAlarmsUntil > DateTime.Now.ToUniversalTime().Ticks)
			{
				DateTime disableAlarms = new DateTime(ssi.disableNewAlarmsUntil);
				disableAlarms = disableAlarms.ToLocalTime();
				textBoxDisableAlarms.Text = disableAlarms.ToShortDateString() + " " + disableAlarms.ToLongTimeString();
			}
			else
				textBoxDisableAlarms.Text = "";

			// Replays a selection that was deferred while this request was pending; the counter
			// was already lowered above, so activateInfo sends it at once.
			if (activateID != null)
			{
				activateInfo(activateID);
				activateID = null;
			}
			return true;
		}
		#endregion

		#region Camera Preview
		
		/// <summary>
		/// Alarms waiting to be shown, keyed by alarm key, so index 0 always holds the smallest
		/// key.
		/// </summary>
		SortedList alarmQueue = new SortedList();
		/// <summary>
		/// One PreviewInformation per preview box created since the last clear; a recycled box
		/// keeps and reuses its entry.
		/// </summary>
		ArrayList previewInformations = new ArrayList();
	
		/// <summary>
		/// previewMax is the number of boxes before the top one is recycled; MaxInQueue caps the
		/// number of waiting alarms.
		/// </summary>
		int previewMax = 25;
		int MaxInQueue = 25;
		/// <summary>
		/// 40 seconds in 100-nanosecond ticks (40 × 10,000,000); image requests for a preview stop
		/// once this window has passed.
		/// </summary>
		long imageTimeout = 40 * 10000000;
		/// <summary>
		/// Extra height added to each box's base 144 pixels; with the 4-pixel gap each slot takes
		/// 148 + 14 = 162 pixels.
		/// </summary>
		int lineHeight = 14;

		/// <summary>
		/// Display preview
		/// </summary>
		/// <param name="ai"></param>
		private void displayPreviewBox(AlarmInfo ai)
		{
			TimerCheck.Start("PreviewBoxDraw");
			TimerCheck.Start("PreviewBoxDraw-1");
			
			string alarmCameraName = serverData.getItemNameFromId(ai.cameraId);
			// Records this key as the newest shown, so pushAlarmPreview rejects any alarm with a
			// key that is not larger.
			maxKey = ai.key;
			
			DateTime localTime = new DateTime(ai.ticks);
			localTime = localTime.ToLocalTime();
			
			try
			{
				GroupBox mainGroup = null;
				PictureBox workPict = null;
				XPButton button = null;
				Label workLabel = null;
				Label workNameLabel = null;
				Label workAlarmLabel = null;
				
				panelPreview.SuspendLayout();
				
				//Move offset back
				if (previewCnt >= previewMax)
				{
					// With 25 boxes present, the box at the top (Y below 10) is reused and every
					// other box moves up one 162-pixel slot; previewOfz drops from 4050 to 3888 so
					// the reused box lands in the last slot, and it returns to 4050 further down.
					int height = 148 + lineHeight;
					previewOfz -= height;
					TimerCheck.Start("PreviewBoxDraw-11");
					// Children of the reused box are told apart by type, then labels by Y
					// position: 16 is the camera name, 34 the alarm name, and the remaining label
					// shows the key.
					foreach (Control control in panelPreview.Controls)
					{
						if (control.GetType() == typeof(GroupBox))
						{
							GroupBox group = (GroupBox) control;
							if (group.Location.Y < 10)
							{
								mainGroup = group;
								foreach (Control c in mainGroup.Controls)
								{
									if (c.GetType() == typeof(PictureBox))
									{
										workPict = (PictureBox)c;
									}
									else if (c.GetType() == typeof(XPButton))
									{
										button = (XPButton)c;
									}	
									else if (c.Location.Y == 16)
									{
										workNameLabel = (Label)c;
									}
									else if (c.Location.Y == 34)
									{
										workAlarmLabel = (Label)c;
									}
									else
									{
										workLabel = (Label)c;
									}
								}
							}
							else
							{
								group.Location = new Point(4, group.Location.Y - 144 - 4 - lineHeight);
							};
						}
					}
					TimerCheck.End("PreviewBoxDraw-11");
					mainGroup.SuspendLayout ();	
					// Detaches the old click handler before a new one is attached below, so the
					// button does not call alarmUpdate twice.
					if (button != null)
						button.Click -= new EventHandler(sharedGUIdata.alarmUpdate);
					
				}
				else
				{
					// Otherwise the panel grows by one slot and new controls are built; the
					// PreviewInformation is kept in the picture box's Tag, which is how later code
					// finds it.
					panelPreview.Height += 148 + lineHeight;
					previewCnt ++;
					
					mainGroup = new System.Windows.Forms.GroupBox();
					workPict = new System.Windows.Forms.PictureBox();
					workLabel = new System.Windows.Forms.Label();
					workNameLabel = new System.Windows.Forms.Label();
					workAlarmLabel = new System.Windows.Forms.Label();
					button = new XPButton();

					PreviewInformation pi = new PreviewInformation();
					pi.pictureBox = workPict;
					workPict.Tag = pi;
					previewInformations.Add(pi);

					mainGroup.SuspendLayout();
					mainGroup.Controls.Add(workPict);
					mainGroup.Controls.Add(workLabel);
					mainGroup.Controls.Add(workNameLabel);
					mainGroup.Controls.Add(workAlarmLabel);
					mainGroup.Controls.Add(button);
					panelPreview.Controls.Add(mainGroup);
				}
				TimerCheck.End("PreviewBoxDraw-1");

				TimerCheck.Start("PreviewBoxDraw-2");
				mainGroup.Location = new Point(2, previewOfz);
				mainGroup.Name = "groupBox";
				mainGroup.Size = new Size(230, 144 + lineHeight);
				mainGroup.TabStop = false;
				mainGroup.Text = localTime.ToLongDateString() + "  " + localTime.ToLongTimeString();
				
				workPict.BorderStyle = BorderStyle.Fixed3D;
				workPict.Location = new Point(68, 40 + lineHeight);
				workPict.Name = "preview";
				workPict.Size = new Size(136, 96);
				workPict.TabStop = false;
				
				// A gray placeholder fills the picture until drawPreviewImage replaces it.
				Bitmap preview = new Bitmap(workPict.ClientSize.Width, workPict.ClientSize.Height);
				SolidBrush loadingBrush = new SolidBrush (Color.Gray);
				
				Graphics newGraph = Graphics.FromImage(preview);
				newGraph.FillRectangle(loadingBrush, 0, 0, workPict.ClientSize.Width, workPict.ClientSize.Height);
				
				workPict.Image = preview;
				
				
				PreviewInformation pi2 = (PreviewInformation) workPict.Tag;
				// Resets image state for the new alarm: requests are allowed for 40 seconds from
				// now and are matched by this alarm key.
				pi2.retryTimeout = DateTime.Now.Ticks + imageTimeout;
				pi2.alarmId = ai.key;
				pi2.imageLoaded = false;
				
				workLabel.Location = new Point(16, 40 + lineHeight);
				workLabel.Name = "previewLabel";
				workLabel.Size = new Size(48, 32);
				workLabel.Text = ai.key.ToString();

				// For an unknown camera the raw id is shown and the box is marked so
				// serverTreeStateChangedHandler can put in the name later.
				if (alarmCameraName == null)
				{
					alarmCameraName = ai.cameraId;
					pi2.reCheckCameraName = true;
					pi2.cameraId = ai.cameraId;
					pi2.previewHead = workNameLabel;
				}
				
				// ensure not too wide
				if (alarmCameraName.Length > 33)
					alarmCameraName = alarmCameraName.Substring(0,30) + "...";

				// Names over 33 characters have already been cut to their first 30 plus "...",
				// giving 33 characters.
				workNameLabel.Location = new Point(8, 16);
				workNameLabel.Name = "previewHead";
				workNameLabel.Size = new Size(208, 18);
				workNameLabel.Text = alarmCameraName;
				
				workAlarmLabel.Location = new Point(8, 34);
				workAlarmLabel.Name = "previewAlarm";
				workAlarmLabel.Size = new Size(208, 18);
				// Shows only the text after the first colon, so "cam:Motion" shows "Motion"; with
				// no colon, or one at index 0, the whole id is shown.
				int alarmNameIndex = ai.alarmId.IndexOf(":");
				if (alarmNameIndex > 0)
				{
					workAlarmLabel.Text = ai.alarmId.Substring(alarmNameIndex + 1);
				}
				else
					workAlarmLabel.Text = ai.alarmId;
				TimerCheck.End("PreviewBoxDraw-2");
				
				TimerCheck.Start("PreviewBoxDraw-3");
				button.Image = sharedGUIdata.allIcons.Images[sharedGUIdata.editIconIx];
				button.Location = new Point(8, 116);
				button.Name = "button1";
				button.Size = new Size(28, 22);
				
				// The alarm key travels in the button's Tag to the alarmUpdate handler.
				button.Tag = ai.key;
				button.Click += new EventHandler(sharedGUIdata.alarmUpdate);
				
				button.Enabled = true;
				
				// Moves the offset to the next free slot for the following box.
				previewOfz += 148 + lineHeight;

				// If the panel fits in the scroll bar's height, the range is one slot; otherwise
				// the maximum is the overflow plus 158, the value is set to the maximum, and the
				// panel moves up by the overflow so the newest box at the bottom is visible.
				int deltaY = panelPreview.Height - vScrollBar1.Height;
				if (deltaY  < 0)
				{
					vScrollBar1.Maximum = 148 + lineHeight;
					vScrollBar1.LargeChange = 148 + lineHeight;
					vScrollBar1.Value = 1;
				}
				else
				{
					vScrollBar1.Maximum = (panelPreview.Height - vScrollBar1.Height) + 144 + lineHeight;
					vScrollBar1.LargeChange = 148 + lineHeight;
					vScrollBar1.Value = vScrollBar1.Maximum;
					panelPreview.Top = panel3OrigTop - deltaY;
				}

				mainGroup.ResumeLayout  ();
				panelPreview.ResumeLayout  ();
			}
			catch (Exception)
			{			
		        // do nothing
			}
			
			// The beep and the timer ends below run even when building the box threw.
			if (sharedGUIdata.beepMode || beepOnAlarm)
			{
                Util.PlaySoundBeep.MessageBeep(-1);
			}
				
			TimerCheck.End("PreviewBoxDraw-3");
			TimerCheck.End("PreviewBoxDraw");
		}
		
		/// <summary>
		/// Returns true id fetch succeded
		/// </summary>
		/// <returns></returns>
		/// <param name="filename"></param>
		/// <param name="preview"></param>
		/// <param name="alarmId"></param>
		private bool drawPreviewImage(string filename, PictureBox preview, long alarmId)
		{
			if (preview == null)
				return false;
				
			TimerCheck.Start("PreviewDraw");
			
			Bitmap tmpImage, img;
			Graphics gfx;
			PreviewInformation pi;
			
			// Exists?
			FileInfo fi = new FileInfo(filename);
			// A file of 4 bytes or less counts as no image and returns false, so the caller keeps
			// requesting it.
			if (fi.Length > 4)
			{
				try
				{
					img = new Bitmap(filename);
					
					tmpImage = new Bitmap(preview.ClientSize.Width, preview.ClientSize.Height);
					gfx = Graphics.FromImage(tmpImage);
				
					gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					// Scales the whole source image into the picture box's client area.
					gfx.DrawImage(img, new Rectangle(0, 0, preview.ClientSize.Width, preview.ClientSize.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
					preview.Image = tmpImage;

					// Update information in list
					pi = (PreviewInformation) preview.Tag;
					// Marking the preview as loaded stops checkAndRequestMissingImages from asking
					// for it again.
					pi.alarmId = alarmId;
					pi.imageLoaded = true;
					
					TimerCheck.End("PreviewDraw");
					
					return true;
				}
				catch (Exception)
				{}
			}
			TimerCheck.End("PreviewDraw");
			return false;
		}


		private void checkAndRequestMissingImages(bool retryMode)
		{
			ArrayList al = new ArrayList();
			long now = DateTime.Now.Ticks;
			foreach (PreviewInformation pi in previewInformations)
			{
				// Candidates are previews not yet loaded, bound to an alarm and still inside their
				// 40-second window.
				if (pi.imageLoaded == false && pi.alarmId != 0 && pi.retryTimeout > now)
				{
					// In retry mode a preview is requested again only after 1 second (1000 × 10000
					// ticks) since its last request; otherwise every candidate is requested now.
					if (retryMode == false || pi.lastTry + 1000 * 10000 < now)
					{
						al.Add(pi.alarmId);
						pi.lastTry = now;
					}
				}
			}
			if (al.Count > 0)
			{
				// All candidates go to the server in one batched request.
				serverCommandThread.getImage(al);
			}
		}
		
		//  when scrolling preview pane
		private void scrollPreview(object sender, ScrollEventArgs e)
		{
			// The panel slides up by the scroll value from its original top.
			panelPreview.Top = panel3OrigTop - vScrollBar1.Value;
		}

		/// <summary>
		/// Matches the scroll bar to the preview tab's height, then applies the same range logic as
		/// displayPreviewBox without lineHeight: a range of 148, or the overflow plus 144.
		/// </summary>
		public void calculateScrollBar()
		{
			int deltaY = 0;
			deltaY = tabInfo.Height - tabPage4.Height;
			tabPage4.Height = tabInfo.Height - deltaY;
			vScrollBar1.Height = tabPage4.Height;

			deltaY = panelPreview.Height - vScrollBar1.Height;
			if (deltaY < 0)
			{
				vScrollBar1.Maximum = 148;
				vScrollBar1.LargeChange = 148;
				vScrollBar1.Value = 1;
			}
			else
			{
				vScrollBar1.Maximum = (panelPreview.Height - vScrollBar1.Height) + 144;
				vScrollBar1.LargeChange = 148;
				vScrollBar1.Value = vScrollBar1.Maximum;
				panelPreview.Top = panel3OrigTop - deltaY;
			}
		}
		private void ReSizeHandler(object sender, EventArgs e)
		{
			// Runs on every Resize of the control.
			calculateScrollBar();
		}

		/// <summary>
		/// Server tree changed, fill in camera names that were unknown when the preview was drawn
		/// </summary>
		internal void serverTreeStateChangedHandler()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Util.VoidFunctionDelegate(serverTreeStateChangedHandler));
				return;
			}

			// Only previews still marked get a name; a preview whose camera is still unknown stays
			// marked for the next tree change.
			foreach (PreviewInformation pi in previewInformations)
			{
				if (pi.reCheckCameraName)
				{
					string cameraName = serverData.getItemNameFromId(pi.cameraId);
					if (cameraName != null)
					{
						// ensure not too wide
						if (cameraName.Length > 33)
							cameraName = cameraName.Substring(0,30) + "...";

						pi.previewHead.Text = cameraName;
						pi.reCheckCameraName = false;
						pi.previewHead = null;
					}
				}
			}
		}
		#endregion

		#region Alarm Handling

		/// <summary>
		/// New alarm message, check if time to display results
		/// </summary>
		/// <param name="ai"></param>
		internal void pushAlarmPreview(AlarmInfo ai)
		{
			try
			{
				// Ensured is later alarm then last inserted
				if (ai.key > maxKey)
				{
					// Only alarms whose camera the user may view video from are queued.
					if (serverData.isAllowed("viewvideo", ai.cameraId))
					{
						// SortedList.Add throws on a duplicate key; the catch below then drops
						// that alarm.
						alarmQueue.Add(ai.key, ai);

						// Drop the oldest if a large bunch of alarms arrive at once
						if (alarmQueue.Count > MaxInQueue)
						{
							// Removes index 0, the smallest and therefore oldest key.
							alarmQueue.RemoveAt(0);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Displays preview images of alarm
		/// </summary>
		internal void checkDisplayPreview()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Util.VoidFunctionDelegate(checkDisplayPreview));
				return;
			}
			
			AlarmInfo ai = null;
			
			//fix cnt
			while (alarmQueue.Count > MaxInQueue)
			{
				alarmQueue.RemoveAt(0);
			}
			
			// The count is taken once and the front entry is removed each time, so alarms are
			// shown in ascending key order.
			int cnt = alarmQueue.Count;
			while (cnt-- > 0)
			{
				ai =  (AlarmInfo) alarmQueue.GetByIndex(0);
				if (ai == null)
					return;
				
				alarmQueue.RemoveAt(0);

				displayPreviewBox(ai);
			}
			
			// After drawing, outstanding images are requested again with the one-second throttle.
			checkAndRequestMissingImages(true);
		}
		
		private delegate bool imageResponseDelegate(ImageResponse ir);
		
		/// <summary>
		/// Event to image fetch response
		/// </summary>
		/// <param name="ir"></param>
		internal bool imageResponseEventHandler(ImageResponse ir)
		{
			// Responses with a zero alarm id are dropped before any marshaling to the UI thread.
			if (ir.alarmId == 0)
			{
				return true;
			}
			
			if (InvokeRequired)
			{
				imageResponseDelegate d = new imageResponseDelegate(imageResponseEventHandler);
				object[] args = new object[1];
				args[0] = ir;

				BeginInvoke(d, args);
				return true;
			}

			// The image is saved to a file first, and the preview is loaded from that file.
			string filename = serverData.saveAlarmImage(ir.alarmId, ir.image);
			
			foreach (PreviewInformation pi in previewInformations)
			{
				if (pi.alarmId == ir.alarmId)
				{
					bool done = drawPreviewImage(filename, pi.pictureBox, ir.alarmId);
					// After a successful draw every missing image is requested at once; after a
					// failed draw the request is throttled.
					checkAndRequestMissingImages(!done);
					return true;    
				}
			}
			// No preview matches this alarm, but any other missing images are still requested.
			checkAndRequestMissingImages(false);
			return true;
		}
		#endregion

		#region Info - Handling Of Client

		public void clearDisplyedInfo()
		{
			// Removes every preview box; previewInformations is replaced so no old box receives
			// images, and maxKey returns to 0 so any alarm key is accepted again. alarmQueue is
			// left as it is.
			panelPreview.Controls.Clear();
			panelPreview.Height = 16;
			previewCnt = 0;
			previewOfz = 0;
			maxKey = 0;
			previewInformations = new ArrayList();

			textBoxEngineName.Text = "";
			textBoxAddress.Text = "";
			
			serverInfoLast.Text = "";
			serverInfoPktsRcv.Text = "";
			serverInfoPktsSent.Text = "";
			serverInfoStartTime.Text = "";
			serverInfoState.Text = "";
			
			textBoxServerSnooze.Text = "";
			textBoxAlarmMgt.Text = "";
			textBoxDisableAlarms.Text = "";
			
			camInfoName.Text = "";
			camInfoID.Text = "";
			textBoxEngine.Text = "";
			textBoxCameraDisableAlarms.Text = "";
			textBoxDisableAlarms.Text = "";
			textBoxLastMotion.Text = "";
			textBoxStatus.Text = "";
			textBoxSnooze.Text = "";

			textBoxEnabled.Text = "";
			textBoxResponding.Text = "";

			textBoxResponding.BackColor = Color.Gray;
			textBoxEnabled.BackColor = Color.Gray;
			
			// reset active camera reference
			sharedGUIdata.ActiveBaseInfoId = null;
			sharedGUIdata.ActiveServerInfoId = Guid.Empty;
		}

		#endregion

		#region Design Stuff
		// Variables

		ServerData serverData;
		SharedGUIdata sharedGUIdata;
		ServerCommandThread serverCommandThread;

		// designer code, below
		public int panel3OrigTop;
		public int previewCnt;
		public int previewOfz;

		private void keyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key releases are passed on to the shared GUI data.
			sharedGUIdata.keyPressed(e.KeyData);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoPanelControl));
			this.tabInfo = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBoxServerManagement = new System.Windows.Forms.GroupBox();
			this.textBoxDisableAlarms = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxServerSnooze = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.groupBoxServerIdentification = new System.Windows.Forms.GroupBox();
			this.textBoxAddress = new System.Windows.Forms.TextBox();
			this.textBoxEngineName = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.labelEngineName = new System.Windows.Forms.Label();
			this.groupBoxServerInfo = new System.Windows.Forms.GroupBox();
			this.serverInfoPktsRcv = new System.Windows.Forms.TextBox();
			this.serverInfoPktsSent = new System.Windows.Forms.TextBox();
			this.serverInfoStartTime = new System.Windows.Forms.TextBox();
			this.serverInfoLast = new System.Windows.Forms.TextBox();
			this.serverInfoState = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBoxDeviceIdentification = new System.Windows.Forms.GroupBox();
			this.textBoxEngine = new System.Windows.Forms.TextBox();
			this.labelDeviceEngineName = new System.Windows.Forms.Label();
			this.camInfoID = new System.Windows.Forms.TextBox();
			this.camInfoName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxDeviceStatus = new System.Windows.Forms.GroupBox();
			this.textBoxCameraDisableAlarms = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxSnooze = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxAlarmMgt = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.textBoxResponding = new System.Windows.Forms.TextBox();
			this.textBoxEnabled = new System.Windows.Forms.TextBox();
			this.groupBoxDeviceLatest = new System.Windows.Forms.GroupBox();
			this.textBoxStatus = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.textBoxLastMotion = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.tabInfo.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBoxServerManagement.SuspendLayout();
			this.groupBoxServerIdentification.SuspendLayout();
			this.groupBoxServerInfo.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBoxDeviceIdentification.SuspendLayout();
			this.groupBoxDeviceStatus.SuspendLayout();
			this.groupBoxDeviceLatest.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabInfo
			// 
			resources.ApplyResources(this.tabInfo, "tabInfo");
			this.tabInfo.Controls.Add(this.tabPage1);
			this.tabInfo.Controls.Add(this.tabPage2);
			this.tabInfo.Controls.Add(this.tabPage4);
			this.tabInfo.Multiline = true;
			this.tabInfo.Name = "tabInfo";
			this.tabInfo.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPage1.Controls.Add(this.groupBoxServerManagement);
			this.tabPage1.Controls.Add(this.groupBoxServerIdentification);
			this.tabPage1.Controls.Add(this.groupBoxServerInfo);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			// 
			// groupBoxServerManagement
			// 
			resources.ApplyResources(this.groupBoxServerManagement, "groupBoxServerManagement");
			this.groupBoxServerManagement.Controls.Add(this.textBoxDisableAlarms);
			this.groupBoxServerManagement.Controls.Add(this.label17);
			this.groupBoxServerManagement.Controls.Add(this.textBoxServerSnooze);
			this.groupBoxServerManagement.Controls.Add(this.label16);
			this.groupBoxServerManagement.Name = "groupBoxServerManagement";
			this.groupBoxServerManagement.TabStop = false;
			// 
			// textBoxDisableAlarms
			// 
			resources.ApplyResources(this.textBoxDisableAlarms, "textBoxDisableAlarms");
			this.textBoxDisableAlarms.Name = "textBoxDisableAlarms";
			this.textBoxDisableAlarms.ReadOnly = true;
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// textBoxServerSnooze
			// 
			resources.ApplyResources(this.textBoxServerSnooze, "textBoxServerSnooze");
			this.textBoxServerSnooze.Name = "textBoxServerSnooze";
			this.textBoxServerSnooze.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// groupBoxServerIdentification
			// 
			resources.ApplyResources(this.groupBoxServerIdentification, "groupBoxServerIdentification");
			this.groupBoxServerIdentification.Controls.Add(this.textBoxAddress);
			this.groupBoxServerIdentification.Controls.Add(this.textBoxEngineName);
			this.groupBoxServerIdentification.Controls.Add(this.label9);
			this.groupBoxServerIdentification.Controls.Add(this.labelEngineName);
			this.groupBoxServerIdentification.Name = "groupBoxServerIdentification";
			this.groupBoxServerIdentification.TabStop = false;
			// 
			// textBoxAddress
			// 
			resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
			this.textBoxAddress.Name = "textBoxAddress";
			this.textBoxAddress.ReadOnly = true;
			// 
			// textBoxEngineName
			// 
			resources.ApplyResources(this.textBoxEngineName, "textBoxEngineName");
			this.textBoxEngineName.Name = "textBoxEngineName";
			this.textBoxEngineName.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// labelEngineName
			// 
			resources.ApplyResources(this.labelEngineName, "labelEngineName");
			this.labelEngineName.Name = "labelEngineName";
			// 
			// groupBoxServerInfo
			// 
			resources.ApplyResources(this.groupBoxServerInfo, "groupBoxServerInfo");
			this.groupBoxServerInfo.Controls.Add(this.serverInfoPktsRcv);
			this.groupBoxServerInfo.Controls.Add(this.serverInfoPktsSent);
			this.groupBoxServerInfo.Controls.Add(this.serverInfoStartTime);
			this.groupBoxServerInfo.Controls.Add(this.serverInfoLast);
			this.groupBoxServerInfo.Controls.Add(this.serverInfoState);
			this.groupBoxServerInfo.Controls.Add(this.label8);
			this.groupBoxServerInfo.Controls.Add(this.label7);
			this.groupBoxServerInfo.Controls.Add(this.label6);
			this.groupBoxServerInfo.Controls.Add(this.label5);
			this.groupBoxServerInfo.Controls.Add(this.label4);
			this.groupBoxServerInfo.Name = "groupBoxServerInfo";
			this.groupBoxServerInfo.TabStop = false;
			// 
			// serverInfoPktsRcv
			// 
			resources.ApplyResources(this.serverInfoPktsRcv, "serverInfoPktsRcv");
			this.serverInfoPktsRcv.Name = "serverInfoPktsRcv";
			this.serverInfoPktsRcv.ReadOnly = true;
			// 
			// serverInfoPktsSent
			// 
			resources.ApplyResources(this.serverInfoPktsSent, "serverInfoPktsSent");
			this.serverInfoPktsSent.Name = "serverInfoPktsSent";
			this.serverInfoPktsSent.ReadOnly = true;
			// 
			// serverInfoStartTime
			// 
			resources.ApplyResources(this.serverInfoStartTime, "serverInfoStartTime");
			this.serverInfoStartTime.Name = "serverInfoStartTime";
			this.serverInfoStartTime.ReadOnly = true;
			// 
			// serverInfoLast
			// 
			resources.ApplyResources(this.serverInfoLast, "serverInfoLast");
			this.serverInfoLast.Name = "serverInfoLast";
			this.serverInfoLast.ReadOnly = true;
			// 
			// serverInfoState
			// 
			resources.ApplyResources(this.serverInfoState, "serverInfoState");
			this.serverInfoState.Name = "serverInfoState";
			this.serverInfoState.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPage2.Controls.Add(this.groupBoxDeviceIdentification);
			this.tabPage2.Controls.Add(this.groupBoxDeviceStatus);
			this.tabPage2.Controls.Add(this.groupBoxDeviceLatest);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			// 
			// groupBoxDeviceIdentification
			// 
			resources.ApplyResources(this.groupBoxDeviceIdentification, "groupBoxDeviceIdentification");
			this.groupBoxDeviceIdentification.Controls.Add(this.textBoxEngine);
			this.groupBoxDeviceIdentification.Controls.Add(this.labelDeviceEngineName);
			this.groupBoxDeviceIdentification.Controls.Add(this.camInfoID);
			this.groupBoxDeviceIdentification.Controls.Add(this.camInfoName);
			this.groupBoxDeviceIdentification.Controls.Add(this.label2);
			this.groupBoxDeviceIdentification.Controls.Add(this.label1);
			this.groupBoxDeviceIdentification.Name = "groupBoxDeviceIdentification";
			this.groupBoxDeviceIdentification.TabStop = false;
			// 
			// textBoxEngine
			// 
			resources.ApplyResources(this.textBoxEngine, "textBoxEngine");
			this.textBoxEngine.Name = "textBoxEngine";
			this.textBoxEngine.ReadOnly = true;
			// 
			// labelDeviceEngineName
			// 
			resources.ApplyResources(this.labelDeviceEngineName, "labelDeviceEngineName");
			this.labelDeviceEngineName.Name = "labelDeviceEngineName";
			// 
			// camInfoID
			// 
			resources.ApplyResources(this.camInfoID, "camInfoID");
			this.camInfoID.Name = "camInfoID";
			this.camInfoID.ReadOnly = true;
			// 
			// camInfoName
			// 
			resources.ApplyResources(this.camInfoName, "camInfoName");
			this.camInfoName.Name = "camInfoName";
			this.camInfoName.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBoxDeviceStatus
			// 
			resources.ApplyResources(this.groupBoxDeviceStatus, "groupBoxDeviceStatus");
			this.groupBoxDeviceStatus.Controls.Add(this.textBoxCameraDisableAlarms);
			this.groupBoxDeviceStatus.Controls.Add(this.label18);
			this.groupBoxDeviceStatus.Controls.Add(this.textBoxSnooze);
			this.groupBoxDeviceStatus.Controls.Add(this.label12);
			this.groupBoxDeviceStatus.Controls.Add(this.textBoxAlarmMgt);
			this.groupBoxDeviceStatus.Controls.Add(this.label13);
			this.groupBoxDeviceStatus.Controls.Add(this.label11);
			this.groupBoxDeviceStatus.Controls.Add(this.label10);
			this.groupBoxDeviceStatus.Controls.Add(this.textBoxResponding);
			this.groupBoxDeviceStatus.Controls.Add(this.textBoxEnabled);
			this.groupBoxDeviceStatus.Name = "groupBoxDeviceStatus";
			this.groupBoxDeviceStatus.TabStop = false;
			// 
			// textBoxCameraDisableAlarms
			// 
			resources.ApplyResources(this.textBoxCameraDisableAlarms, "textBoxCameraDisableAlarms");
			this.textBoxCameraDisableAlarms.Name = "textBoxCameraDisableAlarms";
			this.textBoxCameraDisableAlarms.ReadOnly = true;
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// textBoxSnooze
			// 
			resources.ApplyResources(this.textBoxSnooze, "textBoxSnooze");
			this.textBoxSnooze.Name = "textBoxSnooze";
			this.textBoxSnooze.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// textBoxAlarmMgt
			// 
			resources.ApplyResources(this.textBoxAlarmMgt, "textBoxAlarmMgt");
			this.textBoxAlarmMgt.Name = "textBoxAlarmMgt";
			this.textBoxAlarmMgt.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// textBoxResponding
			// 
			resources.ApplyResources(this.textBoxResponding, "textBoxResponding");
			this.textBoxResponding.Name = "textBoxResponding";
			this.textBoxResponding.ReadOnly = true;
			// 
			// textBoxEnabled
			// 
			resources.ApplyResources(this.textBoxEnabled, "textBoxEnabled");
			this.textBoxEnabled.Name = "textBoxEnabled";
			this.textBoxEnabled.ReadOnly = true;
			// 
			// groupBoxDeviceLatest
			// 
			resources.ApplyResources(this.groupBoxDeviceLatest, "groupBoxDeviceLatest");
			this.groupBoxDeviceLatest.Controls.Add(this.textBoxStatus);
			this.groupBoxDeviceLatest.Controls.Add(this.label15);
			this.groupBoxDeviceLatest.Controls.Add(this.textBoxLastMotion);
			this.groupBoxDeviceLatest.Controls.Add(this.label3);
			this.groupBoxDeviceLatest.Name = "groupBoxDeviceLatest";
			this.groupBoxDeviceLatest.TabStop = false;
			// 
			// textBoxStatus
			// 
			resources.ApplyResources(this.textBoxStatus, "textBoxStatus");
			this.textBoxStatus.Name = "textBoxStatus";
			this.textBoxStatus.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// textBoxLastMotion
			// 
			resources.ApplyResources(this.textBoxLastMotion, "textBoxLastMotion");
			this.textBoxLastMotion.Name = "textBoxLastMotion";
			this.textBoxLastMotion.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPage4.Controls.Add(this.panelPreview);
			this.tabPage4.Controls.Add(this.vScrollBar1);
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			// 
			// panelPreview
			// 
			resources.ApplyResources(this.panelPreview, "panelPreview");
			this.panelPreview.Name = "panelPreview";
			// 
			// vScrollBar1
			// 
			resources.ApplyResources(this.vScrollBar1, "vScrollBar1");
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.TabStop = true;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollPreview);
			// 
			// InfoPanelControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabInfo);
			this.Name = "InfoPanelControl";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
			this.Resize += new EventHandler(ReSizeHandler);
			this.tabInfo.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBoxServerManagement.ResumeLayout(false);
			this.groupBoxServerManagement.PerformLayout();
			this.groupBoxServerIdentification.ResumeLayout(false);
			this.groupBoxServerIdentification.PerformLayout();
			this.groupBoxServerInfo.ResumeLayout(false);
			this.groupBoxServerInfo.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.groupBoxDeviceIdentification.ResumeLayout(false);
			this.groupBoxDeviceIdentification.PerformLayout();
			this.groupBoxDeviceStatus.ResumeLayout(false);
			this.groupBoxDeviceStatus.PerformLayout();
			this.groupBoxDeviceLatest.ResumeLayout(false);
			this.groupBoxDeviceLatest.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void onHelp(object sender, HelpEventArgs hlpevent)
		{
			// Hands help to the shared GUI data and marks the event handled.
			sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}
		
		public void OnClick(Object sender, EventArgs e)
		{
			// Raised with this control as sender and null event arguments.
			if (unusedClick != null)
				unusedClick(this, null);
		}
		
		// events
		private EventHandler unusedClick;
		public event EventHandler UnusedClick
		{
			add
			{
				unusedClick += value;
			}
			remove
			{
				unusedClick -= value;
			}
		}

		#region Info - Display Press Button Info
		public delegate bool DisplayBaseItemDelegate(BaseItem item);
		
		/// <summary>
		/// Displayes Information of a Camera
		/// </summary>
		/// <param name="camera"></param>
		public bool displayBaseItem(BaseItem camera)
		{
			if (InvokeRequired)
			{
				DisplayBaseItemDelegate d = new DisplayBaseItemDelegate(displayBaseItem);
				object[] args = new object[1];
				args[0] = camera;

				BeginInvoke(d, args);
				return true;
			}

			if (activeRequestInQueue > 0)
				activeRequestInQueue --;

			// Unlike displayHostInfo, a null item returns false, still after lowering the request
			// counter.
			if (camera == null)
				return false;

			camInfoName.Text = camera.Name;
			camInfoID.Text = camera.Id;

			// Plug-in item
			if (camera is PlugInItem)
			{
				// Plug-in items hide the engine row.
				textBoxEngine.Visible = false;
				labelDeviceEngineName.Visible = false;
				PlugInItem pi = serverData.getPlugInItem(camera.Id);
				PlugInItemTypeDefinition pitd = null;
				if (pi != null)
				{
					pitd = serverData.PlugInItemType(pi.PlugInType);
				}
			}
			else
				// Camera or other device, show its engine
			{
				textBoxEngine.Visible = true;
				labelDeviceEngineName.Visible = true;
				// The engine name comes from the session of the item's parent server; without a
				// session the previous text stays.
				ServerSessionInfo ssi = serverData.getSSI(camera.ParentGuid);
				if (ssi != null)
					textBoxEngine.Text = ssi.engineName;
			}

			// Unknown items show N/A in gray; an item not available on the server or disabled
			// shows Enabled "No" in red; otherwise Enabled is "Yes" in green and Responding
			// follows Operativ.
			if (camera.Unknown)
			{
				textBoxEnabled.Text = "N/A";
				textBoxEnabled.BackColor = Color.Gray;
				textBoxResponding.Text = "N/A";
				textBoxResponding.BackColor = Color.Gray;
			}
			else if ((!(camera.AvailableOnServer && camera.Enabled)))
			{
				textBoxEnabled.Text = "No";
				textBoxEnabled.BackColor = Color.Red;
				textBoxResponding.Text = "N/A";
				textBoxResponding.BackColor = Color.Gray;
			}
			else
			{
				textBoxEnabled.Text = "Yes";
				textBoxEnabled.BackColor = Color.Green;

				if (camera.Operativ)
				{
					textBoxResponding.Text = "Yes";
					textBoxResponding.BackColor = Color.Green;
				}
				else
				{
					textBoxResponding.Text = "No";
					textBoxResponding.BackColor = Color.Red;
				}
			}

			// Repaints the status group right away with the new colors.
			groupBoxDeviceStatus.Refresh();

			string state = camera.StatusView;
			if (state[0] == '3')
			{
				if (camera.SnoozeUntil > 0)
				{
					DateTime snoozeUntil = new DateTime(camera.SnoozeUntil);
					snoozeUntil = snoozeUntil.ToLocalTime();
					textBoxSnooze.Text = snoozeUntil.ToShortDateString() + " " + snoozeUntil.ToLongTimeString();;
				}
				else
					textBoxSnooze.Text = "Operational again";

				textBoxSnooze.ForeColor = Color.Black;
			}
			else
			{
				textBoxSnooze.Text = "";
				if (camera.SnoozeUntil > 0)
				{
					DateTime snoozeUntil = new DateTime(camera.SnoozeUntil);
					snoozeUntil = snoozeUntil.ToLocalTime();
					DateTime nu = DateTime.Now;
					if (snoozeUntil.Ticks > nu.Ticks)
					{
						textBoxSnooze.Text = snoozeUntil.ToShortDateString() + " " + snoozeUntil.ToLongTimeString();;
						textBoxSnooze.ForeColor = Color.Gray;
					}
				}
			}

			if (camera.DisableNewAlarmsUntil > DateTime.Now.ToUniversalTime().Ticks)
			{
				DateTime disableAlarms = new DateTime(camera.DisableNewAlarmsUntil);
				disableAlarms = disableAlarms.ToLocalTime();
				textBoxCameraDisableAlarms.Text = disableAlarms.ToShortDateString() + " " + disableAlarms.ToLongTimeString();
			}
			else
				textBoxCameraDisableAlarms.Text = "";

			textBoxStatus.Text = camera.LastCommand;
			// The second character of the status view sets alarm management: 'E' is red "New
			// Alarms", 'D' yellow "In Progress", and anything else gray "No Alarms".
			if (state[1] == 'E')
			{
				textBoxAlarmMgt.Text = "New Alarms";
				textBoxAlarmMgt.BackColor = Color.Red;
			}
			else if (state[1] == 'D')
			{
				textBoxAlarmMgt.Text = "In Progress";
				textBoxAlarmMgt.BackColor = Color.Yellow;
			}
			else
			{
				textBoxAlarmMgt.Text = "No Alarms";
				textBoxAlarmMgt.BackColor = Color.Gray;
			}

			// The caption of the last-info row depends on the item type.
			if (camera.Type == ItemType.input)
			{
				label3.Text = "Input signal:";
			}
			else if (camera.Type == ItemType.camera)
			{
				label3.Text = "Motion detection:";
			}
			else
			{
				label3.Text = "Info:";
			}

			if (camera.LastInfo != null && camera.LastInfo != "")
			{
				try
				{
					// When LastInfo parses as a date it is shown in local time; otherwise the raw
					// text is shown.
					DateTime lastMotion = DateTime.Parse(camera.LastInfo);
					lastMotion = lastMotion.ToLocalTime();
					textBoxLastMotion.Text = lastMotion.ToShortDateString() + " " + lastMotion.ToLongTimeString();
				}
				catch (Exception)
				{
					textBoxLastMotion.Text = camera.LastInfo;
				}
			}
			else
				textBoxLastMotion.Text = "";			

			// Replays a selection deferred while this request was pending.
			if (activateID != null)
			{
				activateInfo(activateID);
				activateID = null;
			}
			return true;
		}
		#endregion Display Press Button Info
		#endregion

        /// <summary>
        /// Controls created and laid out by InitializeComponent.
        /// </summary>
        private TabControl tabInfo;
        private TabPage tabPage1;
        private GroupBox groupBoxServerInfo;
        private TextBox serverInfoPktsRcv;
        private TextBox serverInfoPktsSent;
        private TextBox serverInfoStartTime;
        private TextBox serverInfoLast;
        private TextBox serverInfoState;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private TabPage tabPage2;
        private GroupBox groupBoxDeviceIdentification;
        private TextBox camInfoID;
        private TextBox camInfoName;
        private Label label2;
        private Label label1;
        private GroupBox groupBoxDeviceStatus;
        private TextBox textBoxAlarmMgt;
        private Label label13;
        private Label label11;
        private Label label10;
        private TextBox textBoxResponding;
        private TextBox textBoxEnabled;
        private GroupBox groupBoxDeviceLatest;
        private TextBox textBoxLastMotion;
        private Label label3;
        private TabPage tabPage4;
        private Panel panelPreview;
        private VScrollBar vScrollBar1;
        private GroupBox groupBoxServerManagement;
        private GroupBox groupBoxServerIdentification;
        private Label labelEngineName;
        private Label label9;
        private TextBox textBoxEngineName;
        private TextBox textBoxAddress;
        private Label label12;
        private TextBox textBoxSnooze;
        private Label label15;
        private TextBox textBoxStatus;
        private Label label16;
        private TextBox textBoxServerSnooze;
        private Label label17;
        private TextBox textBoxDisableAlarms;
        private TextBox textBoxCameraDisableAlarms;
        private Label label18;
        private Label labelDeviceEngineName;
        private TextBox textBoxEngine;
	}
}
