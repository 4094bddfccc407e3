/*
 * Declares request methods for restoring, maximizing or toggling the maximized state of one view
 * item in a given workroom. Each method has a matching event, and the handler types of those
 * events are declared in ViewAutomationHelper.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public interface IViewAutomation
    {
        event ViewAutomationHelper.RestoreViewItemRequestEventHandler RestoreViewItemRequestEvent;
        event ViewAutomationHelper.MaximizeViewItemRequestEventHandler MaximizeViewItemRequestEvent;
        event ViewAutomationHelper.ToggleViewItemMaximizedStateRequestEventHandler ToggleViewItemMaximizedStateRequestEvent;

        void RestoreViewItemRequest(IWorkroom workroom, ViewItemBase viewItem);
        void MaximizeViewItemRequest(IWorkroom workroom, ViewItemBase viewItem);
        void ToggleViewItemMaximizedStateRequest(IWorkroom workroom, ViewItemBase viewItem);
    }
}
