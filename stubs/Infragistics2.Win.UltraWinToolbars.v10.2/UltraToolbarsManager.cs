// Stand-in for Infragistics.Win.UltraWinToolbars: the toolbars manager with its tools (buttons,
// state buttons and popup menus, which share their caption and enabled state by key), its toolbars
// (shown as tool strips in the dock area of their side), the context menus that it gives controls and
// the popup menus it shows (BeforeToolDropdown as one opens); a click on a menu item or toolbar button raises ToolClick with the
// manager's tool of that key (a state button toggles first), and so does a tool's shortcut key pressed
// in the manager's container unless BeforeShortcutKeyProcessed cancels it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public delegate void BeforeShortcutKeyProcessedEventHandler(object sender, BeforeShortcutKeyProcessedEventArgs e);

    public class BeforeShortcutKeyProcessedEventArgs : CancelEventArgs
    {
        public BeforeShortcutKeyProcessedEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; }
    }

    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; }
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; }
    }

    public enum ToolDisplayStyle
    {
        Default,
        ImageOnlyOnToolbars,
        TextOnlyInMenus,
        TextOnlyAlways,
        ImageAndText
    }

    public enum StateButtonMenuDisplayStyle
    {
        DisplayCheckmark,
        DisplayToolImage,
        WithCheckmarkWhenChecked
    }

    /// <summary>The small images of a tool.</summary>
    public class AppearancesSmall
    {
        public Infragistics.Win.Appearance Appearance { get; set; }
    }

    public class SharedProps : ToolPropsBase
    {
    }

    public class ToolPropsBase
    {
        public string Caption { get; set; }
        public string Category { get; set; }
        public string CustomizerCaption { get; set; }
        public string CustomizerDescription { get; set; }
        public string ToolTipText { get; set; }
        public bool Enabled { get; set; } = true;
        public Shortcut Shortcut { get; set; }
        public bool Visible { get; set; } = true;
        public int MergeOrder { get; set; }
        public object Tag { get; set; }
        public AppearancesSmall AppearancesSmall { get; } = new AppearancesSmall();
        public ToolDisplayStyle DisplayStyle { get; set; }
        public int Priority { get; set; }
    }

    // The settings of one instance of a tool on a toolbar or menu.
    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
        /// <summary>Whether the tool shows in this toolbar or menu; Default: it does (as its shared Visible says).</summary>
        public Infragistics.Win.DefaultableBoolean Visible { get; set; }
    }

    public abstract class ToolBase
    {
        protected ToolBase(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public SharedProps SharedProps { get; } = new SharedProps();

        // The designer applies the tool's resources to its shared settings through this name.
        public SharedProps SharedPropsInternal => SharedProps;

        public string ForceApplyResources { get; set; }

        public InstanceProps InstanceProps { get; } = new InstanceProps();
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key)
        {
        }
    }

    /// <summary>A button that is checked or not; a click toggles it.</summary>
    public class StateButtonTool : ButtonTool
    {
        public StateButtonTool(string key) : base(key)
        {
        }

        /// <summary>A state button of an option set: checking it unchecks the set's other buttons.</summary>
        public StateButtonTool(string key, string optionSetKey) : base(key)
        {
            OptionSetKey = optionSetKey;
        }

        public string OptionSetKey { get; }

        public bool Checked { get; set; }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key)
        {
        }

        public ToolsCollection Tools { get; } = new ToolsCollection();
    }

    public class ToolsCollection : ToolsCollectionBase
    {
    }

    public class ToolsCollectionBase : Collection<ToolBase>
    {
        public ToolBase this[string key]
        {
            get
            {
                foreach (var tool in this)
                    if (tool.Key == key)
                        return tool;
                throw new ArgumentException("No tool has the key " + key, nameof(key));
            }
        }

        public void AddRange(ToolBase[] tools)
        {
            foreach (var tool in tools)
                Add(tool);
        }
    }

    /// <summary>A toolbar: instances of the manager's tools, docked on one side of its container.</summary>
    public class UltraToolbar
    {
        public UltraToolbar(string key)
        {
            Key = key;
        }

        public string Key { get; }
        public string Text { get; set; }
        public DockedPosition DockedPosition { get; set; } = DockedPosition.Top;
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public bool IsMainMenuBar { get; set; }
        public bool Visible { get; set; } = true;
        public ToolsCollection NonInheritedTools { get; } = new ToolsCollection();
        public ToolsCollection Tools => NonInheritedTools;
    }

    public class ToolbarsCollection : Collection<UltraToolbar>
    {
        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (var toolbar in toolbars)
                Add(toolbar);
        }
    }

    public class UltraToolbarsManager : Component, ISupportInitialize, IMessageFilter
    {
        private ContainerControl _container;

        public UltraToolbarsManager(IContainer container)
        {
            container?.Add(this);
        }

        public event ToolClickEventHandler ToolClick;

        public event BeforeShortcutKeyProcessedEventHandler BeforeShortcutKeyProcessed;

        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public ToolsCollection Tools { get; } = new ToolsCollection();

        public ToolbarsCollection Toolbars { get; } = new ToolbarsCollection();

        public string SettingsKey { get; set; }

        public Infragistics.Win.DefaultableBoolean AlwaysShowMenusExpanded { get; set; }

        public int DesignerFlags { get; set; }

        /// <summary>The container whose key presses are read for the tools' shortcuts.</summary>
        public ContainerControl DockWithinContainer
        {
            get { return _container; }
            set
            {
                if (_container == null && value != null)
                    Application.AddMessageFilter(this);
                _container = value;
            }
        }

        /// <summary>
        /// Clicks the enabled tool whose shortcut the keys are, unless BeforeShortcutKeyProcessed
        /// cancels; true when a tool was clicked.
        /// </summary>
        public bool ProcessShortcut(Keys keys)
        {
            foreach (var tool in Tools)
            {
                if (tool.SharedProps.Shortcut == Shortcut.None || (Keys)tool.SharedProps.Shortcut != keys || !tool.SharedProps.Enabled)
                    continue;
                var args = new BeforeShortcutKeyProcessedEventArgs(tool);
                BeforeShortcutKeyProcessed?.Invoke(this, args);
                if (args.Cancel)
                    return false;
                ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
                return true;
            }
            return false;
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
            if ((m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) || _container == null || _container.IsDisposed)
                return false;
            Control target = Control.FromHandle(m.HWnd);
            if (target == null || (target != _container && !_container.Contains(target)))
                return false;
            return ProcessShortcut((Keys)(int)m.WParam | Control.ModifierKeys);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _container != null)
                Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }

        public int ShowFullMenusDelay { get; set; }

        /// <summary>Whether a parent manager merges this manager's toolbars into its own.</summary>
        public bool MdiMergeable { get; set; } = true;

        /// <summary>
        /// The child manager attached to this one. A mergeable child's toolbars would be merged into this
        /// manager's; the stand-in merges none (its callers' children are not mergeable), each keeps its own.
        /// </summary>
        public UltraToolbarsManager ActiveMdiChildManager { get; set; }

        /// <summary>
        /// Gives the control a context menu of the items of the popup menu tool with that key.
        /// </summary>
        public void SetContextMenuUltra(Control control, string popupMenuKey)
        {
            control.ContextMenuStrip = CreatePopupMenu(popupMenuKey);
        }

        /// <summary>Shows the popup menu tool with that key at a point of the screen.</summary>
        public void ShowPopup(string popupMenuKey, System.Drawing.Point point)
        {
            CreatePopupMenu(popupMenuKey).Show(point);
        }

        private ContextMenuStrip CreatePopupMenu(string popupMenuKey)
        {
            var menu = new ContextMenuStrip();
            menu.Opening += (s, e) =>
            {
                menu.Items.Clear();
                foreach (var instance in ((PopupMenuTool)Tools[popupMenuKey]).Tools)
                    if (instance.InstanceProps.Visible != Infragistics.Win.DefaultableBoolean.False && Tools[instance.Key].SharedProps.Visible)
                        menu.Items.Add(CreateItem(instance.Key, true));
                e.Cancel = menu.Items.Count == 0;
            };
            return menu;
        }

        /// <summary>
        /// A menu item or toolbar button of the manager's tool with that key: a popup menu tool opens
        /// its tools, a state button shows and toggles its check, the others raise ToolClick.
        /// </summary>
        internal ToolStripItem CreateItem(string key, bool inMenu)
        {
            var tool = Tools[key];
            ToolStripItem item;
            if (tool is PopupMenuTool popup)
            {
                var dropDown = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                dropDown.DropDownOpening += (sender, args) => BeforeToolDropdown?.Invoke(this, new BeforeToolDropdownEventArgs(tool));
                foreach (var instance in popup.Tools)
                    if (instance.InstanceProps.Visible != Infragistics.Win.DefaultableBoolean.False && Tools[instance.Key].SharedProps.Visible)
                        dropDown.DropDownItems.Add(CreateItem(instance.Key, true));
                item = dropDown;
            }
            else
            {
                item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                if (tool is StateButtonTool state)
                {
                    if (item is ToolStripMenuItem menuItem) menuItem.Checked = state.Checked;
                    if (item is ToolStripButton button) button.Checked = state.Checked;
                }
                item.Click += (sender, args) =>
                {
                    if (tool is StateButtonTool state)
                    {
                        state.Checked = !state.Checked;
                        if (state.Checked && !string.IsNullOrEmpty(state.OptionSetKey))
                        {
                            foreach (var other in Tools)
                                if (other != state && other is StateButtonTool member && member.OptionSetKey == state.OptionSetKey)
                                    member.Checked = false;
                        }
                    }
                    ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
                };
            }
            item.Text = tool.SharedProps.Caption ?? tool.Key;
            item.Enabled = tool.SharedProps.Enabled;
            item.ToolTipText = tool.SharedProps.ToolTipText;
            item.Image = tool.SharedProps.AppearancesSmall.Appearance?.Image as System.Drawing.Image;
            if (!inMenu)
                item.DisplayStyle = tool.SharedProps.DisplayStyle == ToolDisplayStyle.TextOnlyAlways || item.Image == null ? ToolStripItemDisplayStyle.Text
                    : tool.SharedProps.DisplayStyle == ToolDisplayStyle.ImageAndText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            return item;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The area along one side of the manager's container where toolbars dock: a tool strip of the
    /// visible toolbars of its side, built when it is first shown; it takes no room without them.
    /// </summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition dockedPosition;

        public UltraToolbarsManager ToolbarsManager { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (ToolbarsManager == null)
                return;
            bool vertical = dockedPosition == DockedPosition.Left || dockedPosition == DockedPosition.Right;
            var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow };
            foreach (var toolbar in ToolbarsManager.Toolbars)
                if (toolbar.Visible && toolbar.DockedPosition == dockedPosition)
                    foreach (var instance in toolbar.NonInheritedTools)
                        if (instance.InstanceProps.Visible != Infragistics.Win.DefaultableBoolean.False && ToolbarsManager.Tools[instance.Key].SharedProps.Visible)
                        {
                            if (instance.InstanceProps.IsFirstInGroup && strip.Items.Count > 0)
                                strip.Items.Add(new ToolStripSeparator());
                            strip.Items.Add(ToolbarsManager.CreateItem(instance.Key, false));
                        }
            if (strip.Items.Count == 0)
                return;
            Controls.Add(strip);
            Size = vertical ? new System.Drawing.Size(strip.PreferredSize.Width, Height) : new System.Drawing.Size(Width, strip.PreferredSize.Height);
        }

        public DockedPosition DockedPosition
        {
            get { return dockedPosition; }
            set
            {
                dockedPosition = value;
                Dock = value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right
                    : value == DockedPosition.Top ? DockStyle.Top : DockStyle.Bottom;
                Size = System.Drawing.Size.Empty;
            }
        }
    }
}
