/*
 * A WinForms panel that hosts one content control inside an inner panel. It adds an optional
 * remove button in a top corner and, when selected, a frame-shaped border drawn over the content.
 * Selection and global selection only decide whether the border exists and which theme color it
 * uses, and the border's region is recomputed from its size on every background paint. WinForms
 * drag-over and drop are turned into DragEnterEventArgs and DragDropEventArgs that carry the
 * panel's Index and are raised through GridPanelDragEnter and GridPanelDragDrop. The constructor
 * subscribes to theme changes, and Close detaches that subscription along with the drag and size
 * handlers.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using Control = System.Windows.Forms.Control;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using FlowDirection = System.Windows.FlowDirection;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Panel = System.Windows.Forms.Panel;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Region = System.Drawing.Region;
using Size = System.Drawing.Size;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// this is a WINFORMS panel
    /// change this file to change the look and feel of the grid.
    /// </summary>
    internal class GridPanelForms : System.Windows.Forms.Panel, IGridPanelControl
    {
        #region Statics

        /// <summary>
        /// Button images shared by every instance and loaded once by the static constructor.
        /// </summary>
        private static Image _staticRemovePlainImage;
        private static Image _staticRemoveMouseoverImage;
        private static Image _staticRemoveMousedownImage;
        #endregion

        /// <summary>
        /// panel for control
        /// </summary>
        protected System.Windows.Forms.Panel _controlPanel = new System.Windows.Forms.Panel();

        /// <summary>
        /// RemovedPictureBox
        /// </summary>
        protected PictureBox _removePictureBox = new PictureBox();

        /// <summary>
        /// Is Selected or not
        /// </summary>
        protected bool _selected = false;

        /// <summary>
        /// Is Global Selected or not
        /// </summary>
        protected bool _globalSelected = false;
        
        /// <summary>
        /// SelectedBorder color
        /// </summary>
        protected Color _borderColorSelected;

        /// <summary>
        /// GlobalSelectedBorder color
        /// </summary>
        protected Color _borderColorGlobalSelected;

        /// <summary>
        /// Guards the creation, removal and reading of the border and content children of
        /// _controlPanel.
        /// </summary>
        private object _borderLock = new object();
        private BorderControl _borderControl;
        private int _borderThickness;

        /// <summary>
        /// Set by the first paint, which sizes the inner panel once the panel has its real size.
        /// </summary>
        private bool _hasBeenInitialized = false;

        /// <summary>
        /// Reads the three remove-button images from embedded resources whose names start with the
        /// assembly's name.
        /// </summary>
        static GridPanelForms()
        {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            string nameSpace = thisExe.GetName().Name;
            _staticRemovePlainImage = Image.FromStream(thisExe.GetManifestResourceStream(nameSpace + ".UI.Content.Grid.resources.remove_plain.png"));
            _staticRemoveMouseoverImage = Image.FromStream(thisExe.GetManifestResourceStream(nameSpace + ".UI.Content.Grid.resources.remove_mouseover.png"));
            _staticRemoveMousedownImage = Image.FromStream(thisExe.GetManifestResourceStream(nameSpace + ".UI.Content.Grid.resources.remove_mousedown.png"));
        }

        /// <summary>
        /// Grid Panel: Forms
        /// </summary>
        /// <param name="index"></param>
        public GridPanelForms(int index)
        {
            Index = index;

            Size = new Size();
            _removePictureBox.Size = new Size(20, 20);

            if (RtlUtility.SelectedFlowDirection == FlowDirection.RightToLeft)
            {
                // Right-to-left layouts put the button 10 pixels from the top-left corner and
                // anchor it there.
                _removePictureBox.Location = new Point(10, 10);
                _removePictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            else
            {
                // The panel is still 0 by 0, so the button goes at X -30. With width 20, its right
                // edge sits 10 pixels inside the panel's right edge, and the Right anchor keeps
                // that gap as the panel grows.
                _removePictureBox.Location = new Point(Size.Width - 30, 10);
                _removePictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            }
            _removePictureBox.Image = _staticRemovePlainImage;
            _removePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _removePictureBox.Visible = false;
            _removePictureBox.MouseEnter += _removePictureBox_MouseEnter;
            _removePictureBox.MouseLeave += _removePictureBox_MouseLeave;
            _removePictureBox.MouseDown += _removePictureBox_MouseDown;
            _removePictureBox.MouseUp += _removePictureBox_MouseUp;
            _removePictureBox.Click += _removePictureBox_Click;
            // The location and size are replaced by the helper's scaled values before the button
            // is added.
            var loc = WindowExtensions.FormsControlScaledLocationAndSize(_removePictureBox);
            _removePictureBox.Location = loc.Location;
            _removePictureBox.Size = loc.Size;
            // Because it is added before _controlPanel, the button sits at the front of the
            // z-order and stays clickable above the content.
            Controls.Add(_removePictureBox);
            UpdateSizeAndLocation();
            Controls.Add(_controlPanel);
            SizeChanged += GridPanel_SizeChanged;

            // register for drag and drop
            AllowDrop = true;
            DragDrop += GridPanelForms_DragDrop;
            DragOver += GridPanelForms_DragOver;

            UpdateTheme();
            // This subscription keeps the panel referenced by the theme controller until Close
            // removes it.
            Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            // Read by CalculateBorderRegion whenever a border exists; a border is only created
            // after construction, on selection or when content is set on a selected panel.
            _borderThickness = Constants.SelectionBorderThickness;
        }
        /// <summary>
        /// Grid index
        /// </summary>
        public int Index { get; set; }

        public event EventHandler<DragDropEventArgs> GridPanelDragDrop = delegate { };
        public event EventHandler<DragEnterEventArgs> GridPanelDragEnter = delegate { };

        /// <summary>
        /// Raised on every drag-over, not only on entry. The data is read in the first listed
        /// format with conversion allowed, and any exception, such as one from an empty format
        /// list, leaves it null. WinForms args do not fit the WPF-typed field, so null is passed.
        /// The subscriber's AllowDrop, which starts false, decides between Copy and None.
        /// </summary>
        private void GridPanelForms_DragOver(object sender, DragEventArgs e)
        {
            object data = null;
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    data = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                    // intentional noop
                }
            }
            var args = new DragEnterEventArgs(Index, data, null);
            GridPanelDragEnter(this, args);
            e.Effect = args.AllowDrop ? DragDropEffects.Copy : DragDropEffects.None;
        }
        private void GridPanelForms_DragDrop(object sender, DragEventArgs e)
        {
            object data = null;
            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    data = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                    // intentional noop
                }
            }

            // The drop point arrives in screen coordinates and is converted to this panel's client
            // coordinates before it becomes a WPF point.
            Point p = PointToClient(new Point(e.X, e.Y));
            var args = new DragDropEventArgs(Index, data, p.ToWpfPoint());
            GridPanelDragDrop(this, args);
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateTheme();
        }

        /// <summary>
        /// Only stores the colors; an existing border keeps its color until it is recreated or
        /// GlobalSelected changes.
        /// </summary>
        void UpdateTheme()
        {
            _borderColorSelected = Application.ControllerManager.ThemeController.ViewItemSelectedBorder;
            _borderColorGlobalSelected = Application.ControllerManager.ThemeController.ViewItemGlobalSelectedBorder;
        }
            
        /// <summary>
        /// Makes the inner panel cover the whole outer panel; this runs from the constructor, on
        /// resize, on first paint and when content is set.
        /// </summary>
        private void UpdateSizeAndLocation()
        {
            _controlPanel.Location = new Point(0, 0);
            _controlPanel.Size = new Size(Size.Width, Size.Height);
        }

        /// <summary>
        /// Undoes the constructor's drag, size and theme subscriptions and removes any border; the
        /// content control and the remove button stay in place.
        /// </summary>
        public void Close()
        {
            AllowDrop = false;
            DragDrop -= GridPanelForms_DragDrop;
            DragOver -= GridPanelForms_DragOver;
            SizeChanged -= GridPanel_SizeChanged;
            Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
            RemoveBorderControl();
        }

        /// <summary>
        /// Remove Button clicked
        /// </summary>
        public event EventHandler RemoveButtonClickedEvent;
        /// <summary>
        /// Fire the RemoveButtonClickedEvent
        /// </summary>
        protected virtual void FireRemoveButtonClickedEvent()
        {
            if (RemoveButtonClickedEvent != null)
                RemoveButtonClickedEvent(this, new EventArgs());
        }

        #region IGridPanel Members

        /// <summary>
        /// Selected property
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Acts only on a change: selecting creates the border, and deselecting disposes
                // it.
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
        /// GlobalSelected property
        /// </summary>
        public bool GlobalSelected
        {
            get
            {
                return _globalSelected;
            }
            set
            {
                // Only recolors an existing border. If no border exists, the flag is still kept
                // and used when AddBorderControl next creates one.
                if (_globalSelected != value)
                {
                    _globalSelected = value;
                    if (_borderControl != null)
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
        }

        /// <summary>
        /// show or hide the RemoveButton property
        /// </summary>
        public bool ShowRemoveButton
        {
            get
            {
                return _removePictureBox.Visible;
            }
            set
            {
                _removePictureBox.Visible = value;
            }
        }

        /// <summary>
        /// GridControl property
        /// </summary>
        public IContentHolderControlBase GridControl
        {
            get
            {
                // The border, when present, is kept at index 0, so with two children the content
                // is at index 1.
                lock (_borderLock)
                {
                    if (_controlPanel.Controls.Count > 0)
                    {
                        if (_controlPanel.Controls.Count == 1)
                        {
                            return _controlPanel.Controls[0] as IContentHolderControlBase;
                        }
                        // With exactly one child it is returned only if it is content, so a lone
                        // border gives null.
                        return (IContentHolderControlBase)_controlPanel.Controls[1];
                    }
                    return null;
                }
            }
            set
            {
                // Controls that do not use a grid spacer get the inner panel resized to the outer
                // panel right away.
                if (value != null && !value.UseGridSpacer)
                {
                    UpdateSizeAndLocation();
                }
                // The border is released before clearing, so AddBorderControl below adds a new
                // one for a selected panel.
                RemoveBorderControl();
                _controlPanel.Controls.Clear();
                if (value != null)
                {
                    // The value must be a WinForms Control, because it is cast and docked to fill
                    // the inner panel.
                    Control control = (Control)(IContentHolderControlBase)value;
                    if (_selected)
                    {
                        AddBorderControl();
                    }
                    control.Dock = DockStyle.Fill;
                    _controlPanel.Controls.Add(control);
                }
            }
        }

        #endregion
        
        #region Painting and Paint Helpers

        protected override void OnPaint(PaintEventArgs e)
        {
            // On the first paint the panel has its laid-out size, so the inner panel is sized to
            // match once.
            if (!_hasBeenInitialized)
            {
                _hasBeenInitialized = true;
                UpdateSizeAndLocation();
            }
            base.OnPaint(e);
        }

        private void AddBorderControl()
        {
            lock (_borderLock)
            {
                // At most one border exists; a second call while selected does nothing.
                if (_borderControl == null)
                {
                    _borderControl = new BorderControl();
                    if (_globalSelected)
                    {
                        _borderControl.BackColor = _borderColorGlobalSelected;
                    }
                    else
                    {
                        _borderControl.BackColor = _borderColorSelected;
                    }
                    _borderControl.Dock = DockStyle.Fill;
                    _borderControl.PaintBackground += BorderPanelOnPaintBackground;
                    _borderControl.Tag = "DoNotThemeMe";
                    // The region limits the control to a frame, so the content shows through the
                    // middle.
                    _borderControl.Region = CalculateBorderRegion();
                    _controlPanel.Controls.Add(_borderControl);
                    // Index 0 puts the border in front of the content in the z-order, and it is
                    // where the GridControl getter expects to find it.
                    _controlPanel.Controls.SetChildIndex(_borderControl, 0);
                }
            }
        }
        private void RemoveBorderControl()
        {
            lock (_borderLock)
            {
                // The border is unhooked, removed from the inner panel and disposed, and the field
                // is cleared so AddBorderControl can build a new one.
                if (_borderControl != null)
                {
                    _borderControl.PaintBackground -= BorderPanelOnPaintBackground;
                    if (_controlPanel != null)
                    {
                        _controlPanel.Controls.Remove(_borderControl);
                    }
                    _borderControl.Dispose();
                    _borderControl = null;
                }
            }
        }


        /// <summary>
        /// Runs before each background paint of the border, so the frame follows the border's
        /// current size after a resize.
        /// </summary>
        private void BorderPanelOnPaintBackground(object sender, System.EventArgs eventArgs)
        {
            if (_borderControl != null)
            {
                _borderControl.Region = CalculateBorderRegion();
            }
        }

        /// <summary>
        /// Builds a frame _borderThickness wide. For example, a 100 by 50 border with thickness 3
        /// keeps the full rectangle minus the inner 94 by 44 rectangle at 3,3. Returns null when
        /// there is no border.
        /// </summary>
        private Region CalculateBorderRegion()
        {
            if (_borderControl != null)
            {
                Rectangle bounds = new Rectangle(Point.Empty, _borderControl.Size);
                Region region = new Region(bounds);
                bounds.Inflate(-1 * _borderThickness, -1 * _borderThickness);
                region.Exclude(bounds);
                return region;
            }
            return null;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Resizes the inner panel and repaints the border, whose background paint then recomputes
        /// its region.
        /// </summary>
        private void GridPanel_SizeChanged(object sender, System.EventArgs e)
        {
            UpdateSizeAndLocation();
            Invalidate(false);
            if (_borderControl != null)
            {
                _borderControl.Invalidate(false);
            }
        }

        /// <summary>
        /// The button image follows the mouse: mouseover on enter and on release, pressed on mouse
        /// down, and plain on leave.
        /// </summary>
        private void _removePictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            _removePictureBox.Image = _staticRemoveMouseoverImage;
        }

        private void _removePictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            _removePictureBox.Image = _staticRemovePlainImage;
        }

        private void _removePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _removePictureBox.Image = _staticRemoveMousedownImage;
        }

        private void _removePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            _removePictureBox.Image = _staticRemoveMouseoverImage;
        }

        /// <summary>
        /// A click on the button is reported to subscribers through RemoveButtonClickedEvent.
        /// </summary>
        private void _removePictureBox_Click(object sender, System.EventArgs e)
        {
            FireRemoveButtonClickedEvent();
        }
        #endregion
    }

    /// <summary>
    /// control for draw the Border
    /// </summary>
    public class BorderControl : System.Windows.Forms.Control
    {
        /// <summary>
        /// Raises PaintBackground before the base background is drawn, so handlers can change the
        /// Region first.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            PaintBackground(this, EventArgs.Empty);
            base.OnPaintBackground(pevent);
        }
        /// <summary>
        /// The empty default delegate lets OnPaintBackground raise the event without a null check.
        /// </summary>
        public event EventHandler PaintBackground = delegate { };
    }
}
