/*
 * Follows the WPF weak event pattern, and all calls go through the single instance that
 * CurrentManager keeps. WPF calls StartListening when a source gets its first listener and
 * StopListening when it has none left. OnTimeZoneChanged passes each raised event to DeliverEvent,
 * which forwards it to the listeners still alive.
 */
using System;
using System.Windows;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// Delivers a time zone manager's TimeZoneChanged event to weak listeners, so a listener that is
    /// no longer used is not kept alive by the manager.
    /// </summary>
    public sealed class TimeZoneChangedManager : WeakEventManager
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one CurrentManager creates and
        /// registers.
        /// </summary>
        private TimeZoneChangedManager()
        {
        }

        public static void AddListener(ITimeZoneManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(ITimeZoneManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private static TimeZoneChangedManager CurrentManager
        {
            get
            {
                // GetCurrentManager returns null until SetCurrentManager has stored an instance
                // for this type, so the first access creates it and later ones reuse it.
                var manager = (TimeZoneChangedManager)GetCurrentManager(typeof(TimeZoneChangedManager));
                if (manager == null)
                {
                    manager = new TimeZoneChangedManager();
                    SetCurrentManager(typeof(TimeZoneChangedManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// The cast holds because AddListener only accepts an ITimeZoneManager as the source.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((ITimeZoneManager)source).TimeZoneChanged += OnTimeZoneChanged;
        }

        protected override void StopListening(object source)
        {
            ((ITimeZoneManager)source).TimeZoneChanged -= OnTimeZoneChanged;
        }

        private void OnTimeZoneChanged(object sender, EventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
