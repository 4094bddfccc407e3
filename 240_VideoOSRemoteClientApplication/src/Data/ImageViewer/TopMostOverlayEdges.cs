using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// The edges of a view item where its topmost overlay keeps a margin (the title bar's edge, for one), so that the
    /// selection border is not drawn there.
    /// </summary>
    [Flags]
    public enum TopMostOverlayEdges
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8
    }
}
