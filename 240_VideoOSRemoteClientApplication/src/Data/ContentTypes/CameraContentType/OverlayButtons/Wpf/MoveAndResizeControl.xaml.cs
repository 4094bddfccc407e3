/*
 * A WPF overlay that turns mouse drags on its thumb elements into move and resize events, and
 * hosts an inline text editor. Pressing the left button on a thumb captures the mouse, records the
 * screen cursor position and raises MoveAndResizeStart. Each move while a thumb is active raises
 * MoveAndResizeChange, and releasing the button frees the capture and raises MoveAndResizeEnd.
 * Every event carries the drag's start point, the current cursor point and a mode picked from
 * which thumb is active. Text editing is driven by the caller: StartTextEdit shows the editor,
 * keys or buttons raise accept or cancel events, and StopTextEdit hides it and returns the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.Wpf
{
    /// <summary>
    /// Interaction logic for MoveAndResizeControl.xaml
    /// </summary>
    public partial class MoveAndResizeControl : UserControl
    {
        public class MoveAndResizeEventArgs : EventArgs
        {
            public enum MoveAndResizeMode
            {
                NW, NE, SW, SE, E, S, N, W, Move, None
            }

            /// <summary>
            /// Both points come from the Windows Forms cursor, so they are screen pixel
            /// coordinates, not WPF units. The drag offset is CurrentPoint minus StartPoint: for
            /// example, start (100,50) and current (130,40) give (30,-10).
            /// </summary>
            public System.Drawing.Point StartPoint { get; set; }
            public System.Drawing.Point CurrentPoint { get; set; }
            public MoveAndResizeMode Mode { get; set; }
        }

        /// <summary>
        /// Each event starts with an empty handler, so the control can raise it directly without
        /// checking for null when nobody has subscribed.
        /// </summary>
        public event EventHandler<MoveAndResizeEventArgs> MoveAndResizeStart = (a, b) => { };
        public event EventHandler<MoveAndResizeEventArgs> MoveAndResizeChange = (a, b) => { };
        public event EventHandler<MoveAndResizeEventArgs> MoveAndResizeEnd = (a, b) => { };
        public event EventHandler TextEditAccepted = (a, b) => { };
        public event EventHandler TextEditCancelled = (a, b) => { };


        public MoveAndResizeControl()
        {
            this.InitializeComponent();
        }

        public void StartTextEdit(string initialText)
        {
            _editTextBox.Text = initialText;
            // Selecting all the text means the first keystroke replaces the initial text instead
            // of appending to it.
            _editTextBox.SelectAll();
            _editGrid.Visibility = Visibility.Visible;
            // Focus sends key presses to the editor, so the preview handler can see Return and
            // Escape.
            _editTextBox.Focus();
        }

        public string StopTextEdit()
        {
            // Hidden, unlike Collapsed, keeps the editor's layout space. The text box keeps its
            // text after it is hidden.
            _editGrid.Visibility = Visibility.Hidden;
           return _editTextBox.Text;
        }

        /// <summary>
        /// A non-null value means a drag is in progress, and it records which thumb started that
        /// drag.
        /// </summary>
        private FrameworkElement _activeResizeThumb = null;
        private System.Drawing.Point _resizeStartPoint;
        private void _thumb_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A second press during an active drag is ignored, so the start point and thumb stay
            // those of the first press.
            if (_activeResizeThumb == null)
            {
                _activeResizeThumb = (FrameworkElement) sender;
                // Mouse capture keeps move and button-up events coming to this thumb even when the
                // cursor leaves it.
                _activeResizeThumb.CaptureMouse();
                _resizeStartPoint = System.Windows.Forms.Cursor.Position;
                MoveAndResizeEventArgs eventArgs = new MoveAndResizeEventArgs
                {
                    StartPoint = _resizeStartPoint,
                    CurrentPoint = _resizeStartPoint,
                    Mode = GetMoveAndResizeMode()
                };
                MoveAndResizeStart(this, eventArgs);
            }
        }

        private void _thumb_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_activeResizeThumb != null)
            {
                MoveAndResizeEventArgs eventArgs = new MoveAndResizeEventArgs
                {
                    StartPoint = _resizeStartPoint,
                    CurrentPoint = System.Windows.Forms.Cursor.Position,
                    Mode = GetMoveAndResizeMode()
                };
                MoveAndResizeChange(this, eventArgs);
            }
        }

        private void _thumb_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_activeResizeThumb != null)
            {
                _activeResizeThumb.ReleaseMouseCapture();
                _activeResizeThumb = null;
                MoveAndResizeEventArgs eventArgs = new MoveAndResizeEventArgs
                {
                    StartPoint = _resizeStartPoint,
                    CurrentPoint = System.Windows.Forms.Cursor.Position,
                    Mode = GetMoveAndResizeMode()
                };
                MoveAndResizeEnd(this, eventArgs);
            }
        }

        /// <summary>
        /// Compares the active thumb by reference with each named thumb and returns None when no
        /// thumb matches.
        /// </summary>
        private MoveAndResizeEventArgs.MoveAndResizeMode GetMoveAndResizeMode()
        {
            if (_activeResizeThumb == _moveThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.Move;
            }
            else if (_activeResizeThumb == _leftThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.W;
            }
            else if (_activeResizeThumb == _rightThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.E;
            }
            else if (_activeResizeThumb == _topLeftThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.NW;
            }
            else if (_activeResizeThumb == _topThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.N;
            }
            else if (_activeResizeThumb == _topRightThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.NE;
            }
            else if (_activeResizeThumb == _bottomLeftThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.SW;
            }
            else if (_activeResizeThumb == _bottomThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.S;
            }
            else if (_activeResizeThumb == _bottomRightThumb)
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.SE;
            }
            else
            {
                return MoveAndResizeEventArgs.MoveAndResizeMode.None;
            }
        }

        /// <summary>
        /// Uses the tunnelling preview event so Return and Escape are caught before the text box
        /// gets them. Marking them handled stops further processing, and all other keys pass
        /// through.
        /// </summary>
        private void _editGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    TextEditAccepted(this, EventArgs.Empty);
                    e.Handled = true;
                    break;
                case Key.Escape:
                    TextEditCancelled(this, EventArgs.Empty);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Neither button hides the editor. Only StopTextEdit does that.
        /// </summary>
        private void _editOkButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextEditAccepted(this, EventArgs.Empty);
        }

        private void _editCancelButton_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextEditCancelled(this, EventArgs.Empty);
        }
    }
}
