using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Toast.Data
{
    /// <summary>
    /// Default toast manager
    /// </summary>
    public sealed class ToastManager : IToastManager
    {
        /// <summary>
        /// The internal Dictionary of Toasts
        /// </summary>
        private readonly Dictionary<Guid, IToast> _toasts = new Dictionary<Guid, IToast>();

        #region EVENTS -------------------------------------------------------------------------------------------------

        /// <summary>
        /// Event triggered when a toast is added. UI elements must listen to this event to display presentation
        /// </summary>
        public event EventHandler<EventArgs<IToast>> ToastAdded;

        /// <summary>
        /// Event triggered when a toast is updated. UI elements must listen to this event to update presentation
        /// </summary>
        public event EventHandler<EventArgs<IToast>> ToastUpdated;

        /// <summary>
        /// Event triggered when a toast is removed. UI elements must listen to this event to update presentation
        /// </summary>
        public event EventHandler<EventArgs<IToast>> ToastRemoved;

        #endregion

        #region METHODS ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Adds a new toast, should be called from the UI thread
        /// </summary>
        /// <param name="toast">The toast to add</param>
        public void AddToast(IToast toast)
        {
            toast.NullCheck(nameof(toast));

            Application.Current.Dispatcher.BeginInvokeOrCall(() =>
            {
                bool wasUpdate = false;

                // Adding with an existing id replaces the old toast and raises ToastUpdated
                // instead of ToastAdded.
                if (_toasts.TryGetValue(toast.Id, out IToast oldToast))
                {
                    // The old toast is removed silently so listeners see one update rather than a
                    // removal followed by an add.
                    RemoveToast(oldToast, false);
                    wasUpdate = true;
                }

                _toasts[toast.Id] = toast;
                toast.ToastRemoved += ToastOnToastRemoved;

                if (wasUpdate)
                {
                    ToastUpdated?.Invoke(this, new EventArgs<IToast>(toast));
                }
                else
                {
                    ToastAdded?.Invoke(this, new EventArgs<IToast>(toast));
                }
            });
        }

        /// <summary>
        /// Removes an existing toast by id, should be called from the UI thread
        /// </summary>
        /// <param name="toastId">The id of the toast to remove</param>
        public void RemoveToast(Guid toastId)
        {
            Application.Current.Dispatcher.BeginInvokeOrCall(() =>
            {
                if (_toasts.TryGetValue(toastId, out IToast toast))
                {
                    RemoveToast(toast, true);
                }
            });
        }

        /// <summary>
        /// Dismisses all toasts, should be called from the UI thread
        /// </summary>
        public void DismissAllToasts()
        {
            Application.Current.Dispatcher.BeginInvokeOrCall(() =>
            {
                // A copy is iterated because each Dismiss removes its toast from the dictionary
                // through ToastOnToastRemoved.
                _toasts.Values.ToList().ForEach(t => { t.Dismiss(); });
            });
        }

        #endregion

        #region HELPERS ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Called when a toast was removed
        /// </summary>
        /// <param name="sender">The toast</param>
        /// <param name="e">The args</param>
        private void ToastOnToastRemoved(object sender, EventArgs e)
        {
            IToast toast = (IToast)sender;
            RemoveToast(toast, true);
        }

        /// <summary>
        /// Removes a toast locally
        /// </summary>
        /// <param name="toast">The toast</param>
        /// <param name="notifyRemoval">If the removal must be notified</param>
        private void RemoveToast(IToast toast, bool notifyRemoval)
        {
            // The handler is detached first, so a toast that raises ToastRemoved again is not
            // removed twice.
            toast.ToastRemoved -= ToastOnToastRemoved;
            _toasts.Remove(toast.Id);

            if (notifyRemoval)
            {
                ToastRemoved?.Invoke(this, new EventArgs<IToast>(toast));
            }
        }

        #endregion
    }
}
