/*
 * Declares the one member that other code can call on the setup window's view model through this
 * interface: raising a change for a property by its name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using Application = System.Windows.Application;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    /// <summary>
    /// The Smart Map setup window's view model (GisMapConfigureWindowViewModel).
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// The name has to match a bound property exactly, or WPF bindings will not refresh;
        /// passing nameof(...) keeps it correct when a property is renamed.
        /// </summary>
        void NotifyPropertyChange(string propName);
    }
}
