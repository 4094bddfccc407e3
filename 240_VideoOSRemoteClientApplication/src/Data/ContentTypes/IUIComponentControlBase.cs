using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Implemented by <see cref="ContentHolderWpfBase"/>.
    /// </summary>
    public interface IUIComponentControlBase
    {
        FrameworkElement Control { get; }

        /// <summary>
        /// False where the content draws its own cursors while something is dragged over it (the video wall plug-in, 100).
        /// </summary>
        bool UseDefaultDraggingCursors { get; set; }

        /// <summary>
        /// Places the content (a content type's view, or its properties view) in the control, tagged with the automation id.
        /// </summary>
        void SetContent(UIElement content, string automationId);
    }
}
