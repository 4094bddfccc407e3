/*
 * Gives the link layer its context menu: the menu resources, a navigation command and the flag
 * that enables it. Navigating looks up the link's target location among the model's locations. If
 * found, it raises the layer's navigate-to-location event. Otherwise it posts a normal-priority
 * client message saying the destination is invalid.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.Links
{
    using System.Linq;
    using System.Windows.Input;

    using VideoOS.RemoteClient.Data.Common;
    using VideoOS.RemoteClient.Application;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.UI.Common.WPF.Controls;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using VideoOS.Utilities.Validation;

    public partial class LinkItemsMapLayer
    {
        public ICommand NavigateToDestinationCommand { get; private set; }

        private void PrepareContextMenu()
        {
            AddResourceDictionary("resources/ContextMenu/LinkMapItemContextMenuItems.xaml");

            NavigateToDestinationCommand = new DelegateCommand(GoToDestination);
        }


        /// <summary>
        /// True for a single selected link or for an empty selection; any other selection gives
        /// false.
        /// </summary>
        public bool CanNavigateToDestination
        {
            get
            {
                if (SingleSelection && SelectedItems.Single() is LinkMapItem)
                {
                    return true;
                }

                return SelectedItems.Count == 0;
            }
        }


        /// <summary>
        /// A parameter that is not a LinkMapItem is ignored and nothing is shown.
        /// </summary>
        private void GoToDestination(object parameter)
        {
            var link = parameter as LinkMapItem;
            if (link != null)
            {
                // The location whose Id equals TargetLocationId is chosen; no match leads to the
                // message below, and more than one match would make SingleOrDefault throw.
                var containingMap = Model.Locations.SingleOrDefault(l => l.Id == link.TargetLocationId);
                if (containingMap != null)
                {
                    RaiseNavigateToLocationEvent(containingMap);
                }
                else
                {
                    Application.ControllerManager.ClientMessageController.AddMessage(Strings.ContextMenu_GoToDestinationInvalidMessage,
                        VideoOS.RemoteClient.Application.Controllers.ClientMessagePriority.Normal, InvalidDestinationMessageId);
                }
            }
        }
    }
}
