using System.Drawing;

namespace VideoOS.Central.ClientControl.Controls.Playback
{
    /// <summary>
    /// The layouts of a matrix view's hotspot: none, one corner, or a double-size area along one
    /// side.
    /// </summary>
    internal enum HotspotViewStyles
    {
        None = 0,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        DoubleTop,
        DoubleLeft,
        DoubleRight,
        DoubleBottom
    }

    /// <summary>
    /// An item that a matrix view lays out and can maximize.
    /// </summary>
    internal interface IMatrixViewItem
    {
        MatrixView MatrixView { get; }
        bool IsMaximized { get; }
        Size Size { get; }
        Point Location { get; }
        void Maximize();
        void Restore();
        string Name { get; }
    }

    /// <summary>
    /// A matrix view item that the matrix view connects to itself.
    /// </summary>
    internal interface IMatrixItemConnecter : IMatrixViewItem
    {
        new MatrixView MatrixView { set; get; }
    }

    /// <summary>
    /// The jumps that a recorder command makes in the video.
    /// </summary>
    public enum RecorderCommands
    {
        GoToStart = 0,
        GoToEnd = 1,
        GoToNext = 2,
        GoToPrevious = 3,
        GoToNextSquence = 4,
        GotoPreviousSquence = 5,
    }

    /// <summary>
    /// The image viewer's connection state; its values are those that the viewer reports.
    /// </summary>
    public enum ConnectionStatus
    {
        NotConnected = 1,
        ConnectionFailed = 2,
        RequestPending = 3,
        Connected = 4,
        ConnectionRefused = 5,
        ConnectionLost = 6,
        Unknown = 7,
    }
}
