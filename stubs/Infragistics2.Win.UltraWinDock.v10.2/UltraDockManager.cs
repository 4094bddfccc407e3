// Stand-in for Infragistics.Win.UltraWinDock.UltraDockManager: the component that docks a form's
// panes. It holds the dock areas that the designer adds and raises InitializePane for each control
// pane when the designer ends its initialization; it drags, pins and floats nothing (its styles are
// kept only), so its saved layout is only the layout file's header; loading checks that the file is
// such a layout.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum WindowStyle { ControlAppearance, ControlPaneWithCaptionBar, HotTracking, MdiClient, Office2003, Office2007, SaffronDocument, SlidingTab, ToolWindow, VS2003, VisualStudio2005, VisualStudio2008, VisualStudio2010, WindowsVista }

    public enum DragWindowStyle { LayeredIndicatorButtons, LayeredWindowWithIndicators, LayeredWithIndicators, LiveFills, Office2007, RectangularOutlines, SemiTransparent, SolidOutline, SolidTranslucent, SolidWireframe, Transparent, TransparentFloatingWithAero, TransparentLayeredWindow, WindowListIcon, WindowsFormStyle, WindowsXP, WindowsXPStyle }

    public enum DockAreaLayoutStyle { AttachedGroups, ExpandFill, FillContainer, Flexible, Full, LayoutSansGroups, SideBySide, SingleTabGroupFill, UniformDistribution }

    public class UltraDockManager : Component, ISupportInitialize
    {
        private const string LayoutHeader = "UltraDockManager layout";

        public UltraDockManager()
        {
        }

        public UltraDockManager(IContainer container)
        {
            container?.Add(this);
        }

        public event InitializePaneEventHandler InitializePane;

        public event PaneButtonEventHandler AfterPaneButtonClick;

        public event BeforeDockChangeEventHandler BeforeDockChange;

        public DockAreasCollection DockAreas { get; } = new DockAreasCollection();

        /// <summary>Every control pane of the dock areas, their groups included.</summary>
        public IEnumerable<DockableControlPane> ControlPanes => DockAreas.SelectMany(ControlPanesOf);

        public Control HostControl { get; set; }

        public WindowStyle WindowStyle { get; set; }

        public DragWindowStyle DragWindowStyle { get; set; }

        public DockAreaLayoutStyle LayoutStyle { get; set; }

        public bool ShowDisabledButtons { get; set; }

        public bool ShowCloseButton { get; set; }

        public Appearance SplitterBarAppearance { get; set; }

        public ImageList ImageList { get; set; }

        public DockablePaneBase PaneFromKey(string key)
        {
            return DockAreas.SelectMany(AllPanesOf).FirstOrDefault(pane => pane.Key == key);
        }

        private static IEnumerable<DockablePaneBase> AllPanesOf(DockablePaneBase pane)
        {
            IEnumerable<DockablePaneBase> self = new[] { pane };
            return pane is DockableGroupPane group ? self.Concat(group.Panes.SelectMany(AllPanesOf)) : self;
        }

        private static IEnumerable<DockableControlPane> ControlPanesOf(DockablePaneBase pane)
        {
            return AllPanesOf(pane).OfType<DockableControlPane>();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (DockableControlPane pane in ControlPanes)
                InitializePane?.Invoke(this, new InitializePaneEventArgs(pane));
        }

        public void SaveAsBinary(string fileName)
        {
            using (var writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(LayoutHeader);
            }
        }

        public void LoadFromBinary(string fileName)
        {
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (reader.ReadString() != LayoutHeader)
                {
                    throw new InvalidDataException("Not a dock manager layout: " + fileName);
                }
            }
        }
    }
}
