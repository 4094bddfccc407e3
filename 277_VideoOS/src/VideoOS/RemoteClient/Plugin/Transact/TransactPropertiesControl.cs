/*
 * Wraps TransactPropertiesControlForm as the properties control of a transact view item. Each
 * UpdateEvent the form raises after an edit becomes a view-group modification reported to the
 * application controller, so the change to the item's settings is announced for the whole view
 * group holding it.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// A <a href="ApplicationConfiguration_ContentPropertiesControlBase.html">content properties control</a> class for the view item.
    /// </summary>
    public class TransactPropertiesControl : ContentPropertiesControlBase
    {
        /// <summary>
        /// Creates a new transact properties control.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="controllerManager"></param>
        public TransactPropertiesControl(TransactViewItem viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new TransactPropertiesControlForm(viewItem))
        {
            (FormControl as TransactPropertiesControlForm).UpdateEvent += TransactPropertiesControl_UpdateEvent;
        }

        /// <summary>
        /// Looks up the view group that contains this view item and passes it to ViewGroupModified.
        /// It runs on every UpdateEvent, including source selections that leave the item unchanged.
        /// </summary>
        void TransactPropertiesControl_UpdateEvent(object sender, System.EventArgs e)
        {
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            ViewGroupEventArgs args = new ViewGroupEventArgs(viewGroup);
            _controllerManager.ApplicationController.ViewGroupModified(args);
        }
    }
}
