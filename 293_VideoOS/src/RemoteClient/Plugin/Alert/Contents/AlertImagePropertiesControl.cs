/*
 * Properties panel for an alert image view item: it wraps an AlertImagePropertiesControlForm built
 * from the view item and, when that form raises UpdateEvent, reports the view group holding the
 * item as modified to the application controller.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;

using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;


namespace VideoOS.RemoteClient.Plugin.Alert.Contents
{
    class AlertImagePropertiesControl : ContentPropertiesControlBase
    {
        /// <summary>
        /// FormControl is cast back to the form type created in the base call, which is how the
        /// handler reaches UpdateEvent.
        /// </summary>
        public AlertImagePropertiesControl(ViewItemBase viewItem, IWorkroom workroom):
            base(viewItem, workroom, new AlertImagePropertiesControlForm(viewItem))
        {
            ((AlertImagePropertiesControlForm)(FormControl)).UpdateEvent += new EventHandler(AlertPropertiesControl_UpdateEvent);
        }

        private void AlertPropertiesControl_UpdateEvent(object sender, EventArgs e)
        {
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            ApplicationController.ViewGroupEventArgs viewGroupEventArgs = new ApplicationController.ViewGroupEventArgs(viewGroup);
            _controllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);
        }
    }
}
