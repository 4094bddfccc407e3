/*
 * Declares an overlay control tied to one camera, with click and hover events, a centering flag
 * and a Close method.
 */
using System;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.Shared.UI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal interface ICameraLinkOverlayControl : IOverlayedControl
    {
        Shared.ServerAPI.Camera Camera { get; set; }

        bool CenterCamera { get; set; }

        /// <summary>
        /// Highlight and the tooltip can be set but not read back through this interface.
        /// </summary>
        bool Highlight { set; }

        string OverlayToolTip { set; }

        event EventHandler OverlayClick;

        event EventHandler OverlayMouseEnter;

        event EventHandler OverlayMouseLeave;

        void Close();
    }
}
