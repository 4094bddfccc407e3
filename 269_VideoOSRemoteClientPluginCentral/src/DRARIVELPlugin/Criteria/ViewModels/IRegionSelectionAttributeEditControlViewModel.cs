using VideoOS.Platform.Search.FilterValues;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.DRARIVEL.Insights.UI.Criteria.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    /// <summary>
    /// View model for a filter editor in which the user picks cameras and draws a region on each.
    /// Initialize must be called before the camera list is used.
    /// </summary>
    internal interface IRegionSelectionAttributeEditControlViewModel<TRegionSelection, in TFilterValue> : INotifyPropertyChanged
        where TRegionSelection : IRegionSelection
        where TFilterValue : FilterValueBase
    {
        /// <summary>
        /// Occurs when <see cref="SelectedCamera"/> changes.
        /// </summary>
        event EventHandler SelectedCameraValuesChanged;

        /// <summary>
        /// Gets the command that is triggered when the user clicks the Reset button.
        /// </summary>
        ICommand ResetCommand { get; }

        /// <summary>
        /// Controls whether a grid is shown over the camera view item.
        /// </summary>
        bool ShowGrid { get; set; }

        /// <summary>
        /// Controls whether the drawn search area is applied to the filter.
        /// </summary>
        bool IncludeSearchArea { get; set; }

        /// <summary>
        /// Gets or sets view item control.
        /// </summary>
        CameraViewItem CameraViewItem { get; set; }

        /// <summary>
        /// Gets or sets the current time of the video in <see cref="CameraViewItem"/>.
        /// </summary>
        DateTime Time { get; set; }

        /// <summary>
        /// Cameras to that the object search should run on.
        /// </summary>
        ObservableCollection<ICameraListItem<TRegionSelection>> Cameras { get; }

        /// <summary>
        /// Gets the currently selected camera from <see cref="Cameras"/>.
        /// </summary>
        ICameraListItem<TRegionSelection> SelectedCamera { get; }

        /// <summary>
        /// Prepares the instance so it is ready for use.
        /// </summary>
        /// <param name="workroom">DRARIVEL workroom instance.</param>
        /// <param name="searchScope">The <see cref="SearchScope"/> instance.</param>
        /// <param name="filterValue">The <see cref="FilterValueBase" /> instance.</param>
        void Initialize([NotNull] IWorkroom workroom, [NotNull] SearchScope searchScope, [NotNull] TFilterValue filterValue);
    }
}
