/*
 * A movable, resizable overlay button in Windows Forms terms. Position and size use System.Drawing
 * types, and it carries a context menu and a snap-line controller. It supports in-place text
 * editing and single-step moves in four directions, and raises events for parent resizing, user
 * changes and double-click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons;

public interface IOverlayButtonControl
{
    string Text { get; set; }
    ISnapLineController SnapLineController { get; set; }
    ContextMenuStrip ContextMenuStrip { get; set; }
    bool Disabled { get; set; }
    bool ReactOnMouse { get; set; }
    bool AllowMoveAndResize { get; set; }
    bool Selected { get; set; }
    bool TextEditInProgress { get; }
    int ParentWidth { get; }
    int ParentHeight{ get; }
    Point ButtonPosition { get; set; }
        
    Size ButtonSize { get; set; }
    void StartTextEdit();
    void MoveLeft();
    void MoveRight();
    void MoveUp();
    void MoveDown();
    void Close();

    event EventHandler ParentSizeChanged;
    event EventHandler ChangedByUser;
    event EventHandler DoubleClick;
}
