// Stand-in for Infragistics.Win.UltraWinToolbars: the toolbars manager with its tools (buttons
// and popup menus, which share their caption and enabled state by key) and the context menus that
// it gives controls; a click on a menu item raises ToolClick with the manager's tool of that key, and
// so does a tool's shortcut key pressed in the manager's container unless BeforeShortcutKeyProcessed
// cancels it.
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

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; }
    }

    public class SharedProps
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
    }

    // The settings of one instance of a tool on a toolbar or menu.
    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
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

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key)
        {
        }

        public ToolsCollection Tools { get; } = new ToolsCollection();
    }

    public class ToolsCollection : Collection<ToolBase>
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

    public class UltraToolbarsManager : Component, ISupportInitialize, IMessageFilter
    {
        private ContainerControl _container;

        public UltraToolbarsManager(IContainer container)
        {
            container?.Add(this);
        }

        public event ToolClickEventHandler ToolClick;

        public event BeforeShortcutKeyProcessedEventHandler BeforeShortcutKeyProcessed;

        public ToolsCollection Tools { get; } = new ToolsCollection();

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

        /// <summary>
        /// Gives the control a context menu of the items of the popup menu tool with that key.
        /// </summary>
        public void SetContextMenuUltra(Control control, string popupMenuKey)
        {
            var menu = new ContextMenuStrip();
            menu.Opening += (s, e) =>
            {
                menu.Items.Clear();
                var popup = (PopupMenuTool)Tools[popupMenuKey];
                foreach (var instance in popup.Tools)
                {
                    var tool = Tools[instance.Key];
                    var item = new ToolStripMenuItem(tool.SharedProps.Caption ?? tool.Key)
                    {
                        Enabled = tool.SharedProps.Enabled,
                        ToolTipText = tool.SharedProps.ToolTipText
                    };
                    item.Click += (sender, args) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
                    menu.Items.Add(item);
                }
                e.Cancel = menu.Items.Count == 0;
            };
            control.ContextMenuStrip = menu;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The area along one side of the manager's container where toolbars dock; it holds no
    /// toolbar here, so it takes no room.
    /// </summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition dockedPosition;

        public UltraToolbarsManager ToolbarsManager { get; set; }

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
