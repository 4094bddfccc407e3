/*
 * Shows one alarm's details and history, lets the operator add a history entry that can change
 * state, owner and priority, and opens print and video views for it. SetBaseReferences must run
 * first, since almost every step uses its server and GUI data. ShowAlarmDetailHandler clears the
 * view and asks the server for the alarm. ResponseReceived handles each server reply on the UI
 * thread: the alarm reply fills the view, and the image and management-info replies feed an open
 * PrintForm. Filling the view marks the alarm as locked, and AlarmDetailClear asks the server to
 * unlock it before the next alarm is shown or after logout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Infragistics.Win.Misc;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Dialogs.Print;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
	public class AlarmDetailControl : UserControl, IServerResponseHandler, ICentralPanel
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonNewOrSave;
		private System.Windows.Forms.Label labelState;
		private System.Windows.Forms.Label labelOwner;
		private System.Windows.Forms.TextBox textBoxBigExplain;
		private System.Windows.Forms.Label labelPriority;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxSmallExplain;
		private System.Windows.Forms.TextBox textBoxNewEntry;
		private System.Windows.Forms.TextBox textBoxNewEntryHeader;
		private System.Windows.Forms.TextBox textBoxSource;
		private System.Windows.Forms.ComboBox listBoxState;
		private System.Windows.Forms.ComboBox listBoxOwner;
		private System.Windows.Forms.ComboBox listBoxPriority;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.TextBox textBoxEngine;
		private System.Windows.Forms.TextBox textBoxDescription;

		private string _caption = "";
		/// <summary>
		/// Key of the shown alarm; together with isLocked it tells AlarmDetailClear whether to
		/// unlock it on the server.
		/// </summary>
		private long id = 0;
		private System.Guid serverGuid = System.Guid.Empty;
		private string oper = "";
		/// <summary>
		/// Tick time used to find the alarm image in the cache: first the current UTC time, then
		/// the ticks of the entry with sequence 0.
		/// </summary>
		private long alarmticks = 0;
		/// <summary>
		/// One-based priority taken from the alarm; index 0 of listBoxPriority is priority 1.
		/// </summary>
		private int priority = 1;
		private string cameraId = "";
		private string cameraName = "";
		/// <summary>
		/// Camera ids of the alarm's link sources; the bookmark list adds one entry per id.
		/// </summary>
		private ArrayList linkSourceCameraIds = new ArrayList();
		private VideoOS.Central.Shared.Alarm.AlarmInfo alarmInfo = null;
		/// <summary>
		/// Set only by AlarmDetailControlFill, so an alarm is unlocked only if this control filled
		/// it.
		/// </summary>
		private bool isLocked = false;
		/// <summary>
		/// Camera used for the first bookmark of each bookmark time.
		/// </summary>
		private string displayCameraId;
		
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private VideoOS.Central.ClientControl.Controls.General.XPButton buttonLive;

		/// <summary>
		/// Last loaded alarm image, kept for the print form and for Ctrl+C.
		/// </summary>
		private System.Drawing.Image originalImage = null;

		/// <summary>
		/// Print form while its dialog is open; image replies update it only while it is non-null.
		/// </summary>
		private VideoOS.Central.ClientControl.Dialogs.Print.PrintForm pf = null;
		
		private VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata;
		private VideoOS.Central.ClientControl.Connection.ServerData serverData;

		public AlarmDetailControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The live button is shown only if the designer resources make it visible again; here
			// it starts hidden.
			buttonLive.Visible = false;

			// isLocked is false at this point, so the clear does not reach serverData, which is
			// still unset.
			AlarmDetailClear(); // alarm not locked - always clear
			// sharedGUIdata is still null here, so this returns at once; SetBaseReferences fills
			// the list.
			FillStateList();
		}

		private void AlarmDetailClear()
		{
			// May be called off the UI thread, so it reposts itself to the control's thread before
			// touching controls.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new VoidFunctionDelegate(AlarmDetailClear));
				return;
			}

			// Unlocks before isLocked is reset; in the other order the server lock would be kept.
			if (isLocked && id != 0)
			{
				serverData.alarmUnlock(id);
			}
			isLocked = false;

			textBoxNewEntry.Hide();
			textBoxNewEntryHeader.Hide();
			textBoxSmallExplain.Hide();

			listBoxOwner.Enabled = false;
			listBoxState.Enabled = false;
            listBoxPriority.Enabled = false;
            buttonNewOrSave.Enabled = false;
			buttonPrint.Enabled = false;
			buttonLive.Enabled = false;

			listBoxOwner.Text = "";
			listBoxPriority.Text = "";
			listBoxState.Text = "";

			textBoxBigExplain.Text = "";
			textBoxEngine.Text = "";
			textBoxSource.Text = "";
			textBoxDescription.Text = "";

			buttonNewOrSave.Text = Resources.Strings.Button_NewEntry;
			// Resets the shared button to its first role, starting a new entry, and closes edit
			// mode.
			newEntryInProgress = false;

			Caption = "";
		}
		
		/// <summary>
		/// Expects alarmInfo to be set already; ResponseReceived stores it just before calling
		/// this.
		/// </summary>
		public void AlarmDetailControlFill(long id, ArrayList adList, string oper)
		{
			AlarmDetailClear();
			this.id = id;
			this.oper = oper;
			Tag = new VideoOS.Central.ClientControl.Util.ControlTag(8);
			isLocked = true;
			textBoxBigExplain.Show();
			_caption = "";
			// Shows the text after the first colon, e.g. "rule:Motion" shows "Motion"; a colon at
			// index 0 keeps the whole id.
			int i = alarmInfo.alarmId.IndexOf(":");
			if (i > 0)
				textBoxDescription.Text = alarmInfo.alarmId.Substring(i + 1);
			else
				textBoxDescription.Text = alarmInfo.alarmId;

            if (alarmInfo.cameraId == null)
	            cameraName = "??";
			else
				cameraName = serverData.getItemNameFromId(alarmInfo.cameraId);
			
			// Falls back to the server name when the camera id resolves to no name.
			if (cameraName != null && cameraName != "")
				textBoxSource.Text = cameraName;
            else
                textBoxSource.Text = alarmInfo.server;
			textBoxEngine.Text = alarmInfo.server;

            DateTime dt = DateTime.Now.ToUniversalTime();
            alarmticks = dt.Ticks;

			cameraId = alarmInfo.cameraId;
			serverGuid = alarmInfo.serverGuid;

			if (alarmInfo.linkSources != null)
			{
				linkSourceCameraIds = new ArrayList(alarmInfo.linkSources.Keys);
			}

			FillUserList();

			StringBuilder history = new StringBuilder();
			// The entry with seq 0 is the alarm itself and sets state, priority, owner and
			// caption; each other entry adds a user note with author, local time and state.
			foreach (VideoOS.Central.Shared.Alarm.AlarmDetail adl in adList)
			{
				if (adl.seq == 0) 
				{
					string h = EnvContainer.Instance.sharedGUIdata.GetStateText(adl.state);
					// The state combo is a drop-down list, so the check catches text that is not
					// one of its items and blanks it.
					listBoxState.Text = h;
					if (listBoxState.Text != h)
						listBoxState.Text = "";
					dt = new DateTime(adl.ticks);
					dt = dt.ToLocalTime();
					alarmticks = adl.ticks;
					listBoxPriority.Text = sharedGUIdata.PriorityDefinition.PriorityText(adl.priority);
					Caption = id + "  " + dt.ToShortDateString() + " " + dt.ToLongTimeString();
					// Priority stays 1 unless the alarm gives a positive one.
					if (adl.priority > 0)
						priority = adl.priority;

					listBoxOwner.Text = adl.author;

					history.Append(string.Format(Resources.Strings.AlarmDetail_RuleEntry, adl.description, dt.ToShortDateString() + " " + dt.ToLongTimeString())); 
				}
				else
				{
					dt = new DateTime(adl.ticks);
					dt = dt.ToLocalTime();
					history.Append(string.Format(Resources.Strings.AlarmDetail_UserEntry, adl.author, dt.ToShortDateString() + " " + dt.ToLongTimeString(), sharedGUIdata.GetStateText(adl.state)) + "\r\n\r\n");
					history.Append(adl.description + "\r\n\r\n");
				}
			}
			textBoxBigExplain.Text = history.ToString();

			// Runs after the loop, so the selection matches the alarm's priority; e.g. priority 3
			// selects index 2.
			FillPriorityList(priority);
			if (serverData.isAllowed("viewvideo", cameraId))
			{
                // Live view needs the viewvideo right, plus either a camera source or at least one
                // link source.
                if (serverData.isCamera(cameraId) || (alarmInfo.linkSources != null && alarmInfo.linkSources.Count > 0))
				buttonLive.Enabled = true;
				else
					buttonLive.Enabled = false;
			}
			else
				buttonLive.Enabled = false;

			// Adding entries needs the managealarms right for this camera.
			if (!serverData.isAllowed("managealarms", cameraId))
			{
				buttonNewOrSave.Enabled = false;
			}
			else
			{
				buttonNewOrSave.Enabled = true;
			}
			displayCameraId = cameraId;
			buttonPrint.Enabled = true;
		}

		#region Implementation of ICentralPanel interface
		/// <summary>
		/// Set the g global reference to all classes in the CCClient
		/// </summary>
		public void SetBaseReferences(VideoOS.Central.ClientControl.Shared.EnvContainer env)
		{
			// Must run before any alarm is shown; almost every other method uses these two
			// references.
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;
			FillStateList();
		}

        /// <summary>
        /// Clear all global references to all classes in the CCClient
        /// </summary>
        public void ClearBaseReferences()
        {
            try
            {
                // A clear at shutdown may fail when the server is gone; the failure is ignored so
                // cleanup goes on.
                AlarmDetailClear();
            }
            catch (Exception)
            {
            }
        }

		public void Logout()
		{
			AlarmDetailClear();
		}

		public void statusContentHandler(StatusContentResponse scr)
		{
		}

		public bool Active
		{
			set 
			{
				// Losing the session shows a notice as caption and clears the view, which also
				// unlocks the alarm.
				if (value)
					Caption = "";
				else 
				{
					Caption = Resources.Strings.NoServerSession;
					Logout();
				}
			}
		}

		/// <summary>
		/// ICentralPanel interface
		/// </summary>
		public event CentralPanelEventDelegate CaptionStringChangedEvent;

		/// <summary>
		/// ICentralPanel interface
		/// </summary>
		public string Caption
		{
			get 
			{ 
				return _caption; 
			}
			set 
			{ 
				_caption= value;
				// Raised on every assignment, even when the text does not change.
				if (CaptionStringChangedEvent != null)
					CaptionStringChangedEvent(this);
			}
		}

		#endregion

		/// <summary>
		/// Decides whether buttonNewOrSave starts an entry or saves it.
		/// </summary>
		private bool newEntryInProgress = false;

		private void clickNewEntry(object sender, EventArgs e)
		{
            string s;
			// Save sends only when the state text matches a state; if none match, nothing is sent
			// and edit mode stays open.
			if (newEntryInProgress)
			{
				// Save clicked
				s = listBoxState.Text;
                for (int i = 1; i <= VideoOS.Central.Shared.Alarm.AlarmInfo.STATEMAX; i++)
				{
					if (s == sharedGUIdata.GetStateText((VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i))
					{
						// Entries over 900 characters are refused before anything is sent.
						if (textBoxNewEntry.Text.Length > 900)
						{
							VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsError(
                                Resources.Strings.ERROR, Resources.Strings.AlarmDetailError_MoreThan900_2, this);
							return;
						}
						string txt = textBoxNewEntry.Text;

						// Owner and priority changes are also written into the entry text, so the
						// history records them.
						if ((string)listBoxOwner.SelectedItem != alarmInfo.owner)
							txt += Resources.Strings.AlarmDetail_NewEntryOwner + " " + (string)listBoxOwner.SelectedItem;

						if (listBoxPriority.SelectedIndex + 1 != priority)
							txt += Resources.Strings.AlarmDetail_NewEntryPriority + " " + sharedGUIdata.PriorityDefinition.PriorityText(listBoxPriority.SelectedIndex + 1);

						serverData.newAlarmEntry(id, txt, (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i, (string)listBoxOwner.SelectedItem, sharedGUIdata.DisplayName, listBoxPriority.SelectedIndex + 1);
						// Clearing also unlocks the alarm, so after saving the view is empty until
						// an alarm is shown again.
						AlarmDetailClear();
					}
				}
				return;
			}

			// New entry button clicked
			newEntryInProgress = true;
			// The full history is hidden and its text copied to the smaller box beside the new
			// entry field.
			textBoxBigExplain.Hide();
			buttonNewOrSave.Text = Resources.Strings.Button_Save;
			// Save stays off until checkSaveState finds a selectable state and an owner.
			buttonNewOrSave.Enabled = false;

			textBoxSmallExplain.Text = textBoxBigExplain.Text;
			DateTime dt = System.DateTime.Now;
			string seperation = string.Format(Resources.Strings.AlarmDetail_NewEntrySeperation, oper, dt.ToShortDateString() + " " + dt.ToLongTimeString());
			textBoxNewEntryHeader.Text = seperation;
			textBoxNewEntry.Text = "";
			
			textBoxNewEntry.Show();
			textBoxNewEntry.Focus();
			textBoxNewEntryHeader.Show();
			textBoxSmallExplain.Show();

			listBoxOwner.Enabled = true;
			listBoxState.Enabled = true;
			listBoxPriority.Enabled = true;
			checkSaveState();
		}

		private void FillPriorityList(int priority)
		{
			listBoxPriority.Items.Clear();
			for (int i = 1; i <= sharedGUIdata.PriorityDefinition.PRIORITYMAX; i++)
				listBoxPriority.Items.Add(sharedGUIdata.PriorityDefinition.PriorityText(i));

			// Out-of-range priorities leave no item selected.
			if (priority > 0 && priority <= sharedGUIdata.PriorityDefinition.PRIORITYMAX)
				listBoxPriority.SelectedIndex = priority - 1;
		}

		private void FillStateList()
		{
			if (sharedGUIdata == null)
				return;
			listBoxState.Items.Clear();
            for (int i = 1; i <= VideoOS.Central.Shared.Alarm.AlarmInfo.STATEMAX; i++)
			{
				// Only states that sharedGUIdata marks as available are offered.
				if (sharedGUIdata.StateAvailable(
                    (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i))
					listBoxState.Items.Add(sharedGUIdata.GetStateText((VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i));
			}
		}

		private void FillUserList()
		{
			listBoxOwner.Items.Clear();
			ArrayList allowedUserList;
			
			// With no camera, the allowed users are looked up by the server guid.
			if (cameraId == null || cameraId == "")
				allowedUserList = serverData.getAllowedUserList(serverGuid.ToString(), false);
			else
				allowedUserList = serverData.getAllowedUserList(cameraId, false);

			bool foundOperator = false;

			// "All" comes first and is selected unless the alarm's owner is found below.
			int index = listBoxOwner.Items.Add("All");
			listBoxOwner.SelectedIndex = index;
			// Sorting by user name puts the owner list in alphabetical order.
			SortedList sl = new SortedList();
			if (allowedUserList != null)
			{
				foreach (string allow in allowedUserList)
					sl.Add(allow, allow);
			}
			ICollection skeys = sl.Keys;
			string displayName;
            if (oper.IndexOf('(') == -1)
            {
                displayName = "(" + oper.Replace('\\', '/') + ")";
            }
            else
            {
                displayName = oper;
            }

			foreach (string allow in skeys)
			{
				index = listBoxOwner.Items.Add(allow);

				// The list contains AD and proprietary user names. Sometimes the AD name appears containing both user and domain name, sometimes with user name only
				// Chech both:

				if (allow.Contains(displayName))
				{
					foundOperator = true;
				}

				if (allow == alarmInfo.owner)
				{
					listBoxOwner.SelectedIndex = index;
				}
			}

			// The operator is added at the end when no allowed user matches, so they can still
			// pick themselves.
			if (!foundOperator)
			{
				listBoxOwner.Items.Add(oper);
			}

			if (listBoxOwner.Text == "")
				listBoxOwner.Text = oper;
		}

		private void checkSaveState()
		{
			// Save needs an owner and a state the user may select; anything else turns it off.
			if (listBoxOwner.SelectedItem != null)
			{
                for (int i = 1; i <= VideoOS.Central.Shared.Alarm.AlarmInfo.STATEMAX; i++)
				{
                    if (listBoxState.Text == sharedGUIdata.GetStateText(
                        (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i) &&
                        VideoOS.Central.Shared.Alarm.AlarmInfo.canUserSelect(
                        (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)i))
					{
						buttonNewOrSave.Enabled = true;
						return;
					}
				}
			}
			else
			{
				buttonNewOrSave.Enabled = false;
				return;
			}
			buttonNewOrSave.Enabled = false;
		}

		private void showRecordedWindow(object sender, EventArgs e)
		{
			// Without a camera id there is no video to show, so only a notice appears.
			if (cameraId == null || cameraId == "")
			{
				VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsInformation(
                    Resources.Strings.INFORMATION, Resources.Strings.AlarmDetail_NoLiveView, this);
				return;
			}
			serverData.serverCommandThread.getLiveVideo(cameraId, false, id, "default");
		}

		private void clickPrint(object sender, EventArgs e)
		{
			try
			{
				// The print form is built on each click, and pf is set before the image request,
				// which needs it.
				pf = new PrintForm(sharedGUIdata);
				pf.setBaseReferences(sharedGUIdata, serverData, cameraId, cameraName);

				DateTime dt = new DateTime(alarmInfo.ticks);
				pf.ImageDateTime = dt.ToLocalTime();
				pf.FooterText = "";

				pf.CompanyNameText = EnvContainer.Instance.companyName;
				pf.ProductNameText = EnvContainer.Instance.productName;
				pf.AlarmId = "" + alarmInfo.key;
				pf.History = textBoxBigExplain.Text;

				// The reply arrives later through ResponseReceived and fills the form's bookmark
				// list.
				requestAlarmManagementInfo(alarmInfo.key);

				requestMainImage();
				// Modal; pf is cleared after the dialog closes, so image replies that come later
				// only update originalImage.
				pf.ShowDialog();
				pf = null;
			}
			catch (Exception)
			{
			}
		}

		private void stateChanged(object sender, EventArgs e)
		{
			checkSaveState();
		}

		private void onHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			sharedGUIdata.HelpRequested(this);
		   hlpevent.Handled = true;
		}
	

		private void requestImage(long alarmId)
		{
			ArrayList l = new ArrayList();
			l.Add(alarmId);
			// Asks the server for the alarm image; the reply comes back through ResponseReceived.
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest((int)ServerCommandEnum.ALARMIMAGE, l, "", 0, (int)ServerCommandEnum.ALARMIMAGE));
		}

		private void requestAlarmAndDetail(long id)
		{
			serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest((int)ServerCommandEnum.ALARM_ANDDETAIL, null, "", id, (int)ServerCommandEnum.ALARM_ANDDETAIL));
		}

        /// <summary>
        /// Send a request for the full alarm management info
        /// </summary>
		private void requestAlarmManagementInfo(long alarmId)
		{
            serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest((int)ServerCommandEnum.GET_ALARM_INFO, null, "", alarmId, (int)ServerCommandEnum.GET_ALARM_INFO));
		}

		private void requestMainImage()
		{
			// A cached file is used when one exists; otherwise the image is requested from the
			// server.
			string imagePath = serverData.getCachedAlarmImage(alarmInfo.serverGuid, alarmInfo.cameraId, alarmticks, id);
			if (imagePath != null)
			{
				if (pf != null)
				{
					// Copy the bitmap so the cached file is not kept locked
					Bitmap source = new Bitmap(imagePath);
					// Copying the bitmap lets the source be disposed, so the cached file is not
					// held open.
					originalImage = new Bitmap(source);
					source.Dispose();
					pf.Image = originalImage;
				}
				return;
			}
			requestImage(id);
		}

		public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
		{
			// Server replies can arrive off the UI thread, so the call is reposted to the
			// control's thread.
			if (this.InvokeRequired)
			{
				DelegateResponseReceived d = new DelegateResponseReceived(ResponseReceived);
				this.BeginInvoke(d, new Object[] { serverRequest, response });
				return;
			}

            switch (response.response)
			{
                case (int)ServerCommandEnum.ALARMIMAGE:
					{
						if (response.obj == null)
							return;
						ImageResponse ir = (ImageResponse)response.obj;

                        // 3.6.2013: Better soluion introduced that excludes the whole image if there was an error. This is important for
                        // multi-image alarms.
                        if (ir.errorText != null)
                        {
                            return;
                        }
                        
						if (ir.image != null)
						{
							MemoryStream memSt = new MemoryStream(ir.image);
							Bitmap source = new Bitmap(memSt);
							originalImage = new Bitmap(source);
							source.Dispose();
							memSt.Close();
							if (pf != null)
								pf.Image = originalImage;
						}
						else
						{
							originalImage = null;
						}
						break;
					}
                case (int)ServerCommandEnum.GET_ALARM_INFO:
					{
						VideoOS.Central.Shared.Alarm.AlarmManagementInfo ami = (VideoOS.Central.Shared.Alarm.AlarmManagementInfo)response.obj;
						if (pf == null)
							break;
                        ArrayList al = new ArrayList();
                        foreach (VideoOS.Central.Shared.Alarm.Bookmark b in ami.Bookmarks)
                        {
                            // Index 0 stands for the displayed camera and 1..Count for each link
                            // source; e.g. two bookmarks and three link sources give eight
                            // entries.
                            for (int i = 0; i <= linkSourceCameraIds.Count; i++)
                            {
                                string cid = displayCameraId;
                                if (i > 0)
                                    cid = (String)linkSourceCameraIds[i-1];
                                al.Add(new BookmarkId(alarmInfo.key, b.Time.Ticks, cid));
                            }
                        }
                        pf.BookmarkList = al;
                        break;
					}
				case (int)ServerCommandEnum.ALARM_ANDDETAIL:
					AlarmAndDetailResponse aadr = (AlarmAndDetailResponse)response.obj;
					ArrayList adList = aadr.alarmDetailList;
					alarmInfo = aadr.alarmInfo;

					// A null detail list means the alarm is locked and cannot be opened.
					if (adList == null)
					{
						// Alarm locked - no permission
						Utils.ShowMessageAsInformation(Resources.Strings.INFORMATION, Resources.Strings.AlarmDetail_InUse, this);
						return;
					}

					// A null alarm means it was deleted on the server.
					if (alarmInfo == null)
					{
						// Old alarm removed
						Utils.ShowMessageAsInformation(Resources.Strings.INFORMATION, Resources.Strings.AlarmDetail_AlarmDeleted, this);
						return;
					}
					else 
					{
						AlarmDetailControlFill(alarmInfo.key, adList, sharedGUIdata.DisplayName);
					}
					break;

			}
		}
	
		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			// Ctrl+C copies the last loaded alarm image to the clipboard.
			if (e.KeyData == (Keys.C|Keys.Control) && originalImage != null)
			{
				System.Windows.Forms.Clipboard.SetImage(originalImage);
			}
		}

		public bool ShowAlarmDetailHandler(long id)
		{
			// The alarm is filled later, when the server reply arrives; the true result does not
			// depend on that reply.
			AlarmDetailClear();
			requestAlarmAndDetail(id);
			return true;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is disposed here.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDetailControl));
			this.textBoxSource = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxBigExplain = new System.Windows.Forms.TextBox();
			this.buttonNewOrSave = new System.Windows.Forms.Button();
			this.labelState = new System.Windows.Forms.Label();
			this.listBoxState = new System.Windows.Forms.ComboBox();
			this.listBoxOwner = new System.Windows.Forms.ComboBox();
			this.listBoxPriority = new System.Windows.Forms.ComboBox();
			this.labelOwner = new System.Windows.Forms.Label();
			this.labelPriority = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxSmallExplain = new System.Windows.Forms.TextBox();
			this.textBoxNewEntry = new System.Windows.Forms.TextBox();
			this.textBoxNewEntryHeader = new System.Windows.Forms.TextBox();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.textBoxEngine = new System.Windows.Forms.TextBox();
			this.buttonLive = new VideoOS.Central.ClientControl.Controls.General.XPButton();
			this.SuspendLayout();
			// 
			// textBoxSource
			// 
			resources.ApplyResources(this.textBoxSource, "textBoxSource");
			this.textBoxSource.Name = "textBoxSource";
			this.textBoxSource.ReadOnly = true;
			this.textBoxSource.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxBigExplain
			// 
			resources.ApplyResources(this.textBoxBigExplain, "textBoxBigExplain");
			this.textBoxBigExplain.Name = "textBoxBigExplain";
			this.textBoxBigExplain.ReadOnly = true;
			// 
			// buttonNewOrSave
			// 
			resources.ApplyResources(this.buttonNewOrSave, "buttonNewOrSave");
			this.buttonNewOrSave.Name = "buttonNewOrSave";
			this.buttonNewOrSave.Click += new System.EventHandler(this.clickNewEntry);
			// 
			// labelState
			// 
			resources.ApplyResources(this.labelState, "labelState");
			this.labelState.Name = "labelState";
			// 
			// listBoxState
			// 
			resources.ApplyResources(this.listBoxState, "listBoxState");
			this.listBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listBoxState.Name = "listBoxState";
			this.listBoxState.SelectedIndexChanged += new System.EventHandler(this.stateChanged);
			// 
			// listBoxOwner
			// 
			resources.ApplyResources(this.listBoxOwner, "listBoxOwner");
			this.listBoxOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listBoxOwner.Name = "listBoxOwner";
			this.listBoxOwner.SelectedIndexChanged += new System.EventHandler(this.stateChanged);
			// 
			// listBoxPriority
			// 
			resources.ApplyResources(this.listBoxPriority, "listBoxPriority");
			this.listBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listBoxPriority.Name = "listBoxPriority";
			// 
			// labelOwner
			// 
			resources.ApplyResources(this.labelOwner, "labelOwner");
			this.labelOwner.Name = "labelOwner";
			// 
			// labelPriority
			// 
			resources.ApplyResources(this.labelPriority, "labelPriority");
			this.labelPriority.Name = "labelPriority";
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			this.textBoxDescription.TabStop = false;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// textBoxSmallExplain
			// 
			resources.ApplyResources(this.textBoxSmallExplain, "textBoxSmallExplain");
			this.textBoxSmallExplain.Name = "textBoxSmallExplain";
			this.textBoxSmallExplain.ReadOnly = true;
			this.textBoxSmallExplain.TabStop = false;
			// 
			// textBoxNewEntry
			// 
			resources.ApplyResources(this.textBoxNewEntry, "textBoxNewEntry");
			this.textBoxNewEntry.Name = "textBoxNewEntry";
			// 
			// textBoxNewEntryHeader
			// 
			resources.ApplyResources(this.textBoxNewEntryHeader, "textBoxNewEntryHeader");
			this.textBoxNewEntryHeader.Name = "textBoxNewEntryHeader";
			this.textBoxNewEntryHeader.ReadOnly = true;
			this.textBoxNewEntryHeader.TabStop = false;
			// 
			// buttonPrint
			// 
			resources.ApplyResources(this.buttonPrint, "buttonPrint");
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Click += new System.EventHandler(this.clickPrint);
			// 
			// textBoxEngine
			// 
			resources.ApplyResources(this.textBoxEngine, "textBoxEngine");
			this.textBoxEngine.Name = "textBoxEngine";
			this.textBoxEngine.ReadOnly = true;
			this.textBoxEngine.TabStop = false;
			// 
			// buttonLive
			// 
			resources.ApplyResources(this.buttonLive, "buttonLive");
			this.buttonLive.BackColor = System.Drawing.SystemColors.ControlDark;
			this.buttonLive.Image = ((System.Drawing.Image)(resources.GetObject("buttonLive.Image")));
			this.buttonLive.Name = "buttonLive";
			this.buttonLive.Click += new System.EventHandler(this.showRecordedWindow);
			// 
			// AlarmDetailControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.textBoxEngine);
			this.Controls.Add(this.textBoxNewEntryHeader);
			this.Controls.Add(this.textBoxNewEntry);
			this.Controls.Add(this.textBoxSmallExplain);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.textBoxBigExplain);
			this.Controls.Add(this.textBoxSource);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.buttonLive);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.listBoxPriority);
			this.Controls.Add(this.labelPriority);
			this.Controls.Add(this.listBoxOwner);
			this.Controls.Add(this.labelOwner);
			this.Controls.Add(this.listBoxState);
			this.Controls.Add(this.labelState);
			this.Controls.Add(this.buttonNewOrSave);
			this.Controls.Add(this.label2);
			this.Name = "AlarmDetailControl";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
