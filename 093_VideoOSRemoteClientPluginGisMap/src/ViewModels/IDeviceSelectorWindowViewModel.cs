/*
 * Declares the device selector window's view model contract. It has a close-request event with a
 * matching raise method and a way to select a panel component by its Guid. Implementers free their
 * resources through Dispose.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.UI;
using VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.PanelComponents;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using DeviceSelectionState = VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors.InteractionState;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The device selector window's view model (DeviceSelectorWindowViewModel).
    /// </summary>
    public interface IDeviceSelectorWindowViewModel : System.IDisposable
    {
        /// <summary>
        /// Raised when the window should close; it carries only plain EventArgs.
        /// </summary>
        event EventHandler OnCloseDeviceSelectorWindowRaised;
        /// <summary>
        /// Matches the EventHandler signature, so it can be subscribed directly to another event to
        /// pass that event on as a close request.
        /// </summary>
        void RaiseDeviceSelectorWindowClose(object sender, EventArgs args);
        /// <summary>
        /// Selects a component by its Guid; which ids are valid is up to the implementer.
        /// </summary>
        void SetSelectedComponent(Guid componentId);
    }
}
