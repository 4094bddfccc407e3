/*
 * Exposes two read-write flags of the content manager: whether content is pinned and whether it is
 * in full screen.
 */
using System;
using System.Drawing;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using static VideoOS.RemoteClient.Application.Data.Configuration.View;
using VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.Content.LivePlayback;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using System.ComponentModel;
using System.Windows.Interop;
using Microsoft.Win32;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Application.UI.Timeline.Components;
using VideoOS.RemoteClient.Application.UI.WindowInformation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Content
{
    /// <summary>
    /// Implemented by <see cref="ContentManager"/>.
    /// </summary>
    public interface IContentManager
    {
        /// <summary>
        /// This is a plain get/set property, so any change notification or side effect of setting
        /// it depends on the implementation; the interface promises none.
        /// </summary>
        bool IsPinned { get; set; }

        /// <summary>
        /// Callers can set full screen as well as read it; the interface fixes no event for the
        /// change, so anyone who needs to know of a switch must read the property again.
        /// </summary>
        bool IsInFullScreen { get; set; }
    }
}
