/*
 * Refreshes the VMS user rights stored on each notified device each time the base notification
 * worker runs DoWork. DoWork gets the current devices from the supplied delegate and computes each
 * distinct user identity's rights once per pass. Those rights come from OR-ing the masks returned
 * by the notification, alarm and access control watchers, and the result is written into every
 * device's notification settings. The watcher list is built in the constructor and must exist
 * before GetVmsUserRights is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    class VmsUserRightsChecker : BaseNotificationWorker, IVmsUserRightsChecker
    {
        private List<IVmsUserRightsWatcher> _watchers;
        private Func<IEnumerable<KeyValuePair<Guid, NotifiedDevice>>> _devices;
        public VmsUserRightsChecker(int timeoutMilliseconds, Func<IEnumerable<KeyValuePair<Guid, NotifiedDevice>>> devices) : base(timeoutMilliseconds)
        {
            _devices = devices;
            Initialize();
        }

        protected override void DoWork()
        {
            // A missing delegate or a null result skips the pass without touching any settings.
            var devicesList = _devices?.Invoke();
            if (devicesList == null)
            {
                return;
            }
            // Caches rights per user identity for this pass only, so devices sharing a user cause
            // a single permission check, and rights changes are picked up on the next pass.
            Dictionary<string, uint> rightsForUsers = new Dictionary<string, uint>();
            foreach (var device in devicesList)
            {
                if (!rightsForUsers.ContainsKey(device.Value.UserIdentity))
                {
                    rightsForUsers.Add(device.Value.UserIdentity, GetVmsUserRights(device.Value.UserIdentity));
                }
                device.Value.NotificationSettings.SetAllVmsUserRights(rightsForUsers[device.Value.UserIdentity]);
            }
        }

        private void Initialize()
        {
            _watchers = new List<IVmsUserRightsWatcher>
            {
                new NotificationRightsWatcher(),
                new AlarmRightsWatcher(),
                new VmsUserRights.AccessControlRightsWatcher()
            };
        }
        public uint GetVmsUserRights(string sId)
        {
            uint userRights = 0u;
            foreach (var watcher in _watchers)
            {
                // Masks are combined with OR, so a bit granted by any watcher stays set in the
                // result regardless of the order of the watchers.
                userRights |= watcher.Check(sId);
            }

            return userRights;
        }
    }
        
}
