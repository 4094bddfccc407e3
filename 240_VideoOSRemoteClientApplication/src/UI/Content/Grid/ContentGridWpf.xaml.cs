/*
 * Lays out a set of GridPanelHolder panels on a WPF canvas from rectangles given in a logical
 * coordinate space, and scales them to the canvas's actual pixel size whenever the layout or the
 * canvas size changes. SetGridLayout creates or repositions the panels and records the logical
 * extent. UpdateGridPositions turns that extent into Canvas Left, Top, Width and Height, or shows
 * a single maximized panel that fills the canvas. Content controls are placed into panels by
 * index, and selection state is pushed down to every panel. Drag, drop and remove-button events
 * from panels are filtered and re-raised from the grid itself, and RemoveAllGridPanels detaches
 * these handlers before panels are discarded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Content.Preview;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Windows.Size;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Carries a view area's size and top-left point; both are fixed by the constructor and exposed
    /// read-only.
    /// </summary>
    public class ViewAreaChangedEventArgs : EventArgs
    {
        private Size _size;
        public Size Size
        {
            get
            {
                return _size;
            }
        }

        private Point _topLeft;
        public Point TopLeft
        {
            get
            {
                return _topLeft;
            }
        }

        public ViewAreaChangedEventArgs(Size newSize, Point newTopLeft)
        {
            _size = newSize;
            _topLeft = newTopLeft;
        }
    }

    /// <summary>
    /// Interaction logic for ContentGridWpf.xaml
    /// </summary>
    public partial class ContentGridWpf : Canvas, IDisposable, DRARIVEL.INestedViewHiddenTarget
    {
        /// <summary>
        /// Selection, global selection and maximization are stored here and re-applied to the
        /// panels by the property setters.
        /// </summary>
        private IContentHolderControlBase __selectedGridControl;
        private IContentHolderControlBase __globalSelectedGridControl;
        private IContentHolderControlBase __maximizedGridControl;
        /// <summary>
        /// Border width given to each panel, kept so that panels created later in SetGridLayout get
        /// the current value.
        /// </summary>
        private int _borderWidth = 1;

        /// <summary>
        /// These events start with empty delegates, so the forwarding handlers can raise them
        /// without a null check.
        /// </summary>
        public event EventHandler<DragDropEventArgs> GridDragDropEvent = delegate { };
        public event EventHandler<GridControlRemoveButtonClickedEventArgs> GridControlRemoveButtonClickedEvent = delegate { };
        public event EventHandler<DragEnterEventArgs> GridDragEnterEvent = delegate { };

        /// <summary>
        /// Raised when an ancestor of a nested view hides (true) or shows (false) this grid.
        /// </summary>
        internal event EventHandler<bool> HiddenByParentChanged;

        /// <summary>
        /// Relays the nested-view hidden state to HiddenByParentChanged; with no subscriber the
        /// call does nothing.
        /// </summary>
        void DRARIVEL.INestedViewHiddenTarget.SetHiddenByParent(bool hiddenByParent)
        {
            HiddenByParentChanged?.Invoke(this, hiddenByParent);
        }

        /// <summary>
        /// Logical extent of the layout. SetGridLayout replaces these values with the largest Right
        /// and Bottom of its rectangles, and UpdateGridPositions divides by them to scale each
        /// panel to the canvas.
        /// </summary>
        private int _viewWidth = 1000;
        private int _viewHeight = 1000;

        public ContentGridWpf()
        {
            InitializeComponent();
        }

        public IContentHolderControlBase SelectedGridControl
        {
            get
            {
                return __selectedGridControl;
            }
            set
            {
                __selectedGridControl = value;
                // Every panel is updated: only the panel holding this control is marked, and a
                // null value unmarks all of them, including panels that hold no control. Like
                // every loop here, this casts each child to GridPanelHolder, so only such panels
                // may be added to Children.
                foreach (GridPanelHolder panel in Children)
                {
                    panel.Selected = panel.GetGridControl() == __selectedGridControl && __selectedGridControl != null;
                }
            }
        }

        public IContentHolderControlBase GlobalSelectedGridControl
        {
            get
            {
                return __globalSelectedGridControl;
            }
            set
            {
                __globalSelectedGridControl = value;
                foreach (GridPanelHolder panel in Children)
                {
                    panel.GlobalSelected = panel.GetGridControl() == __globalSelectedGridControl && __globalSelectedGridControl != null;
                }
            }
        }

        public IContentHolderControlBase MaximizedGridControl
        {
            get
            {
                return __maximizedGridControl;
            }
            set
            {
                __maximizedGridControl = value;
                // Setting null relays the normal grid. That branch makes all hidden panels visible
                // again.
                UpdateGridPositions();
            }
        }

        /// <summary>
        /// This property is write-only and applies to the panels that exist now; panels created by
        /// a later SetGridLayout keep their own default.
        /// </summary>
        public bool ShowRemoveButtons
        {
            set
            {
                foreach (GridPanelHolder panel in Children)
                {
                    panel.ShowRemoveButton = value;
                }
            }
        }

        public Size Size
        {
            get
            {
                return new Size(ActualWidth, ActualHeight);
            }
        }

        public bool Visible
        {
            get { return Visibility == Visibility.Visible; }
            // False uses Hidden rather than Collapsed, so the canvas still takes its place in
            // layout.
            set { Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Searches the panels by reference and returns -1 when no panel holds the control. Passing
        /// null returns the index of the first panel whose control is null, if there is one.
        /// </summary>
        public int GetGridIndex(IContentHolderControlBase gridControl)
        {
            foreach (GridPanelHolder panel in Children)
            {
                if (panel.GetGridControl() == gridControl)
                {
                    return panel.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the panel with this index and hands it the control through the Forms path or the
        /// WPF path. Any value that is not a ContentHolderFormBase, null included, takes the WPF
        /// cast. An index with no panel is ignored.
        /// </summary>
        public void SetGridControl(int gridPosition, IContentHolderControlBase gridControl, bool isEmpty)
        {
            foreach (GridPanelHolder panel in Children)
            {
                if (panel.Index == gridPosition)
                {
                    if (gridControl is ContentHolderFormBase)
                    {
                        panel.SetFormsGridControl((ContentHolderFormBase)gridControl);
                    }
                    else
                    {
                        panel.SetWpfGridControl((ContentHolderWpfBase)gridControl);
                    }
                    panel.IsEmpty = isEmpty;
                    break;
                }
            }
        }

        /// <summary>
        /// Clear the GridControl
        /// </summary>
        /// <param name="gridPosition">GridIndex</param>
        public void ClearGridControl(int gridPosition)
        {
            // An index with no matching panel leaves the grid unchanged; a matched panel is
            // cleared and its IsEmpty is set to false.
            foreach (GridPanelHolder panel in Children)
            {
                if (panel.Index == gridPosition)
                {
                    panel.ClearGridControl();
                    panel.IsEmpty = false;
                    break;
                }
            }
        }

        /// <summary>
        /// layout the grid panels
        /// </summary>
        /// <param name="relativeGridPositions">the relative grid's postions ;for example: new Rectangle(0,0,200,100) set the position of left and top positon is 0,and right position is 200,the bottom position is 100</param>
        /// <returns>set by array size,return false if the array is null</returns>
        public bool SetGridLayout(Rectangle[] relativeGridPositions)
        {
            // for applications which update multiple times with the same layout
            // we default to false - no change wanted
            // unless we explicitly detect a need to reset the layout

            if (relativeGridPositions == null)
                return false;

            // Snapshot of the current panels in child order, which is index order because
            // SetGridLayout adds them with ascending Index.
            List<GridPanelHolder> gridPanels = this.Children.OfType<GridPanelHolder>().ToList();

            // A different panel count rebuilds everything: the old panels are closed together with
            // their content, and new empty panels are made. An equal count keeps the panels and
            // their content and only moves them.
            if (relativeGridPositions.Length != gridPanels.Count)
            {
                RemoveAllGridPanels();
                for (int i = 0; i < relativeGridPositions.Length; i++)
                {
                    Rectangle relativeRect = relativeGridPositions[i];
                    GridPanelHolder wpfPanel = new GridPanelHolder();
                    wpfPanel.Index = i;
                    wpfPanel.RelativeGridPosition = relativeRect;
                    wpfPanel.BorderWidth = _borderWidth;
                    wpfPanel.GridDragEnter += GridPanel_GridDragEnter;
                    wpfPanel.GridDragDrop += GridPanel_GridDragDrop;
                    wpfPanel.DragOver += GridPanel_GridDragOver;
                    wpfPanel.RemoveButtonClicked += GridPanel_RemoveButtonClicked;
                    wpfPanel.MouseLeftButtonDown += GridPanel_MouseLeftButtonDown;
                    Children.Add(wpfPanel);
                }
            }
            else
            {
                // Set when any rectangle differs; if none does, nothing is laid out again and
                // false is returned.
                bool needsRelay = false;
                for (int i = 0; i < gridPanels.Count; i++)
                {
                    if (gridPanels[i].RelativeGridPosition != relativeGridPositions[i])
                    {
                        gridPanels[i].RelativeGridPosition = relativeGridPositions[i];
                        needsRelay = true;
                    }
                }
                if (!needsRelay)
                    return false;
            }
            // The logical extent is the furthest right edge and the furthest bottom edge. For
            // example, rectangles (0,0,200,100) and (200,0,200,100) give 400 by 100, so each panel
            // covers half the canvas width and its full height.
            int widthMax = 0;
            int heightMax = 0;
            foreach (var relativeGridPosition in relativeGridPositions)
            {
                widthMax = Math.Max(widthMax, relativeGridPosition.Right);
                heightMax = Math.Max(heightMax, relativeGridPosition.Bottom);
            }
            _viewWidth = widthMax;
            _viewHeight = heightMax;
            UpdateGridPositions();
            return true;
        }

        /// <summary>
        /// Left-clicking a panel gives it keyboard focus.
        /// </summary>
        void GridPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((GridPanelHolder) sender).Focus();
        }

        /// <summary>
        /// Does nothing when the width is unchanged. Otherwise every existing panel is updated, and
        /// the value is kept for panels created later.
        /// </summary>
        public void UpdateGridBorderWidth(int width)
        {
            if (_borderWidth != width)
            {
                _borderWidth = width;
                foreach (GridPanelHolder panel in Children)
                {
                    panel.BorderWidth = width;
                }
            }
        }

        /// <summary>
        /// Lays the panels out again against the new ActualWidth and ActualHeight.
        /// </summary>
        private void _gridCanvas_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateGridPositions();
        }

        /// <summary>
        /// Drags that carry no data are refused here and never reach GridDragEnterEvent
        /// subscribers. Otherwise the same args object is forwarded, so subscribers can set
        /// AllowDrop on it.
        /// </summary>
        private void GridPanel_GridDragEnter(object sender, DragEnterEventArgs e)
        {
            if (e.DragData == null)
            {
                e.AllowDrop = false;
                return;
            }

            // forward the event
            GridDragEnterEvent(this, e);
        }

        /// <summary>
        /// A drop with null data is ignored; otherwise the panel's args, with their grid index, are
        /// re-raised from the grid.
        /// </summary>
        private void GridPanel_GridDragDrop(object sender, DragDropEventArgs e)
        {
            if (e.DragData == null)
            {
                return;
            }

            // forward the event
            GridDragDropEvent(this, e);
        }

        /// <summary>
        /// File drops are refused: the effect is None, and Handled stops later handlers from
        /// changing it.
        /// </summary>
        private void GridPanel_GridDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Translates the panel that was clicked into its grid index for subscribers.
        /// </summary>
        private void GridPanel_RemoveButtonClicked(object sender, EventArgs e)
        {
            GridControlRemoveButtonClickedEvent(this, new GridControlRemoveButtonClickedEventArgs(((GridPanelHolder)sender).Index));
        }

        private void UpdateGridPositions()
        {
            // In maximized mode, the panel holding the control fills the canvas from 0,0 and every
            // other panel is hidden; if no panel holds the control, all panels are hidden.
            if (MaximizedGridControl != null)
            {
                foreach (GridPanelHolder panel in Children)
                {
                    if (MaximizedGridControl == panel.GetGridControl())
                    {
                        FrameworkElement child = panel;

                        SetLeft(child, 0);
                        SetTop(child, 0);

                        child.Width = ActualWidth;
                        child.Height = ActualHeight;
                        panel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        panel.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                // In normal mode, each logical rectangle is scaled by the canvas size over the
                // logical extent and truncated to whole pixels. For example, with a 500 pixel wide
                // canvas and a logical width of 3, a panel at Left 1 and Width 1 gets X 166 and
                // width 166.
                Size deviceSize = Size;
                foreach (GridPanelHolder panel in Children)
                {
                    Point location = new Point((int)((double)deviceSize.Width * (panel.RelativeGridPosition.Left / (double)_viewWidth)),
                                                     (int)((double)deviceSize.Height * (panel.RelativeGridPosition.Top / (double)_viewHeight)));
                    Size syzeLocation = new Size((int)((double)deviceSize.Width * (panel.RelativeGridPosition.Width / (double)_viewWidth)),
                                                            (int)((double)deviceSize.Height * (panel.RelativeGridPosition.Height / (double)_viewHeight)));

                    // if right > _deviceSize.Width, increase width by remainder
                    var widthDifference = (int)((double)deviceSize.Width * (((double)panel.RelativeGridPosition.Left + panel.RelativeGridPosition.Width) / _viewWidth));
                    // Truncating left and width separately can lose a pixel. In the example above,
                    // the scaled right edge is (int)(500*2/3) = 333, but 166 plus 166 is 332, so
                    // the width grows to 167 and neighbouring panels meet without a gap.
                    if (widthDifference > location.X + syzeLocation.Width)
                    {
                        syzeLocation.Width += (widthDifference - (location.X + syzeLocation.Width));
                    }

                    // if bottom > _deviceSize.Height, increase height by remainder
                    var heightDifference = (int)((double)deviceSize.Height * (((double)panel.RelativeGridPosition.Top + panel.RelativeGridPosition.Height) / _viewHeight));
                    if (heightDifference > location.Y + syzeLocation.Height)
                    {
                        syzeLocation.Height += (heightDifference - (location.Y + syzeLocation.Height));
                    }

                    // rounding can leave the last row or column short of the edge;
                    // increase the size of the panel enough to fill the empty leftover area
                    if (deviceSize.Width - (location.X + syzeLocation.Width) < 5) 
                        syzeLocation.Width = deviceSize.Width - location.X;
                    // The same snap applies vertically: a panel ending within 5 pixels of the
                    // bottom, or beyond it, is stretched or cut to end exactly at the canvas
                    // height. In the width example, the last column at Left 2 already ends at 500,
                    // so the snap leaves its width at 167.
                    if (deviceSize.Height - (location.Y + syzeLocation.Height) < 5)
                        syzeLocation.Height = deviceSize.Height - location.Y;

                    FrameworkElement child = panel;

                    SetLeft(child, location.X);
                    SetTop(child, location.Y);

                    child.Width = syzeLocation.Width;
                    child.Height = syzeLocation.Height;
                    panel.Visibility = Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// Handlers are detached and each panel is closed while iterating. The collection is
        /// cleared only after the loop, because removing children inside the foreach would
        /// invalidate the enumerator.
        /// </summary>
        private void RemoveAllGridPanels()
        {
            foreach (GridPanelHolder child in Children)
            {
                child.AllowDrop = false;
                child.GridDragEnter -= GridPanel_GridDragEnter;
                child.GridDragDrop -= GridPanel_GridDragDrop;
                child.DragOver -= GridPanel_GridDragOver;
                child.RemoveButtonClicked -= GridPanel_RemoveButtonClicked;
                child.MouseLeftButtonDown -= GridPanel_MouseLeftButtonDown;
                child.Close();
            }
            Children.Clear();
        }

        /// <summary>
        /// Only managed cleanup happens here: disposing true removes and closes all panels, and
        /// false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveAllGridPanels();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

    }
}
