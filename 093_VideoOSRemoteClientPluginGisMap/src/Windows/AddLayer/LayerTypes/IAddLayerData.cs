/*
 * Declares one layer type in the add-layer window. Init receives the window's view model and the
 * request. The type then exposes whether its data is ready, its names and the clicked point, and
 * SaveAsync creates the layer. Changes are announced through INotifyPropertyChanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    /// <summary>
    /// The data of one layer type in the add-layer window (AddLayerDataBase).
    /// </summary>
    public interface IAddLayerData : System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        MapPoint ClickedPoint { get; }
        /// <summary>
        /// Takes the AddLayerViewModel and the AddLayerRequestEventArgs of the request being
        /// handled.
        /// </summary>
        void Init(AddLayerViewModel addLayerViewModel, AddLayerRequestEventArgs addLayerRequest);
        bool IsDataReady { get; }
        string NameOfMapType { get; }
        /// <summary>
        /// Returns the new layer as an IRepositionableMapLayer, which the caller awaits.
        /// </summary>
        Task<IRepositionableMapLayer> SaveAsync();
        bool StartEditAfterAdd { get; set; }
        string SuggestedName { get; }
    }
}
