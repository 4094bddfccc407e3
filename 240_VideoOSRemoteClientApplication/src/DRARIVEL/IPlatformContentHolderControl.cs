/*
 * Common surface of the WPF and Windows Forms content holders. Each can be initialized, printed,
 * selected, maximized or hidden, and raises request events for selecting, deselecting, maximizing
 * and restoring, plus click and double-click events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Implemented by <see cref="PlatformContentHolderWpf"/> and <see cref="PlatformContentHolderForm"/>.
    /// </summary>
    public interface IPlatformContentHolderControl
    {
        void Init();

        void Print();

        bool Selected { get; set; }

        bool Maximized { get; set; }

        bool ControlHidden { get; set; }

        /// <summary>
        /// Selectable and Maximizable are read-only, while Selected and Maximized can also be set.
        /// </summary>
        bool Selectable { get; }

        bool Maximizable { get; }

        event EventHandler SelectRequestEvent;

        event EventHandler DeselectRequestEvent;

        event EventHandler MaximizeRequestEvent;

        event EventHandler RestoreRequestEvent;

        event EventHandler ClickEvent;

        event EventHandler DoubleClickEvent;
    }
}
