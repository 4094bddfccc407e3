using System;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// The properties panel of the alert list view item: its form's changes mark the view group that
    /// holds the item as modified.
    /// </summary>
    class AlertPropertiesControl : ContentPropertiesControlBase
    {
        public AlertPropertiesControl(ViewItemBase viewItem, IWorkroom workroom, AlertPropertiesControlForm propertiesControlForm)
            : base(viewItem, workroom, propertiesControlForm)
        {
            propertiesControlForm.UpdateEvent += AlertPropertiesControl_UpdateEvent;
        }

        private void AlertPropertiesControl_UpdateEvent(object sender, EventArgs e)
        {
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            _controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs(viewGroup));
        }
    }
}
