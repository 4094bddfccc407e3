using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Class used to display a content grid form.
    /// </summary>
    internal partial class ContentGridForm : UIComponentFormBase
    {
        /// <summary>
        /// The component container.
        /// </summary>
        private Container components;
        /// <summary>
        /// The selected grid control of this grid form.
        /// </summary>
        private Control _selectedGridControl;
        /// <summary>
        /// Holds the maximized grid control.
        /// </summary>
        private Control _maximizedGridControl;
        /// <summary>
        /// The relative grid positions.  Each rectangle represents one grid cell.
        /// </summary>
        private Rectangle[] _relativeGridPositions = new Rectangle[0];
        /// <summary>
        /// The width of the grid cell border.
        /// </summary>
        private int _borderWidth = 1;
        /// <summary>
        /// The width of the total view.
        /// </summary>
        private int _viewWidth = 1000;
        /// <summary>
        /// The height of the total view.
        /// </summary>
        private int _viewHeight = 1000;

        /// <summary>
        /// Creates a new instance of a ContentGridForm.
        /// </summary>
        public ContentGridForm() : base(null)
        {
            // The theme controller holds a reference to this form through this handler, so Dispose
            // must unsubscribe or the form stays reachable after it is closed.
            Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            InitializeComponent();
            // Runs after InitializeComponent so the theme colour overwrites the designer's fixed
            // back colour.
            UpdateTheme();
        }

        /// <summary>
        /// When the theme is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateTheme();
        }

        /// <summary>
        /// Update the current theme.
        /// </summary>
        private void UpdateTheme()
        {
            BackColor = Application.ControllerManager.ThemeController.BackgroundColor;
        }

        /// <summary>
        /// Updates the border width of the grid cells.
        /// </summary>
        /// <param name="width"></param>
        public void UpdateGridBorderWidth(int width)
        {
            _borderWidth = width;
            foreach (Control c in Controls)
            {
                if (c is GridPanel)
                {
                    (c as GridPanel).BorderWidth = width;
                }
            }
        }

        /// <summary>
        /// Dispose the form and any child components.
        /// </summary>
        /// <param name="disposing">True if the form is being disposed, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe before tearing down children, so a theme change during disposal
                // cannot touch a half-disposed form.
                Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;

                // Removing index 0 each pass empties the collection without breaking an
                // enumeration of it.
                while (Controls.Count > 0)
                {
                    Control c = Controls[0];
                    // Drop is turned off before the panel leaves the form, so a late drag cannot
                    // reach a detached cell.
                    c.AllowDrop = false;
                    Controls.RemoveAt(0);

                    GridPanel gp = c as GridPanel;
                    if (gp != null)
                    {
                        gp.DragEnter -= ContentGridForm_DragEnter;
                        gp.DragDrop -= ContentGridForm_DragDrop;
                        gp.RemoveButtonClickedEvent -= newPanel_RemoveButtonClickedEvent;
                        // Close lets the panel drop its own theme subscription and selection
                        // border; the panel object itself is not disposed here.
                        gp.Close();
                    }
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the graphical components of the form.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentGridForm));
            SuspendLayout();
            BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(228)), ((System.Byte)(242)));
            Name = "ContentGridForm";
            resources.ApplyResources(this, "$this");
            SizeChanged += ContentGridForm_SizeChanged;
            ResumeLayout(false);

        }

        #region Properties
        /// <summary>
        /// Gets the preferred size of the form.
        /// </summary>
        public static Size PreferredSize
        {
            // This static member hides the instance Control.PreferredSize; it always reports zero
            // size and says nothing about the grid content.
            get { return new Size(0, 0); }
        }

        /// <summary>
        /// Gets or sets the selected grid control of this grid form.
        /// </summary>
        public Control SelectedGridControl
        {
            get { return _selectedGridControl; }
            set
            {
                // The field is set before the loop, so it holds null when null is passed and also
                // when the control is in no cell; every cell is then shown unselected.
                _selectedGridControl = value;

                // Every child is cast to Panel here, so anything other than a Panel added to
                // Controls would throw.
                foreach (System.Windows.Forms.Panel p in Controls)
                {
                    GridPanel gridPanel = p as GridPanel;
                    if (gridPanel != null)
                    {
                        if (_selectedGridControl != null && gridPanel.GridControl == _selectedGridControl)
                        {
                            gridPanel.Selected = true;
                        }
                        else
                        {
                            gridPanel.Selected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the selected control as it is selected on the main content window.
        /// </summary>
        public Control GlobalSelectedGridControl
        {
            // Nothing is stored: only the cells' highlight changes, and a control missing from
            // every cell clears the global mark on all of them.
            set
            {
                foreach (System.Windows.Forms.Panel p in Controls)
                {
                    GridPanel gridPanel = p as GridPanel;
                    if (gridPanel != null)
                    {
                        if (value != null && gridPanel.GridControl == value)
                        {
                            gridPanel.GlobalSelected = true;
                        }
                        else
                        {
                            gridPanel.GlobalSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the grid control that is currently maximized.  If no
        /// grid control is maximized, this value will be 'null'.
        /// </summary>
        public Control MaximizedGridControl
        {
            get { return _maximizedGridControl; }
            set
            {
                // The layout is recomputed at once; setting null brings back the relative layout
                // from _relativeGridPositions.
                _maximizedGridControl = value;
                SuspendLayout();
                UpdateGridPositions();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Whether or not to show the remove buttons.
        /// </summary>
        public bool ShowRemoveButtons
        {
            set
            {
                foreach (System.Windows.Forms.Panel p in Controls)
                {
                    GridPanel gridPanel = p as GridPanel;
                    if (gridPanel != null)
                    {
                        // Each panel still hides the button while it is empty or has no content,
                        // whatever this value is.
                        gridPanel.ShowRemoveButton = value;
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// When the user clicks the remove button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void newPanel_RemoveButtonClickedEvent(object sender, EventArgs e)
        {
            // The sender must be a GridPanel, since this handler is only attached to panels
            // created in SetGridLayout.
            FireGridControlRemoveButtonClickedEvent(new GridControlRemoveButtonClickedEventArgs(((GridPanel) sender).GridControl));
        }

        /// <summary>
        /// When the size of the form changes (i.e. the form resizes).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ContentGridForm_SizeChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            UpdateGridPositions();
            ResumeLayout();
        }

        /// <summary>
        /// Handles incoming DragEnter events, firing the ContentGridForm's
        /// DragEnter event with the correct data.
        /// </summary>
        /// <param name="sender">The component sending the event.</param>
        /// <param name="e">The EventArgs for this event.</param>
        private void ContentGridForm_DragEnter(object sender, DragEventArgs e)
        {
            object dragData = null;
            // Length is never negative, so this test is always true; an empty format list throws
            // inside the try and leaves dragData null.
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    // Only the first reported format is read, with conversion allowed, so a
                    // payload offered in a later format is not seen.
                    dragData = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                    ; // This will mostly occur if someone drags an invalid item onto the grid.  For now, ignore it.
                }
            }

            // Unreadable or empty data is refused here without asking subscribers.
            if (dragData == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            Control gridControl = ((GridPanel) sender).GridControl;
            var dragEnterEventArgs = new DragEnterEventArgs(gridControl, dragData);
            FireDragEnterEvent(dragEnterEventArgs);


            // Copy is the only effect ever granted, so the source keeps its item and the drop
            // never moves it.
            if (dragEnterEventArgs.AllowDrop)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Handles incoming DragDrop events, firing the ContentGridForm's
        /// DragDrop event with the correct data.
        /// </summary>
        /// <param name="sender">The component sending the event.</param>
        /// <param name="e">The EventArgs for this event.</param>
        private void ContentGridForm_DragDrop(object sender, DragEventArgs e)
        {
            object dragData = null;
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    // The payload is read exactly as in DragEnter, so a drop accepted there gives
                    // the same data here.
                    dragData = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                    ; // This will mostly occur if someone drags an invalid item onto the grid.  For now, ignore it.
                }
            }

            if (dragData != null) // If data is null, nothing was dragged onto the grid.
            {
                Control gridControl = ((GridPanel) sender).GridControl;
                // DragEventArgs reports screen coordinates, so they are turned into the target
                // control's client space, or the cell's when the cell has no content.
                Control target = gridControl ?? (Control) sender;
                var dragDropEventArgs = new DragDropEventArgs(gridControl, dragData, target.PointToClient(new Point(e.X, e.Y)));
                FireDragDropEvent(dragDropEventArgs);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns whether or not the passed in relativeGridPostions is exactly the same settings as we have.
        /// </summary>
        /// <param name="relativeGridPositions"></param>
        /// <returns>True if the layouts are the same, false otherwise.</returns>
        private bool HasLayoutSame(Rectangle[] relativeGridPositions)
        {
            // A null layout never counts as the same, so the caller goes on to SetGridLayout.
            if (relativeGridPositions == null)
                return false;
            if (_relativeGridPositions == null)
                return false;
            if (relativeGridPositions.Length != _relativeGridPositions.Length)
                return false;
            for (int i = 0; i < relativeGridPositions.Length; i++)
            {
                // Rectangles are compared by value and in order, so the same cells listed in
                // another order count as a new layout and rebuild every panel.
                if (relativeGridPositions[i] != _relativeGridPositions[i])
                    return false;
            }
                    
            return true;
        }


        /// <summary>
        /// Sets the grid layout to the new specified layout and position / width of grid positions.
        /// </summary>
        /// <param name="relativeGridPositions">The new relative grid positions.  Each rectangle represents a grid cell.</param>
        /// <returns>True if the layout was changed, false if it was already the same.</returns>
        public bool SetGridLayout(Rectangle[] relativeGridPositions)
        {
            // An unchanged layout keeps the existing panels and the controls in them; a rebuild
            // creates empty cells that the caller must fill again.
            if (HasLayoutSame(relativeGridPositions))
                return false;

            // The caller's array is kept as it is, not copied, so changing it later changes the
            // layout used on the next resize.
            _relativeGridPositions = relativeGridPositions;

            SuspendLayout();

            while (Controls.Count > 0)
            {
                Control c = Controls[0];
                c.AllowDrop = false;
                // The old panels are detached the same way as in Dispose, so none keeps handlers
                // or a theme subscription.
                Controls.RemoveAt(0);

                GridPanel gp = c as GridPanel;
                if (gp != null)
                {
                    gp.DragEnter -= ContentGridForm_DragEnter;
                    gp.DragDrop -= ContentGridForm_DragDrop;
                    gp.RemoveButtonClickedEvent -= newPanel_RemoveButtonClickedEvent;
                    gp.Close();
                    gp.GridControl = null;
                    gp.Dispose();
                }
            }

            // Panel i is created for rectangle i, so a cell's index in Controls equals its index
            // in the layout; UpdateGridPositions and SetGridControl rely on this.
            for (int i = 0; i < relativeGridPositions.Length; i++)
            {
                var newPanel = new GridPanel
                {
                    Size = new Size(0,0),
                    BorderStyle = BorderStyle.None,
                    AllowDrop = true,
                    BorderWidth = _borderWidth
                };
                newPanel.DragEnter += ContentGridForm_DragEnter;
                newPanel.DragDrop += ContentGridForm_DragDrop;
                newPanel.RemoveButtonClickedEvent += newPanel_RemoveButtonClickedEvent;
                Controls.Add(newPanel);
            }

            // The layout's extent is taken from the furthest right and bottom edges, so the origin
            // stays at 0,0. For cells {0,0,1,1} and {1,0,1,1} the view is 2 by 1.
            int viewWidth = 0, viewHeight = 0;
            foreach (Rectangle r in relativeGridPositions)
            {
                viewWidth = Math.Max(viewWidth, r.Right);
                viewHeight = Math.Max(viewHeight, r.Bottom);
            }
            // An empty layout gives a view of 0 by 0; since then no panels exist,
            // UpdateGridPositions does no division by it.
            _viewWidth = viewWidth;
            _viewHeight = viewHeight;

            UpdateGridPositions();
            ResumeLayout();
            Invalidate();
            return true;
        }

        /// <summary>
        /// Replaces the control in the specified grid cell with the new control.
        /// </summary>
        /// <param name="gridPosition">The grid cell index.</param>
        /// <param name="gridControl">The new control.</param>
        /// <param name="isEmpty">Whether or not the control being set is empty.</param>
        public void SetGridControl(int gridPosition, Control gridControl, bool isEmpty)
        {
            // An index past the last cell is ignored; a negative index is not checked and the
            // indexer throws.
            if (gridPosition >= Controls.Count)
            {
                return;
            }

            ((GridPanel) Controls[gridPosition]).GridControl = gridControl;
            ((GridPanel) Controls[gridPosition]).IsEmpty = isEmpty;
        }

        /// <summary>
        /// Takes a point relative to the grid form, and returns the
        /// index of the grid cell at that point.
        /// </summary>
        /// <param name="screenCoords">The screen coordinates of the point.</param>
        /// <returns>The index of the grid cell which that point lies within.</returns>
        public int PointToGridIndex(Point screenCoords)
        {
            Point point = PointToClient(screenCoords);
            Control child = GetChildAtPoint(point);
            // Gives -1 when the point falls on no cell or outside the form.
            return Controls.IndexOf(child);
        }

        /// <summary>
        /// Returns the grid index of the passed in gridControl.
        /// </summary>
        /// <param name="gridControl">The grid control to search for.</param>
        /// <returns>The grid index, or -1 if it was not found.</returns>
        public int GetGridIndex(Control gridControl)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is GridPanel)
                {
                    GridPanel gp = Controls[i] as GridPanel;
                    if (gp.GridControl == gridControl)
                    {
                        // The first cell holding the control wins; a null control matches the
                        // first empty cell.
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Positions and sizes the grid cells to fit the form.  If a grid control is
        /// maximized, its cell fills the form and all other cells are collapsed.
        /// </summary>
        protected void UpdateGridPositions()
        {
            SuspendLayout();
            Size formSize = Size;
            int offsetX = 0;
            int offsetY = 0;
            // Maximized mode skips the relative layout entirely, stacking every panel at the
            // origin.
            if (_maximizedGridControl != null)
            {
                Control maximizedPanel = null;
                for (int i = 0; i < Controls.Count; i++)
                {
                    if (Controls[i] is GridPanel)
                    {
                        if (_maximizedGridControl == ((GridPanel) Controls[i]).GridControl)
                        {
                            maximizedPanel = Controls[i];
                        }
                        else
                        {
                            // Other cells are shrunk to zero size rather than hidden, so they keep
                            // their content and handlers.
                            Controls[i].Size = new Size(0, 0);
                        }
                        Controls[i].Location = new Point(offsetX, offsetY);
                    }
                }
                // When the maximized control sits in no cell, every panel ends up with zero size
                // and the form shows nothing.
                if (maximizedPanel != null)
                {
                    maximizedPanel.Size = formSize;
                }
            }
            else
            {
                for (int i = 0; i < Controls.Count; i++)
                {
                    // The relative layout is used here only when panel i exists for every
                    // rectangle i, which SetGridLayout ensures.
                    Rectangle relative = _relativeGridPositions[i];
                    Point location = new Point();
                    // Scaled by the form size. In a 2-by-1 view on an 801-pixel form, the cell at
                    // Left 1 starts at 400 because 400.5 is truncated.
                    location.X = (int)(formSize.Width * ((double)relative.Left / (double)_viewWidth) + offsetX);
                    location.Y = (int)(formSize.Height * ((double)relative.Top / (double)_viewHeight) + offsetY);
                    Size size = new Size();
                    size.Width = (int)(formSize.Width * ((double)relative.Width / (double)_viewWidth));
                    size.Height = (int)(formSize.Height * ((double)relative.Height / (double)_viewHeight));

                    // Make up for rounding so that neighbouring cells meet.
                    int right = (int)(formSize.Width * (((double)relative.Left + (double)relative.Width) / _viewWidth) + offsetX);
                    // Width is measured from the truncated right edge, so the cell reaches the
                    // spot where its right neighbour starts and no gap is left between them.
                    if (right > location.X + size.Width)
                    {
                        size.Width += right - (location.X + size.Width);
                    }
                    int bottom = (int)(formSize.Height * (((double)relative.Top + (double)relative.Height) / _viewHeight) + offsetY);
                    if (bottom > location.Y + size.Height)
                    {
                        size.Height += bottom - (location.Y + size.Height);
                    }

                    // Cells close to the edge are stretched to the edge of the form.
                    if (formSize.Width - (location.X + size.Width) < 5)
                    {
                        size.Width = formSize.Width - location.X + offsetX;
                    }
                    if (formSize.Height - (location.Y + size.Height) < 5)
                    {
                        size.Height = formSize.Height - location.Y + offsetY;
                    }

                    Controls[i].Location = location;
                    Controls[i].Size = size;
                }
            }
            // No layout pass is run here; callers wrap this in their own Suspend/ResumeLayout and
            // trigger layout themselves.
            ResumeLayout(false);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Class which represents a cell in this grid form, which holds
        /// the actual grid control being displayed.
        /// </summary>
        protected class GridPanel : System.Windows.Forms.Panel
        {
            #region Graphics Loading
            /// <summary>
            /// The static remove icon images.  We re-use these between all instances of the GridPanel
            /// class to save memory.
            /// </summary>
            private static Image _staticRemovePlainImage,
                                 _staticRemoveMouseoverImage,
                                 _staticRemoveMousedownImage;

            /// <summary>
            /// Static constructor which loads static images.  C# makes sure it is loaded
            /// at most one time across all instances of this class.
            /// </summary>
            static GridPanel()
            {
                // gets current assembly
                Assembly asm = Assembly.GetExecutingAssembly();
                // gets assembly name
                string assemblyName = asm.GetName().Name;
                // gets the embedded resource, load as image
                _staticRemovePlainImage = Image.FromStream(asm.GetManifestResourceStream(assemblyName + ".UI.Content.Grid.resources.remove_plain.png"));
                // A missing embedded resource gives a null stream and Image.FromStream throws, so
                // the type cannot be built at all.
                _staticRemoveMouseoverImage = Image.FromStream(asm.GetManifestResourceStream(assemblyName + ".UI.Content.Grid.resources.remove_mouseover.png"));
                _staticRemoveMousedownImage = Image.FromStream(asm.GetManifestResourceStream(assemblyName + ".UI.Content.Grid.resources.remove_mousedown.png"));
            }

            /// <summary>
            /// Indicates whether or not this grid control has been selected.
            /// </summary>
            protected bool _selected;

            /// <summary>
            /// Indicates whether or not this grid control has been selected globally.
            /// </summary>
            protected bool _globalSelected;
            
            /// <summary>
            /// Indicates the border color of this grid control when selected.
            /// </summary>
            protected Color _borderColorSelected;

            /// <summary>
            /// Indicates the border color of this grid control when not selected.
            /// </summary>
            protected Color _borderColorNotSelected;

            /// <summary>
            /// Indicates the border color of this grid control when it is selected globally
            /// </summary>
            protected Color _borderColorGlobalSelected;

            /// <summary>
            /// The width of the border.
            /// </summary>
            protected int _borderWidth = 1;

            /// <summary>
            /// The panel wrapping the control panel.
            /// </summary>
            protected System.Windows.Forms.Panel _controlPanel = new System.Windows.Forms.Panel();

            /// <summary>
            /// Indicates whether or not to display the remove button.
            /// </summary>
            protected bool _showRemoveButton;

            /// <summary>
            /// Indicates whether or not the contents of this grid cell is empty.
            /// </summary>
            protected bool _isEmpty;

            /// <summary>
            /// The picture box which displays the remove icon button.
            /// </summary>
            protected PictureBox _removePictureBox = new PictureBox();

            /// <summary>
            /// Set by the first paint, which places the control panel again for the cell's real
            /// size.
            /// </summary>
            private bool _hasBeenInitialized;

	        /// <summary>
            /// Lock for the border control.
            /// </summary>
            private object _borderLock = new object();

            /// <summary>
            /// When present, this is child 0 of _controlPanel and covers the cell; the content
            /// control then sits at index 1.
            /// </summary>
            private Control _borderControl;

            private int _borderThickness;
            #endregion

            /// <summary>
            /// Creates a new instance of GridPanel.  Instances of this class should
            /// be viewed as an individual cell which holds an IGridControl.
            /// </summary>
            public GridPanel()
            {
                // Placed against the panel's size at construction; the Right anchor keeps it 30
                // pixels from the right edge after later resizes.
                _removePictureBox.Location = new Point(Size.Width - 30, 10);
                _removePictureBox.Size = new Size(20, 20);
                _removePictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _removePictureBox.Image = _staticRemovePlainImage;
                _removePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                _removePictureBox.Visible = false;
                _removePictureBox.MouseEnter += _removePictureBox_MouseEnter;
                _removePictureBox.MouseLeave += _removePictureBox_MouseLeave;
                _removePictureBox.MouseDown += _removePictureBox_MouseDown;
                _removePictureBox.MouseUp += _removePictureBox_MouseUp;
                _removePictureBox.Click += _removePictureBox_Click;
                Controls.Add(_removePictureBox);

                // The control panel is inset by the border width on each side, leaving the frame
                // painted in OnPaint visible.
                UpdateSizeAndLocation(_borderWidth);

                _controlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(_controlPanel);

                SizeChanged += GridPanel_SizeChanged;
                
                UpdateTheme();
                // Colours are read before subscribing, so the border colours are set even if no
                // theme change ever arrives.
                Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

                // Set after UpdateTheme; the selection border region built in AddBorderControl
                // uses this thickness.
                _borderThickness = Constants.SelectionBorderThickness;
            }

            private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
            {
                UpdateTheme();
            }

            private void UpdateTheme()
            {
                _borderColorSelected = Application.ControllerManager.ThemeController.ViewItemSelectedBorder;
                _borderColorNotSelected = Application.ControllerManager.ThemeController.ViewItemNotSelectedBorder;
                _borderColorGlobalSelected = Application.ControllerManager.ThemeController.ViewItemGlobalSelectedBorder;
            }

            private void UpdateSizeAndLocation(int borderWidth)
            {
                _controlPanel.Location = new Point(borderWidth, borderWidth);
                // Width and height can go negative when the panel is smaller than twice the
                // border, as with the zero-size panels made by SetGridLayout.
                _controlPanel.Size = new Size(this.Size.Width - 2 * borderWidth, this.Size.Height - 2 * borderWidth);
            }

            public void Close()
            {
                SizeChanged -= GridPanel_SizeChanged;
                Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                // The border control is created and disposed by this panel, so it is released here
                // before the panel is detached.
                RemoveBorderControl();
            }

            #region RemoveButtonClickedEvent - Occurs when the user presses the remove icon

            /// <summary>
            /// Occurs when the user presses the remove grid control icon.
            /// </summary>
            public event EventHandler RemoveButtonClickedEvent;

            /// <summary>
            /// Calls all handlers which handle the RemoveButtonClickedEvent.
            /// </summary>
            protected virtual void FireRemoveButtonClickedEvent()
            {
                if (RemoveButtonClickedEvent != null)
                    RemoveButtonClickedEvent(this, new EventArgs());
            }
            #endregion

            /// <summary>
            /// Handles when the GridPanel must redraw itself.  Should be called
            /// when the contents change or when resizing.
            /// </summary>
            /// <param name="e">The PaintEventArgs.</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                // Done on first paint because panels start at size 0,0 and get their real size
                // from the form later.
                if (!_hasBeenInitialized)
                {
                    _hasBeenInitialized = true;
                    _controlPanel.Location = new Point(_borderWidth, _borderWidth);
                    _controlPanel.Size = new Size(Size.Width - 2 * _borderWidth, Size.Height - 2 * _borderWidth);
                }                

                int borderWidth = _borderWidth;
                base.OnPaint(e);
                ContentHolderFormBase content = GridControl as ContentHolderFormBase;
                // Content that opts out of the grid spacer gets no painted frame, matching the
                // zero inset set in the GridControl setter.
                if (content != null && !content.UseGridSpacer)
                {
                    borderWidth = 0;
                }
                // The frame is always drawn in the not-selected colour; selection is shown by the
                // separate border control on top.
                ControlPaint.DrawBorder(e.Graphics,
                                        e.ClipRectangle,
                                        _borderColorNotSelected,
                                        borderWidth,
                                        ButtonBorderStyle.Solid,
                                        _borderColorNotSelected,
                                        borderWidth,
                                        ButtonBorderStyle.Solid,
                                        _borderColorNotSelected,
                                        borderWidth,
                                        ButtonBorderStyle.Solid,
                                        _borderColorNotSelected,
                                        borderWidth,
                                        ButtonBorderStyle.Solid);
            }

            #region Properties
            /// <summary>
            /// Gets or sets whether or not this cell has been selected (i.e. is currently
            /// displaying the selection border.
            /// </summary>
            public bool Selected
            {
                get { return _selected; }
                set
                {
                    // Only a real change rebuilds the border, so setting the same value again
                    // costs nothing.
                    if (_selected != value)
                    {
                        _selected = value;
                        if (_selected)
                        {
                            AddBorderControl();
                        }
                        else
                        {
                            RemoveBorderControl();
                        }
                        Invalidate(false);
                    }
                }
            }

            /// <summary>
            /// Get or sets whether this cell has been selected globally (different colour to when 
            /// a view is selected
            /// </summary>
            public bool GlobalSelected
            {
                get { return _globalSelected; }
                set
                {
                    _globalSelected = value;
                    // Without a border control only the flag is kept; AddBorderControl reads it
                    // when the cell is next selected.
                    if(_borderControl != null)
                    {
                        if (_globalSelected)
                        {
                            _borderControl.BackColor = _borderColorGlobalSelected;
                        }
                        else
                        {
                            _borderControl.BackColor = _borderColorSelected;
                        }
                    }
                    Invalidate(false);
                }
            }

            /// <summary>
            /// Gets or sets whether or not this cell is currently viewing an empty container.
            /// </summary>
            public bool IsEmpty
            {
                get { return _isEmpty; }
                set
                {
                    _isEmpty = value;
                    UpdateRemovePictureBoxVisability();
                }
            }

            /// <summary>
            /// Gets or sets whether or not to display the remove button.
            /// </summary>
            public bool ShowRemoveButton
            {
                get { return _showRemoveButton;}
                set
                {
                    _showRemoveButton = value;
                    UpdateRemovePictureBoxVisability();
                }
            }
            #endregion

            /// <summary>
            /// The current grid control being displayed in this cell.
            /// </summary>
            public Control GridControl
            {
                get
                {
                    // The lock keeps this from reading the children while the border control is
                    // being added or removed.
                    lock (_borderLock)
                    {
                        if (_controlPanel.Controls.Count > 0)
                        {
                            // With two children the border control is at index 0, so the content
                            // is at index 1. With one child that child is returned, even when it
                            // is the border control itself.
                            return _controlPanel.Controls.Count == 1 ? _controlPanel.Controls[0] : _controlPanel.Controls[1];
                        }
                        return null;
                    }
                }
                set
                {
                    // The inset of 0 is never set back by a later control, so the cell stays
                    // without a spacer until BorderWidth or the first paint places the panel
                    // again.
                    if (value is ContentHolderFormBase &&
                        !(value as ContentHolderFormBase).UseGridSpacer)
                    {
                        // No spacer - content will fill grid cell
                        UpdateSizeAndLocation(0);
                    }
                    // The border control is released first, so the AddBorderControl below
                    // builds a new one for a selected cell.
                    RemoveBorderControl();
                    _controlPanel.Controls.Clear();
                    if (value != null)
                    {
                        if (_selected)
                        {
                            AddBorderControl();
                        }
                        // Docked to fill the control panel, so the content follows resizes of the
                        // cell.
                        value.Dock = DockStyle.Fill;
                        _controlPanel.Controls.Add(value);
                    }
                    UpdateRemovePictureBoxVisability();
                }
            }

            private void AddBorderControl()
            {
                lock (_borderLock)
                {
                    if (_borderControl == null)
                    {
                        _borderControl = new Control();
                        if (_globalSelected)
                        {
                            _borderControl.BackColor = _borderColorGlobalSelected;
                        }
                        else
                        {
                            _borderControl.BackColor = _borderColorSelected;
                        }
                        _borderControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                        _borderControl.Dock = DockStyle.Fill;
                        _borderControl.Paint += BorderPanelOnPaint;
                        // The tag marks this control to be skipped by theming so the selection
                        // colour is kept.
                        _borderControl.Tag = "DoNotThemeMe";

                        // The region is built before the control is added; the paint handler
                        // builds it again once the docked control has its real size.
                        _borderControl.Region = CalculateBorderRegion();
                        _controlPanel.Controls.Add(_borderControl);
                        // Child index 0 puts the border in front of the content, and GridControl's
                        // getter depends on it being at index 0.
                        _controlPanel.Controls.SetChildIndex(_borderControl, 0);
                    }

                }
            }

            private void RemoveBorderControl()
            {
                lock (_borderLock)
                {
                    if (_borderControl != null)
                    {
                        _borderControl.Paint -= BorderPanelOnPaint;
                        if (_controlPanel != null)
                            _controlPanel.Controls.Remove(_borderControl);
                        _borderControl.Dispose();
                        _borderControl = null;
                    }
                }
            }

            private void BorderPanelOnPaint(object sender, PaintEventArgs paintEventArgs)
            {
                if (_borderControl != null)
                {
                    // The region is rebuilt on every paint so the ring follows size changes; the
                    // previous Region object is not disposed here.
                    _borderControl.Region = CalculateBorderRegion();
                }
            }

            private Region CalculateBorderRegion()
            {
                if (_borderControl != null)
                {
                    Rectangle controlRectangle = new Rectangle(Point.Empty, _borderControl.Size);
                    Region region = new Region(controlRectangle);
                    // Shrinking by the thickness on each side and cutting it out leaves a ring. A
                    // 100 by 80 control with thickness 3 keeps a 3-pixel ring around a 94 by 74
                    // hole.
                    controlRectangle.Inflate(-1 * _borderThickness, -1 * _borderThickness);
                    region.Exclude(controlRectangle);

                    return region;
                }

                // Null here means no clipping region.
                return null;
            }

            /// <summary>
            /// Sets the width of the border.
            /// </summary>
            internal int BorderWidth
            {
                set
                {
                    _borderWidth = value;
                    _controlPanel.Location = new Point(_borderWidth, _borderWidth);
                    _controlPanel.Size = new Size(Size.Width - 2 * _borderWidth, Size.Height - 2 * _borderWidth);
                    Invalidate(false);
                }
            }

            #region GridPanel UI Events

            /// <summary>
            /// Handles resizing event of this GridPanel.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void GridPanel_SizeChanged(object sender, EventArgs e)
            {
                Invalidate(false);
                if (_borderControl != null)
                {
                    // The border control must repaint so its paint handler rebuilds the ring for
                    // the new size.
                    _borderControl.Invalidate(false);
                }
            }

            /// <summary>
            /// Handles when the mouse enters the remove picture box.
            /// Changes the remove picture box to show a highlighted image.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void _removePictureBox_MouseEnter(object sender, EventArgs e)
            {
                _removePictureBox.Image = _staticRemoveMouseoverImage;
            }

            /// <summary>
            /// Handles when the mouse leaves the remove picture box.
            /// Changes the remove picture box to show a plain remove image.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void _removePictureBox_MouseLeave(object sender, EventArgs e)
            {
                _removePictureBox.Image = _staticRemovePlainImage;
            }

            /// <summary>
            /// Handles when the mouse button is pressed down on the remove picture box.
            /// Changes the remove picture box to show on the remove image with a down
            /// button.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void _removePictureBox_MouseDown(object sender, MouseEventArgs e)
            {
                _removePictureBox.Image = _staticRemoveMousedownImage;
            }

            /// <summary>
            /// Handles when the mouse button is released over the remove picture box.
            /// Changes the remove picture box to the moused-over version.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void _removePictureBox_MouseUp(object sender, MouseEventArgs e)
            {
                _removePictureBox.Image = _staticRemoveMouseoverImage;
            }

            /// <summary>
            /// Handles when the remove picture box has been clicked.  This is when the
            /// mouse has been both pressed and released over the remove picture box.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            private void _removePictureBox_Click(object sender, EventArgs e)
            {
                FireRemoveButtonClickedEvent();
            }
            #endregion

            /// <summary>
            /// Updates whether or not to show the remove button.  This will show the remove button
            /// if this grid cell's contents are not empty and the grid cell is set to show the remove button.
            /// This method should be called whenever the contents of this grid cell (i.e. the GridControl) or
            /// ShowRemoveButton properties are updated.
            /// </summary>
            private void UpdateRemovePictureBoxVisability()
            {
                // An empty cell never shows the button, even when ShowRemoveButton is on.
                if (_isEmpty)
                {
                    _removePictureBox.Visible = false;
                    return;
                }
                // The count also includes the border control, so a selected cell with no content
                // can still show the button.
                if (_showRemoveButton && _controlPanel.Controls.Count > 0)
                {
                    _removePictureBox.Visible = true;
                }
                else
                {
                    _removePictureBox.Visible = false;
                }
            }
        }
        #endregion
    }
}
