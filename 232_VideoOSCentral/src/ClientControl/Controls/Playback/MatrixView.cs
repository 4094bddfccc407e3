/*
 * Lays out a set of video items in a square grid of cells, optionally with one or two enlarged
 * hotspot cells, and puts a logo picture box in any empty cell. ChangeView turns GridSize and
 * HotspotViewStyles into an ordered list of View rectangles and a fresh, all-empty slot array,
 * VisibleItems, whose index i is drawn in rectangle i. Redraw then positions, adds and removes
 * child controls to match, or shows only the maximized item. Items holds every registered item and
 * receives credentials, port and header flags, while VisibleItems decides what is on screen. The
 * nested ImageViewerControler sends playback commands, time seeks and selection to the visible
 * video items and passes their image events back through ImageReceived. Setting IsRefresing to
 * false batches changes, and setting it back to true redraws once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Controls.Playback
{
    /// <summary>
    /// Index i of _views and index i of VisibleItems describe the same cell, because both are
    /// rebuilt together in ChangeView with the same length; layout and HotspotViewItems rely on
    /// this pairing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class MatrixView : UserControl, IMatrixViewGrid
    {
        /// <summary>
        /// Counts the pooled logo boxes the current redraw pass has used. Redraw and ChangeView
        /// reset it to 0, and it goes up by one for each empty slot.
        /// </summary>
        private int _logoImageListCounter = 0;
        /// <summary>
        /// Pool of PictureBox placeholders for empty slots. The code only adds to it, so boxes are
        /// reused across redraws rather than recreated.
        /// </summary>
        private ArrayList _logoImages = new ArrayList();
        /// <summary>
        /// Number of cells per side; 3 gives a 3 by 3 grid of nine slots when no hotspot style is
        /// set.
        /// </summary>
        private int _gridSize = 3;
        /// <summary>
        /// While false, Redraw does nothing, so a batch of layout or slot changes can be made
        /// without repainting between them.
        /// </summary>
        private bool _isRefreshing = true;
        private bool _maximizeOnDoubleClick = true;
        /// <summary>
        /// Held weakly, so the maximized item does not keep its control alive; once it is
        /// collected, IsMaximized reads false and the next redraw returns to the grid.
        /// </summary>
        private WeakReference _maximizedItem;
        private Container components;
        /// <summary>
        /// Layout rectangles built by ChangeView, with hotspots first; position i here is drawn
        /// with the item in VisibleItems[i].
        /// </summary>
        private ArrayList _views = new ArrayList();
        private readonly MatrixViewItemCollection _matrixViewItemCollection;
        /// <summary>
        /// Replaced whenever ChangeView or Close runs, because its slot array is sized to
        /// _views.Count when it is created.
        /// </summary>
        private VisibleMatrixViewItemCollection _visibleMatrixViewItemCollection;
        private ImageViewerControler _imageViews;
        private HotspotViewStyles _hotspotViewStyles;

        internal delegate void ImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);
        internal ImageReceivedEventHandler ImageReceived;

        /// <summary>
        /// Order matters here: ChangeView calls ImageViews.SetHeaderSate, which walks Items, so
        /// both must exist before the first layout is built.
        /// </summary>
        public MatrixView()
        {
            InitializeComponent();
            _matrixViewItemCollection = new MatrixViewItemCollection(this);
            _imageViews = new ImageViewerControler(this);
            ChangeView();
        }

        public ImageViewerControler ImageViews
        {
            get { return _imageViews; }
        }

        [DefaultValue(true)]
        public bool MaximizeOnDoubleClick
        {
            get { return _maximizeOnDoubleClick; }
            set { _maximizeOnDoubleClick = value; }
        }

        [Browsable(false)]
        public MatrixViewItemCollection Items
        {
            get { return _matrixViewItemCollection; }
        }

        [Browsable(false)]
        public VisibleMatrixViewItemCollection VisibleItems
        {
            get { return _visibleMatrixViewItemCollection; }
        }

        [Browsable(false)]
        public IMatrixViewItem[] HotspotViewItems
        {
            // Picks the slots whose View is a hotspot by matching index, so an empty hotspot slot
            // adds a null entry to the result.
            get
            {
                IList list = new ArrayList();
                for (int i = 0; i < _views.Count; i++)
                {
                    View view = _views[i] as View;
                    if (view == null || !view.IsHotSpot) continue;

                    list.Add(VisibleItems[i]);
                }

                IMatrixViewItem[] items = new IMatrixViewItem[list.Count];
                list.CopyTo(items, 0);
                return items;
            }
        }

        /// <summary>
        /// The matrix view item thats currently maximized (if exists)
        /// </summary>
        [Browsable(false)]
        public IMatrixViewItem MaximizedViewItem
        {
            get { return _maximizedItem == null || !_maximizedItem.IsAlive ? null : _maximizedItem.Target as IMatrixViewItem; }
        }

        [DefaultValue(3)]
        public int GridSize
        {
            get { return _gridSize; }
            // Each change rebuilds the layout, which also empties every slot, so callers must fill
            // VisibleItems again afterwards.
            set { _gridSize = value; ChangeView(); }
        }

        [DefaultValue(HotspotViewStyles.None)]
        public HotspotViewStyles HotspotViewStyles
        {
            get { return _hotspotViewStyles; }
            set { _hotspotViewStyles = value; ChangeView(); }
        }

        /// <summary>
        /// Indicates whether any of the matrix view item is maximized.
        /// </summary>
        public bool IsMaximized
        {
            get { return _maximizedItem != null && _maximizedItem.IsAlive; }
        }

        /// <summary>
        /// Picks the smallest square that holds all items and puts Items[i] into slot i. For 5
        /// items, Ceiling(Sqrt(5)) is 3, which gives nine slots, four of them showing the logo. Two
        /// items instead use a single cell split into two stacked hotspots by DoubleLeft. With no
        /// items the grid size is 0 and there are no slots.
        /// </summary>
        public void AutoSizeGrid()
        {
            // Turning refresh off stops the ChangeView calls and each slot assignment from
            // redrawing; setting it back to true at the end redraws once.
            IsRefresing = false;
            GridSize = (int) Math.Ceiling(Math.Sqrt(Items.Count));
            if (Items.Count == 2)
            {
                GridSize = 1;
                HotspotViewStyles = HotspotViewStyles.DoubleLeft;
            }
            else
            {
                HotspotViewStyles = HotspotViewStyles.None;
            }

            for (int i = 0; i < Items.Count; i++)
            {
                // ChangeView has just emptied every slot, so all items are placed again. The
                // square size means Items.Count never exceeds the number of slots, and the
                // two-item case has exactly two hotspot slots.
                VisibleItems[i] = Items[i];
            }
            IsRefresing = true;
        }

        /// <summary>
        /// Passing false clears the maximized item, whatever item is given. In both cases the view
        /// redraws at once unless refresh is off.
        /// </summary>
        public void Maximize(IMatrixViewItem viewItem, bool maximize)
        {
            _maximizedItem = maximize ? new WeakReference(viewItem) : null;
            Redraw();
        }

        /// <summary>
        /// Freeze control until all changes are made (avoid flickering)
        /// </summary>
        internal bool IsRefresing
        {
            get { return _isRefreshing; }
            set
            {
                // Switching back on redraws so that everything batched while off appears;
                // switching off never repaints.
                if (value)
                {
                    _isRefreshing = true;
                    Redraw();
                }
                else
                {
                    _isRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Each View gets column, row, width and height in grid cells, with hotspots added first.
        /// For the single-hotspot styles, the hotspot spans GridSize-1 cells and the L-shaped
        /// border is filled with single cells. With GridSize 3 and TopLeft, that is a 2 by 2
        /// hotspot at (0,0), cells (2,0) and (2,1) on the right, then (0,2), (1,2) and (2,2) along
        /// the bottom: six slots in all.
        /// </summary>
        private void ChangeView()
        {
            _views = new ArrayList();

            // Logo boxes are counted afresh for the new layout.
            _logoImageListCounter = 0;
            switch (HotspotViewStyles)
            {
                case HotspotViewStyles.TopLeft:
                    _views.Add(new View(this, 0, 0, GridSize - 1, GridSize - 1, true));
                    for (int row = 0; row < GridSize - 1; row++)
                    {
                        _views.Add(new View(this, GridSize - 1, row, 1, 1, false));
                    }
                    for (int col = 0; col < GridSize; col++)
                    {
                        _views.Add(new View(this, col, GridSize - 1, 1, 1, false));
                    }
                    break;
                case HotspotViewStyles.TopRight:
                    // The hotspot starts at column 1, so the single cells run down column 0 and
                    // then along the bottom row.
                    _views.Add(new View(this, 1, 0, GridSize - 1, GridSize - 1, true));
                    _views.Add(new View(this, 0, 0, 1, 1, false));
                    for (int row = 1; row < GridSize - 1; row++)
                    {
                        _views.Add(new View(this, 0, row, 1, 1, false));
                    }
                    for (int col = 0; col < GridSize; col++)
                    {
                        _views.Add(new View(this, col, GridSize - 1, 1, 1, false));
                    }

                    break;
                case HotspotViewStyles.BottomLeft:
                    // The hotspot starts at row 1; the top row and then the right column, from row
                    // 1 down, hold the single cells.
                    _views.Add(new View(this, 0, 1, GridSize - 1, GridSize - 1, true));
                    for (int col = 0; col < GridSize; col++)
                    {
                        _views.Add(new View(this, col, 0, 1, 1, false));
                    }
                    for (int row = 1; row < GridSize; row++)
                    {
                        _views.Add(new View(this, GridSize - 1, row, 1, 1, false));
                    }
                    break;
                case HotspotViewStyles.BottomRight:
                    // The hotspot fills the lower right; the top row and then column 0, from row 1
                    // down, hold the single cells.
                    _views.Add(new View(this, 1, 1, GridSize - 1, GridSize - 1, true));
                    for (int col = 0; col < GridSize; col++)
                    {
                        _views.Add(new View(this, col, 0, 1, 1, false));
                    }
                    _views.Add(new View(this, 0, 1, 1, 1, false));
                    for (int row = 2; row < GridSize; row++)
                    {
                        _views.Add(new View(this, 0, row, 1, 1, false));
                    }
                    break;
                case HotspotViewStyles.DoubleTop:
                    // With more than one cell per side, two hotspots share the top half. The lower
                    // half holds GridSize/2 rows of GridSize cells, each row stretched so the rows
                    // together fill half the height.
                    if (GridSize > 1)
                    {
                        _views.Add(new View(this, 0, 0, GridSize / 2.0, GridSize / 2.0, true));
                        _views.Add(new View(this, GridSize / 2.0, 0, GridSize / 2.0, GridSize / 2.0, true));
                        for (int row = 0; row < GridSize / 2; row++)
                        {
                            // Integer division in the divisor stretches the rows for odd sizes.
                            // With GridSize 3, size is 1.5 / 1 = 1.5, so one row of three cells
                            // 1.5 high starts at y 1.5. With GridSize 4, size is 1, and two rows
                            // start at y 2 and 3.
                            double size = (GridSize / 2.0) / (GridSize / 2);
                            for (int col = 0; col < GridSize; col++)
                            {
                                _views.Add(new View(this, col, row * size + (GridSize / 2.0), 1, size, false));
                            }
                        }
                    }
                    else
                    {
                        // A single-cell grid is split into two side-by-side hotspots, each half a
                        // cell wide and a full cell high.
                        _views.Add(new View(this, 0, 0, GridSize / 2.0, GridSize, true));
                        _views.Add(new View(this, GridSize / 2.0, 0, GridSize / 2.0, GridSize, true));
                    }
                    break;
                case HotspotViewStyles.DoubleBottom:
                    if (GridSize > 1)
                    {
                        // Mirror of DoubleTop: the hotspots sit in the lower half starting at y
                        // GridSize/2.0, and the stretched rows start at y 0.
                        _views.Add(new View(this, 0, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, true));
                        _views.Add(new View(this, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, true));
                        for (int row = 0; row < GridSize / 2; row++)
                        {
                            double size = (GridSize / 2.0) / (GridSize / 2);
                            for (int col = 0; col < GridSize; col++)
                            {
                                _views.Add(new View(this, col, row * size, 1, size, false));
                            }
                        }
                    }
                    else
                    {
                        _views.Add(new View(this, 0, 0, GridSize / 2.0, GridSize, true));
                        _views.Add(new View(this, GridSize / 2.0, 0, GridSize / 2.0, GridSize, true));
                    }
                    break;
                case HotspotViewStyles.DoubleLeft:
                    // The hotspots stack in the left half. The right half gets GridSize rows, each
                    // holding GridSize/2 cells whose width stretches to fill it. Here col is used
                    // as the y position and row steps across x.
                    if (GridSize > 1)
                    {
                        _views.Add(new View(this, 0, 0, GridSize / 2.0, GridSize / 2.0, true));
                        _views.Add(new View(this, 0, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, true));
                        for (int col = 0; col < GridSize; col++)
                        {
                            double size = (GridSize / 2.0) / (GridSize / 2);

                            for (int row = 0; row < GridSize/2; row++)
                            {
                                // With GridSize 4, the two 2 by 2 hotspots sit at (0,0) and (0,2),
                                // and eight 1 by 1 cells fill x 2 and 3 down all four rows: ten
                                // slots in all.
                                _views.Add(new View(this,  row * size+ (GridSize / 2.0), col, size,  1, false));
                            }
                        }
                    }
                    else
                    {
                        // A single-cell grid becomes two hotspots stacked top and bottom, each a
                        // full cell wide and half a cell high; AutoSizeGrid relies on this for two
                        // items.
                        _views.Add(new View(this, 0, 0, GridSize, GridSize / 2.0, true));
                        _views.Add(new View(this, 0, GridSize / 2.0, GridSize, GridSize / 2.0, true));
                    }
                    break;
                case HotspotViewStyles.DoubleRight:
                    if (GridSize > 1)
                    {
                        // Mirror of DoubleLeft: the hotspots sit in the right half starting at x
                        // GridSize/2.0, and the stretched cells start at x 0.
                        _views.Add(new View(this, GridSize / 2.0, 0, GridSize / 2.0, GridSize / 2.0, true));
                        _views.Add(new View(this, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, GridSize / 2.0, true));
                        for (int col = 0; col < GridSize; col++)
                        {
                            double size = (GridSize / 2.0) / (GridSize / 2);

                            for (int row = 0; row < GridSize / 2; row++)
                            {
                                _views.Add(new View(this, row * size, col, size, 1, false));
                            }
                        }
                    }
                    else
                    {
                        _views.Add(new View(this, 0, 0, GridSize, GridSize / 2.0, true));
                        _views.Add(new View(this, 0, GridSize / 2.0, GridSize, GridSize / 2.0, true));
                    }
                    break;
                case HotspotViewStyles.None:
                    // Plain grid, filled row by row, so the slot index is row * GridSize + col;
                    // GridSize 0 gives no slots.
                    for (int row = 0; row < GridSize; row++)
                    {
                        for (int col = 0; col < GridSize; col++)
                        {
                            _views.Add(new View(this, col, row, 1, 1, false));
                        }
                    }
                    break;
            }

            // A new, all-empty slot array sized to the new layout; any earlier placements are
            // dropped here.
            _visibleMatrixViewItemCollection = new VisibleMatrixViewItemCollection(this);

            // Pushes the current header flags to every item again.
            ImageViews.SetHeaderSate();

            Redraw();
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base class dispose the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks Resize so that every size change recomputes pixel positions through Redraw.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // MatrixView
            // 
            Name = "MatrixView";
            Resize += MatrixView_Resize;
        }

        private void MatrixView_Resize(object sender, EventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// Does nothing while refresh is off. Otherwise it fills newControls with every control
        /// that should be shown, either one per slot or only the maximized item, and then removes
        /// any child control that is not in that list. Layout is suspended around the changes, and
        /// Refresh forces a repaint afterwards.
        /// </summary>
        private void Redraw()
        {
            if (IsRefresing)
            {
                SuspendLayout();

                // Restarting the counter lets RedrawNotMaximized reuse pooled logo boxes from
                // index 0.
                _logoImageListCounter = 0;

                IList newControls = new ArrayList();

                if (MaximizedViewItem == null)
                {
                    RedrawNotMaximized(newControls);
                }
                else
                {
                    RedrawMaximized(newControls);
                }

                // Remove controls
                for (int i = Controls.Count - 1; i >= 0; i--)
                {
                    // Walking backwards keeps RemoveAt from shifting the indexes still to be
                    // visited.
                    Control control = Controls[i];
                    if (!newControls.Contains(control))
                    {
                        control.Visible = false;
                        Controls.RemoveAt(i);
                    }
                }

                // Remove logo images
                for (int i = _logoImageListCounter; i < _logoImages.Count; i++)
                {
                    // Pooled boxes past the count used in this pass are hidden and detached but
                    // stay in the pool for later empty slots.
                    Control control = _logoImages[i] as Control;
                    if (control != null && !newControls.Contains(control))
                    {
                        control.Visible = false;
                        Controls.Remove(control);
                    }
                }

                ResumeLayout();
                Refresh();
            }
        }

        /// <summary>
        /// Gives each slot a control, either the item in it or the next pooled logo box when the
        /// slot is empty, and sizes it to its View's pixel rectangle. With nine slots and seven
        /// items, the counter ends at 2 and boxes 0 and 1 are used. Afterwards it keeps a single
        /// selection among the visible video items.
        /// </summary>
        private void RedrawNotMaximized(IList newControls)
        {
            for (int i = 0; i < _views.Count; i++)
            {
                Control control;
                if (VisibleItems[i] == null)
                {
                    _logoImageListCounter++;
                    // The pool grows only when this pass needs more boxes than were ever created.
                    if (_logoImages.Count < _logoImageListCounter)
                    {
                        PictureBox pictureBox = new PictureBox();
                        // The watermark comes from an embedded resource named after the assembly.
                        // If it is missing, the stream is null and the box stays plain white.
                        System.IO.Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Resources.logo_watermark.png");
                        if (iconStream != null)
                        {
                            using (iconStream)
                            using (Image logoImage = Image.FromStream(iconStream))
                            {
                                // Copying into a new Bitmap lets the stream and the decoded image
                                // be disposed, because an image loaded with Image.FromStream needs
                                // its stream open for as long as it lives.
                                pictureBox.Image = new Bitmap(logoImage);
                            }
                        }
                        pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                        pictureBox.BorderStyle = BorderStyle.FixedSingle;
                        pictureBox.BackColor = Color.White;
                        // Logo boxes pass their clicks and double-clicks to the view's handlers.
                        // They are not video items, so those handlers only raise the view's own
                        // events for them.
                        pictureBox.Click += MatrixView_Click;
                        pictureBox.DoubleClick += MatrixView_DoubleClick;

                        _logoImages.Add(pictureBox);
                    }

                    // The counter is one-based at this point, so one is subtracted to get the pool
                    // index.
                    control = _logoImages[_logoImageListCounter - 1] as Control;
                }
                else
                {
                    control = VisibleItems[i] as Control;
                }

                View view = _views[i] as View;
                control.Location = new Point(view.PixelX, view.PixelY);
                control.Size = new Size(view.PixelWidth, view.PixelHeight);
                control.Visible = true;
                newControls.Add(control);

                // Controls already hosted are only moved and resized, not added again.
                if (!Controls.Contains(control))
                {
                    Controls.Add(control);
                }
            }

            // Handle selection
            VideoViewerMatrixItem selectedImageView = null;
            // Keeps the first selected video item in slot order and clears the flag on any later
            // ones. If none is selected, the first visible video item is selected, so after this
            // loop exactly one is selected whenever at least one video item is visible.
            VideoViewerMatrixItem firstImageView = null;
            foreach (IMatrixViewItem item in VisibleItems)
            {
                VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                if (imageView == null) continue;

                if (firstImageView == null)
                    firstImageView = imageView;
                if (!imageView.IsSelected) continue;

                if (selectedImageView == null)
                {
                    selectedImageView = imageView;
                }
                else
                {
                    imageView.IsSelected = false;    
                }
            }

            if (selectedImageView == null && firstImageView != null)
                firstImageView.IsSelected = true;
        }

        /// <summary>
        /// The maximized item alone fills the client area inside DockPadding and is used as a
        /// Control. Redraw then removes every other child, because none of them is in newControls.
        /// </summary>
        private void RedrawMaximized(IList newControls)
        {
            // Only draw the control that is maximized
            Control control = MaximizedViewItem as Control;
            control.Location = new Point(DockPadding.Left, DockPadding.Top);
            control.Size = new Size(Width - DockPadding.Left - DockPadding.Right,
                                    Height - DockPadding.Top - DockPadding.Bottom);
            control.Visible = true;
            newControls.Add(control);
            if (!Controls.Contains(control))
            {
                Controls.Add(control);
            }
        }

        /// <summary>
        /// A click on a connected video item clears IsSelected on every visible video item and
        /// selects the clicked one. Clicks on unconnected items or logo boxes change no selection.
        /// The view's own Click is raised in every case.
        /// </summary>
        private void MatrixView_Click(object sender, EventArgs e)
        {
            // Try to find the matrix view to do the selection
            VideoViewerMatrixItem imageView = sender as VideoViewerMatrixItem;

            if (imageView != null && imageView.IsConnected)
            {
                foreach (IMatrixViewItem item in VisibleItems)
                {
                    VideoViewerMatrixItem videoItem = item as VideoViewerMatrixItem;
                    if (videoItem != null)
                    {
                        videoItem.IsSelected = false;
                    }

                    imageView.IsSelected = true;
                }
            }

            OnClick(e);
        }

        /// <summary>
        /// When enabled, a double-click toggles the sender between maximized and restored through
        /// its IMatrixItemConnecter methods. Senders without that interface, such as logo boxes,
        /// are ignored. The view's DoubleClick is raised either way.
        /// </summary>
        private void MatrixView_DoubleClick(object sender, EventArgs e)
        {
            if (MaximizeOnDoubleClick)
            {
                IMatrixItemConnecter imageView = sender as IMatrixItemConnecter;
                if (imageView != null)
                {
                    if (imageView.IsMaximized)
                        imageView.Restore();
                    else
                        imageView.Maximize();
                }
            }

            OnDoubleClick(e);
        }

        /// <summary>
        /// Raises ImageReceived with the view as sender; the controller calls it and decides which
        /// images pass.
        /// </summary>
        protected virtual void OnImageReceived(ImageReceivedEventArgs e)
        {
            if (ImageReceived != null)
            {
                ImageReceived(this, e);
            }
        }

        /// <summary>
        /// Closes each visible video item, then swaps in an empty slot array of the same size. It
        /// does not redraw and leaves Items untouched, so only visible items are closed.
        /// </summary>
        public void Close()
        {
            foreach (IMatrixViewItem item in VisibleItems)
            {
                VideoViewerMatrixItem i = item as VideoViewerMatrixItem;
                if (i != null)
                {
                    i.Close();
                }
            }
            // reset collection
            _visibleMatrixViewItemCollection = new VisibleMatrixViewItemCollection(this);
        }

        /// <summary>
        /// Holds playback, credential and header settings for one view and sends them on.
        /// Credentials, port and header flags go to all Items, while time, recorder, live and
        /// connect commands go only to the visible video items.
        /// </summary>
        internal class ImageViewerControler
        {
            private MatrixView _matrixView;
            private string _userName;
            private string _password;
            /// <summary>
            /// Backing delegate for AllAtEnd.
            /// </summary>
            internal EventHandler _onAllAtEnd;
            private bool _headerVisible = true;
            private bool _displayCameraName = true;
            private bool _displayTimestamp = true;
            private bool _displayLiveIndicator = true;
            /// <summary>
            /// 80 also serves as the unset value that Items.Add checks before copying this port
            /// into a new item.
            /// </summary>
            private int _port = 80;
            private DateTime _time = DateTime.Now;
            /// <summary>
            /// Cleared by the first image received, whichever item sent it, and never set back.
            /// </summary>
            private bool firstTime = true;
            private bool _forwardOnAnyImage = true;

            private ImageViewerControler()
            {
            }

            internal ImageViewerControler(MatrixView matrixView)
            {
                _matrixView = matrixView;
            }

            public DateTime Time
            {
                get { return _time; }
                // Stores the time and seeks each connected visible video item to it. AtEnd is read
                // before each seek, so the event reflects the state before this move. With no
                // video items visible, allAtEnd stays true and the event fires. The event passes
                // this controller as sender and null arguments.
                set
                {
                    _time = value;
                    bool allAtEnd = true;
                    foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                    {
                        VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                        if (imageView == null) continue;
                        if (!imageView.AtEnd)
                        {
                            allAtEnd = false;
                        }
                        if (imageView.IsConnected)
                        {
                            imageView.GoTo(_time);
                        }
                    }
                    if (allAtEnd && _onAllAtEnd != null)
                        _onAllAtEnd(this, null);
                }
            }

            public void Recorder(RecorderCommands command)
            {
                // A connected selected item receives the command alone; without one, every
                // connected visible video item receives it.
                if (SelectedItem != null && SelectedItem.IsConnected)
                {
                    SelectedItem.Recorder(command);
                }
                else
                {
                    foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                    {
                        VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                        if (imageView != null && imageView.IsConnected)
                        {
                            imageView.Recorder(command);
                        }
                    }
                }
            }

            /// <summary>
            /// Connects every visible video item; unlike Recorder, it does not check IsConnected
            /// first.
            /// </summary>
            public void Connect()
            {
                foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                {
                    VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                    if (imageView != null)
                    {
                        imageView.Connect();
                    }
                }
            }

            public void ShowLive(bool goLive)
            {
                foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                {
                    VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                    if (imageView != null)
                    {
                        imageView.ShowLive(goLive);
                    }
                }
            }

            /// <summary>
            /// When true, the very first image from any item is passed on even if its sender is not
            /// selected.
            /// </summary>
            public bool ForwardOnAnyImage
            {
                get { return _forwardOnAnyImage; }
                set { _forwardOnAnyImage = value; }
            }

            public void StopAtSequenceEnd(bool stop)
            {
                foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                {
                    VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                    if (imageView != null)
                    {
                        imageView.StopAtSequenceEnd(stop);
                    }
                }
            }

            public event EventHandler AllAtEnd
            {
                add { _onAllAtEnd += value; }
                remove { _onAllAtEnd -= value; }
            }

            /// <summary>
            /// Each of the four header flags is pushed to all Items as soon as it changes.
            /// </summary>
            public bool HeaderVisible
            {
                get { return _headerVisible; } 
                set { _headerVisible = value; SetHeaderSate(); }
            }

            public bool DisplayCameraName
            {
                get { return _displayCameraName; }
                set { _displayCameraName = value; SetHeaderSate(); }
            }

            public bool DisplayTimestamp
            {
                get { return _displayTimestamp; }
                set { _displayTimestamp = value; SetHeaderSate(); }
            }

            public bool DisplayLiveIndicator
            {
                get { return _displayLiveIndicator; }
                set { _displayLiveIndicator = value; SetHeaderSate(); }
            }

            public VideoViewer SelectedItem
            {
                // Returns the first selected video item in slot order, or null when none is
                // selected.
                get
                {
                    VideoViewerMatrixItem selectedItem = null;
                    foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                    {
                        VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                        if (imageView == null || !imageView.IsSelected || selectedItem != null) continue;
                        selectedItem = imageView;
                    }
                    return selectedItem;
                }
                // Null is ignored and leaves the selection unchanged. Otherwise every visible
                // video item is cleared and the given one is selected, even if it is not in a
                // visible slot.
                set
                {
                    if (value != null)
                    {
                        foreach (IMatrixViewItem item in _matrixView.VisibleItems)
                        {
                            VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                            if (imageView != null)
                            {
                                imageView.IsSelected = false;
                            }
                        }

                        value.IsSelected = true;
                    }
                }
            }

            /// <summary>
            /// Applies to every registered item, visible or not, and overwrites any value the item
            /// had; Items.Add uses it only for items with no user name.
            /// </summary>
            public string UserName
            {
                get { return _userName; }
                set 
                { 
                    _userName = value;
                    foreach (IMatrixViewItem item in _matrixView.Items)
                    {
                         VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                    if (imageView != null)
                    {
                        imageView.UserName = _userName;
                    }
                    }
                }
            }

            /// <summary>
            /// Sent to items the same way as UserName, for the password.
            /// </summary>
            public string Password
            {
                get { return _password; }
                set
                {
                    _password = value;
                    foreach (IMatrixViewItem item in _matrixView.Items)
                    {
                        VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                        if (imageView != null)
                        {
                            imageView.Password = _password;
                        }
                    }
                }
            }

            /// <summary>
            /// Sent to items the same way; a newly added item keeps its own port unless that port
            /// is 80.
            /// </summary>
            public int EnginePort
            {
                get { return _port; }
                set
                {
                    _port = value;
                    foreach (IMatrixViewItem item in _matrixView.Items)
                    {
                        VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                        if (imageView != null)
                        {
                            imageView.EnginePort = _port;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs after layout changes and slot assignments as well as flag changes, so newly
            /// placed items pick up the current flags.
            /// </summary>
            internal void SetHeaderSate()
            {
                foreach (IMatrixViewItem item in _matrixView.Items)
                {
                    VideoViewerMatrixItem imageView = item as VideoViewerMatrixItem;
                    if (imageView != null)
                    {
                        imageView.HeaderVisible = HeaderVisible;
                        imageView.DisplayCameraName = DisplayCameraName;
                        imageView.DisplayTimestamp = DisplayTimestamp;
                        imageView.DisplayLiveIndicator = DisplayLiveIndicator;
                    }
                }
            }

            /// <summary>
            /// Passes an image to the view when it comes from the selected item, or when it is the
            /// first image seen and ForwardOnAnyImage is on. The first-image flag is cleared after
            /// any call, whether or not the image was passed on.
            /// </summary>
            internal void imageView_ImageReceived(object sender, ImageReceivedEventArgs e)
            {
                if (sender == SelectedItem || (firstTime && _forwardOnAnyImage))
                {
                    _matrixView.OnImageReceived(e);
                }
            firstTime = false;
            }

            /// <summary>
            /// Once an item connects, it is sought to the controller's current Time so it lines up
            /// with the others.
            /// </summary>
            internal void imageView_ConnectResponseReceived(object sender, EventArgs e)
            {
                VideoViewerMatrixItem imageView = sender as VideoViewerMatrixItem;

                if (imageView != null && imageView.IsConnected)
                {
                    imageView.GoTo(Time);
                }
            }

            /// <summary>
            /// Sends an item's own click notice through the SelectedItem setter, making it the only
            /// selected visible item.
            /// </summary>
            internal void imageView_OnClickPressed(object sender, EventArgs e)
            {
                VideoViewerMatrixItem imageView = sender as VideoViewerMatrixItem;
                if (imageView != null)
                {
                    _matrixView._imageViews.SelectedItem = imageView;
                }
            }
        }

        /// <summary>
        /// Registry of all items, visible or not; adding an item here does not place it in a slot.
        /// </summary>
        internal class MatrixViewItemCollection : CollectionBase
        {
            private readonly MatrixView _matrixView;

            internal MatrixViewItemCollection(MatrixView matrixView)
            {
                _matrixView = matrixView;
            }

            /// <summary>
            /// The item is tied to this view and gets its click and double-click wired for
            /// selection and maximizing. Credentials and the port are copied only when the item has
            /// none of its own.
            /// </summary>
            public IMatrixViewItem Add(IMatrixViewItem viewItem)
            {
                // Every added item must implement IMatrixItemConnecter, because the cast result is
                // used without a null check.
                IMatrixItemConnecter imageView = viewItem as IMatrixItemConnecter;
                imageView.MatrixView = _matrixView;
                if (imageView is Control)
                {
                    (imageView as Control).Click += _matrixView.MatrixView_Click;
                    (imageView as Control).DoubleClick += _matrixView.MatrixView_DoubleClick;
                }

                VideoViewerMatrixItem internalView = viewItem as VideoViewerMatrixItem;
                if (internalView != null)
                {
                    // Null means unset, so an item's own credentials take precedence over the
                    // controller's.
                    if (internalView.UserName == null)
                        internalView.UserName = _matrixView.ImageViews.UserName;
                    if (internalView.Password == null)
                        internalView.Password = _matrixView.ImageViews.Password;
                    // A port of 80 counts as unset, so an item that uses 80 while the controller
                    // holds another port is given the controller's port.
                    if (internalView.EnginePort == 80)
                        internalView.EnginePort = _matrixView.ImageViews.EnginePort;
                    internalView.ImageReceived += _matrixView.ImageViews.imageView_ImageReceived;
                    internalView.ConnectResponseReceived += _matrixView.ImageViews.imageView_ConnectResponseReceived;
                    internalView.OnClickPressed += _matrixView.ImageViews.imageView_OnClickPressed;
                }

                // There is no duplicate check: adding the same item twice stores it twice and
                // wires its handlers twice.
                List.Add(viewItem);

                return viewItem;
            }

            /// <summary>
            /// Removes the event handlers from all items.
            /// </summary>
            public void Close()
            {
                // The foreach casts each entry to VideoViewerMatrixItem, so it expects every item
                // to be of that type.
                foreach (VideoViewerMatrixItem internalView in List)
                {
                    internalView.ImageReceived -= _matrixView.ImageViews.imageView_ImageReceived;
                    internalView.ConnectResponseReceived -= _matrixView.ImageViews.imageView_ConnectResponseReceived;
                    internalView.OnClickPressed -= _matrixView.ImageViews.imageView_OnClickPressed;
                }
            }

            public IMatrixViewItem this[int index]
            {
                get { return List[index] as IMatrixViewItem; }
            }

            public bool Contains(IMatrixViewItem viewItem)
            {
                return List.Contains(viewItem);
            }

            /// <summary>
            /// Hides CollectionBase.Clear, so disposal happens only when called through a
            /// MatrixViewItemCollection reference. Items are disposed and removed, and every
            /// visible slot is emptied, which also redraws.
            /// </summary>
            public new void Clear()
            {
                foreach (IMatrixViewItem matrixViewItem in this)
                {
                    IDisposable disposable = matrixViewItem as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }


                base.Clear();
                _matrixView.VisibleItems.Clear();
            }
        }

        /// <summary>
        /// Fixed-length slot array with one entry per layout rectangle, where null marks an empty
        /// slot shown with a logo box. Count is the number of slots, not of filled slots, and
        /// enumeration yields the nulls too.
        /// </summary>
        internal class VisibleMatrixViewItemCollection : IList
        {
            private readonly MatrixView _matrixView;
            private IMatrixViewItem[] _viewViewItems;

            internal VisibleMatrixViewItemCollection(MatrixView matrixView)
            {
                _matrixView = matrixView;
                _viewViewItems = new IMatrixViewItem[_matrixView._views.Count];
            }

            /// <summary>
            /// The slots are fixed, so adding, inserting and copying are refused; items are placed
            /// through the indexer instead.
            /// </summary>
            int IList.Add(object value)
            {
                throw new NotSupportedException();
            }

            bool IList.Contains(object value)
            {
                return Contains(value as IMatrixViewItem);
            }

            public bool Contains(IMatrixViewItem viewItem)
            {
                // Compares references, so only the same item instance matches.
                for (int i = 0; i < _viewViewItems.Length; i++)
                {
                    if (_viewViewItems[i] == viewItem) return true;

                }
                return false;
            }

            /// <summary>
            /// Empties every slot and tries to redraw; any exception from the redraw is discarded,
            /// and the slots stay empty.
            /// </summary>
            public void Clear()
            {
                for (int i = 0; i < _viewViewItems.Length; i++)
                {
                    _viewViewItems[i] = null;
                }
                try
                {
                    _matrixView.Redraw();
                }
                catch (Exception)
                {
                }
            }

            int IList.IndexOf(object value)
            {
                return IndexOf(value as IMatrixViewItem);
            }

            public int IndexOf(IMatrixViewItem viewItem)
            {
                // Returns the first slot holding the item, or -1.
                for (int i = 0; i < _viewViewItems.Length; i++)
                {
                    if (_viewViewItems[i] == viewItem) return i;
                }
                return -1;
            }

            void IList.Insert(int index, object value)
            {
                throw new NotSupportedException();
            }

            void IList.Remove(object value)
            {
                Remove(value as IMatrixViewItem);
            }

            public void Remove(IMatrixViewItem viewItem)
            {
                // Clears every slot holding the item, then redraws.
                for (int i = 0; i < _viewViewItems.Length; i++)
                {
                    if (_viewViewItems[i] == viewItem) _viewViewItems[i] = null;
                }
                _matrixView.Redraw();
            }

            public void RemoveAt(int index)
            {
                // An out-of-range index throws from the array before any redraw.
                _viewViewItems[index] = null;
                _matrixView.Redraw();
            }

            bool IList.IsReadOnly
            {
                get { return true; }
            }

            bool IList.IsFixedSize
            {
                get { return true; }
            }

            object IList.this[int index]
            {
                get { return this[index]; }
                set { this[index] = value as IMatrixViewItem; }
            }

            public IMatrixViewItem this[int index]
            {
                get { return _viewViewItems[index]; }
                // Assigning moves an item: Remove first clears any slot it already holds, so an
                // item is not shown in two slots. Assigning null just empties the slot. Header
                // flags are applied again before the final redraw, and Remove redraws as well.
                set 
                {
                    _matrixView.Items.Contains(value);

                    Remove(value);
                    _viewViewItems[index] = value;

                    _matrixView.ImageViews.SetHeaderSate();
                    _matrixView.Redraw();
                }
            }

            void ICollection.CopyTo(Array array, int index)
            {
                throw new NotSupportedException();
            }

            public int Count
            {
                get { return _viewViewItems.Length; }
            }

            object ICollection.SyncRoot
            {
                // Synchronization settings are taken from the underlying array.
                get { return _viewViewItems.SyncRoot; }
            }

            bool ICollection.IsSynchronized
            {
                get { return _viewViewItems.IsSynchronized; }
            }

            public IEnumerator GetEnumerator()
            {
                // Enumerates the slot array directly, empty slots included.
                return _viewViewItems.GetEnumerator();
            }
        }
    }
}
