/*
 * Properties panel for the GIS map view item; it adds no members and passes the view item and
 * controller manager straight to ContentPropertiesControlBase.
 */
using System.Windows;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    public class GisMapPropertiesControl : ContentPropertiesControlBase
    {
        public GisMapPropertiesControl(ViewItemBase viewItem, IControllerManager controllerManager)
            : base(viewItem, controllerManager)
        {
        }
    }
}
