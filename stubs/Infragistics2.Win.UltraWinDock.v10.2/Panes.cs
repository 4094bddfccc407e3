// Stand-in for the panes of Infragistics.Win.UltraWinDock: the dock areas and the control panes in
// them, keyed, with their captions and closed state. A closed control pane hides the dockable window
// that holds its control (the designers put each control in a DockableWindow inside a
// WindowDockingArea); the areas' places and sizes come from the forms' layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }

    public enum ChildPaneStyle { Default, HorizontalSplit, VerticalSplit, TabGroup, SlidingGroup }

    public class PaneSettings
    {
        /// <summary>
        /// AllowClose is only stored, and nothing here reads it. In UltraWinDock, a False value
        /// takes the close button off the pane.
        /// </summary>
        public DefaultableBoolean AllowClose { get; set; }
    }

    public abstract class DockablePaneBase : IDisposable
    {
        private bool _closed;

        protected DockablePaneBase(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public string Key { get; set; } = string.Empty;

        public string Text { get; set; }

        public Size Size { get; set; }

        public Guid DockedBefore { get; set; }

        public Point FloatingLocation { get; set; }

        public PaneSettings Settings { get; } = new PaneSettings();

        public bool Closed
        {
            get { return _closed; }
            set
            {
                _closed = value;
                OnClosedChanged();
            }
        }

        public void Close()
        {
            Closed = true;
        }

        protected virtual void OnClosedChanged()
        {
        }

        public void Dispose()
        {
        }
    }

    public class DockableControlPane : DockablePaneBase
    {
        private Control _control;

        /// <summary>
        /// The parent and floating-parent ids and indexes are ignored here, so this constructor
        /// links the pane to no group. In UltraWinDock they place the pane within its docked and
        /// floating parents.
        /// </summary>
        public DockableControlPane(Guid id, Guid parentId, int parentIndex, Guid floatingParentId, int floatingParentIndex)
            : base(id)
        {
        }

        public Control Control
        {
            get { return _control; }
            set
            {
                _control = value;
                OnClosedChanged();
            }
        }

        public Rectangle OriginalControlBounds { get; set; }

        public Size FlyoutSize { get; set; }

        public Size MinimumSize { get; set; }

        public bool Maximized { get; set; }

        /// <summary>Opens a closed pane again.</summary>
        public void Show()
        {
            Closed = false;
        }

        /// <summary>Shows the pane and gives its control the focus.</summary>
        public void Activate()
        {
            Show();
            _control?.Focus();
        }

        protected override void OnClosedChanged()
        {
            Control window = _control?.Parent is DockableWindow ? _control.Parent : _control;
            if (window != null)
                window.Visible = !Closed;
        }
    }

    public class DockablePanesCollection : IEnumerable<DockablePaneBase>
    {
        private readonly List<DockablePaneBase> _panes = new List<DockablePaneBase>();

        public int Count => _panes.Count;

        public DockablePaneBase this[int index] => _panes[index];

        public DockablePaneBase this[string key] => _panes.FirstOrDefault(pane => pane.Key == key);

        public void AddRange(DockablePaneBase[] panes)
        {
            _panes.AddRange(panes);
        }

        public IEnumerator<DockablePaneBase> GetEnumerator() => _panes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DockableGroupPane : DockablePaneBase
    {
        public DockableGroupPane(Guid id)
            : base(id)
        {
        }

        public DockablePanesCollection Panes { get; } = new DockablePanesCollection();

        public ChildPaneStyle ChildPaneStyle { get; set; }

        public Size UnfilledSize { get; set; }
    }

    public class DockAreaPane : DockableGroupPane
    {
        public DockAreaPane(DockedLocation dockedLocation, Guid id)
            : base(id)
        {
            DockedLocation = dockedLocation;
        }

        public DockedLocation DockedLocation { get; }
    }

    public class DockAreasCollection : IEnumerable<DockAreaPane>
    {
        private readonly List<DockAreaPane> _areas = new List<DockAreaPane>();

        public int Count => _areas.Count;

        public DockAreaPane this[int index] => _areas[index];

        public DockAreaPane this[string key] => _areas.FirstOrDefault(area => area.Key == key);

        public void AddRange(DockAreaPane[] areas)
        {
            _areas.AddRange(areas);
        }

        public IEnumerator<DockAreaPane> GetEnumerator() => _areas.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The controls that the designers place: plain panels that know their dock manager (Owner).</summary>
    public class DockableWindow : Infragistics.Win.ManagedContainerControlBase
    {
    }

    public class WindowDockingArea : Infragistics.Win.ManagedContainerControlBase
    {
    }

    public class UnpinnedTabArea : Infragistics.Win.ManagedContainerControlBase
    {
    }

    public class AutoHideControl : Infragistics.Win.ManagedContainerControlBase
    {
    }

    public class PaneEventArgs : EventArgs
    {
        public PaneEventArgs(DockableControlPane pane)
        {
            Pane = pane;
        }

        public DockableControlPane Pane { get; }
    }

    public class InitializePaneEventArgs : PaneEventArgs
    {
        public InitializePaneEventArgs(DockableControlPane pane)
            : base(pane)
        {
        }
    }

    public class PaneButtonEventArgs : PaneEventArgs
    {
        public PaneButtonEventArgs(DockableControlPane pane)
            : base(pane)
        {
        }
    }

    public class BeforeDockChangeEventArgs : PaneEventArgs
    {
        public BeforeDockChangeEventArgs(DockableControlPane pane)
            : base(pane)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void InitializePaneEventHandler(object sender, InitializePaneEventArgs e);

    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

    public delegate void BeforeDockChangeEventHandler(object sender, BeforeDockChangeEventArgs e);
}
