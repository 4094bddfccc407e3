/*
 * Defines the view model for editing a region selection filter: grid and include-area toggles, the
 * camera view item and time shown, the camera list and its selected camera, a reset command, and
 * an event raised when a camera's values change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    internal interface IRegionSelectionAttributeEditControlViewModel : INotifyPropertyChanged
    {
        // Events.
        event EventHandler SelectedCameraValuesChanged;

        // Properties.
        ICommand ResetCommand { get; }
        bool ShowGrid { get; set; }
        bool IncludeSearchArea { get; set; }
        CameraViewItem CameraViewItem { get; set; }
        DateTime Time { get; set; }
        ObservableCollection<CameraListItem> Cameras { get; }
        CameraListItem SelectedCamera { get; }

        /// <summary>
        /// The implementation needs this call before its setters or reset command run, because they
        /// use the controller stored here.
        /// </summary>
        void Initialize(IControllerManager controllerManager, SearchScope searchScope, RegionSelectionFilterValue searchAttributeValue);
    }
}
