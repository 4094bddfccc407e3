/*
 * Shows one alarm in a dialog: its header fields, a history of rule and user entries, and an image
 * that can be switched between the alarm camera, linked cameras and bookmarks. The constructor
 * fills the read-only view from the alarm detail list, then either loads a cached image or asks
 * the server for one. Server replies arrive in ResponseReceived, which stores the image and
 * bookmark data in fields that the scroll handlers and requestImage() read later. The entry button
 * works in two steps: the first press switches to an edit layout with owner, state and priority
 * lists, and the second sends the entry and closes. Closing releases the server-side alarm lock,
 * guarded by isLocked so the handlers here unlock only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.Shared;

using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Info;

using VideoOS.Central.ClientControl.Resources;

namespace VideoOS.Central.ClientControl.Dialogs.Management
{
    /// <summary>
    /// Dialog for viewing and managing a single alarm.
    /// </summary>
    internal class AlarmManagementForm : System.Windows.Forms.Form, IServerResponseHandler
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxBigExplain;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxSmallExplain;
        private System.Windows.Forms.TextBox textBoxNewEntry;
        private System.Windows.Forms.TextBox textBoxNewEntryHeader;
        private System.Windows.Forms.TextBox textBoxId;
        private System.Windows.Forms.TextBox textBoxSource;
        private System.Windows.Forms.TextBox textBoxDate;
        private System.Windows.Forms.TextBox textBoxCurrState;
        private System.Windows.Forms.ComboBox listBoxState;
        private System.Windows.Forms.ComboBox listBoxOwner;
        private System.Windows.Forms.ComboBox listBoxPriority;

        /// <summary>
        /// Alarm number. It is used for every server request, for unlocking, and as the key of the
        /// cached alarm image.
        /// </summary>
        private long id = 0;
        /// <summary>
        /// Name of the operator using the dialog. It is written into the new entry header and
        /// matched against the owner list.
        /// </summary>
        private string oper = "";
        /// <summary>
        /// Alarm priority, 1-based. The constructor replaces it only with a positive priority from
        /// the rule entry. Priority p maps to listBoxPriority index p - 1, so priority 3 selects
        /// index 2.
        /// </summary>
        private int priority = 1;

        private Button button4;
        private TextBox textBoxEngine;
        private Button buttonCancel;
        private TextBox textBoxTime;
        private TextBox textBoxCamera;
        private VScrollBar vScrollBarCamera;
        private VScrollBar vScrollBarBookmark;
        private Button buttonTagImage;
        private TextBox textBoxDescription;

        private string cameraId = "";
        private string cameraName = "";
        private string filename;
        private Guid serverGuid;
        /// <summary>
        /// Time of the alarm in ticks, read as UTC when shown. It starts as the current UTC time
        /// and is replaced by the ticks of the rule entry (seq 0) if the detail list has one.
        /// </summary>
        private long alarmticks;
        /// <summary>
        /// Starts true because the dialog is assumed to hold the alarm lock. It is cleared after
        /// the first unlock so formClosed does not unlock a second time after clickCancel.
        /// </summary>
        private bool isLocked = true;

        /// <summary>
        /// False while the dialog shows the history view, true once the edit layout is shown. It
        /// decides what the entry button does on its next press.
        /// </summary>
        private bool newEntryInProgress = false;
        private AlarmInfo alarmInfo;
        private AlarmManagementInfo alarmManagementInfo;

        /// <summary>
        /// Which camera is shown. 0 means the alarm camera, and n means linkSourceCameraIds[n - 1].
        /// With two link sources the range is 0 to 2.
        /// </summary>
        private int cameraIndex;
        /// <summary>
        /// Which bookmark is shown. -1 means the alarm moment itself, otherwise it is an index into
        /// alarmManagementInfo.Bookmarks. With three bookmarks the range is -1 to 2.
        /// </summary>
        private int bookmarkIndex = -1;

        /// <summary>
        /// Camera whose image is currently requested or shown. It equals cameraId while cameraIndex
        /// is 0.
        /// </summary>
        private string displayCameraId;
        /// <summary>
        /// Time of the image on screen. Print and tag use it, and it is reset whenever a new image
        /// arrives.
        /// </summary>
        private DateTime displayedTime;
        private Label label9;
        private TextBox textBoxPriority;
        private PictureBox pictureBox1;
        /// <summary>
        /// Unscaled source image. DrawPictureBox scales it to the picture box, and Ctrl+C copies it
        /// to the clipboard.
        /// </summary>
        private Image originalImage;

        /// <summary>
        /// Camera ids taken from the keys of alarmInfo.linkSources. The list stays empty when the
        /// alarm has no link sources, which disables camera scrolling.
        /// </summary>
        private ArrayList linkSourceCameraIds = new ArrayList();

		private SharedGUIdata sharedGUIdata;
		private ServerData serverData;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private XPButton buttonLive;

        internal AlarmManagementForm(long id, ArrayList/*AlarmDetail*/ adList, string oper, SharedGUIdata sharedGUIdata, ServerData serverData, AlarmInfo alarmInfo)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Store the identity and the shared services first, because the steps below and later
            // handlers rely on them.
            this.id = id;
            this.oper = oper;

			this.sharedGUIdata = sharedGUIdata;
			this.serverData = serverData;
            this.Tag = new ControlTag(ControlId.WindowAlarmDetail);

            // Hide the edit controls so the dialog opens as a read-only history. clickNewEntry
            // shows them again.
            this.textBoxNewEntry.Hide();
            this.textBoxNewEntryHeader.Hide();
            this.textBoxSmallExplain.Hide();
            label5.Hide();
            label6.Hide();
            label7.Hide();
            listBoxOwner.Hide();
            listBoxState.Hide();
            this.listBoxPriority.Hide();
            textBoxBigExplain.Show();

            textBoxId.Text = id.ToString();

            this.alarmInfo = alarmInfo;

            // Example: alarmId "N_ID:Door" has its colon at index 4, so the description shows
            // "Door". A colon at index 0 is not greater than 0, so the whole string is kept.
            int i = alarmInfo.alarmId.IndexOf(":");
            if (i > 0)
                this.textBoxDescription.Text = alarmInfo.alarmId.Substring(i + 1); /// Bryt ut delar innan ":", kan vara "ID:" eller "N_ID:"
            else
                this.textBoxDescription.Text = alarmInfo.alarmId;

            // A null camera id shows "??" as the source, because "??" is neither null nor empty.
            if (alarmInfo.cameraId == null)
                cameraName = "??";
            else
                cameraName = serverData.getItemNameFromId(alarmInfo.cameraId);

            // When the camera name is null or empty, the source box falls back to the server name.
            if (cameraName != null && cameraName != "")
                textBoxSource.Text = cameraName;
            else
                textBoxSource.Text = alarmInfo.server;
            textBoxEngine.Text = alarmInfo.server;

            // Default alarm time, used only when no rule entry with seq 0 overrides it below.
            DateTime usedTime = DateTime.Now;
            alarmticks = usedTime.ToUniversalTime().Ticks;
            cameraId = alarmInfo.cameraId;
            serverGuid = alarmInfo.serverGuid;

            if (alarmInfo.linkSources != null)
            {
                // Copy the keys into the list once, so scrolling can index link cameras by
                // position.
                linkSourceCameraIds = new ArrayList(alarmInfo.linkSources.Keys);
            }
            StringBuilder sb = new StringBuilder();

            // The entry with seq 0 is the rule-generated entry and supplies the current state,
            // time and priority. Every other entry is a user entry with an author and a state. The
            // entries are appended in list order.
            foreach (AlarmDetail ad in adList)
            {
                if (ad.seq == 0)
                {
                    textBoxId.Text = id.ToString();
					textBoxCurrState.Text = sharedGUIdata.GetStateText(ad.state);
                    // The ticks are stored as UTC. DateTime(ticks) has an unspecified kind, and
                    // ToLocalTime treats an unspecified kind as UTC, so the value is converted to
                    // local time for display.
                    usedTime = new DateTime(ad.ticks);
                    usedTime = usedTime.ToLocalTime();
                    alarmticks = ad.ticks;
                    textBoxDate.Text = usedTime.ToShortDateString() + " " + usedTime.ToLongTimeString();
					textBoxPriority.Text = sharedGUIdata.PriorityDefinition.PriorityText(ad.priority);
                    if (ad.priority > 0)
                        this.priority = ad.priority;
                    // The resource strings hold the characters "\r\n" literally, so Replace turns
                    // them into real line breaks before formatting.
                    sb.Append(string.Format(Strings.AlarmDetail_RuleEntry.Replace("\\r\\n", "\r\n"), ad.description, this.textBoxDate.Text));
                }
                else
                {
                    usedTime = new DateTime(ad.ticks);
                    usedTime = usedTime.ToLocalTime();

                    sb.Append(string.Format(Strings.AlarmDetail_UserEntry.Replace("\\r\\n", "\r\n"),
                        ad.author, usedTime.ToShortDateString() + " " + usedTime.ToLongTimeString(), sharedGUIdata.GetStateText(ad.state)) + "\r\n\r\n");
                    sb.Append(ad.description + "\r\n\r\n");
                }

            }
            this.textBoxBigExplain.Text = sb.ToString();

            // An image is shown only when the user may view video from the alarm camera and there
            // is either a real camera or at least one link source. Otherwise the live button is
            // disabled.
            if (this.serverData.isAllowed("viewvideo", this.cameraId) &&
                (serverData.isCamera(cameraId) || alarmInfo.linkSources != null && alarmInfo.linkSources.Count > 0))
            {
                // The cached file is looked up by server, camera, alarm time and alarm id. A null
                // result means nothing is cached, so the image is fetched from the server.
                filename = serverData.getCachedAlarmImage(alarmInfo.serverGuid, alarmInfo.cameraId, alarmticks, id);
                if (filename != null)
                {
                    try
                    {
                        // The file bitmap is copied into a new Bitmap and then disposed, so the
                        // cached file is not kept open by GDI+. A file that fails to load leaves
                        // the picture empty without an error.
                        Image img = new Bitmap(filename);
                        originalImage = new Bitmap(img);
                        img.Dispose();
                        DrawPictureBox();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                    requestImage(id);
            }
            else
            {
                buttonLive.Enabled = false;
            }

            // Without permission to manage the alarm, the entry button stays disabled and no entry
            // can be added.
            if (!serverData.isAllowed("managealarms", this.cameraId))
            {
                button2.Enabled = false;
            }

            // The dialog starts on the alarm camera, matching cameraIndex 0 and bookmarkIndex -1.
            this.displayCameraId = cameraId;

            // Asks for the bookmarks. Case 33 of ResponseReceived then enables the bookmark scroll
            // bar.
            requestAlarmManagementInfo(id);

            textBoxCamera.Text = cameraName;

            

            if (linkSourceCameraIds.Count == 0)
                vScrollBarCamera.Enabled = false;

            // The time is shown as the long time string, followed by a colon and the millisecond.
            // ToLocalTime again treats the unspecified ticks as UTC.
            displayedTime = new DateTime(alarmticks);

            textBoxTime.Text = displayedTime.ToLocalTime().ToLongTimeString() + ":" + displayedTime.Millisecond;

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container. originalImage and the bitmaps set on
            // pictureBox1 are not disposed here.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmManagementForm));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxId = new System.Windows.Forms.TextBox();
            this.textBoxSource = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxCurrState = new System.Windows.Forms.TextBox();
            this.textBoxBigExplain = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.listBoxState = new System.Windows.Forms.ComboBox();
            this.listBoxOwner = new System.Windows.Forms.ComboBox();
            this.listBoxPriority = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxSmallExplain = new System.Windows.Forms.TextBox();
            this.textBoxNewEntry = new System.Windows.Forms.TextBox();
            this.textBoxNewEntryHeader = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxPriority = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button4 = new System.Windows.Forms.Button();
            this.textBoxEngine = new System.Windows.Forms.TextBox();
            this.textBoxTime = new System.Windows.Forms.TextBox();
            this.textBoxCamera = new System.Windows.Forms.TextBox();
            this.vScrollBarCamera = new System.Windows.Forms.VScrollBar();
            this.vScrollBarBookmark = new System.Windows.Forms.VScrollBar();
            this.buttonTagImage = new System.Windows.Forms.Button();
            this.buttonLive = new VideoOS.Central.ClientControl.Controls.General.XPButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxId
            // 
            resources.ApplyResources(this.textBoxId, "textBoxId");
            this.textBoxId.Name = "textBoxId";
            this.textBoxId.ReadOnly = true;
            this.textBoxId.TabStop = false;
            this.textBoxId.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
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
            // textBoxDate
            // 
            resources.ApplyResources(this.textBoxDate, "textBoxDate");
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.ReadOnly = true;
            this.textBoxDate.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxCurrState
            // 
            resources.ApplyResources(this.textBoxCurrState, "textBoxCurrState");
            this.textBoxCurrState.Name = "textBoxCurrState";
            this.textBoxCurrState.ReadOnly = true;
            this.textBoxCurrState.TabStop = false;
            // 
            // textBoxBigExplain
            // 
            resources.ApplyResources(this.textBoxBigExplain, "textBoxBigExplain");
            this.textBoxBigExplain.Name = "textBoxBigExplain";
            this.textBoxBigExplain.ReadOnly = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.Click += new System.EventHandler(this.clickNewEntry);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.clickCancel);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // listBoxState
            // 
            this.listBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.listBoxState, "listBoxState");
            this.listBoxState.Name = "listBoxState";
            this.listBoxState.SelectedIndexChanged += new System.EventHandler(this.stateChanged);
            // 
            // listBoxOwner
            // 
            this.listBoxOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.listBoxOwner, "listBoxOwner");
            this.listBoxOwner.Name = "listBoxOwner";
            this.listBoxOwner.SelectedIndexChanged += new System.EventHandler(this.stateChanged);
            // 
            // listBoxPriority
            // 
            this.listBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.listBoxPriority, "listBoxPriority");
            this.listBoxPriority.Name = "listBoxPriority";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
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
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxPriority
            // 
            resources.ApplyResources(this.textBoxPriority, "textBoxPriority");
            this.textBoxPriority.Name = "textBoxPriority";
            this.textBoxPriority.ReadOnly = true;
            this.textBoxPriority.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.SizeChanged += new System.EventHandler(this.pictureBox1SizeChanged);
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.Click += new System.EventHandler(this.clickPrint);
            // 
            // textBoxEngine
            // 
            resources.ApplyResources(this.textBoxEngine, "textBoxEngine");
            this.textBoxEngine.Name = "textBoxEngine";
            this.textBoxEngine.ReadOnly = true;
            this.textBoxEngine.TabStop = false;
            // 
            // textBoxTime
            // 
            resources.ApplyResources(this.textBoxTime, "textBoxTime");
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.ReadOnly = true;
            this.textBoxTime.TabStop = false;
            this.textBoxTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // textBoxCamera
            // 
            resources.ApplyResources(this.textBoxCamera, "textBoxCamera");
            this.textBoxCamera.Name = "textBoxCamera";
            this.textBoxCamera.ReadOnly = true;
            this.textBoxCamera.TabStop = false;
            this.textBoxCamera.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // vScrollBarCamera
            // 
            resources.ApplyResources(this.vScrollBarCamera, "vScrollBarCamera");
            this.vScrollBarCamera.Name = "vScrollBarCamera";
            this.vScrollBarCamera.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollCamera);
            this.vScrollBarCamera.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // vScrollBarBookmark
            // 
            resources.ApplyResources(this.vScrollBarBookmark, "vScrollBarBookmark");
            this.vScrollBarBookmark.Name = "vScrollBarBookmark";
            this.vScrollBarBookmark.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollBookmark);
            this.vScrollBarBookmark.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // buttonTagImage
            // 
            resources.ApplyResources(this.buttonTagImage, "buttonTagImage");
            this.buttonTagImage.Name = "buttonTagImage";
            this.buttonTagImage.Click += new System.EventHandler(this.OnTagImage);
            // 
            // buttonLive
            // 
            resources.ApplyResources(this.buttonLive, "buttonLive");
            this.buttonLive.BackColor = System.Drawing.SystemColors.ControlDark;
            this.buttonLive.Image = ((System.Drawing.Image)(resources.GetObject("buttonLive.Image")));
            this.buttonLive.Name = "buttonLive";
            this.buttonLive.Click += new System.EventHandler(this.showRecordedWindow);
            // 
            // AlarmManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.buttonTagImage);
            this.Controls.Add(this.vScrollBarBookmark);
            this.Controls.Add(this.vScrollBarCamera);
            this.Controls.Add(this.textBoxCamera);
            this.Controls.Add(this.textBoxTime);
            this.Controls.Add(this.textBoxEngine);
            this.Controls.Add(this.textBoxPriority);
            this.Controls.Add(this.textBoxNewEntryHeader);
            this.Controls.Add(this.textBoxNewEntry);
            this.Controls.Add(this.textBoxSmallExplain);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxBigExplain);
            this.Controls.Add(this.textBoxCurrState);
            this.Controls.Add(this.textBoxDate);
            this.Controls.Add(this.textBoxSource);
            this.Controls.Add(this.textBoxId);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.buttonLive);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.listBoxPriority);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.listBoxOwner);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.listBoxState);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.HelpButton = true;
            this.Name = "AlarmManagementForm";
            this.Closed += new System.EventHandler(this.formClosed);
            this.Activated += new System.EventHandler(this.OnEnterFocus);
            this.Enter += new System.EventHandler(this.OnEnterFocus);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion



        private void clickCancel(object sender, EventArgs e)
        {
            // Unlocks explicitly and clears isLocked, so the Closed event raised by Close() does
            // not unlock again.
            serverData.alarmUnlock(id);
            isLocked = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void formClosed(object sender, EventArgs e)
        {
            // Covers every other way of closing, including the save path, which calls Close() with
            // isLocked still true.
            if (isLocked)
            {
                serverData.alarmUnlock(id);
            }
            isLocked = false;
        }

        private void clickNewEntry(object sender, EventArgs e)
        {
            // Second press, in edit mode: save. The displayed state text is mapped back to its
            // enum value by comparing it with the text of each state from 1 to STATEMAX.
            if (newEntryInProgress)
            {
                // Spara
                string wantedState = listBoxState.Text;
                for (int i = 1; i <= AlarmInfo.STATEMAX; ++i)
                {
					if (wantedState == sharedGUIdata.GetStateText((AlarmInfo.stateEnum)i))
                    {
						// Entries longer than 900 characters are refused with an error, and the
						// dialog stays open for editing.
						if (textBoxNewEntry.Text.Length > 900)
						{
							ExceptionDialog.Utils.ShowMessageAsError(Strings.ERROR, Strings.AlarmDetailError_MoreThan900_2, this);
							return;
						}

                        // Om ägare eller priotitet förändrat generera meddelande om detta.
                        string modTxt = textBoxNewEntry.Text;
                        // A changed owner or priority is appended to the entry text, so the
                        // history records the change.
                        if (((string)listBoxOwner.SelectedItem) != alarmInfo.owner)
                        {
                            modTxt += Strings.AlarmDetail_NewEntryOwner.Replace("\\r\\n", "\r\n") + " " + ((string)listBoxOwner.SelectedItem);
                        }
                        // The combo index is zero-based and priorities start at 1, so index 0
                        // means priority 1.
                        if (((int)listBoxPriority.SelectedIndex + 1) != priority)
                        {
							modTxt += Strings.AlarmDetail_NewEntryPriority.Replace("\\r\\n", "\r\n") + " " + sharedGUIdata.PriorityDefinition.PriorityText((int)listBoxPriority.SelectedIndex + 1);
                        }


                        // Sends the entry with the chosen state, owner, author display name and
                        // priority. The loop breaks after the one matching state. If no state text
                        // matches, nothing is sent.
                        serverData.newAlarmEntry(id, modTxt, (AlarmInfo.stateEnum)i,
                            (string)listBoxOwner.SelectedItem, sharedGUIdata.DisplayName, ((int)listBoxPriority.SelectedIndex + 1));
                        this.Close();
                        break;
                    }
                }
            }
            else
            {
                // First press: switch to the edit layout. The save button stays disabled until
                // checkSaveState finds an owner and a valid state.
                newEntryInProgress = true;
                textBoxBigExplain.Hide();
                button2.Text = sharedGUIdata.stringResourceManager.GetString("Button_Save");
                button2.Enabled = false;

                // The history moves to the smaller box so there is room for the new entry.
                textBoxSmallExplain.Text = textBoxBigExplain.Text;

                DateTime tt = DateTime.Now;
                string nyRubrik = string.Format(sharedGUIdata.stringResourceManager.GetString("AlarmDetail_NewEntrySeperation"), this.oper, tt.ToShortDateString() + " " + tt.ToLongTimeString());
                textBoxNewEntryHeader.Text = nyRubrik;

                ArrayList users = new ArrayList();

                // Without a camera, the allowed users are looked up for the server guid instead of
                // the camera.
                if (cameraId == null || cameraId == "")
                    users = serverData.getAllowedUserList(serverGuid.ToString(), false);
                else
                    users = serverData.getAllowedUserList(cameraId, false);

                bool operAdded = false;
                // "All" is added first and preselected, so an alarm whose owner is not in the list
                // ends up owned by "All".
                int index = listBoxOwner.Items.Add("All");

                listBoxOwner.SelectedIndex = index;

                // SortedList orders the names, but Add throws on a name that is already present,
                // so the user list must not contain duplicates.
                SortedList sl = new SortedList();
                foreach (string s in users)
                {
                    sl.Add(s, s);
                }
                string olook;
                // A bare operator name such as "SITE\op1" becomes "(SITE/op1)" for matching
                // against list entries. A name that already contains "(" is used as it is.
                if (oper.IndexOf('(') == -1)
                    olook = "(" + oper.Replace('\\', '/') + ")";
                else
                    olook = oper;
                foreach (string s in sl.Keys)
                {
                    index = listBoxOwner.Items.Add(s);
                    if (s.Contains(olook))
                        operAdded = true;
                    if (s == alarmInfo.owner)
                        listBoxOwner.SelectedIndex = index;
                }

                // If no listed user matches the operator, the operator's raw name is appended so
                // they can take ownership.
                if (operAdded == false)
                {
                    listBoxOwner.Items.Add(oper);
                }

                // Add Priority
				for (int i = 1; i <= sharedGUIdata.PriorityDefinition.PRIORITYMAX; i++)
                {
                    // For each priority
					listBoxPriority.Items.Add(sharedGUIdata.PriorityDefinition.PriorityText(i));
                }
                // A priority outside 1 to PRIORITYMAX leaves the priority list with no selection.
                if (priority > 0 && priority <= sharedGUIdata.PriorityDefinition.PRIORITYMAX)
                {
                    listBoxPriority.SelectedIndex = priority - 1;
                }

				// Only states that users may select and that are enabled in the shared GUI data
				// are offered. The list index therefore need not equal the enum value.
				for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
                {
                    if (AlarmInfo.canUserSelect((AlarmInfo.stateEnum)i) && sharedGUIdata.StateAvailable((AlarmInfo.stateEnum)i))
                    {
                        // Add new state
						listBoxState.Items.Add(sharedGUIdata.GetStateText((AlarmInfo.stateEnum)i));
                    }
                }
                // Selects the current state when its text is one of the offered items.
                listBoxState.Text = textBoxCurrState.Text;

                textBoxNewEntry.Show();
                this.textBoxNewEntry.Focus();
                this.textBoxNewEntryHeader.Show();
                this.textBoxSmallExplain.Show();
                listBoxOwner.Show();
                listBoxState.Show();
                listBoxPriority.Show();
                label5.Show();
                label6.Show();
                label7.Show();
                // Sets the save button state for the selection made above.
                checkSaveState();
            }
        }


        /// <summary>
        /// Enables save only when an owner is selected and the state text is the text of some state
        /// from 1 to STATEMAX.
        /// </summary>
        private void checkSaveState()
        {
            if (listBoxOwner.SelectedItem != null)
            {
                for (int i = 1; i <= AlarmInfo.STATEMAX; ++i)
                {
					if (listBoxState.Text == sharedGUIdata.GetStateText((AlarmInfo.stateEnum)i))
                    {
                        button2.Enabled = true;
                        return;
                    }
                }
            }
            button2.Enabled = false;
        }


        private void pictureBox1SizeChanged(object sender, System.EventArgs e)
        {
            // Rescales the image to the new client size.
            DrawPictureBox();
        }

        private void showRecordedWindow(object sender, System.EventArgs e)
        {
            // Live video needs the alarm camera. A link-source-only alarm shows an information
            // message instead.
            if (cameraId == null || cameraId == "")
            {
                ExceptionDialog.Utils.ShowMessageAsError(Strings.INFORMATION, Strings.AlarmDetail_NoLiveView, this);
                return;
            }
            serverData.serverCommandThread.getLiveVideo(cameraId, false, id, "default");
        }

        private void clickPrint(object sender, EventArgs e)
        {
            try
            {
                // Fills the print form with the displayed, already-scaled image, the alarm time,
                // the history text and the bookmark ids. Any exception while printing is
                // swallowed.
                VideoOS.Central.ClientControl.Dialogs.Print.PrintForm printForm = new VideoOS.Central.ClientControl.Dialogs.Print.PrintForm(sharedGUIdata);
                printForm.setBaseReferences(sharedGUIdata, serverData, cameraId, cameraName);

                printForm.Image = this.pictureBox1.Image;
                DateTime dateTime = new DateTime(alarmInfo.ticks);
                printForm.ImageDateTime = dateTime.ToLocalTime();
                printForm.FooterText = "";
                printForm.CompanyNameText = EnvContainer.Instance.companyName;
                printForm.ProductNameText = EnvContainer.Instance.productName;
                printForm.AlarmId = alarmInfo.key.ToString();

                printForm.History = textBoxBigExplain.Text;

                ArrayList bookmarkList = new ArrayList();
                
                // One BookmarkId is made per bookmark and camera: first displayCameraId, then each
                // link source. For example, 2 bookmarks and 1 link source give 4 entries. Without
                // management info the list stays empty.
                if (alarmManagementInfo != null)
                    foreach (VideoOS.Central.Shared.Alarm.Bookmark bookmark in alarmManagementInfo.Bookmarks)
                    {
                        for (int i = 0; i <= linkSourceCameraIds.Count; i++)
                        {
                            string cameraGuid = displayCameraId;
                            if (i > 0)
                                cameraGuid = (string)linkSourceCameraIds[i-1];

                            bookmarkList.Add(new BookmarkId(alarmInfo.key, bookmark.Time.Ticks, cameraGuid));
                        }
                    }

                printForm.BookmarkList = bookmarkList;
                printForm.ShowDialog();                
            }
            catch (Exception)
            {
            }
        }

        private void stateChanged(object sender, EventArgs e)
        {
            checkSaveState();
        }

        private void onHelp(object sender, HelpEventArgs hlpevent)
        {
            // Marks the event handled so the default help does not run.
            sharedGUIdata.HelpRequested(this);
            hlpevent.Handled = true;
        }

        private void requestImage(long alarmId)
        {
            // The alarm id travels in a list. ResponseReceived case 50 uses serverRequest.idLong
            // as the cache key.
            ArrayList al = new ArrayList();
            al.Add(alarmId);
            this.serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(50, al, "", 0, 50));
        }

        private void requestBookmarkImage(BookmarkId bookmarkId)
        {
            this.serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(52, bookmarkId, "", 0, 52));
        }

        private void requestTagImage(BookmarkId bookmarkId)
        {
            // Tags the current moment. ResponseReceived has no case for this request, so any reply
            // is ignored.
            this.serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(53, bookmarkId, "", 0, 999));
        }

        private void requestAlarmManagementInfo(long alarmId)
        {
            // Here the alarm id is passed as a separate argument rather than in the request
            // object.
            this.serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(33, null, "", alarmId, 33));
        }

        public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
        {
            // Replies can arrive on another thread. BeginInvoke re-posts this call to the UI
            // thread without blocking the caller.
            if (InvokeRequired)
            {
                DelegateResponseReceived delegateResponseReceived = this.ResponseReceived;
                object[] argsArray = new object[] { serverRequest, response };
                this.BeginInvoke(delegateResponseReceived, argsArray);
                return;
            }

            switch (response.response)
            {
                case 50:
                {
                    if (response.obj != null)
                    {
                        // Reply to the alarm-image request. The image is cached under the request
                        // id and decoded from memory. A null image shows a blank picture, and the
                        // camera and time fields are reset to the alarm camera and alarm time.
                        ImageResponse ir = (ImageResponse)response.obj;

                        displayedTime = new DateTime(alarmticks);

                        if (ir.image != null)
                        {
                            this.serverData.saveAlarmImage(serverRequest.idLong, ir.image);
                            MemoryStream ms = new MemoryStream(ir.image);
                            // new Bitmap(stream) expects its stream to stay open, and the stream
                            // is closed right after drawing. This works only because
                            // DrawPictureBox has already copied the pixels into a new bitmap.
                            originalImage = new Bitmap(ms);
                            DrawPictureBox();
                            ms.Close();
                        }
                        else
                        {
                            this.originalImage = null;
                            DrawPictureBox();
                        }

                        this.textBoxCamera.Text = serverData.getItemNameFromId(cameraId);
                        this.textBoxTime.Text = displayedTime.ToLocalTime().ToLongTimeString() + ":" + displayedTime.Millisecond;
                    }
                    break;
                }

                case 52:
                {
                    if (response.obj != null)
                    {
                        // Reply to the bookmark-image request. The image is not cached. The camera
                        // name and time come from the BookmarkId that was sent with the request.
                        ImageResponse ir = (ImageResponse)response.obj;

                        if (ir.image != null)
                        {
                            MemoryStream ms = new MemoryStream(ir.image);
                            originalImage = new Bitmap(ms);
                            DrawPictureBox();
                            ms.Close();
                        }
                        else
                        {
                            this.originalImage = null;
                            DrawPictureBox();
                        }

                        if (serverRequest.obj != null && serverRequest.obj is BookmarkId)
                        {
                            BookmarkId bookmarkId = (BookmarkId)serverRequest.obj;
                            this.textBoxCamera.Text = serverData.getItemNameFromId(bookmarkId.CameraGuid);
                        }
                        else
                            this.textBoxCamera.Text = "N/A";

                        displayedTime = new DateTime(((BookmarkId)serverRequest.obj).Tick);
                        this.textBoxTime.Text = displayedTime.ToLocalTime().ToLongTimeString() + ":" + displayedTime.Millisecond;
                    }
                    break;
                }

                    case 33:
                    {
                        // Replaces the management info on every reply, including on each focus
                        // event. The scroll bar range is 0 to Count - 1, so 4 bookmarks give a
                        // Maximum of 3.
                        this.alarmManagementInfo = (AlarmManagementInfo)response.obj;

                        if (this.alarmManagementInfo == null || this.alarmManagementInfo.Bookmarks.Count == 0)
                        {
                            vScrollBarBookmark.Enabled = false;
                        }
                        else
                        {
                            vScrollBarBookmark.Minimum = 0;
                            vScrollBarBookmark.Maximum = this.alarmManagementInfo.Bookmarks.Count - 1;
                            vScrollBarBookmark.Enabled = true;
                        }
                        break;
                    }

                    case 51:
                    {
                        // No action

                        break;
                    }
            }
        }

        /// <summary>
        /// Scales originalImage to fill the client area, ignoring the aspect ratio, and assigns a
        /// new bitmap each time.
        /// </summary>
        private void DrawPictureBox()
        {
            if (this.pictureBox1 != null)
            {
                // Client areas of 10 pixels or less are skipped, which also covers the moments
                // before layout.
                if (this.pictureBox1.ClientSize.Height > 10 && this.pictureBox1.ClientSize.Width > 10)
                {
                    // A missing image becomes a 1x1 bitmap, so the box shows a blank fill instead
                    // of throwing.
                    if (originalImage == null)
                        originalImage = new Bitmap(1, 1);
                    Bitmap image = new Bitmap(
                        this.pictureBox1.ClientSize.Width,
                        this.pictureBox1.ClientSize.Height);

                    Graphics graphics = System.Drawing.Graphics.FromImage(image);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    graphics.DrawImage(
                        this.originalImage,
                        new Rectangle(0, 0, this.pictureBox1.ClientSize.Width, this.pictureBox1.ClientSize.Height),
                        0, 0, this.originalImage.Width, this.originalImage.Height,
                        GraphicsUnit.Pixel);

                    this.pictureBox1.Image = image;
                }
            }
        }

        private void OnScrollCamera(object sender, ScrollEventArgs e)
        {
            // SmallDecrement, the up arrow, moves forward through the link cameras, and
            // SmallIncrement moves back. Both stop at the ends of the range 0 to Count. Other
            // scroll types change nothing.
            if (e.Type == ScrollEventType.SmallDecrement)
            {
                if (cameraIndex < linkSourceCameraIds.Count)
                    cameraIndex++;
            }
            else if (e.Type == ScrollEventType.SmallIncrement)
            {
                if (cameraIndex > 0)
                    cameraIndex--;
            }

            // Requests an image only when the chosen camera differs from the one already shown.
            if (cameraIndex >= 0 && cameraIndex <= linkSourceCameraIds.Count)
            {
                string oldCamera = displayCameraId;
                if (cameraIndex == 0)
                    displayCameraId = cameraId;
                else
                    displayCameraId = (string)this.linkSourceCameraIds[cameraIndex - 1];

                if (oldCamera != displayCameraId)
                    requestImage();
            }
        }

        private void OnScrollBookmark(object sender, ScrollEventArgs e)
        {
            int oldBookmarkIndex = bookmarkIndex;

            // SmallDecrement moves to the next bookmark and SmallIncrement moves back, down to -1
            // (the alarm moment). The scroll bar's own Value is not used.
            if (e.Type == ScrollEventType.SmallDecrement)
            {
                if (bookmarkIndex + 1 < alarmManagementInfo.Bookmarks.Count)
                    bookmarkIndex++;
            }
            else if (e.Type == ScrollEventType.SmallIncrement)
            {
                if (bookmarkIndex >= 0)
                    bookmarkIndex--;
            }

            if (oldBookmarkIndex != bookmarkIndex)
                requestImage();
        }

        private void requestImage()
        {
            VideoOS.Central.Shared.Alarm.Bookmark bookmark;

            // A valid bookmark index requests that bookmark's time on the displayed camera.
            if (bookmarkIndex >= 0 && bookmarkIndex < alarmManagementInfo.Bookmarks.Count)
            {
                bookmark = alarmManagementInfo.Bookmarks[bookmarkIndex];
                requestBookmarkImage(new BookmarkId(id, bookmark.Time.Ticks, displayCameraId));
            }
            else if (bookmarkIndex == -1)
            {
                // At the alarm moment on the alarm camera, the cached file is used and no server
                // round trip is made. Without a cached file the picture becomes blank.
                if (displayCameraId == cameraId)
                {
                    filename = serverData.getCachedAlarmImage(alarmInfo.serverGuid, alarmInfo.cameraId, alarmticks, id);
                    if (filename != null)
                    {
                        Image img = new Bitmap(filename);
                        originalImage = new Bitmap(img);
                        img.Dispose();
                    }
                    else originalImage = null;
                    DrawPictureBox();
                    displayedTime = new DateTime(alarmticks);
                    this.textBoxCamera.Text = serverData.getItemNameFromId(cameraId);
                    this.textBoxTime.Text = displayedTime.ToLocalTime().ToLongTimeString() + ":" + displayedTime.Millisecond;
                }
                else
                {
                    // At the alarm moment on a linked camera, a bookmark request is sent with the
                    // alarm ticks.
                    BookmarkId bookmarkId = new BookmarkId(id, alarmticks, displayCameraId);
                    requestBookmarkImage(bookmarkId);
                }
            }
        }

        private void OnEnterFocus(object sender, EventArgs e)
        {
            // Reloads the bookmarks each time the dialog is activated or entered, so bookmarks
            // added elsewhere appear.
            requestAlarmManagementInfo(id);
        }

        private void OnTagImage(object sender, EventArgs e)
        {
            // Tags the currently displayed camera and time, then asks for the alarm image again.
            requestTagImage(new BookmarkId(id, displayedTime.Ticks, displayCameraId));
            requestImage(id);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                // Copies the unscaled image, not the scaled one in the picture box. Nothing is
                // copied when no image is loaded.
                if (this.originalImage != null)
                    Clipboard.SetImage(this.originalImage);
            }
        }
    }
}
