using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Shared
{
    public class SharedGUIdata
    {
        static public SharedGUIdata Instance { get; private set; }

        public string helpFileName = "";

        /// <summary>
        /// The project's strings (ProjectName.Resources.Strings).
        /// </summary>
        public ResourceManager stringResourceManager;

        /// <summary>
        /// The layout settings of the client; the program loads them.
        /// </summary>
        public GUISettings GUIsettings;

        // The state of the navigation trees and maps that the panels share.
        public TreeNode treeNodeUnderMouse;
        public TagInfo currSelectedItem;
        public Form openDialog;
        public bool configMode;
        public bool redraw;
        public bool navigationFollowFlag;
        public bool beepMode;
        public bool beepContinuesMode;
        public bool NavigationDragStart;
        public bool ServerTreeUpdateInProgress;
        public string DisplayName = "";
        public string DemoMode = "";
        public int MaxPriorityInNEW;
        public Font defaultMapFont;
        public ImageList allIcons;

        /// <summary>
        /// The server and the item that the information panel shows.
        /// </summary>
        public Guid ActiveServerInfoId = Guid.Empty;
        public string ActiveBaseInfoId = "";

        /// <summary>
        /// The ids of the maps that the map panels show.
        /// </summary>
        public ArrayList CurrentMapIdList = new ArrayList();

        /// <summary>
        /// The alarm definitions that are disabled, as the server last reported them.
        /// </summary>
        public Hashtable ConfigAlarmDisabled
        {
            get { return configAlarmDisabled; }
            set
            {
                configAlarmDisabled = value;
                ConfigAlarmDisabledChangedEvent?.Invoke();
            }
        }

        private Hashtable configAlarmDisabled;

        /// <summary>
        /// Whether the alarm overview shows its navigation tree; a change is announced.
        /// </summary>
        public bool AlarmNavigationTree
        {
            get { return alarmNavigationTree; }
            set
            {
                alarmNavigationTree = value;
                AlarmNavigationTreeEvent?.Invoke();
            }
        }

        private bool alarmNavigationTree;

        /// <summary>
        /// A control whose thread is the UI thread, for work that background threads hand on.
        /// </summary>
        public Control ControlOnUiThread;

        public delegate void selectItemDelegate(TagInfo ti);
        public delegate void dragDropCleanupDelegate();
        public delegate void currentMapChangedDelegate(string mapId);
        public delegate void alarmUpdateDelegate(long idnum);
        public delegate bool ShowAlarmDetailDelegate(long idnum);
        public delegate void videoDestinationChangedDelegate();

        public event selectItemDelegate selectItemEvent;
        public event dragDropCleanupDelegate dragDropCleanupEvent;
        public event currentMapChangedDelegate currentMapChangedEvent;
        public event alarmUpdateDelegate alarmUpdateEvent;
        public event ShowAlarmDetailDelegate showAlarmDetailEvent;
        public event videoDestinationChangedDelegate videoDestinationChangedEventOpen;
        public event VoidFunctionDelegate GUIsettingsChangedEvent;
        public event VoidFunctionDelegate ViewFilterValueChangedEvent;
        public event VoidFunctionDelegate PriorityDefinitionValueChangedEvent;
        public event VoidFunctionDelegate AlarmNavigationTreeEvent;
        public event VoidFunctionDelegate ConfigAlarmDisabledChangedEvent;

        /// <summary>
        /// Makes the item the selected one in every panel (null: none).
        /// </summary>
        public void selectItem(TagInfo ti)
        {
            currSelectedItem = ti;
            selectItemEvent?.Invoke(ti);
        }

        /// <summary>
        /// Ends a drag: the panels drop what they show of it.
        /// </summary>
        public void dragDropCleanup()
        {
            dragDropCleanupEvent?.Invoke();
        }

        public void currentMapChanged(string mapId)
        {
            currentMapChangedEvent?.Invoke(mapId);
        }

        /// <summary>
        /// A click on an alarm's button in the information panel: the alarm (the button's tag) is
        /// updated in the alarm grid.
        /// </summary>
        public void alarmUpdate(object sender, EventArgs e)
        {
            alarmUpdateEvent?.Invoke((long)((Control)sender).Tag);
        }

        /// <summary>
        /// Shows the alarm's details (0: those of the selected map item); false when no panel
        /// shows them.
        /// </summary>
        public bool showAlarmDetail(long idnum)
        {
            return showAlarmDetailEvent != null && showAlarmDetailEvent(idnum);
        }

        public void videoDestinationChanged()
        {
            videoDestinationChangedEventOpen?.Invoke();
        }

        public void ViewFilterValueChanged()
        {
            ViewFilterValueChangedEvent?.Invoke();
        }

        public void toggleConfigMode()
        {
            configMode = !configMode;
        }

        public void toggleBeepMode()
        {
            beepMode = !beepMode;
        }

        public void toggleBeepContinuesMode()
        {
            beepContinuesMode = !beepContinuesMode;
        }

        // A drag from a tree or a map: the item, the map it left, the grab offset, the start time
        // and the item's place before the drag.
        public ItemID dragItemId;
        public string dragMapId;
        public int offsetX;
        public int offsetY;
        public long dragTicks;
        public ItemID preDragId;
        public int preDragX;
        public int preDragY;

        /// <summary>
        /// The alarm priorities, as the server last sent them; a change is announced.
        /// </summary>
        public PriorityDefinition PriorityDefinition
        {
            get { return priorityDefinition; }
            set
            {
                priorityDefinition = value;
                PriorityDefinitionValueChangedEvent?.Invoke();
            }
        }

        private PriorityDefinition priorityDefinition = new PriorityDefinition();

        // The icons of the trees (allIcons): one index each. The tree holds no icon images, so
        // each is a blank 16x16 bitmap; the indexes stay distinct, as callers tell disabled items
        // by their icon index.
        public int folderClosedIx = 0;
        public int serverIconIx = 1;
        public int serverOfflineIconIx = 2;
        public int cameraIconIx = 3;
        public int cameraDisabledIx = 4;
        public int inputIconIx = 5;
        public int inputDisabledIconIx = 6;
        public int outputIconIx = 7;
        public int outputDisabledIconIx = 8;
        public int mapIconIx = 9;
        public int userIconIx = 10;
        public int userUsersIx = 11;
        public int userGroupIx = 12;
        public int userRoleIx = 13;
        public int alarmIconIx = 14;
        public int alarmDisabledIconIx = 15;
        public int filterIconIx = 16;
        public int destIx = 17;
        public int timeProfileIx = 18;
        public int editIconIx = 19;
        public int StateIconIx = 20;
        public int PriorityIconIx = 21;
        public int plugInIconIx = 22;
        // Maps in the tree, one icon per state colour: black, green, yellow, orange, red.
        private int mapStateIx = 23;
        private const int TreeIconCount = 28;

        // The map icons (MapIcons16/24/32): the state frames and alarm badges first, then one
        // icon per item kind; blank bitmaps of each size.
        public int MapIconBlack = 0;
        public int MapIconGreen = 1;
        public int MapIconYellow = 2;
        public int MapIconOrange = 3;
        public int MapIconRed = 4;
        public int MapIconRedFlash = 5;
        public int MapIconMail = 6;
        public int MapIconMailRed = 7;
        private const int MapIconServer = 8, MapIconCamera = 9, MapIconInput = 10, MapIconOutput = 11,
            MapIconMap = 12, MapIconEvent = 13, MapIconPlugIn = 14, MapIconUnknown = 15, MapIconCount = 16;
        public Bitmap[] MapIcons16;
        public Bitmap[] MapIcons24;
        public Bitmap[] MapIcons32;

        /// <summary>
        /// The first icon index of each plug-in type (Guid) in allIcons and in the map icons; a
        /// plug-in item adds its own IconIndex. Types with no icons of their own have no entry.
        /// </summary>
        public Hashtable PlugInTypeToAllIconIX = new Hashtable();
        public Hashtable PlugInTypeToMapIX = new Hashtable();

        private static Bitmap[] BlankIcons(int count, int size)
        {
            Bitmap[] icons = new Bitmap[count];
            for (int i = 0; i < count; i++)
                icons[i] = new Bitmap(size, size);
            return icons;
        }

        /// <summary>
        /// The tree icon of an item kind.
        /// </summary>
        public int ToIconIX(ItemType type)
        {
            switch (type)
            {
                case ItemType.server:
                case ItemType.servers:
                    return serverIconIx;
                case ItemType.camera:
                    return cameraIconIx;
                case ItemType.input:
                    return inputIconIx;
                case ItemType.output:
                    return outputIconIx;
                case ItemType.map:
                case ItemType.maps:
                    return mapIconIx;
                case ItemType.user:
                    return userIconIx;
                case ItemType.users:
                    return userUsersIx;
                case ItemType.usergroup:
                case ItemType.groups:
                    return userGroupIx;
                case ItemType.role:
                case ItemType.roles:
                case ItemType.rolemember:
                    return userRoleIx;
                case ItemType.alarm:
                case ItemType.alarms:
                    return alarmIconIx;
                case ItemType.filter:
                    return filterIconIx;
                case ItemType.destination:
                case ItemType.destinations:
                    return destIx;
                case ItemType.alarmTime:
                case ItemType.alarmTimes:
                    return timeProfileIx;
                case ItemType.plugin:
                    return plugInIconIx;
                default:
                    return folderClosedIx;
            }
        }

        /// <summary>
        /// The tree icon of an item in its server's state: a server whose session is not open
        /// shows offline.
        /// </summary>
        public int ToIconStateIX(ItemID itemID, ServerSessionInfo ssi)
        {
            if (itemID.TypeOfID == ItemType.server && ssi != null && ssi.getState() != ServerSessionInfo.SessionState.open)
                return serverOfflineIconIx;
            return ToIconIX(itemID.TypeOfID);
        }

        /// <summary>
        /// The map icon (MapIcons16/24/32) of an item kind.
        /// </summary>
        public int ToIndexStateIX(ItemID itemID)
        {
            switch (itemID.TypeOfID)
            {
                case ItemType.server: return MapIconServer;
                case ItemType.camera: return MapIconCamera;
                case ItemType.input: return MapIconInput;
                case ItemType.output: return MapIconOutput;
                case ItemType.map: return MapIconMap;
                case ItemType.userEvent: return MapIconEvent;
                case ItemType.plugin: return MapIconPlugIn;
                default: return MapIconUnknown;
            }
        }

        /// <summary>
        /// The tree icon of a map in a view state ("1A": its first character is the colour, as
        /// the maps draw it: '4' black, '1' green, '3' yellow, '6' orange, else red).
        /// </summary>
        public int imageIx(string status)
        {
            char c = string.IsNullOrEmpty(status) ? '2' : status[0];
            switch (c)
            {
                case '4': return mapStateIx;
                case '1': return mapStateIx + 1;
                case '3': return mapStateIx + 2;
                case '6': return mapStateIx + 3;
                default: return mapStateIx + 4;
            }
        }

        /// <summary>
        /// The default (localised) text of an alarm state; states the project has no text for
        /// (plug-in alarms) show as their number.
        /// </summary>
        public string GetStateTextDefault(AlarmInfo.stateEnum state)
        {
            string text = null;
            if (Enum.IsDefined(typeof(AlarmInfo.stateEnum), state))
                text = stringResourceManager.GetString("STATE_" + state);
            return text ?? AlarmInfo.getDisplayNameDefault(state);
        }

        /// <summary>
        /// The text of an alarm state: the name the settings give the operator, else its default.
        /// </summary>
        public string GetStateText(AlarmInfo.stateEnum state)
        {
            string text = GUIsettings?.AlarmStateAvailable?[(int)state] as string;
            return text ?? GetStateTextDefault(state);
        }

        /// <summary>
        /// Whether the state is made available to the operator (all are until the settings say).
        /// </summary>
        public bool StateAvailable(AlarmInfo.stateEnum state)
        {
            Hashtable available = GUIsettings?.AlarmStateAvailable;
            return available == null || available.Count == 0 || available.ContainsKey((int)state);
        }

        /// <summary>
        /// How a menu item of a panel shows its setting.
        /// </summary>
        public enum MenuType
        {
            Tickmark
        }

        /// <summary>
        /// The panels' setting menu items, with how each shows its setting.
        /// </summary>
        public Hashtable MenuItems = new Hashtable();

        public void AddMenuItem(MenuItem menuItem, MenuType menuType)
        {
            MenuItems[menuItem] = menuType;
        }

        public delegate void keyPressedDelegate(Keys keyData);
        public event keyPressedDelegate keyPressedEvent;

        /// <summary>
        /// A key released in a panel or the main window: handed on to those that listen.
        /// </summary>
        public void keyPressed(Keys keyData)
        {
            keyPressedEvent?.Invoke(keyData);
        }

        public SharedGUIdata(string ProjectName)
        {
            // Each new instance replaces Instance, so the last one constructed wins.
            Instance = this;
            stringResourceManager = new ResourceManager(ProjectName + ".Resources.Strings", typeof(SharedGUIdata).Assembly);
            allIcons = new ImageList();
            allIcons.Images.AddRange(BlankIcons(TreeIconCount, 16));
            MapIcons16 = BlankIcons(MapIconCount, 16);
            MapIcons24 = BlankIcons(MapIconCount, 24);
            MapIcons32 = BlankIcons(MapIconCount, 32);
        }
        
        public void HelpRequested(Control control)
        {
            // Topic opened when the control's Tag holds no ControlTag.
            int cmdId = 15;

            if (control.Tag != null && control.Tag is ControlTag)
            {
                ControlTag temp = (ControlTag)control.Tag;
                cmdId = temp.helpId;
            }

            Help.ShowHelp(control, helpFileName, HelpNavigator.TopicId, "" + cmdId);
        }
    }
}
