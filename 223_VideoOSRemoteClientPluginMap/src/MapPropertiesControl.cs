/*
 * Shows the map's property popup and keeps its home map name current. The constructor wraps the
 * map view item and workroom in a view model, places a MapPropertiesControlView bound to it in the
 * UI component, and subscribes to the item's home-map-rename event. Renames are forwarded to the
 * view model's SetHomeMapName. Close removes that subscription, drops the item reference, clears
 * the view model's MapUserControl, and then calls the base Close.
 */
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Map properties control. Popup menu when left clicking row divider in system browser 
    /// </summary>
    internal class MapPropertiesControl: ContentPropertiesControlBase
    {
        private MapViewItem _mapViewItem;
        private readonly MapPropretiesControlViewModel _viewModel;
        /// <summary>
        /// Map properties control
        /// </summary>
        /// <param name="viewItem">viewItem</param>
        /// <param name="workroom">workroom</param>
        public MapPropertiesControl(ViewItemBase viewItem, IWorkroom workroom) : base(viewItem, workroom)
        {
            // The item must be a MapViewItem: the as-cast gives null for any other type, and the
            // event subscription below then dereferences it.
            _mapViewItem = viewItem as MapViewItem;
            _viewModel = new MapPropretiesControlViewModel(_mapViewItem, _workroom);
            _uiComponentControl.SetContent(new MapPropertiesControlView() { DataContext = _viewModel }, "MapPropertiesControlView");
            _mapViewItem.OnHomeMapRenamedEvent += _mapViewItem_OnHomeMapRenamedEvent;
        }

        /// <summary>
        /// Close component
        /// </summary>
        public override void Close()
        {
            if (_mapViewItem != null)
            {
                // The view item's event holds a delegate to this control, so the subscription has
                // to be removed before the control is dropped. The null check lets a second Close
                // skip this step.
                _mapViewItem.OnHomeMapRenamedEvent -= _mapViewItem_OnHomeMapRenamedEvent;
                _mapViewItem = null;
            }
            _viewModel.MapUserControl = null;
            base.Close();
        }

        private void _mapViewItem_OnHomeMapRenamedEvent(string homeMapName)
        {
            _viewModel.SetHomeMapName(homeMapName);
        }

    }
}
