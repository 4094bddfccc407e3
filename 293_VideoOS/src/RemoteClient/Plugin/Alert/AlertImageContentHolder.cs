/*
 * Hosts an alert image form in a view, passing its clicks and double clicks on to the base holder
 * and turning its update signal into a modified notice for the view group. The constructor builds
 * the form and wires three handlers, and Close removes the same three before closing the form, so
 * the form stops calling into the holder.
 */
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    class AlertImageContentHolder : ContentHolderBase
    {
        /// <summary>
        /// The view item must be an AlertImageViewItem, because the cast in the base call throws
        /// for any other type before any handler is attached.
        /// </summary>
        public AlertImageContentHolder(ViewItemBase viewIem, IWorkroom workroom)
            : base(viewIem, workroom, new AlertImageContentForm(workroom.WindowManager.ControllerManager, (AlertImageViewItem)viewIem))
        {
            ((AlertImageContentForm)_uiComponentForm).ClickEvent += new System.EventHandler(AlertImageContentHolder_ClickEvent);
            ((AlertImageContentForm)_uiComponentForm).DoubleClickEvent += new System.EventHandler(AlertImageContentHolder_DoubleClickEvent);
            ((AlertImageContentForm)_uiComponentForm).UpdateEvent += new System.EventHandler(AlertImageContentHolder_UpdateEvent);
        }

        private void AlertImageContentHolder_DoubleClickEvent(object sender, System.EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// Finds the view group that holds this view item and reports it modified through the
        /// application controller, so an item change counts as a change to its group.
        /// </summary>
        private void AlertImageContentHolder_UpdateEvent(object sender, System.EventArgs e)
        {
            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
            ViewGroupEventArgs viewGroupEventArgs = new ViewGroupEventArgs(viewGroup);
            _controllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);       
        }
        private void AlertImageContentHolder_ClickEvent(object sender, System.EventArgs e)
        {
            FireClickEvent();
        }


        /// <summary>
        /// Each -= with a new delegate still detaches the constructor's handler, since delegates
        /// compare equal by target and method.
        /// </summary>
        public override void Close()
        {
            ((AlertImageContentForm)_uiComponentForm).ClickEvent -= new System.EventHandler(AlertImageContentHolder_ClickEvent);
            ((AlertImageContentForm)_uiComponentForm).DoubleClickEvent -= new System.EventHandler(AlertImageContentHolder_DoubleClickEvent);
            ((AlertImageContentForm)_uiComponentForm).UpdateEvent -= new System.EventHandler(AlertImageContentHolder_UpdateEvent);
            ((AlertImageContentForm)_uiComponentForm).Close();
        }

    }
}
