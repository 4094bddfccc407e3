using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Util;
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

        public SharedGUIdata(string ProjectName)
        {
            // Each new instance replaces Instance, so the last one constructed wins.
            Instance = this;
            stringResourceManager = new ResourceManager(ProjectName + ".Resources.Strings", typeof(SharedGUIdata).Assembly);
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
