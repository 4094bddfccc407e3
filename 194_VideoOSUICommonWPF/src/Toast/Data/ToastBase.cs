using System;

namespace VideoOS.UI.Common.WPF.Toast.Data
{
    /// <summary>
    /// Describes a toast
    /// </summary>
    public abstract class ToastBase : IToast
    {
        /// <summary>
        /// The default timeout
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);

        /// <summary>
        /// The action to execute when the toast is closed
        /// </summary>
        private readonly Action _dismissed;

        /// <summary>
        /// The action to execute when the toast is clicked
        /// </summary>
        private readonly Action _activated;

        /// <summary>
        /// The action to execute when the toast expired
        /// </summary>
        private readonly Action _expired;

        /// <summary>
        /// The remaining time in second
        /// </summary>
        private long _secondsRemaining;

        public event EventHandler ToastRemoved;

        /// <summary>
        /// Gets the unique toast id
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the toast duration
        /// </summary>
        public TimeSpan Duration { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="id">The unique toast id</param>
        /// <param name="duration">The toast duration</param>
        /// <param name="dismissed">The action to execute when the toast is closed</param>
        /// <param name="activated">The action to execute when the toast is clicked</param>
        /// <param name="expired">The action to execute when the toast expired</param>
        protected ToastBase(Guid id, TimeSpan duration, Action dismissed, Action activated, Action expired)
        {
            Id = id;
            Duration = duration;
            _dismissed = dismissed;
            _activated = activated;
            _expired = expired;
            // A zero duration means the 15 second default; other durations round up to whole
            // seconds, e.g. 2.3 s becomes 3 ticks.
            _secondsRemaining = (long) Math.Ceiling((Duration == TimeSpan.Zero ? DefaultTimeout : Duration).TotalSeconds);
        }

        /// <summary>
        /// Dismiss a toast
        /// </summary>
        public void Dismiss()
        {
            // Removal is signalled before the dismissed action runs, so the toast is already gone
            // from the manager when it runs.
            Remove();
            _dismissed?.Invoke();
        }

        /// <summary>
        /// Activates a toast
        /// </summary>
        public void Activate()
        {
            _activated?.Invoke();
        }

        /// <summary>
        /// Tick method called by a timer
        /// </summary>
        public void ExpirationTimerTick()
        {
            // Expiry fires only when the count reaches exactly 0; a toast created with a negative
            // duration never reaches it and does not expire.
            --_secondsRemaining;
            if (_secondsRemaining == 0)
            {
                Expire();
            }
        }

        #region METHODS ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Removes a toast
        /// </summary>
        private void Remove()
        {
            ToastRemoved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Expires a toast
        /// </summary>
        private void Expire()
        {
            Remove();
            _expired?.Invoke();
        }

        #endregion
    }
}
