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
        public bool AlarmNavigationTree;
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
        public Hashtable ConfigAlarmDisabled;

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
