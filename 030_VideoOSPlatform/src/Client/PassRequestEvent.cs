using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Delegate for event handling triggered when some kind of ImageViewer event appear.
    /// </summary>
    public delegate void PassRequestEventHandler(object sender, PassRequestEventArgs e);
}
