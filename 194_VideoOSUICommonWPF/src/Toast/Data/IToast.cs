namespace VideoOS.UI.Common.WPF.Toast.Data
{
    using System;

    /// <summary>
    /// Defines a toast with common members used to show a notification with corresponding content to the user.
    /// </summary>
    public interface IToast
    {
        /// <summary>
        /// Raised when the toast has been removed.
        /// </summary>
        event EventHandler ToastRemoved;

        /// <summary>
        /// Identifies the toast, for example when removing it by id.
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// How long the toast lives before it expires.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Dismiss a toast. This will remove it from the management class.
        /// </summary>
        void Dismiss();

        /// <summary>
        /// Activate a toast. This does nothing per default but can be used in derived classes to perform a specific action.
        /// </summary>
        void Activate();

        /// <summary>
        /// Timer that controls the lifetime of the toast.
        /// </summary>
        void ExpirationTimerTick();
    }
}
