/*
 * Shows one map of a hierarchy as a bitmap, with each placed object drawn as a status icon plus a
 * caption. It also turns mouse clicks, context-menu picks and drag-and-drop into navigation,
 * selection and server commands. Map contents arrive from the server command thread and are
 * marshalled to the UI thread, cached in the hashtables, and rendered by mapDrawHandler onto
 * sizedBmp. A timer task then repaints only the icons about once per loop, so alarm and error
 * icons blink. SetBaseReferences must run before use, and ClearBaseReferences before disposal.
 * Drag state is shared with other panels through SharedGUIdata.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Interop.ObjectPicker;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.PlugIn;
using VideoOS.Central.ServerAPI;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using BaseInfo=VideoOS.Central.Shared.Command.BaseInfo;
using VideoOS.Central.ClientControl.Dialogs.Management;
using VideoOS.Central.ClientControl.Controls.General;
using System.Net.Sockets;
using System.Diagnostics;
using VideoOS.Central.Shared;

namespace VideoOS.Central.ClientControl.Panels
{
	/// <summary>
	/// Summary description for MapDisplayControl.
	/// </summary>
	public class MapDisplayControl : System.Windows.Forms.UserControl, ICentralPanel
	{
        /// <summary>
        /// Lets ControlState re-post itself through BeginInvoke when it is called from a non-UI
        /// thread.
        /// </summary>
        public delegate void ControlStateDelegate(bool enable);

        /// <summary>
        /// Set by SetBaseReferences; most handlers dereference it without a null check, so they
        /// must not run before that call.
        /// </summary>
        private VideoOS.Central.ClientControl.Connection.ServerData serverData;
		private VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata;
		/// <summary>
		/// Description of the map currently shown, taken from the last accepted MapDrawResponse;
		/// stays null until the first response arrives.
		/// </summary>
		private VideoOS.Central.Shared.Command.MapInfo mapInfo;
		/// <summary>
		/// Object positions on the current map, keyed by item ID. It is replaced whole on each
		/// response, and drawing, hit tests and drops lock on it while they iterate.
		/// </summary>
		private Hashtable cameraMap = new Hashtable();
		/// <summary>
		/// Child-map descriptions from the last response, keyed by map ID, used to hide child maps
		/// whose status marks them as new.
		/// </summary>
		internal Hashtable mapInfos = new Hashtable();
		/// <summary>
		/// Per-item status from the last response, keyed by item ID; the right-click menu prefers
		/// it over the configuration copy from serverData.
		/// </summary>
		internal Hashtable baseInfos = new Hashtable();
		/// <summary>
		/// Item that the context-menu actions (snooze, alarm disable, live video, output,
		/// destinations, plug-in commands) apply to; set only by a right-click on a non-map object.
		/// </summary>
		private VideoOS.Central.Shared.Info.ItemID itemID;

        /// <summary>
        /// Caption font; SetMapFont replaces it per map and SetIconSize derives the icon size from
        /// its height.
        /// </summary>
        internal Font textFont = new Font("Arial", 8);

		private VideoOS.Central.ClientControl.Util.TagInfo tagInfo;
		/// <summary>
		/// True while DrawMapBackground swaps the background image, so pictureSizeChanged does not
		/// start a nested redraw.
		/// </summary>
		private bool inDraw = false;

		/// <summary>
		/// Separators and plug-in items added to contextMenu1 for the last right-clicked object;
		/// they are removed again at the next mouse-down.
		/// </summary>
		private ArrayList _plugInMenuItems = new ArrayList();
		/// <summary>
		/// Maps a plug-in menu caption to the command object sent when that caption is clicked.
		/// </summary>
		private Hashtable _plugInContextMenuCommands = new Hashtable();

        /// <summary>
        /// Width divided by height of the last background image, used to letterbox it into the
        /// picture box.
        /// </summary>
        private float backgroundRatio = 1.0f;
        /// <summary>
        /// offsetX/offsetY and newX/newY describe the rectangle the background occupies inside the
        /// picture box; ConfigToPhys and PhysToConfig map through it.
        /// </summary>
        internal int offsetX = 0;
        internal int offsetY = 0;
        internal int objectIconSize = 16;
        /// <summary>
        /// Overwritten by SetIconSize as icon size plus 8; it is also the side of the icon hit-test
        /// square in pictureMouseDown.
        /// </summary>
        internal int objectHeight = 16 + 4;
        internal int objectMaxTextWidth = 120;
        internal int objectMaxWidth = 145;
        internal int objectMaxHeight = 145;
        /// <summary>
        /// Start as the full picture size on each redraw; DrawMapBackground shrinks one of them to
        /// keep the image aspect ratio.
        /// </summary>
        internal int newX = 100;
        internal int newY = 100;
        /// <summary>
        /// ID of the object drawn highlighted in the last full redraw, or empty; handlers use it to
        /// skip redraws when nothing highlighted needs clearing.
        /// </summary>
        private string drawnSelectedId = "";
        /// <summary>
        /// Blink phase flipped on each timer tick; drawIcon uses it to pick between the two frames
        /// of animated red and mail icons.
        /// </summary>
        private bool flipflop = true;
        private string captionString = "";
		internal System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
        private FormDrag formDrag;
        private System.Windows.Forms.MenuItem menuItemOperational;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItemAlarmStatus;
		private System.Windows.Forms.MenuItem menuItemDestination;
		private System.Windows.Forms.MenuItem menuItemSnooze;
		private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemLatestAlarm;
		private System.Windows.Forms.MenuItem menuItemLiveWindow;
		private System.Windows.Forms.MenuItem menuItemActivateOutput;

		/// <summary>
		/// Timer that drives mapToggleHandler; it exists only while the control is enabled.
		/// </summary>
		private TimerTask toggleTask = null;
		/// <summary>
		/// Last fully rendered frame; timer ticks paint icons onto it and hit tests build
		/// DrawObjects against a Graphics made from it.
		/// </summary>
		private Bitmap sizedBmp = null;
        /// <summary>
        /// Enabled state tracked by ControlState; it is separate from Control.Enabled, and when
        /// false the map is hatched over and blinking stops.
        /// </summary>
        private bool enabled = true;
		private string currentMapId = "root";
        /// <summary>
        /// DateTime ticks of the last continuous-mode beep, used to space beeps at least eight
        /// seconds apart.
        /// </summary>
        private long lastContBeep;

        private System.Windows.Forms.MenuItem menuItem3;

        /// <summary>
        /// Occurs when the user clicks on the map where no object is placed.
        /// </summary>
        public event EventHandler UnusedClick;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
		public MapDisplayControl()
		{
			// The picture box covers the control, so the drag-drop, double-click, focus and
			// mouse-up handlers are attached to it here in addition to the designer wiring.
			InitializeComponent();
            this.pictureBox1.AllowDrop = true;
			this.pictureBox1.DragEnter += new DragEventHandler(this.mapDragEnter);
            this.pictureBox1.DragDrop += new DragEventHandler(this.mapDragDrop);
            this.pictureBox1.DoubleClick += new EventHandler(this.pictureMouseDblClick);
            this.pictureBox1.LostFocus += new EventHandler(this.mapLostFocus);
            this.pictureBox1.MouseUp += new MouseEventHandler(this.pictureMouseUp);
		}

        /// <summary>
        /// This method must be called after the object is instantiated.
        /// </summary>
        /// <param name="env">The environment in which the using environment operates in.</param>
		public void SetBaseReferences(EnvContainer env)
		{
			// Takes the shared connection and GUI state, hooks selection, drag cleanup, server
			// up/down, map-draw responses and tree changes, and then asks the server for the first
			// map drawing.
			this.serverData = env.serverData;
			this.sharedGUIdata = env.sharedGUIdata;
            this.formDrag = new FormDrag(this);
			this.sharedGUIdata.selectItemEvent += new SharedGUIdata.selectItemDelegate(this.event_SelectItem);
            this.sharedGUIdata.dragDropCleanupEvent += new SharedGUIdata.dragDropCleanupDelegate(this.dragDropCleanup);
            EnvContainer.Instance.serverDownEvent += new EnvContainer.ServerDownDelegate(this.ServerDownHandler);
            EnvContainer.Instance.serverUpEvent += new EnvContainer.ServerUpDelegate(this.ServerUpHandler);
            this.serverData.serverCommandThread.mapDrawResponseEvent += new ServerCommandThread.mapDrawResponseDelegate(this.mapDrawServerAndHandler);
            this.serverData.mapTreeChangedEvent += new ServerData.MapTreeChangedDelegate(serverData_mapTreeChangedEvent);
			// currentMapId starts as "root" and Logout resets it, so this only catches an ID
			// cleared by other code before the control is rebound.
			if (this.CurrentMapId == null || this.CurrentMapId == "")
			{
				currentMapId = "root";
			}
			this.serverData.serverCommandThread.getMapDraw(currentMapId);
		}

		/// <summary>
		/// This method must be called before the object is disposed, if not the destructor may fail in serveral cases.
		/// </summary>
		public void ClearBaseReferences()
		{
            // Removal works with fresh delegate instances because delegate equality compares
            // target and method. Without this, the long-lived SharedGUIdata and EnvContainer would
            // keep calling into a disposed control.
            this.sharedGUIdata.selectItemEvent -= new SharedGUIdata.selectItemDelegate(this.event_SelectItem);
            this.sharedGUIdata.dragDropCleanupEvent -= new SharedGUIdata.dragDropCleanupDelegate(this.dragDropCleanup);
            EnvContainer.Instance.serverDownEvent -= new EnvContainer.ServerDownDelegate(this.ServerDownHandler);
            EnvContainer.Instance.serverUpEvent -= new EnvContainer.ServerUpDelegate(this.ServerUpHandler);
            this.serverData.serverCommandThread.mapDrawResponseEvent -= new ServerCommandThread.mapDrawResponseDelegate(this.mapDrawServerAndHandler);
            this.serverData.mapTreeChangedEvent -= new ServerData.MapTreeChangedDelegate(serverData_mapTreeChangedEvent);
		}

		public void Logout()
		{
			// Writes the field, not the property, so no drawing request goes to the server during
			// logout.
			this.currentMapId = "root";
		}

		/// <summary>
		/// Called from the StatusThread.
		/// </summary>
		/// <param name="scr">A new status content message</param>
		public void statusContentHandler(StatusContentResponse scr)
		{
			// A MAXPRIORITY of 0 leaves the previous value in place, so the shared priority that
			// controls continuous beeping only changes on nonzero reports.
			if (scr.info["MAXPRIORITY"] != null)
			{
                int mp = (int)scr.info["MAXPRIORITY"];
                if (mp != 0)
                    sharedGUIdata.MaxPriorityInNEW = mp;
			}
		}


        void serverData_mapTreeChangedEvent()
        {
            // The tree-changed event comes from serverData, possibly off the UI thread, so the
            // check is queued with BeginInvoke.
            BeginInvoke(new VoidFunctionDelegate(MapTreeChangedHandler));
        }

        private void MapTreeChangedHandler()
        {
            // Searches the whole refreshed hierarchy for the current map ID. If no node matches,
            // the map was removed, and the view falls back to "root"; the property setter also
            // requests its drawing.
            if (this.currentMapId != null && this.currentMapId != "" && this.serverData.mapHiarchy != null)
            {
                foreach (MapInfo mapInfo in this.serverData.mapHiarchy)
                {
                    if (MapTreeChangedHandlerRecursive(mapInfo))
                        return;
                }
                CurrentMapId = "root";
            }
        }

        /// <summary>
        /// Depth-first search: true as soon as this node or any descendant has the current map ID.
        /// For example, with root→A→B and current map B, the root call recurses through A and finds
        /// B.
        /// </summary>
        private bool MapTreeChangedHandlerRecursive(MapInfo mapInfo)
        {
            if (mapInfo.id == this.currentMapId)
            {
                return true;
            }
            foreach (MapInfo cmapInfo in mapInfo.children.Values)
            {
                if (MapTreeChangedHandlerRecursive(cmapInfo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets/sets the caption for the control. The caption may not necessarily be used where the panel resides.
        /// An example shares the caption with the window that contains the control.
        /// </summary>
        public string Caption
        {
            get { return captionString; }
            set 
            { 
                // Fires CaptionStringChangedEvent on every assignment, even if the text is
                // unchanged; mapDrawHandler assigns it on each full redraw.
                captionString = value;

                if (CaptionStringChangedEvent != null)
                    CaptionStringChangedEvent(this);
            }
        }

        /// <summary>
        /// If the control may recieve events from the system and cause actions or if the control should be inactive. 
        /// Also if the control should be inactive from a user perspective.
        /// </summary>
        public bool Active
        {
            set
            {
                ControlState(value);
            }
        }

        public void ControlState(bool enable)
        {
            // Called from server up/down handlers that may run on other threads; the work is
            // queued to the UI thread because it touches controls and the timer.
            if (InvokeRequired)
            {
                BeginInvoke(new ControlStateDelegate(ControlState), enable);
                return;
            }
            // Acts only on a real change, so repeated Active=false calls do not close an already
            // closed timer.
            if (enabled != enable)
            {
                enabled = enable;
                // Redraws at once so the hatched "no session" overlay appears or disappears. When
                // enabling, this draw runs before the timer exists, so the timer is first started
                // by the next full redraw.
                mapDrawHandler(); // For the screen
                if (enabled && toggleTask == null) // For the thread running the unanimated mode
                {
                    toggleTask = new TimerTask(1000);
                    toggleTask.LoopComplete += new TimerTask.LoopCompleteHandler(mapToggleHandler);
                } 
                else if (!enabled)
                {
                    // The timer is closed and its handler detached before the reference is
                    // dropped, so a tick already queued cannot restart it.
                    if (toggleTask != null)
                    {
                        toggleTask.close();
                        toggleTask.LoopComplete -= new TimerTask.LoopCompleteHandler(mapToggleHandler);
                    }
                    toggleTask = null;
                }
            }
        }

        /// <summary>
        /// Occurs when the control wants to update the caption for the control. 
        /// The caption may not necessarily be used where the panel resides.
        /// An example: the caption may be presented by the form that contains the control.
        /// </summary>
        public event CentralPanelEventDelegate CaptionStringChangedEvent;

        /// <summary>
        /// Get/sets the current map id.
        /// Null or blank mapId is broadcasted as "root".
        /// </summary>
        public string CurrentMapId
        {
            get { return currentMapId; }
            set
            {
                // Null or empty becomes "root". Every assignment, even of the same ID, sends a
                // getMapDraw request, so callers compare IDs first when a refetch is not wanted.
                if (value == null || value == "")
                {
                    currentMapId = "root";
                }
                else
                {
                    currentMapId = value;
                }
                // The setter can run before SetBaseReferences, for example from a container
                // restoring state; the request is then skipped and sent later by
                // SetBaseReferences.
                if (this.serverData != null && this.serverData.serverCommandThread != null)
                    this.serverData.serverCommandThread.getMapDraw(currentMapId);
            }
        }

        public bool ContextMenuShowLive
        {
            // Lets a host hide the live-video item; pictureMouseDown only changes its Enabled
            // state, so visibility set here persists.
            set { menuItemLiveWindow.Visible = value; }
        }

        /// <summary>
        /// Called from the ServerCommandThread.
        /// </summary>
        /// <param name="mdr">The current drawing message.</param>
        public bool mapDrawServerAndHandler(MapDrawResponse mdr)
		{
			// When called from the command thread, the response is queued to the UI thread and
			// true is returned at once; the real handling happens in the re-posted call.
			if (InvokeRequired)
			{
				BeginInvoke(new ServerCommandThread.mapDrawResponseDelegate(this.mapDrawServerAndHandler), mdr);
			}
			else
			{
				if (mdr != null)
				{
				
					// Responses for a map other than the one now selected are dropped. This
					// happens after fast navigation, when earlier getMapDraw replies arrive late.
					if (mdr.mapInfo.id != this.currentMapId)
					{
						return false;
					}
					this.cameraMap = mdr.mapObjectPositions;
					this.mapInfos = mdr.mapInfos;
					this.baseInfos = mdr.baseInfos;
					this.mapInfo = mdr.mapInfo;
                    // Font first, then icon size, because SetIconSize reads the height of the font
                    // just chosen.
                    SetMapFont();
                    SetIconSize();
					// Users without configuration access do not see child maps whose status string
					// has 'N' as its third character. IDs are collected first and removed
					// afterwards, because a Hashtable cannot change while it is enumerated.
					if (!this.serverData.ConfigAccess)
					{
						// Remove objects with new status
						ArrayList removelist = new ArrayList();
						lock (this.cameraMap)
						{
                            foreach (MapObjectPosition cp in this.cameraMap.Values)
                            {
								if (cp.itemID.TypeOfID == ItemType.map)
                                {
                                    MapInfo camInfo = (MapInfo)this.mapInfos[cp.itemID.ID];
                                    if (camInfo != null)
                                    {
                                        if (camInfo.status.Length > 2 && camInfo.status[2] == 'N') // New status
                                        {
                                            removelist.Add(cp.itemID.ID);
                                        }
                                    }
								}
                            }
							foreach (string rInt in removelist)
							{
								this.cameraMap.Remove(rInt);
							}
						}
					}
				}
				else
				{
                    // A null response redraws with the previously received mapInfo, for example to
                    // refresh fonts and sizes.
                    SetMapFont();
                    SetIconSize();
				}
				mapDrawHandler();
			}

			return true;
		}
        private void SetMapFont()
        {
            Font temp;
            // A font size of 0 means the map defines no font, so the shared default map font is
            // used.
            if (mapInfo.fontSize == 0)
            {
                temp = this.sharedGUIdata.defaultMapFont;
            }
            else
            {
                System.Drawing.FontStyle myFontStyle = new System.Drawing.FontStyle();
                myFontStyle = FontStyle.Regular;
                // Style names are matched as substrings of one text field and combined as flags;
                // for example "Bold Italic" gives Bold|Italic, and a name not listed stays
                // Regular.
                if (mapInfo.fontStyle.IndexOf("Bold") != -1)
                {
                    myFontStyle |= FontStyle.Bold;
                }
                if (mapInfo.fontStyle.IndexOf("Underline") != -1)
                {
                    myFontStyle |= FontStyle.Underline;
                }
                if (mapInfo.fontStyle.IndexOf("Italic") != -1)
                {
                    myFontStyle |= FontStyle.Italic;
                }
                try
                {
                    // The Font constructor throws for an unusable size or family argument; any
                    // such failure falls back to Arial 8.
                    temp = new Font(mapInfo.fontName, mapInfo.fontSize, myFontStyle);
                }
                catch (Exception)
                {
                    temp = new Font("Arial", 8);
                }
            }
            textFont = temp;
        }
        private void SetIconSize()
        {
            // Icon size steps with caption font height: up to 20 pixels gives 16, 21 to 28 gives
            // 24, and above 28 gives 32. These match the three icon sets drawIcon chooses from.
            int is_temp = 16;
            if (textFont.Height > 20)
                is_temp = 24;
            if (textFont.Height > 28)
                is_temp = 32;

            this.objectIconSize = is_temp;
            this.objectHeight = is_temp + 8;
            // Width reserves icon, padding, the mail indicator offset and the caption. For 16:
            // 16+8+8+4+120=156; for 24: 24+8+12+6+120=170.
            this.objectMaxWidth = is_temp + 8 + is_temp/2 + is_temp/4 + this.objectMaxTextWidth;
        }
		private bool mapDrawHandler()
		{
            if (InvokeRequired)
            {
                // Can be reached from timer or server threads; it re-posts to the UI thread and
                // returns true without drawing there.
                BeginInvoke(new BoolFunctionDelegate(mapDrawHandler));
            }
            else
            {
                try
                {
                    // Drawing starts each time from the full picture box, with no offset and no
                    // highlight. DrawMapBackground may then narrow newX/newY and set the offsets,
                    // so those four fields must be reset first.
                    this.newX = this.pictureBox1.Width;
                    this.newY = this.pictureBox1.Height;
                    this.offsetX = 0;
                    this.offsetY = 0;
                    this.drawnSelectedId = "";

                    // A minimized or not yet laid out picture box has zero size, and a zero-sized
                    // Bitmap cannot be created, so drawing is skipped.
                    if (this.newX == 0 || this.newY == 0)
                    {
                        return true;
                    }
                    if (this.mapInfo != null)
                    {
                        this.Caption = mapInfo.name;
                        if (this.mapInfo.backgroundFile == null)
                        {
                            // Maps without a background file are filled with their configured
                            // colour; with no map yet received, LightBlue is used.
                            this.pictureBox1.BackgroundImage = this.fillBitmapWithColor(this.mapInfo.color);
                        }
                        else
                        {
                            DrawMapBackground();
                        }
                    }
                    else
                    {
                        this.pictureBox1.BackgroundImage = this.fillBitmapWithColor(Color.LightBlue);
                    }
                    // shadow and this first Graphics are filled with the backdrop and then
                    // disposed; the on-screen frame is drawn on sizedBmp.
                    Bitmap shadow = new Bitmap(this.objectMaxWidth, this.objectHeight);
                    Graphics g = Graphics.FromImage(shadow);

                    HatchStyle hs = HatchStyle.Percent10;
                    bool transperim = true;
                    bool transperm = false;
                    // Caption backdrop from the transparency setting: 100 gives a solid fill, 10
                    // to 90 a hatch of that density, 0 no backdrop, and any other value a 50
                    // percent hatch.
                    switch (this.serverData.generalSettings.transperantTextBackground)
                    {
                        case 100:
                            transperm = true;
                            break;
                        case 10:
                            hs = HatchStyle.Percent10;
                            break;
                        case 20:
                            hs = HatchStyle.Percent20;
                            break;
                        case 30:
                            hs = HatchStyle.Percent30;
                            break;
                        case 40:
                            hs = HatchStyle.Percent40;
                            break;
                        case 50:
                            hs = HatchStyle.Percent50;
                            break;
                        case 60:
                            hs = HatchStyle.Percent60;
                            break;
                        case 70:
                            hs = HatchStyle.Percent70;
                            break;
                        case 80:
                            hs = HatchStyle.Percent80;
                            break;
                        case 90:
                            hs = HatchStyle.Percent90;
                            break;
                        case 0:
                            transperim = false;
                            break;
                        default:
                            hs = HatchStyle.Percent50;
                            break;
                    }

                    Brush nshadowBrush = new SolidBrush(SystemColors.Desktop);
                    Brush selectedNshadowBrush = new SolidBrush(SystemColors.Highlight);
                    if (transperim)
                    {
                        if (!transperm)
                        {
                            HatchBrush hatchr = new HatchBrush(hs, SystemColors.Desktop, Color.Transparent);
                            nshadowBrush = hatchr;
                        }
                        g.FillRectangle(nshadowBrush, 0, 0, this.objectMaxWidth, this.objectHeight);
                    }

                    try
                    {
                        // A fresh frame the size of the client area. If Bitmap creation throws,
                        // for example from running out of memory at a huge size, the redraw is
                        // abandoned and returns false.
                        this.sizedBmp = new Bitmap(this.pictureBox1.ClientSize.Width, pictureBox1.ClientSize.Height);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    g.Dispose();
                    g = Graphics.FromImage(sizedBmp);
                    StringFormat format1 = new StringFormat();
                    format1.Alignment = StringAlignment.Center;

                    Brush nbrush = new SolidBrush(SystemColors.WindowText);
                    Brush selectedNbrush = new SolidBrush(SystemColors.HighlightText);

                    if (this.cameraMap != null)
                    {
                        lock (this.cameraMap)
                        {
                            foreach (MapObjectPosition cp in this.cameraMap.Values)
                            {
                                DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, g);

                                // An object is highlighted when its ID equals the ID of the shared
                                // current selection. Its caption gets the Highlight backdrop
                                // whatever the transparency setting is, and its ID is recorded in
                                // drawnSelectedId.
                                if ((sharedGUIdata.currSelectedItem != null &&
                                    sharedGUIdata.currSelectedItem.itemID.TypeOfID == ItemType.server &&
                                    sharedGUIdata.currSelectedItem.itemID.ID == cp.itemID.ID) ||
                                    (sharedGUIdata.currSelectedItem != null &&
                                    sharedGUIdata.currSelectedItem.itemID.ID == cp.itemID.ID))
                                {
                                    g.FillRectangle(selectedNshadowBrush, item.TextX, item.TextY, item.TextWidth, item.TextHeight);
                                    drawnSelectedId = cp.itemID.ID;
                                    drawIconAndText(item, g, selectedNbrush, this.textFont, format1, flipflop);
                                }
                                else
                                {
                                    if (transperim)
                                    {
                                        g.FillRectangle(nshadowBrush, item.TextX, item.TextY, item.TextWidth, item.TextHeight);                                
                                        drawIconAndText(item, g, nbrush, this.textFont, format1, flipflop);
                                    }
                                    else
                                    {
                                        drawIconAndText(item, g, nbrush, this.textFont, format1, flipflop);
                                    }
                                }
                            }
                        }
                    }

                    try
                    {
                        // Assigning the same Bitmap again after timer ticks paint into it makes
                        // the picture box show the new pixels.
                        this.pictureBox1.Image = sizedBmp;
                    }
                    catch
                    {
                    }

                    // The disabled overlay is drawn after the frame is assigned. It still appears
                    // because it paints into the same Bitmap the picture box holds.
                    if (!this.enabled)
                    {
                        HatchStyle hs1 = HatchStyle.Percent50;
                        HatchBrush hatch1 = new HatchBrush(hs1, Color.Gray, Color.Transparent);
                        g.FillRectangle(hatch1, 0, 0, sizedBmp.Width, sizedBmp.Height);
                        Caption = this.sharedGUIdata.stringResourceManager.GetString("NoServerSession");
                    }

                    g.Dispose();
                    // Clears the shared redraw request; mapToggleHandler asks for a full redraw
                    // while this flag is set.
                    this.sharedGUIdata.redraw = false;
                }
                catch (Exception ex)
                {
                    ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, ex, this);
                }

                // Each full redraw restarts the blink timer, so after a redraw the next icon
                // toggle waits for a whole timer loop.
                if (this.toggleTask != null)
                    this.toggleTask.startTask("MapToggleTimer");
            }
            return true;
		}

        internal void drawIconAndText(DrawObject item, Graphics g, Brush brush, Font font, StringFormat format, bool flipflopparm)
        {
            // Icon at the object position and caption in the rectangle DrawObject computed.
            // Callers paint any caption backdrop before this call, so the text lands on top of it.
            drawIcon(item.iconIx, item.X, item.Y, g, item.state, item.iconSize, flipflopparm);
            #region Text for fixed 120 pixels and wrapped lines
            RectangleF rect = new RectangleF(item.TextX, item.TextY, item.TextWidth, item.TextHeight);
            g.DrawString(item.name, font, brush, rect, format);
            #endregion
        }

        private void DrawMapBackground()
        {
            try
            {
                // Draw the background
                string src = null;
                if (this.mapInfo != null)
                {
                    // serverData.getImage returns a local path for the background file and date;
                    // null or empty means no image is available, and the plain colour fill from
                    // mapDrawHandler stays.
                    src = this.serverData.getImage(this.mapInfo.backgroundFile, this.mapInfo.backgroundFileDate);
                }
                if (src != null && src.Length > 0)
                {
                    Image tempImage;
                    try
                    {
                        tempImage = Image.FromFile(src);
                    }
                    catch (Exception)
                    {
                        // An unreadable image file falls back to a bitmap filled with the map
                        // colour, so the ratio and resize below still work.
                        tempImage = fillBitmapWithColor(this.mapInfo.color);
                    }
                    this.backgroundRatio = Convert.ToSingle((float)tempImage.Width / (float)tempImage.Height);
                    // Resize the image
                    if (this.pictureBox1.ClientSize.Width > 16 && this.pictureBox1.ClientSize.Height > 16)
                    {
                        // Assigning BackgroundImage can raise SizeChanged; inDraw keeps
                        // pictureSizeChanged from starting a nested redraw.
                        this.inDraw = true;
                        float r1 = Convert.ToSingle((float)this.pictureBox1.Width / (float)this.pictureBox1.Height);
                        if (r1 > this.backgroundRatio)
                        {
                            this.newX = Convert.ToInt32(this.pictureBox1.Height * this.backgroundRatio);
                            this.offsetX = (this.pictureBox1.Width - this.newX) / 2;
                        }
                        else
                        {
                            this.newY = Convert.ToInt32(this.pictureBox1.Width / this.backgroundRatio);
                            this.offsetY = (this.pictureBox1.Height - this.newY) / 2;
                        }
                        Bitmap resized = new Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
                        Graphics gx = Graphics.FromImage(resized);
                        gx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gx.DrawImage(tempImage, new Rectangle(this.offsetX, this.offsetY, this.newX, this.newY),
                            0, 0, tempImage.Width, tempImage.Height, GraphicsUnit.Pixel);
                        pictureBox1.BackgroundImage = resized;
                        gx.Dispose();
                        this.inDraw = false;
                    }
                    // The source image is disposed; the resized copy stays in use as the
                    // background.
                    tempImage.Dispose();
                }
            }
            catch (Exception ex)
            {
                ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, ex, this);
            }
        }

        private void mapToggleHandler(object p1, string p2)
        {
            // Runs on the timer's thread, so each tick is re-posted to the UI thread before
            // touching the bitmap.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TimerTask.LoopCompleteHandler(this.mapToggleHandler), new object[] { p1, p2 });
            }
            else
            {
                try
                {
                    TimerTask tt = (TimerTask)p1;
                    // A tick does not blink when there is no map, no frame or the control is
                    // disabled. If a full redraw was requested through sharedGUIdata.redraw, that
                    // redraw is queued instead.
                    if (mapInfo == null || this.sharedGUIdata.redraw || this.sizedBmp == null || !this.enabled)
                    {
                        if (sharedGUIdata.redraw)
                            BeginInvoke(new BoolFunctionDelegate(this.mapDrawHandler)); // Problems when dragging, dropping and waiting
                    }
                    else
                    {
                        // Only the icons are repainted, onto the existing frame, in the opposite
                        // blink phase. Captions and the background stay as last drawn, which makes
                        // a tick much cheaper than mapDrawHandler.
                        Graphics g = Graphics.FromImage(sizedBmp);
                        this.flipflop = !this.flipflop;
                        if (this.cameraMap != null)
                        {
                            lock (this.cameraMap)
                            {
                                foreach (MapObjectPosition cp in this.cameraMap.Values)
                                {
                                    DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, g);
                                    this.drawIcon(item.iconIx, item.X, item.Y, g, item.state, this.objectIconSize, this.flipflop);
                                }
                            }
                        }

                        try
                        {
                            this.pictureBox1.Image = sizedBmp;
                        }
                        catch
                        {
                        }
                        g.Dispose();

                        // In continuous beep mode, a beep is played when the highest priority
                        // among new items is 1 and at least eight seconds have passed
                        // (8×10,000,000 ticks of 100 ns each).
                        if (this.sharedGUIdata.beepContinuesMode)
                        {
                            if (DateTime.Now.Ticks >
                                this.lastContBeep + (int)(8 * 10000000))
                            {
                                if (this.sharedGUIdata.MaxPriorityInNEW == 1)
                                {
                                    PlaySoundBeep.MessageBeep(-1);
                                    this.lastContBeep = DateTime.Now.Ticks;
                                }
                            }
                        }
                    }
                    // The timer is restarted only after this tick's work, so ticks never overlap.
                    // An exception above skips the restart until the next full redraw.
                    tt.startTask("MapToggleTimer2");
                }
                catch (Exception ex)
                {
                    ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, ex, this);
                }
            }
        }

		private Bitmap fillBitmapWithColor(Color col)
		{
            int x, y;
            // Bitmap dimensions must be positive, so a collapsed picture box still yields a 1×1
            // bitmap.
            if (this.pictureBox1.ClientSize.Width < 1)
            {
                x = 1;
            }
            else
            {
                x = this.pictureBox1.ClientSize.Width;
            }
            if (this.pictureBox1.ClientSize.Height < 1)
            {
                y = 1;
            }
            else
            {
                y = this.pictureBox1.ClientSize.Height;
            }
			Bitmap fill = new Bitmap(x, y);
			Graphics fg = Graphics.FromImage(fill);
            Brush fb = new SolidBrush(col);
			fg.FillRectangle(fb, 0, 0, this.pictureBox1.ClientSize.Width, this.pictureBox1.ClientSize.Height);
			fg.Dispose();
			return fill;
		}

        internal int drawIcon(int iconIx, int x, int y, Graphics g, string state, int iconSize, bool flipflopparm)
        {
            // Returns the drawn footprint: icon plus 4, plus half an icon when a mail indicator is
            // drawn. For example, 16 gives 20, or 28 with the indicator.
            int mapObjectSize = iconSize + 4;

            int status;
            // The first state character selects the status frame; any code not listed is treated
            // as red, which blinks when animated operational errors are enabled.
            if (state[0] == '4') // Black
            {
                status = this.sharedGUIdata.MapIconBlack;
            }
            else if (state[0] == '1') // Green
            {
                status = this.sharedGUIdata.MapIconGreen;
            }
            else if (state[0] == '3') // Yellow
            {
                status = this.sharedGUIdata.MapIconYellow;
            }
            else if (state[0] == '6') // Orange
            {
                status = this.sharedGUIdata.MapIconOrange;
            }
            else // Red
            {
                if (this.serverData.generalSettings.animatedOperationalErrors)
                {
                    status = (flipflopparm ? this.sharedGUIdata.MapIconRed : this.sharedGUIdata.MapIconRedFlash);
                }
                else
                {
                    status = this.sharedGUIdata.MapIconRed;
                }
            }

            // Icon index tables exist for 16, 24 and 32 pixels; other sizes use the 16-pixel set.
            Bitmap[] mapIcons = sharedGUIdata.MapIcons16;
            if (iconSize == 24)
                mapIcons = sharedGUIdata.MapIcons24;
            if (iconSize == 32)
                mapIcons = sharedGUIdata.MapIcons32;

            // The status frame is drawn at the object position and the item icon 4 pixels inside
            // it, so the icon appears framed in its status colour.
            g.DrawImageUnscaled(mapIcons[status], x, y);
            g.DrawImageUnscaled(mapIcons[iconIx], x + 4, y + 4);
            // A second state character other than 'A' adds a mail indicator to the right of the
            // icon, at iconSize/2+iconSize/4+4 (16 for 16-pixel icons). With 'E' it turns red, or
            // alternates with blue when animated alarms are enabled.
            if (state[1] != 'A')
            {
                x = x + iconSize / 2 + iconSize / 4 + 4;
                int mailstatus = this.sharedGUIdata.MapIconMail; // blue
                if (state[1] == 'E')
                {
                    mailstatus = this.sharedGUIdata.MapIconMailRed;
                    if (this.serverData.generalSettings.animatedAlarms)
                    {
                        mailstatus = (flipflopparm ? this.sharedGUIdata.MapIconMail : this.sharedGUIdata.MapIconMailRed);
                    }
                }
                g.DrawImageUnscaled(mapIcons[mailstatus], x, y);
                mapObjectSize = mapObjectSize + iconSize / 2;
            }
            return mapObjectSize;
        }

		internal void buildDragForm(DrawObject d)
		{
			// formDrag is created lazily because ServerDownHandler and dragDropCleanup dispose or
			// drop it.
			if (this.formDrag == null)
                this.formDrag = new FormDrag(this);
			// The floating form is placed at the item's text origin on screen. The shared grab
			// offsets are shifted by the same text offset so the form keeps its position relative
			// to the cursor.
			this.formDrag.Location = this.pictureBox1.PointToScreen(new Point(d.X + d.TextOffsetX, d.Y + d.TextOffsetY));
			this.sharedGUIdata.offsetX += -d.TextOffsetX;
			this.sharedGUIdata.offsetY += -d.TextOffsetY;

			this.formDrag.Draw(sharedGUIdata, d);
			this.formDrag.Visible = true;
			this.formDrag.BringToFront();
		}

		/// <summary>
		/// Called from the EnvContainer when an item in the tree is selected.
		/// </summary>
		/// <param name="ti">Info about the selected item</param>
		private void event_SelectItem(TagInfo ti)
		{
			// A cleared selection only needs a redraw when something is still highlighted.
			if (ti == null)
			{
				if (this.drawnSelectedId != "")
				{
					mapDrawHandler();
				}
			}
            else if (ti.itemID.TypeOfID == ItemType.server ||
                ti.itemID.TypeOfID == ItemType.camera ||
                ti.itemID.TypeOfID == ItemType.userEvent ||
                ti.itemID.TypeOfID == ItemType.output ||
                ti.itemID.TypeOfID == ItemType.plugin)
			{
				string mapObjectID = ti.itemID.ID;
				MapObjectPosition mop;
				// For devices, the redraw is skipped only when the selected item is not on this
				// map and nothing was highlighted before; otherwise the highlight has to move or
				// be cleared.
				lock (this.cameraMap)
				{
					mop = (MapObjectPosition)this.cameraMap[mapObjectID];
					if (mop == null)
					{
						if (this.drawnSelectedId == "")
						{
							return;
						}
					}
				}
				mapDrawHandler();
			}
			else if (ti.itemID.TypeOfID == ItemType.map)
			{
				// Selecting a map clears any highlight and navigates to it, unless it is already
				// shown, because the setter always refetches.
				if (this.drawnSelectedId != "")
				{
					mapDrawHandler();
				}
				if (this.currentMapId != ti.itemID.ID)
				{
					CurrentMapId = ti.itemID.ID;
				}
			}
		}

		public void upLevelClicked(object sender, System.EventArgs e)
		{
			MapGoUpOneLevel();
		}

		public void TopLevelClicked(object sender, System.EventArgs e)
		{
			MapToTop();
		}
	

		private void keyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.sharedGUIdata.keyPressed(e.KeyData);
		}

		private void click_DestinationActivation(object sender, System.EventArgs e)
		{
			MenuItem mi = (System.Windows.Forms.MenuItem) sender;
			// The destination is looked up by the clicked caption, which pictureMouseDown took
			// from the destination name. The camera is the last right-clicked item.
			string guid = serverData.getDestinationGuidFromName(mi.Text);
			serverData.serverCommandThread.activateCamera(this.itemID.ID, guid);
		}
		private void click_PlugInContextMenuCommand(object sender, System.EventArgs e)
		{
			MenuItem mi = (System.Windows.Forms.MenuItem) sender;
			// Plug-in menu captions key the command table, so the clicked item's Text finds its
			// command. itemID.ID must hold a GUID string.
			object command = (string)_plugInContextMenuCommands[mi.Text];

            serverData.serverCommandThread.SendPlugInCommand(new Guid(itemID.ID), command);
		}

		private void pictureSizeChanged(object sender, System.EventArgs e)
		{
			// Size changes raised before SetBaseReferences, or during a background swap, are
			// ignored.
			if (this.sharedGUIdata != null && !this.inDraw)
			{
				mapDrawHandler();
			}
		}

		private Point ConfigToPhys(int x, int y)
		{
			// Configured positions are stored on a 0..1000 scale over the drawn background
			// rectangle. For example, with newX=800 and offsetX=50, x=500 maps to
			// 500*800/1000+50=450.
			return new Point(x*this.newX/1000 + this.offsetX, y*this.newY/1000 + this.offsetY);
		}

		private Point PhysToConfig(int x, int y)
		{
			// Reverse of ConfigToPhys with integer division; 450 with the values above maps back
			// to (450-50)*1000/800=500. newX and newY must be nonzero, which mapDrawHandler
			// ensures before drawing.
			return new Point((x - this.offsetX)*1000/this.newX, (y - this.offsetY)*1000/this.newY);
		}
		private Point PhysToConfigCheck(int x, int y)
		{
			// Integer truncation can make a round trip miss the pixel. Up to 10 unit steps nudge
			// the config value until it maps back exactly. For example, with newX=300, pixel 101
			// gives 336, which maps to 100, and one step to 337 maps to 101.
			Point ptNew = PhysToConfig(x, y);
			Point ptNewP = ConfigToPhys(ptNew.X, ptNew.Y);
			int loop = 10;
			while (x != ptNewP.X || y != ptNewP.Y)
			{
				if (loop-- <= 0)
					break;
				if (ptNewP.X > x)
					ptNew.X--;
				if (ptNewP.X < x)
					ptNew.X++;
				if (ptNewP.Y > y)
					ptNew.Y--;
				if (ptNewP.Y < y)
					ptNew.Y++;
				ptNewP = ConfigToPhys(ptNew.X, ptNew.Y);
			}
			return ptNew;
		}

		#region Enabel/Disable Control (with server)
		public void ServerUpHandler()
		{
			// Sets the WinForms Enabled property; the map drawing and blink timer follow the
			// separate enabled flag through ControlState and Active.
			this.Enabled = true;
		}

		public void ServerDownHandler() // Only called once
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new VoidFunctionDelegate(ServerDownHandler));
			}
			else
			{
				if (this.pictureBox1 != null)
				{
					#region GrayOut
					// The picture is replaced with plain grey, and any drag form is disposed
					// because a drag cannot finish without the server.
					if (this.pictureBox1.ClientSize.Width > 10 && this.pictureBox1.ClientSize.Height > 10)
					{
						Bitmap grayedOut = new Bitmap(this.pictureBox1.ClientSize.Width, this.pictureBox1.ClientSize.Height);
						Graphics g = Graphics.FromImage(grayedOut);
						Brush b = new SolidBrush(Color.Gray);
						g.FillRectangle(b, 0, 0, this.pictureBox1.ClientSize.Width, this.pictureBox1.ClientSize.Height);
						g.Dispose();
						this.pictureBox1.BackgroundImage = grayedOut;
						this.pictureBox1.Image = grayedOut;
                        if (this.formDrag != null) this.formDrag.Dispose();
                        this.formDrag = null;
					}
					#endregion
				}
				// Writes the field directly so no map request goes to the server that just went
				// down. Active=false then disables the control and draws the "no session" overlay.
				currentMapId = "root";
				this.Active = false;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapDisplayControl));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemLatestAlarm = new System.Windows.Forms.MenuItem();
            this.menuItemLiveWindow = new System.Windows.Forms.MenuItem();
            this.menuItemActivateOutput = new System.Windows.Forms.MenuItem();
            this.menuItemDestination = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemOperational = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItemSnooze = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemAlarmStatus = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.mapQueryContinueDrag);
            this.pictureBox1.DragOver += new System.Windows.Forms.DragEventHandler(this.mapOnDragOver);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureMouseDown);
            this.pictureBox1.DragLeave += new System.EventHandler(this.mapDragLeave);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureMouseUp);
            this.pictureBox1.SizeChanged += new System.EventHandler(this.pictureSizeChanged);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemLatestAlarm,
            this.menuItemLiveWindow,
            this.menuItemActivateOutput,
            this.menuItemDestination,
            this.menuItem3,
            this.menuItemOperational,
            this.menuItemAlarmStatus});
            // 
            // menuItemLatestAlarm
            // 
            this.menuItemLatestAlarm.Index = 0;
            resources.ApplyResources(this.menuItemLatestAlarm, "menuItemLatestAlarm");
            this.menuItemLatestAlarm.Click += new System.EventHandler(this.showLatestAlarm);
            // 
            // menuItemLiveWindow
            // 
            this.menuItemLiveWindow.Index = 1;
            resources.ApplyResources(this.menuItemLiveWindow, "menuItemLiveWindow");
            this.menuItemLiveWindow.Click += new System.EventHandler(this.showLiveWindow);
            // 
            // menuItemActivateOutput
            // 
            this.menuItemActivateOutput.Index = 2;
            resources.ApplyResources(this.menuItemActivateOutput, "menuItemActivateOutput");
            this.menuItemActivateOutput.Click += new System.EventHandler(this.ActivateOutput);
            // 
            // menuItemDestination
            // 
            this.menuItemDestination.Index = 3;
            resources.ApplyResources(this.menuItemDestination, "menuItemDestination");
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuItemOperational
            // 
            this.menuItemOperational.Index = 5;
            this.menuItemOperational.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem7,
            this.menuItemSnooze,
            this.menuItem6});
            resources.ApplyResources(this.menuItemOperational, "menuItemOperational");
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 0;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new System.EventHandler(this.setCameraSnoozeOnce);
            // 
            // menuItemSnooze
            // 
            this.menuItemSnooze.Index = 1;
            resources.ApplyResources(this.menuItemSnooze, "menuItemSnooze");
            this.menuItemSnooze.Click += new System.EventHandler(this.SelectDeviceSnooze);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 2;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            this.menuItem6.Click += new System.EventHandler(this.setCameraSnoozeEnd);
            // 
            // menuItemAlarmStatus
            // 
            this.menuItemAlarmStatus.Index = 6;
            this.menuItemAlarmStatus.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem21});
            resources.ApplyResources(this.menuItemAlarmStatus, "menuItemAlarmStatus");
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.SelectDisableAlarms);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 1;
            resources.ApplyResources(this.menuItem21, "menuItem21");
            this.menuItem21.Click += new System.EventHandler(this.setObjectDisableEnd);
            // 
            // MapDisplayControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pictureBox1);
            this.Name = "MapDisplayControl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
            this.DragLeave += new System.EventHandler(this.controlLeave);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.controlEnter);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Every press clears the shared drag item first, so an item left over from an earlier
		/// gesture is never acted on.
		/// </summary>
		private void pictureMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.sharedGUIdata.dragItemId = null;
			this.sharedGUIdata.dragMapId = null;

			if (this.cameraMap != null && this.sizedBmp != null)
			{
				Graphics g = Graphics.FromImage(sizedBmp);

				// Icons are tested first with a square objectHeight wide at each object position.
				// The loop does not stop at a hit, so with overlapping icons the last one in table
				// order wins.
				lock (this.cameraMap)
				{
					foreach (MapObjectPosition cp in this.cameraMap.Values)
					{
                        DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, g);
                        // Check for the selection inside of the icon
                        if (e.X > item.X && e.X < item.X + objectHeight && e.Y > item.Y && e.Y < item.Y + objectHeight)
                        {
                            this.sharedGUIdata.dragItemId = cp.itemID;
                            this.sharedGUIdata.dragMapId = this.currentMapId;
                            // A position whose ID has no GUID is replaced by the item ID from its
                            // base info when one exists, so later commands use the full ID.
                            if (this.sharedGUIdata.dragItemId.Guid == Guid.Empty)
                            {
                                BaseInfo bi = this.serverData.getBaseInfo(this.sharedGUIdata.dragItemId);
                                if (bi != null)
                                {
                                    this.sharedGUIdata.dragItemId = bi.itemID;
                                }
                            }
                        }
					}
                    // When no icon was hit, the caption areas are tested with the same DrawObject
                    // geometry.
                    if (this.sharedGUIdata.dragItemId == null)
                    {
                        // Check for the selection inside of the text
                        foreach (MapObjectPosition cp in this.cameraMap.Values)
                        {
                            DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, g);
                            if (e.X > item.X + item.TextOffsetX && e.X < item.X + objectHeight - item.TextOffsetX && e.Y > item.Y && e.Y < item.Y + item.Height)
                            {
                                this.sharedGUIdata.dragItemId = cp.itemID;
                                this.sharedGUIdata.dragMapId = this.currentMapId;
                                if (this.sharedGUIdata.dragItemId.Guid == Guid.Empty)
                                {
                                    BaseInfo bi = this.serverData.getBaseInfo(this.sharedGUIdata.dragItemId);
                                    if (bi != null)
                                    {
                                        this.sharedGUIdata.dragItemId = bi.itemID;
                                    }
                                }
                            }
                        }
                    }
				}

				// A press on empty map space clears the selection and the context menu, removes a
				// stale highlight and raises UnusedClick.
				if (this.sharedGUIdata.dragItemId == null)
				{
					this.sharedGUIdata.selectItem(null);
					this.pictureBox1.ContextMenu = null;

					if (this.drawnSelectedId != "")
					{
						mapDrawHandler();
					}
                    if (UnusedClick != null)
                        UnusedClick(this, null);
					return;
				}

				// Plug-in and trigger items from the previous right-click are removed before the
				// menu is rebuilt for the new target.
				foreach (MenuItem mi in this._plugInMenuItems)
				{
					this.contextMenu1.MenuItems.Remove(mi);
				}
				this._plugInMenuItems = new ArrayList();

                if (this.sharedGUIdata.dragItemId.TypeOfID == ItemType.map)
				{
					tagInfo = new TagInfo(this.sharedGUIdata.dragItemId, null);
				}
                else if (this.sharedGUIdata.dragItemId.TypeOfID == ItemType.server)
				{
					tagInfo = new TagInfo(this.sharedGUIdata.dragItemId, null);
				}
				else
				{
					tagInfo = new TagInfo(this.sharedGUIdata.dragItemId, null);
				}

				// The menu is detached during the rebuild; for a right-click it is attached again
				// at the end, and WinForms then shows it when the click completes.
				this.ContextMenu = null;
				this.pictureBox1.ContextMenu = null;
				if (e.Button == MouseButtons.Right)
				{
					if (this.sharedGUIdata.dragItemId == null)
					{
						this.pictureBox1.ContextMenu = null;
						return;
					}
					if (tagInfo != null)
					{
                        if (this.sharedGUIdata.dragItemId.TypeOfID != ItemType.map)
						    sharedGUIdata.selectItem(tagInfo);
					}
					// Every action starts disabled and is enabled only for the item type and the
					// permissions serverData.isAllowed grants for this item. Map items get no
					// enabled actions.
					this.menuItemActivateOutput.Visible = false;
					this.menuItemLiveWindow.Enabled = false;
					this.menuItemLatestAlarm.Enabled = false;
                    this.menuItemOperational.Enabled = false;
					this.menuItemAlarmStatus.Enabled = false;
					this.menuItemDestination.Enabled = false;
                    if (this.sharedGUIdata.dragItemId.TypeOfID != ItemType.map)
					{
                        if (this.sharedGUIdata.dragItemId.TypeOfID == ItemType.server)
						{
							this.itemID = this.sharedGUIdata.dragItemId;
							// Operational
							if (serverData.isAllowed("operationalack", itemID.ID))
							{
								this.menuItemOperational.Enabled = true;
							}
							// Latest alarm
							ServerSessionInfo ssi = this.serverData.getSSI(itemID.ID);
							// "Latest alarm" is offered when the server's second view-state
							// character is not 'A', the same character drawIcon reads for the mail
							// indicator.
							if (ssi != null && ssi.getViewState()[1] != 'A')
							{
								this.menuItemLatestAlarm.Enabled = true;
							}

							// Alarm status
							if (serverData.isAllowed("managealarms", itemID.ID))
							{
								menuItemAlarmStatus.Enabled = true;
							}
						}
                        else if (this.sharedGUIdata.dragItemId.TypeOfID == ItemType.output)
                        {
                            this.itemID = this.sharedGUIdata.dragItemId;
                            this.menuItemActivateOutput.Visible = true;
                        }
						else
						{
							this.itemID = this.sharedGUIdata.dragItemId;
							// Operational
							if (serverData.isAllowed("operationalack", itemID.ID))
							{
								this.menuItemOperational.Enabled = true;
							}
							//Live window
                            if (serverData.isAllowed("viewvideo", itemID.ID) && itemID.TypeOfID == ItemType.camera && serverData.cameraEnabled(itemID))
							{
								this.menuItemLiveWindow.Enabled = true;
							}
							// Latest alarm
							BaseInfo bi = serverData.getBaseInfo(itemID); // This is the map config
							// Status from the current drawing response, when present, takes
							// precedence over the configuration copy for the alarm check.
							BaseInfo bi2 = (BaseInfo)this.baseInfos[itemID.ID]; // This is the map status
							if (bi2 != null)
							    bi = bi2;
							
							if (bi != null && bi.statusView[1] != 'A')
							{
								this.menuItemLatestAlarm.Enabled = true;
							}

							// Alarm status
							if (serverData.isAllowed("managealarms", itemID.ID))
							{
								menuItemAlarmStatus.Enabled = true;
							}

							// Video destinations 
                            if (this.serverData.videoDestinations.Count > 0 && itemID.TypeOfID == ItemType.camera)
							{
								menuItemDestination.Enabled = true;
								menuItemDestination.MenuItems.Clear();
								foreach (VideoDestinationDetail vd in this.serverData.videoDestinations)
								{
									MenuItem newItem = new MenuItem(vd.name);
									newItem.Click += new System.EventHandler(this.click_DestinationActivation);
									menuItemDestination.MenuItems.Add(newItem);
								}
							}
                            // User events of subtype 1 get a separator and a trigger item. These
                            // go into _plugInMenuItems so the next mouse-down removes them.
                            if (itemID.TypeOfID == ItemType.userEvent && itemID.SubType == 1)
                            {
                                MenuItem mi1 = new MenuItem("-");
                                this.contextMenu1.MenuItems.Add(mi1);
                                _plugInMenuItems.Add(mi1);
                                MenuItem mi2 = new MenuItem(this.sharedGUIdata.stringResourceManager.GetString("MapMenuItem_TriggerEvent"));
                                mi2.Tag = this.itemID;
                                mi2.Click += new EventHandler(OnActivateEvent);
                                this.contextMenu1.MenuItems.Add(mi2);
                                _plugInMenuItems.Add(mi2);

                            }
                            // Camera plugin stuff
                            if (itemID.TypeOfID == ItemType.plugin)
                            {
                                MenuItem mih = new MenuItem("-");
                                this.contextMenu1.MenuItems.Add(mih);
                                _plugInMenuItems.Add(mih);

                                PlugInItem resultItem = serverData.getPlugInItem(itemID.ID);
                                PlugInItemTypeDefinition pt = null;
                                if (resultItem != null)
                                {
                                    pt = serverData.PlugInItemType(resultItem.PlugInType);
                                }
                                // populate context menu
                                this._plugInContextMenuCommands = new Hashtable();
                                if (resultItem != null && pt != null && pt.contextMenu != null)
                                {
                                    // Top-level captions are sorted; a Hashtable value becomes a
                                    // submenu and any other value is a command sent on click.
                                    ArrayList mainItems = new ArrayList(pt.contextMenu.Keys);
                                    mainItems.Sort();
                                    foreach (string cm in mainItems)
                                    {
                                        object cmt = pt.contextMenu[cm];
                                        MenuItem pcm = new MenuItem(cm);

                                        contextMenu1.MenuItems.Add(pcm);
                                        _plugInMenuItems.Add(pcm);
                                        if (cmt is Hashtable)
                                        {
                                            AddContextMenu(pcm, (Hashtable)cmt);
                                        }
                                        else
                                        {
                                            _plugInContextMenuCommands.Add(cm, cmt);
                                            pcm.Click += new System.EventHandler(this.click_PlugInContextMenuCommand);
                                        }
                                    }
                                }
                            }
						}
					}
					this.pictureBox1.ContextMenu = this.contextMenu1;
					return;
				}
				else
				{
					this.pictureBox1.ContextMenu = null;
					if (this.sharedGUIdata.dragItemId == null)
					{
						return;
					}

					// In configuration mode a left press on an object selects it, unless it is a
					// map, and starts a drag instead of navigating.
					if (this.sharedGUIdata.configMode && e.Button == MouseButtons.Left)
					{
                        if (tagInfo != null && tagInfo.itemID.TypeOfID != ItemType.map)
						    this.sharedGUIdata.selectItem(tagInfo);
						pictureMouseDownConfig(sender, e);
						return;
					}
				}

				// Outside configuration mode a click on a map object opens that map, and any other
				// object becomes the shared selection.
				if (tagInfo != null)
				{
                    if (tagInfo.itemID.TypeOfID == ItemType.map)
					{
                        CurrentMapId = tagInfo.itemID.ID;
					}
					else
					{
						this.sharedGUIdata.selectItem(tagInfo);
					}
				}
				this.sharedGUIdata.dragItemId = null;
			}
		}
        private void OnActivateEvent(object sender, System.EventArgs e)
        {
            if (this.itemID != null)
            {
                // The 0 is passed as the status value because triggering an event carries no
                // until-time, unlike the snooze and alarm-disable commands.
                serverData.serverCommandThread.SetItemStatus("ACTIVATEEVENT", this.itemID, 0);
            }
        }

		private void AddContextMenu(MenuItem parentMenu, Hashtable h)
		{
			// Submenus are built in Hashtable order, unsorted. String values become commands and
			// Hashtable values nest further; other values give an entry with no action.
			foreach (string sub in h.Keys)
			{
				object cmt1 = h[sub];
				MenuItem pcm1 = new MenuItem(sub);
					
				parentMenu.MenuItems.Add(pcm1);
				if (cmt1 is string)
				{
					_plugInContextMenuCommands.Add(sub, cmt1);
					pcm1.Click += new System.EventHandler(this.click_PlugInContextMenuCommand);
				}
				else if (cmt1 is System.Collections.Hashtable)
				{
					AddContextMenu(pcm1, (Hashtable)cmt1);
				}
			}
		}

		public void pictureMouseDownConfig(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A second press within 0.5 s (5,000,000 ticks) of the last drag start is handled as a
			// double-click.
			if (this.sharedGUIdata.dragTicks + (int)(50 * 100000) > DateTime.Now.Ticks)
			{
				pictureMouseDblClick(sender, e);
				return;			
			}

			// Hit testing needs a Graphics for caption measurement, so it is made from the
			// displayed frame; pictureBox1.Image must already have been set by a redraw.
			Graphics g = Graphics.FromImage(this.pictureBox1.Image);
			lock (this.cameraMap)
			{
				foreach (MapObjectPosition cp in this.cameraMap.Values)
				{
                    DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, g);
                    // Check for the selection inside of the icon
                    if ((e.X > item.X + item.TextOffsetX && e.X < item.X + item.iconSize - item.TextOffsetX &&
                         e.Y > item.Y && e.Y < item.Y + item.Height))
					{
						// The grab point relative to the object is stored so the drag form and
						// drop position follow the cursor from the same point.
						this.sharedGUIdata.dragItemId = cp.itemID;
						this.sharedGUIdata.offsetX = e.X - item.X;
						this.sharedGUIdata.offsetY = e.Y - item.Y;
						this.sharedGUIdata.dragTicks = DateTime.Now.Ticks;
						this.buildDragForm(item);

						// DoDragDrop blocks until the drop. mapDragDrop answers Move when the
						// target map did not contain the item, so a drag into another map deletes
						// the object here. A drop on the same map answers Copy and keeps it.
						DragDropEffects effect = this.pictureBox1.DoDragDrop(this.sharedGUIdata.dragItemId,DragDropEffects.Copy | DragDropEffects.Move);
						if (effect == DragDropEffects.Move) 
						{
							this.serverData.deletemapObjectPosition(this.currentMapId, cp.itemID.ID);
						} 
                        if (this.formDrag != null)
                            this.formDrag.Visible = false;

						return;
					}
				}
			}        
			this.sharedGUIdata.dragItemId = null;
		}

		public void pictureMouseDblClick(object sender, System.EventArgs e)
		{
			if (this.sharedGUIdata.configMode)
			{
				try
				{
					// When a drag recorded a pre-drag position, the object is put back there and
					// saved. This undoes the move made by the first click of a double-click.
					if (this.sharedGUIdata.preDragX != 0 && this.sharedGUIdata.preDragY != 0 &&
						this.sharedGUIdata.preDragId != null && this.sharedGUIdata.dragItemId != null)
					{
						MapObjectPosition cp;
						lock (this.cameraMap)
						{
							cp = (MapObjectPosition)this.cameraMap[this.sharedGUIdata.preDragId.ID];
							if (cp != null)
							{
								cp.x = this.sharedGUIdata.preDragX;
								cp.y = this.sharedGUIdata.preDragY;
								this.serverData.createmapObjectPosition(cp);
							}
						}
					}
                    // Double-clicking a map object opens it; either way the drag item is cleared.
                    if (this.sharedGUIdata.dragItemId != null && this.sharedGUIdata.dragItemId.TypeOfID == ItemType.map)
					{
                        CurrentMapId = this.sharedGUIdata.dragItemId.ID;
                        this.sharedGUIdata.dragItemId = null;
					}
					else
					{
						this.sharedGUIdata.dragItemId = null;
					}
				}
				catch (SocketException ex)
				{
                    // A lost connection is reported to serverData with the method where it
                    // happened.
                    EnvContainer.Instance.serverData.ServerLost(new StackFrame(true).GetMethod(), ex);
				}
			}
		}

		public void pictureMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void showLatestAlarm(object sender, System.EventArgs e)
		{
			// Passes 0 to the shared alarm-detail view; the object is the one just selected by the
			// right-click.
			this.sharedGUIdata.showAlarmDetail(0);
		}

		private void onHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			this.sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}

		private void showLiveWindow(object sender, System.EventArgs e)
		{
			// Live video for the last right-clicked camera, requested with the "default" string.
			this.serverData.serverCommandThread.getLiveVideo(this.itemID.ID, true, 0, "default");
		}

        private void ActivateOutput(object sender, System.EventArgs e)
        {
            if (this.itemID != null)
            {
                // Sends an ActivateOutputRequest for the right-clicked output through the command
                // thread.
                this.serverData.serverCommandThread.ExecuteServerRequest(
                    null,
                    new ServerRequest(
                                    106,
                                    new ActivateOutputRequest(this.itemID),
                                    null,
                                    0,
                                    999));
            }
        }
		private void OnStartSmartClient(object sender, System.EventArgs e)
		{
			// Same request as showLiveWindow but with "SCS" as the last argument.
			this.serverData.serverCommandThread.getLiveVideo(this.itemID.ID, true, 0, "SCS");
		}
		private void SelectDeviceSnooze(object sender, System.EventArgs e)
		{
			// The dialog shows the object's name; only an OK result sends a SNOOZE whose value is
			// the dialog's until-ticks.
			string objectName = this.serverData.getNameFromId(this.itemID);
			

			SnoozeEntryForm snoozeForm = new SnoozeEntryForm(objectName);
			
			if (snoozeForm.ShowDialog() == DialogResult.OK)
			{
				this.serverData.serverCommandThread.SetItemStatus("SNOOZE", this.itemID, snoozeForm.SnoozeUntilTicks);			
			}
		}
		
		private void setCameraSnoozeEnd(object sender, System.EventArgs e)
		{
			this.serverData.serverCommandThread.SetItemStatus("SNOOZEEND", this.itemID, 0);
		}
		private void setCameraSnoozeOnce(object sender, System.EventArgs e)
		{
			// Sends SNOOZE with -1 instead of ticks chosen in a dialog.
			this.serverData.serverCommandThread.SetItemStatus("SNOOZE", this.itemID, -1);
		}

		private void SelectDisableAlarms(object sender, System.EventArgs e)
		{
			// Works like SelectDeviceSnooze: only an OK result sends DISABLEALARMS with the
			// dialog's until-ticks.
			string objectName = this.serverData.getNameFromId(this.itemID);

            AlarmDisableForm disableForm = new AlarmDisableForm(objectName);
			
			if (disableForm.ShowDialog() == DialogResult.OK)
			{
				this.serverData.serverCommandThread.SetItemStatus("DISABLEALARMS", this.itemID, disableForm.DisableUntilTicks);			
			}
		}

		private void setObjectDisableEnd(object sender, System.EventArgs e)
		{
			serverData.serverCommandThread.SetItemStatus("DISABLEALARMSEND", this.itemID, 0);
		}
		public void MapGoUpOneLevel()
		{
			// "root" has no parent. Otherwise the parent ID comes from the last received mapInfo,
			// so nothing happens before a drawing has arrived.
			if (this.currentMapId.Equals("root"))
			{
				return;
			}
			if (this.mapInfo != null)
			{
				if (this.mapInfo.parent != null)
				{
					CurrentMapId = this.mapInfo.parent;
				}
			}
		}
		public void MapToTop()
		{
			// Compared first because the CurrentMapId setter always sends a new server request.
			if (this.currentMapId != "root")
			{
				CurrentMapId = "root";
			}
		}
		#region Drag and drop event handlers

		private void mapQueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
		}

		public void mapOnDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the item types that can be placed on a map accept a drop; any other drag shows
			// the no-drop cursor.
			if (this.sharedGUIdata.dragItemId == null || 
				(
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.server &&
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.camera &&
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.userEvent &&
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.output &&
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.map &&
                   this.sharedGUIdata.dragItemId.TypeOfID != ItemType.plugin
                ) 
				)
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			// Drag coordinates are screen based; the form is kept under the cursor minus the grab
			// offset. Near the control's edges it is sent behind other windows.
			Point ptScreen = new Point(e.X - this.sharedGUIdata.offsetX, e.Y - this.sharedGUIdata.offsetY);
			Point ptPic = this.PointToClient(ptScreen);
            if (ptPic.X < 0 || ptPic.Y < 34 || ptPic.Y > this.Height - 20 || ptPic.X > this.Width - 30)
			{
				this.formDrag.SendToBack();
			} 
			else 
			{
				this.formDrag.BringToFront();
			}

			// Drags started from the navigation tree copy a new object onto the map; drags started
			// on the map move an existing one.
			if (this.sharedGUIdata.NavigationDragStart)
			{
				e.Effect = DragDropEffects.Copy;
			} 
			else 
			{
				e.Effect = DragDropEffects.Move;
			}
			this.formDrag.Location = ptScreen;

		}

		internal void mapDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A visible drag form means the drag started on this map, and pictureMouseDownConfig
			// already built it.
			if (this.formDrag != null && this.formDrag.Visible)
			{
				// we already have created an object by holding down the left mouse button
				// In this mode we operate in move mode
				return;
			}

			if (this.sharedGUIdata.dragItemId == null)
			{
				return;
			}
			e.Effect = DragDropEffects.Copy;
			// An external item gets a throwaway position with negative text offsets. The drag form
			// then draws its caption origin at the cursor, which is where mapDragDrop expects it.
			MapObjectPosition cp = new MapObjectPosition(this.currentMapId, this.sharedGUIdata.dragItemId, 10, 10, "");
			DrawObject item = new DrawObject(cp, sharedGUIdata, serverData, this, Graphics.FromImage(this.pictureBox1.Image));
			item.X = -item.TextOffsetX;
			item.Y = -item.TextOffsetY;

			this.buildDragForm(item);
			this.formDrag.Location = this.pictureBox1.PointToScreen(new Point(e.X, e.Y));
			this.formDrag.BringToFront();
		}
		private void mapDragLeave(object sender, System.EventArgs e)
		{

		}
        internal void dragDropCleanup()
        {
            if (this.formDrag != null)
                this.formDrag.Visible = false;
            // Dropped, not disposed, so the next drag creates a fresh form through buildDragForm.
            this.formDrag = null;
        }

		private void mapLostFocus(object sender, System.EventArgs e)
		{
		}

		internal void mapDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (this.sharedGUIdata.dragItemId == null)
				return;
			try
			{
				// The drop target reads the drop point and the drag form's text offsets, and
				// converts them to the 0..1000 map scale through PhysToConfigCheck.
				this.formDrag.Visible = false;
				Point ptScreen = new Point(e.X, e.Y);
				Point ptPic = this.pictureBox1.PointToClient(ptScreen);

				lock (this.cameraMap)
				{
					MapObjectPosition cp = (MapObjectPosition)this.cameraMap[this.sharedGUIdata.dragItemId.ID];
					// An item not yet on this map is created at the drop point and the drag
					// reports Move. This also tells a source map to delete its copy.
					if (cp == null)
					{
						Point xx = PhysToConfigCheck(ptPic.X - this.sharedGUIdata.offsetX - this.formDrag.drawObject.TextOffsetX, ptPic.Y - this.sharedGUIdata.offsetY - this.formDrag.drawObject.TextOffsetY);
						this.serverData.createmapObjectPosition(new MapObjectPosition(this.currentMapId, this.sharedGUIdata.dragItemId, xx.X, xx.Y, ""));
						e.Effect = DragDropEffects.Move;
					}
					else
					{
						// For an existing object, the old coordinates are kept as pre-drag values
						// for the double-click undo, then the object is moved and saved, and the
						// drag reports Copy.
						this.sharedGUIdata.offsetX += this.formDrag.drawObject.TextOffsetX; 
						this.sharedGUIdata.offsetY += this.formDrag.drawObject.TextOffsetY; 
						this.sharedGUIdata.preDragX = cp.x;
						this.sharedGUIdata.preDragY = cp.y;
						this.sharedGUIdata.preDragId = this.sharedGUIdata.dragItemId; 
						Point p = PhysToConfigCheck(ptPic.X - this.sharedGUIdata.offsetX, ptPic.Y - this.sharedGUIdata.offsetY);
						cp.x = p.X;
						cp.y = p.Y;
						this.serverData.createmapObjectPosition(cp);
						e.Effect = DragDropEffects.Copy;
					}
				}

				// Shared drag state is reset, and the map is fetched again so the drawing shows
				// the stored positions.
				this.sharedGUIdata.dragItemId = null;
				this.sharedGUIdata.offsetX = 0;
				this.sharedGUIdata.offsetY = 0;
                this.serverData.serverCommandThread.getMapDraw(currentMapId);
			}
			catch (SocketException ex)
			{
                EnvContainer.Instance.serverData.ServerLost(new StackFrame(true).GetMethod(), ex);
			}
		}
		internal void controlEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}
        internal void controlLeave(object sender, System.EventArgs e)
		{
        }
        #endregion
    }
}
