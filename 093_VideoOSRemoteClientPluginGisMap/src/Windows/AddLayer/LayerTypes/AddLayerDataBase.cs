/*
 * Base view model for one layer type in the add-layer dialog. Subclasses supply the UI, type name,
 * file name and a save step, while this class holds the dialog context, the suggested layer name,
 * a readiness flag and the choice of continuing to edit after adding. Init must run before
 * GisMapViewModel, GisMapModel, Building or ClickedPoint are read, since each dereferences the
 * objects Init stores. Dispose clears those objects again.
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
    public abstract class AddLayerDataBase : ViewModelBase, IAddLayerData, IDisposable
    {
        protected AddLayerRequestEventArgs _addLayerRequest;
        private string _suggestedName = string.Empty;
        private bool _isDataReady;
        private bool _startEditAfterAdd = true;
        protected bool _disposed;

        public abstract UIElement UiForLayerType { get; }

        public abstract string NameOfMapType { get; }

        public abstract string FileName { get; set; }

        public AddLayerViewModel AddLayerViewModel { get; private set; }

        public IGisMapViewModel GisMapViewModel => AddLayerViewModel.GisMapViewModel;

        public IGisMapModel GisMapModel => GisMapViewModel.GisMapModel;

        public IMapBuilding Building => AddLayerViewModel.Building;

        public string SuggestedName
        {
            get => _suggestedName;
            protected set => SetProperty(ref _suggestedName, value);
        }

        public bool IsDataReady
        {
            get => _isDataReady;
            protected set => SetProperty(ref _isDataReady, value);
        }

        public MapPoint ClickedPoint => _addLayerRequest.GisPoint;

        public abstract Task<IRepositionableMapLayer> SaveAsync();

        public void Init(AddLayerViewModel addLayerViewModel, AddLayerRequestEventArgs addLayerRequest)
        {
            AddLayerViewModel = addLayerViewModel;
            _addLayerRequest = addLayerRequest;
        }

        /// <summary>
        /// Recomputed on each read, so the bound button text follows StartEditAfterAdd: true gives
        /// the continue title, false the save title.
        /// </summary>
        public string SaveButtonTitle => StartEditAfterAdd ? Strings.AddLayerContinueButton : Strings.AddLayerSaveButton;

        public bool StartEditAfterAdd
        {
            get => _startEditAfterAdd;
            set
            {
                // SetProperty returns true only when the value changed, so repeated identical sets
                // raise no title notice.
                if (SetProperty(ref _startEditAfterAdd, value))
                {
                    OnPropertyChanged(nameof(SaveButtonTitle));
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set only on the disposing path, so a call with false leaves a later full
            // dispose still able to run.
            if (disposing)
            {
                _disposed = true;
                AddLayerViewModel = null;
                _addLayerRequest = null;
            }
        }
    }
}
