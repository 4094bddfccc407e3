/*
 * Turns edits made in the transaction properties form into a configuration change. The constructor
 * subscribes to the form's UpdateEvent, and each event looks up the view group holding this
 * control's view item and reports that whole group to the application controller as modified.
 */
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Content properties control that reports changes of the transaction view settings as a modified view group.
    /// </summary>
    public class TransactPropertiesControl : ContentPropertiesControlBase
    {
        public TransactPropertiesControl(ViewItemBase viewItem, IWorkroom workroom, TransactPropertiesControlForm propertiesContentForm)
            :  base(viewItem, workroom, propertiesContentForm)
        {
            (FormControl as TransactPropertiesControlForm).UpdateEvent += TransactPropertiesControl_UpdateEvent;
        }

        /// <summary>
        /// Runs on every UpdateEvent; the group is looked up each time, so the group reported is
        /// the one that holds the item at that moment.
        /// </summary>
        private void TransactPropertiesControl_UpdateEvent(object sender, EventArgs e)
        {
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            ViewGroupEventArgs eventArgs = new ViewGroupEventArgs(viewGroup);
            _controllerManager.ApplicationController.ViewGroupModified(eventArgs);
        }
    }
}
