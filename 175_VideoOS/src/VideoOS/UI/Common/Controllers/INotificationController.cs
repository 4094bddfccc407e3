using System;
using System.Windows.Input;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Shows notifications in the client's pop-up list (240's PopupNotificationElement).
    /// </summary>
    public interface INotificationController
    {
        void AddNotification(INotification notificationObject);
    }

    /// <summary>
    /// One notification: its time, title, options command and content (a view model that the view
    /// locator shows); Closed removes it from the list.
    /// </summary>
    public interface INotification
    {
        event EventHandler Closed;

        DateTime TimeStamp { get; }

        string Title { get; }

        ICommand OptionsCommand { get; }

        object Content { get; }
    }
}
