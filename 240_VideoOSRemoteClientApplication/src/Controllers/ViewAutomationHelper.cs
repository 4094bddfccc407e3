/*
 * Turns view-automation requests into events. Each of the three IViewAutomation methods calls a
 * matching protected virtual Fire method, which raises a public event carrying the workroom and
 * view item. The helper keeps no state and does no restoring or maximizing itself; that work is
 * done by whoever subscribes to the events. When an event has no subscribers, the request is
 * dropped without error.
 */
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public class ViewAutomationHelper : IViewAutomation
    {
        public delegate void RestoreViewItemRequestEventHandler(object sender, WorkroomViewItemEventArgs e);

        public event RestoreViewItemRequestEventHandler RestoreViewItemRequestEvent;

        public delegate void MaximizeViewItemRequestEventHandler(object sender, WorkroomViewItemEventArgs e);

        public event MaximizeViewItemRequestEventHandler MaximizeViewItemRequestEvent;

        public delegate void ToggleViewItemMaximizedStateRequestEventHandler(object sender, WorkroomViewItemEventArgs e);

        public event ToggleViewItemMaximizedStateRequestEventHandler ToggleViewItemMaximizedStateRequestEvent;

        /// <summary>
        /// Raising goes through protected virtual methods so a subclass can change how each request
        /// is published. Each public request method routes through its Fire method.
        /// </summary>
        protected virtual void FireRestoreViewItemRequestEvent(IWorkroom workroom, ViewItemBase viewItem)
        {
            if (RestoreViewItemRequestEvent != null)
            {
                RestoreViewItemRequestEvent(this, new WorkroomViewItemEventArgs(workroom, viewItem));
            }
        }

        protected virtual void FireMaximizeViewItemRequestEvent(IWorkroom workroom, ViewItemBase viewItem)
        {
            if (MaximizeViewItemRequestEvent != null)
            {
                MaximizeViewItemRequestEvent(this, new WorkroomViewItemEventArgs(workroom, viewItem));
            }
        }

        protected virtual void FireToggleViewItemMaximizedStateRequestEvent(IWorkroom workroom, ViewItemBase viewItem)
        {
            if (ToggleViewItemMaximizedStateRequestEvent != null)
            {
                ToggleViewItemMaximizedStateRequestEvent(this, new WorkroomViewItemEventArgs(workroom, viewItem));
            }
        }

        #region IViewAutomation Member

        /// <summary>
        /// One WorkroomViewItemEventArgs is built per request and shared by all subscribers of that
        /// event. Separate requests never share an args object.
        /// </summary>
        public void MaximizeViewItemRequest(IWorkroom workroom, ViewItemBase viewItem)
        {
            FireMaximizeViewItemRequestEvent(workroom, viewItem);
        }

        public void RestoreViewItemRequest(IWorkroom workroom, ViewItemBase viewItem)
        {
            FireRestoreViewItemRequestEvent(workroom, viewItem);
        }

        public void ToggleViewItemMaximizedStateRequest(IWorkroom workroom, ViewItemBase viewItem)
        {
            FireToggleViewItemMaximizedStateRequestEvent(workroom, viewItem);
        }

        #endregion IViewAutomation Member
    }
}
