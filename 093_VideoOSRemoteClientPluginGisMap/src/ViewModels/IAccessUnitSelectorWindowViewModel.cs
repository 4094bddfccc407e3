/*
 * Declares the contract for the access unit selector window's view model: the window is closed
 * through an event that the view model raises, and implementers free their resources through
 * Dispose.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.UI.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The access unit selector window's view model (AccessUnitSelectorWindowViewModel).
    /// </summary>
    public interface IAccessUnitSelectorWindowViewModel : System.IDisposable
    {
        /// <summary>
        /// Raised to ask the window to close; subscribers get plain EventArgs and no other data.
        /// </summary>
        event EventHandler OnCloseAccessUnitSelectorWindowRaised;
        /// <summary>
        /// Has the event-handler signature, so it can be attached to another event to pass a close
        /// request on.
        /// </summary>
        void RaiseAccessUnitSelectorWindowClose(object sender, EventArgs args);
    }
}
