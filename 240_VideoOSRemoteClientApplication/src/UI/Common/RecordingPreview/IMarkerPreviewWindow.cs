/*
 * Describes what callers need from a marker preview window: closing it, reaching its embedded
 * window manager, and being told when it closes or when the mouse leaves it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Common.RecordingPreview
{
    /// <summary>
    /// Implemented by <see cref="RecordingPreviewWindow"/>.
    /// </summary>
    public interface IMarkerPreviewWindow
    {
        void Close();

        IEmbeddedWindowManager EmbeddedWindowManager { get; }

        event EventHandler Closed;

        /// <summary>
        /// This uses the WPF input MouseEventHandler, so handlers receive MouseEventArgs rather
        /// than plain EventArgs.
        /// </summary>
        event MouseEventHandler MouseLeave;
    }
}
