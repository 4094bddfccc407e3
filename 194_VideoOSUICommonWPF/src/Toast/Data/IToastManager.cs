/*
 * Declares a manager that takes toasts, removes one by Guid or dismisses all, and declares events
 * for add, update and removal.
 */
namespace VideoOS.UI.Common.WPF.Toast.Data
{
    using System;

    using VideoOS.UI.Common.WPF.Utils;

    public interface IToastManager
    {
        event EventHandler<EventArgs<IToast>> ToastAdded;
        event EventHandler<EventArgs<IToast>> ToastUpdated;
        event EventHandler<EventArgs<IToast>> ToastRemoved;

        void AddToast(IToast toast);

        void RemoveToast(Guid toastId);

        void DismissAllToasts();
    }
}
