/*
 * Connects an alert view item to its AlertContentForm. The constructor gives the form the view
 * item and the cache controller, and subscribes to the form's property updates. Each update is
 * reported to the application as a change to the view group that holds the item. Close announces
 * itself through a static event, detaches from the form and then runs the base close.
 */
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using ZaldaDex;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;


namespace VideoOS.RemoteClient.Plugin.Alert
{
    internal class AlertContentHolder : TransactContentHolder
    {

        /// <summary>
        /// Static, so one subscriber hears the close of every holder; the sender tells which holder
        /// is closing.
        /// </summary>
        public static event CloseEventHandler CloseContentHolder;
        public delegate void CloseEventHandler(object sender, EventArgs e);

        public AlertContentHolder(ViewItemBase viewItem, IWorkroom workroom, TransactContentForm contentForm, TransactPluginBase pluginInstance)
            : base(viewItem, workroom, contentForm, pluginInstance)
        {

            ((AlertContentForm)contentForm).SetViewItem((TransactViewItem)_viewItem); 
            ((AlertContentForm)contentForm).SetCacheController(_cacheControl);
            (this.FormControl as AlertContentForm).UpdatePropertiesEvent += new EventHandler(AlertContentHolder_UpdateEvent);


        }

        private void AlertContentHolder_UpdateEvent(object sender, EventArgs e)
        {
            // The whole view group containing the item is what gets reported as modified, not the
            // item alone.
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            ViewGroupEventArgs viewGroupEventArgs = new ViewGroupEventArgs(viewGroup);
            _controllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);
        }

        public override void Close()
        {
            if (CloseContentHolder != null)
            {
                CloseContentHolder(this, new EventArgs());
            }

            (this.FormControl as AlertContentForm).UpdatePropertiesEvent -= new EventHandler(AlertContentHolder_UpdateEvent);

            base.Close();

        }

    }
    
}
