/*
 * Interactive overlay button placed on a WPF Canvas: it shows a caption and reflects disabled,
 * hover, pressed and selected states by changing brushes, border thickness and opacity. When
 * move-and-resize is switched on, a MoveAndResizeControl is added to the button's grid, and its
 * start, change and end events drive repositioning and resizing. Every new edge is clamped to the
 * parent Canvas and to a 30-unit minimum size, and can snap to lines supplied by an optional
 * ISnapLineController. Bounds captured at drag start are compared with the final bounds, and
 * ChangedByUser fires only when they differ. Keyboard-style one-unit moves, caption editing and
 * the context menu also report through ChangedByUser.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using Size = System.Drawing.Size;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.Wpf
{
    public partial class OverlayButtonControl : IOverlayButtonControl
    {
        /// <summary>
        /// Smallest width and height the resize clamps allow; AdjustNewRight, AdjustNewBottom,
        /// AdjustNewLeft and AdjustNewTop all enforce it.
        /// </summary>
        private static readonly int _buttonMinimumSize = 30;

        /// <summary>
        /// Brushes are static, so every button instance shares these four objects.
        /// </summary>
        private static SolidColorBrush _normalBackgroundColor = new SolidColorBrush(Color.FromRgb(46, 46, 46));
        private static SolidColorBrush _pressedBackgroundColor = Brushes.CornflowerBlue;
        private static SolidColorBrush _normalBorderColor = Brushes.Black;
        private static SolidColorBrush _selectedBorderColor = Brushes.CornflowerBlue;

        // Local member variables
        private MoveAndResizeControl _moveAndResizeControl = null;
        private bool __disdabled = false;
        private bool __allowMoveAndResize = false;
        private bool __selected = false;
        /// <summary>
        /// Holds the button's Canvas bounds captured when a drag begins; it is reset to
        /// Rectangle.Empty when the drag ends, and move and resize offsets are measured from it.
        /// </summary>
        private Rectangle _moveAndResizeStartBounds = Rectangle.Empty;

        /// <summary>
        /// Each event starts with an empty handler, so the control raises them directly without
        /// checking for null.
        /// </summary>
        public event EventHandler ParentSizeChanged = (a, b) => { };
        public event EventHandler ChangedByUser = (a, b) => { };
        public event EventHandler DoubleClick = (a, b) => { };

        public OverlayButtonControl()
        {
            InitializeComponent();
            // Parent is not yet known inside the constructor, so subscribing to the parent's size
            // changes waits for Loaded.
            Loaded += OverlayButtonControl_Loaded;
            _border.Background = _normalBackgroundColor;
        }

        public string Text
        {
            get
            {
                return _textBlock.Text;
            }

            set
            {
                _textBlock.Text = value;
            }
        }

        public ISnapLineController SnapLineController { get; set; }

        public ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>
        /// The setter refreshes opacity only when the value actually changes.
        /// </summary>
        public bool Disabled
        {
            get
            {
                return __disdabled;
            }
            set
            {
                if (__disdabled != value)
                {
                    __disdabled = value;
                    UpdateAppearance();
                }
            }
        }

        public bool ReactOnMouse { get; set; }

        /// <summary>
        /// Enabling creates a fresh MoveAndResizeControl and wires its five events. Disabling
        /// unwires them, removes the control and drops it. The change guard ensures the else branch
        /// only runs after an earlier enable, so the control is never null there.
        /// </summary>
        public bool AllowMoveAndResize
        {
            get
            {
                return __allowMoveAndResize;
            }
            set
            {
                if (__allowMoveAndResize != value)
                {
                    __allowMoveAndResize = value;

                    if (__allowMoveAndResize)
                    {
                        _moveAndResizeControl = new MoveAndResizeControl();
                        _grid.Children.Add(_moveAndResizeControl);

                        _moveAndResizeControl.MoveAndResizeStart += _moveAndResizeControl_moveAndResizeStart;
                        _moveAndResizeControl.MoveAndResizeChange += _moveAndResizeControl_moveAndResizeChange;
                        _moveAndResizeControl.MoveAndResizeEnd += _moveAndResizeControl_moveAndResizeEnd;
                        _moveAndResizeControl.TextEditAccepted += _moveAndResizeControl_TextEditAccepted;
                        _moveAndResizeControl.TextEditCancelled += _moveAndResizeControl_TextEditCancelled;
                    }
                    else
                    {
                        _moveAndResizeControl.MoveAndResizeStart -= _moveAndResizeControl_moveAndResizeStart;
                        _moveAndResizeControl.MoveAndResizeChange -= _moveAndResizeControl_moveAndResizeChange;
                        _moveAndResizeControl.MoveAndResizeEnd -= _moveAndResizeControl_moveAndResizeEnd;
                        _moveAndResizeControl.TextEditAccepted -= _moveAndResizeControl_TextEditAccepted;
                        _moveAndResizeControl.TextEditCancelled -= _moveAndResizeControl_TextEditCancelled;
                        _grid.Children.Remove(_moveAndResizeControl);
                        _moveAndResizeControl = null;
                    }

                    // Border opacity depends on AllowMoveAndResize, so the appearance is refreshed
                    // after either branch.
                    UpdateAppearance();
                }
            }
        }
        
        /// <summary>
        /// Selection uses a 3-unit highlighted border, and deselection a 1-unit black one.
        /// </summary>
        public bool Selected
        {
            get
            {
                return __selected;
            }
            set
            {
                if (__selected != value)
                {
                    __selected = value;
                    _border.BorderBrush = __selected ? _selectedBorderColor : _normalBorderColor;
                    _border.BorderThickness = __selected ? new Thickness(3.0) : new Thickness(1.0);

                    // Any caption edit in progress is discarded, not saved, on both selection and
                    // deselection.
                    StopTextEdit(false);

                    // Focus goes to the button only when it becomes selected.
                    if (__selected)
                        Focus();
                }
            }
        }

        public bool TextEditInProgress { get; }

        /// <summary>
        /// Reports 0 when the parent is not a FrameworkElement; otherwise the parent's rendered
        /// width truncated to int.
        /// </summary>
        public int ParentWidth
        {
            get
            {
                return (Parent as FrameworkElement) is FrameworkElement frameworkElement
                    ? (int)frameworkElement.ActualWidth
                    : 0;
            }
        }

        public int ParentHeight
        {
            get
            {
                return (Parent as FrameworkElement) is FrameworkElement frameworkElement
                    ? (int)frameworkElement.ActualHeight
                    : 0;
            }
        }

        /// <summary>
        /// Position is stored in the Canvas.Left and Canvas.Top attached properties, so it only
        /// takes effect while the parent is a Canvas; reading truncates to whole units.
        /// </summary>
        public System.Drawing.Point ButtonPosition
        {
            get
            {
                return new System.Drawing.Point((int)Canvas.GetLeft(this), (int)Canvas.GetTop(this));
            }

            set
            {
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }

        /// <summary>
        /// Reads and writes the requested Width and Height, not the rendered ActualWidth and
        /// ActualHeight.
        /// </summary>
        public Size ButtonSize
        {
            get
            {
                return new Size((int)Width, (int)Height);
            }

            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }


        /// <summary>
        /// Does nothing unless move-and-resize is enabled, because the edit box belongs to the
        /// MoveAndResizeControl.
        /// </summary>
        public void StartTextEdit()
        {
            if (_moveAndResizeControl != null)
                _moveAndResizeControl.StartTextEdit(_textBlock.Text);
        }

        /// <summary>
        /// Moves one unit left and raises ChangedByUser, but only while the left edge is still
        /// right of 0.
        /// </summary>
        public void MoveLeft()
        {
            if ((int)Canvas.GetLeft(this) > 0)
            {
                Canvas.SetLeft(this, (int)Canvas.GetLeft(this) - 1);
                ChangedByUser(this, EventArgs.Empty);
            }
        }

        public void MoveRight()
        {
            // The right edge stops one unit inside the parent. With parent width 400 and button
            // width 50, left 348 gives 398 < 399 and moves to 349; at left 349, 399 < 399 fails
            // and the button stays put.
            if ((int)Canvas.GetLeft(this) + (int)ActualWidth < (int)((FrameworkElement)Parent).ActualWidth - 1)
            {
                Canvas.SetLeft(this, (int)Canvas.GetLeft(this) + 1);
                ChangedByUser(this, EventArgs.Empty);
            }
        }

        public void MoveUp()
        {
            if ((int)Canvas.GetTop(this) > 0)
            {
                Canvas.SetTop(this, (int)Canvas.GetTop(this) - 1);
                ChangedByUser(this, EventArgs.Empty);
            }
        }

        public void MoveDown()
        {
            // Same rule vertically: the bottom edge stops one unit above the parent's bottom.
            if ((int)Canvas.GetTop(this) + (int)ActualHeight < (int)((FrameworkElement)Parent).ActualHeight - 1)
            {
                Canvas.SetTop(this, (int)Canvas.GetTop(this) + 1);
                ChangedByUser(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Undoes the SizeChanged subscription made in OverlayButtonControl_Loaded.
        /// </summary>
        public void Close()
        {
            if (Parent is FrameworkElement parentFrameworkElement)
                parentFrameworkElement.SizeChanged -= Parent_SizeChanged;
        }

        #region Private interface

        /// <summary>
        /// Requires the parent to be a Canvas, because the cast throws otherwise. ParentSizeChanged
        /// is raised once immediately so listeners can lay out against the initial size.
        /// </summary>
        private void OverlayButtonControl_Loaded(object sender, RoutedEventArgs e)
        {
            ((Canvas)Parent).SizeChanged += Parent_SizeChanged;

            ParentSizeChanged(this, EventArgs.Empty);
            UpdateAppearance();
        }

        private void Parent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ParentSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Capturing the mouse while pressed makes the button still receive the matching button-up
        /// if the pointer leaves it.
        /// </summary>
        private void OverlayButtonControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ReactOnMouse)
            {
                _border.Background = _pressedBackgroundColor;
                CaptureMouse();
            }

            // DoubleClick is raised whether or not ReactOnMouse is set.
            if (e.ClickCount == 2)
                DoubleClick(this, EventArgs.Empty);
        }

        private void OverlayButtonControl_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ReactOnMouse)
            {
                _border.Background = _normalBackgroundColor;
                ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Hover affects border opacity, so enter and leave both recompute the appearance.
        /// </summary>
        private void OverlayButtonControl_OnMouseEnter(object sender, MouseEventArgs e)
        {
            UpdateAppearance();
        }

        private void OverlayButtonControl_OnMouseLeave(object sender, MouseEventArgs e)
        {
            UpdateAppearance();
        }

        private void _moveAndResizeControl_TextEditAccepted(object sender, EventArgs e)
        {
            StopTextEdit(true);
        }

        private void _moveAndResizeControl_TextEditCancelled(object sender, EventArgs e)
        {
            StopTextEdit(false);
        }

        /// <summary>
        /// Snapshot of the bounds before the drag. The Move computations and
        /// ResizeCalculateNewLeft, NewTop, NewRight and NewBottom use this snapshot and add the
        /// pointer offset to it.
        /// </summary>
        private void _moveAndResizeControl_moveAndResizeStart(object sender, MoveAndResizeControl.MoveAndResizeEventArgs e)
        {
            _moveAndResizeStartBounds = new Rectangle((int)Canvas.GetLeft(this), (int)Canvas.GetTop(this), (int)Width, (int)Height);
        }

        /// <summary>
        /// Runs for each pointer change during a drag. The mode selects which edges follow the
        /// pointer, and the four resulting values are applied together at the end.
        /// </summary>
        private void _moveAndResizeControl_moveAndResizeChange(object sender, MoveAndResizeControl.MoveAndResizeEventArgs e)
        {
            if (Parent == null)
                return;

            if (e.Mode != MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.None)
            {
                int left = (int)Canvas.GetLeft(this);
                int top = (int)Canvas.GetTop(this);
                int width = (int)Width;
                int height = (int)Height;
                // Both points come in screen coordinates and are converted into the parent's
                // coordinate space, so offsets match the Canvas positions.
                Point resizeStartPoint = ((FrameworkElement)Parent).PointFromScreen(new Point(e.StartPoint.X, e.StartPoint.Y));
                var resizeStartPointDrawingPoint = new System.Drawing.Point((int)resizeStartPoint.X, (int)resizeStartPoint.Y);
                Point resizeCurrentPoint = ((FrameworkElement)Parent).PointFromScreen(new Point(e.CurrentPoint.X, e.CurrentPoint.Y));
                var resizeCurrentPointDrawingPoint = new System.Drawing.Point((int)resizeCurrentPoint.X, (int)resizeCurrentPoint.Y);

                switch (e.Mode)
                {
                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.Move:
                        left = MoveCalculateNewX(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        top = MoveCalculateNewY(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;

                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.NW:
                        left = ResizeCalculateNewLeft(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        // The right edge stays fixed when the left edge moves. With left 100 and
                        // width 80, a new left of 90 gives 80 - (90 - 100) = 90.
                        width = (int)Width - (left - (int)Canvas.GetLeft(this));
                        top = ResizeCalculateNewTop(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        height = (int)Height - (top - (int)Canvas.GetTop(this));
                        break;

                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.NE:
                        top = ResizeCalculateNewTop(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        height = (int)Height - (top - (int)Canvas.GetTop(this));
                        // For east-side modes, ResizeCalculateNewRight returns a width, not an x
                        // coordinate.
                        width = ResizeCalculateNewRight(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;

                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.SW:
                        left = ResizeCalculateNewLeft(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        width = (int)Width - (left - (int)Canvas.GetLeft(this));
                        // For south-side modes, ResizeCalculateNewBottom returns a height, not a y
                        // coordinate.
                        height = ResizeCalculateNewBottom(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;
                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.SE:
                        width = ResizeCalculateNewRight(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        height = ResizeCalculateNewBottom(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;

                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.E:
                        width = ResizeCalculateNewRight(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;

                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.W:
                        left = ResizeCalculateNewLeft(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        width = (int)Width - (left - (int)Canvas.GetLeft(this));
                        break;
                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.N:
                        top = ResizeCalculateNewTop(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        height = (int)Height - (top - (int)Canvas.GetTop(this));
                        break;
                    case MoveAndResizeControl.MoveAndResizeEventArgs.MoveAndResizeMode.S:
                        height = ResizeCalculateNewBottom(resizeStartPointDrawingPoint, resizeCurrentPointDrawingPoint);
                        break;
                }

                // Modes that do not touch a value leave it at the current position or size read
                // above.
                Canvas.SetLeft(this, left);
                Canvas.SetTop(this, top);
                Width = width;
                Height = height;
            }
        }

        /// <summary>
        /// ChangedByUser fires only if the bounds differ from the snapshot, so a click without
        /// movement reports nothing.
        /// </summary>
        private void _moveAndResizeControl_moveAndResizeEnd(object sender, MoveAndResizeControl.MoveAndResizeEventArgs e)
        {
            var currentBounds = new Rectangle((int)Canvas.GetLeft(this), (int)Canvas.GetTop(this), (int)Width, (int)Height);
            if (_moveAndResizeStartBounds != currentBounds)
                ChangedByUser(this, new EventArgs());
            _moveAndResizeStartBounds = Rectangle.Empty;
        }

        /// <summary>
        /// Asks the MoveAndResizeControl to end editing and return its text. With save set, the
        /// caption takes that text and ChangedByUser fires even if the text is unchanged.
        /// </summary>
        private void StopTextEdit(bool save)
        {
            if (_moveAndResizeControl != null)
            {
                var newText = _moveAndResizeControl.StopTextEdit();
                if (save)
                {
                    _textBlock.Text = newText;
                    ChangedByUser(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Disabled buttons are dimmed to 0.5 text and 0.6 border. Enabled buttons keep
        /// full-strength text, and the border is full only while hovered or while move-and-resize
        /// is on.
        /// </summary>
        private void UpdateAppearance()
        {
            if (Disabled)
            {
                _textBlock.Opacity = 0.5;
                _border.Opacity = 0.6;
            }
            else
            {
                _textBlock.Opacity = 1.0;
                if (IsMouseOver == true || AllowMoveAndResize == true)
                {
                    _border.Opacity = 1.0;
                }
                else
                {
                    _border.Opacity = 0.6;
                }
            }
        }

        /// <summary>
        /// Computes the new left for a move. It may snap the left edge or the right edge to a
        /// vertical snap line, and always finishes by clamping into the parent.
        /// </summary>
        private int MoveCalculateNewX(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            // Example: start X 100, pointer dragged from x 200 to x 230 gives newX 130.
            int newX = _moveAndResizeStartBounds.X + (resizeCurrentPoint.X - resizeStartPoint.X);

            if (SnapLineController != null)
            {
                int sX = SnapLineController.GetVerticalSnapLine(newX, this);
                // A negative result is treated as no snap line. A line that clamping would shift,
                // because the button would leave the parent, is dropped the same way.
                if (AdjustNewX(sX) != sX) // Snap line match, but not allowed (off screen)
                    sX = -1;
                int swX = SnapLineController.GetVerticalSnapLine(newX + (int)Width, this);
                if ((AdjustNewX(swX - (int)Width) != (swX - (int)Width))) // Snap line match, but not allowed (off screen)
                    swX = -1;

                // When both edges match, the closer one wins and ties go to the left edge. With
                // newX 130 and width 50, a left line at 128 and a right line at 182 are both 2
                // away, so newX becomes 128.
                if (sX >= 0 && swX >= 0)
                { // Choose snapline closest to newX
                    var diffX = Math.Abs(sX - newX);
                    var diffWX = Math.Abs(swX - (newX + (int)Width));
                    if (diffX <= diffWX)
                        swX = -1;
                    else
                        sX = -1;
                }

                if (sX >= 0)
                {
                    this.SnapLineController.ShowVerticalSnapLine(sX);
                    newX = sX;
                }
                else if (swX >= 0)
                {
                    this.SnapLineController.ShowVerticalSnapLine(swX);
                    // Snapping the right edge puts the left at the line minus the width.
                    newX = swX - (int)Width;
                }
            }
            return AdjustNewX(newX);
        }

        /// <summary>
        /// Vertical counterpart of MoveCalculateNewX: it snaps the top or bottom edge to horizontal
        /// lines, preferring the top on a tie, then clamps.
        /// </summary>
        private int MoveCalculateNewY(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            int newY = _moveAndResizeStartBounds.Y + (resizeCurrentPoint.Y - resizeStartPoint.Y);

            if (SnapLineController != null)
            {
                int sY = SnapLineController.GetHorizontalSnapLine(newY, this);
                if (AdjustNewY(sY) != sY) // Snap line match, but not allowed (off screen)
                    sY = -1;
                int syH = SnapLineController.GetHorizontalSnapLine(newY + (int)Height, this);
                if ((AdjustNewY((syH - (int)Height)) != syH - (int)Height)) // Snap line match, but not allowed (off screen)
                    syH = -1;

                if (sY >= 0 && syH >= 0)
                { // Choose snapline closest to newY
                    var diffY = Math.Abs(sY - newY);
                    var diffHY = Math.Abs(syH - (newY + (int)Height));
                    if (diffY <= diffHY)
                        syH = -1;
                    else
                        sY = -1;
                }
                if (sY >= 0)
                {
                    this.SnapLineController.ShowHorizontalSnapLine(sY);
                    newY = sY;
                }
                else if (syH >= 0)
                {
                    this.SnapLineController.ShowHorizontalSnapLine(syH);
                    newY = syH - (int)Height;
                }
            }
            return AdjustNewY(newY);
        }

        /// <summary>
        /// Returns a new width. The snap query uses the right edge's x, computed as width plus the
        /// current left, and the snap applies only if that width already lies within the clamp
        /// range.
        /// </summary>
        private int ResizeCalculateNewRight(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            int newWidth = _moveAndResizeStartBounds.Width + (resizeCurrentPoint.X - resizeStartPoint.X);

            if (SnapLineController != null)
            {
                int sWidth = SnapLineController.GetVerticalSnapLine(newWidth + (int)Canvas.GetLeft(this), this);
                // Left is read from the current Canvas position, not the drag snapshot, so this is
                // correct only for modes that leave the left edge fixed.
                if ((AdjustNewRight(sWidth - (int)Canvas.GetLeft(this)) == sWidth - (int)Canvas.GetLeft(this)))
                {
                    this.SnapLineController.ShowVerticalSnapLine(sWidth);
                    return sWidth - (int)Canvas.GetLeft(this);
                }
            }
            return AdjustNewRight(newWidth);
        }

        /// <summary>
        /// Returns a new left x. It snaps only if the line already lies inside the AdjustNewLeft
        /// range.
        /// </summary>
        private int ResizeCalculateNewLeft(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            int newX = _moveAndResizeStartBounds.X + (resizeCurrentPoint.X - resizeStartPoint.X);

            if (SnapLineController != null)
            {
                int sX = SnapLineController.GetVerticalSnapLine(newX, this);
                // The difference is zero exactly when clamping leaves the snap line unchanged.
                if (Math.Abs(AdjustNewLeft(sX) - sX) < 0.0000000001)
                {
                    this.SnapLineController.ShowVerticalSnapLine(sX);
                    return sX;
                }
            }
            return AdjustNewLeft(newX);
        }

        /// <summary>
        /// Returns a new top y. It snaps only if the line already lies inside the AdjustNewTop
        /// range.
        /// </summary>
        private int ResizeCalculateNewTop(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            int newY = _moveAndResizeStartBounds.Y + (resizeCurrentPoint.Y - resizeStartPoint.Y);

            if (SnapLineController != null)
            {
                int sY = SnapLineController.GetHorizontalSnapLine(newY, this);
                if (Math.Abs(AdjustNewTop(sY) - sY) < 0.0000000001)
                {
                    this.SnapLineController.ShowHorizontalSnapLine(sY);
                    return sY;
                }
            }
            return AdjustNewTop(newY);
        }

        /// <summary>
        /// Returns a new height. The snap query uses the bottom edge's y, computed as height plus
        /// the current top.
        /// </summary>
        private int ResizeCalculateNewBottom(System.Drawing.Point resizeStartPoint, System.Drawing.Point resizeCurrentPoint)
        {
            int newHeight = _moveAndResizeStartBounds.Height + (resizeCurrentPoint.Y - resizeStartPoint.Y);

            if (SnapLineController != null)
            {
                int sHeight = SnapLineController.GetHorizontalSnapLine(newHeight + (int)Canvas.GetTop(this), this);
                if ((AdjustNewBottom(sHeight - (int)Canvas.GetTop(this)) == sHeight - (int)Canvas.GetTop(this)))
                {
                    this.SnapLineController.ShowHorizontalSnapLine(sHeight);
                    return sHeight - (int)Canvas.GetTop(this);
                }
            }
            return AdjustNewBottom(newHeight);
        }

        /// <summary>
        /// Keeps the button fully inside the parent horizontally. With parent width 400 and button
        /// width 50, x is clamped to 0 through 350.
        /// </summary>
        private int AdjustNewX(int newX)
        {
            newX = Math.Max(newX, 0);
            newX = Math.Min(newX, (int)((FrameworkElement)Parent).ActualWidth - (int)ActualWidth);
            return newX;
        }

        /// <summary>
        /// Vertical counterpart of AdjustNewX, clamping y between 0 and parent height minus button
        /// height.
        /// </summary>
        private int AdjustNewY(int newY)
        {
            newY = Math.Max(newY, 0);
            newY = Math.Min(newY, (int)((FrameworkElement)Parent).ActualHeight - (int)ActualHeight);
            return newY;
        }

        /// <summary>
        /// The height is at least 30, and no larger than the space from the current top to the
        /// parent's bottom.
        /// </summary>
        private int AdjustNewBottom(int newHeight)
        {
            newHeight = Math.Max(newHeight, _buttonMinimumSize);
            newHeight = Math.Min(newHeight, (int)((FrameworkElement)Parent).ActualHeight - (int)Canvas.GetTop(this));
            return newHeight;
        }

        /// <summary>
        /// The left edge cannot pass the current right edge minus 30. With left 100 and width 80,
        /// the new left is capped at 150, which leaves a width of 30.
        /// </summary>
        private int AdjustNewLeft(int newLeft)
        {
            newLeft = Math.Max(newLeft, 0);
            newLeft = Math.Min(newLeft, (int)Canvas.GetLeft(this) + (int)ActualWidth - _buttonMinimumSize);
            return newLeft;
        }

        /// <summary>
        /// Same cap for the top edge against the current bottom edge minus 30.
        /// </summary>
        private int AdjustNewTop(int newTop)
        {
            newTop = Math.Max(newTop, 0);
            newTop = Math.Min(newTop, (int)Canvas.GetTop(this) + (int)ActualHeight - _buttonMinimumSize);
            return newTop;
        }

        /// <summary>
        /// The width is at least 30, and no larger than the space from the current left to the
        /// parent's right edge.
        /// </summary>
        private int AdjustNewRight(int newWidth)
        {
            newWidth = Math.Max(newWidth, _buttonMinimumSize);
            newWidth = Math.Min(newWidth, (int)((FrameworkElement)Parent).ActualWidth - (int)Canvas.GetLeft(this));
            return newWidth;
        }

        /// <summary>
        /// Shows the Windows Forms context menu at the click's screen position. The menu's Tag is
        /// set to this button beforehand.
        /// </summary>
        private void OverlayButtonControl_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.ContextMenuStrip != null)
            {
                Point screenPoint = e.GetPosition(this);
                screenPoint = PointToScreen(screenPoint);

                ContextMenuStrip.Tag = this;
                ContextMenuStrip.Show(new System.Drawing.Point((int)screenPoint.X, (int)screenPoint.Y));
            }
        }


        // End of Private interface
        #endregion
    }
}
