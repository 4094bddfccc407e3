/*
 * Declares what a panel of the device selector exposes: a call that closes its hosting user
 * control, and the Type of the device map layer it works with. Callers get a Type, not a layer
 * instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors;
using VideoOS.RemoteClient.Plugin.GisMap.MapLayers.Device;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.PanelComponents
{
    /// <summary>
    /// One panel of a device selector window (DeviceSelectorPanelComponent).
    /// </summary>
    public interface IDeviceSelectorPanelComponent
    {
        /// <summary>
        /// Implementers close the hosting user control, which the caller never reaches directly.
        /// </summary>
        void CloseDeviceSelectorUserControl();

        /// <summary>
        /// A Type object is returned rather than a layer, so callers can compare it with a layer's
        /// type.
        /// </summary>
        Type DeviceMapLayerType { get; }
    }
}
