/*
 * Keeps one MulticastManager per server in a lock-guarded static map keyed by ServerId.Id. The
 * first request for a server creates and initialises its manager, and that manager's
 * no-active-recorders event later removes and closes it.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Platform.SDK.Multicast
{
    internal static class MulticastController
    {
        private static Dictionary<Guid, MulticastManager> _multicastManagers = new Dictionary<Guid, MulticastManager>();
        private static object _multicastManagersLock = new object();

        public static float MaxMulticastErrorRate = 0.25f;

        public static MulticastManager GetOrCreateMulticastManager(ServerId serverId)
        {
            MulticastManager multicastManager;
            lock (_multicastManagersLock)
            {
                if (!_multicastManagers.TryGetValue(serverId.Id, out multicastManager))
                {
                    multicastManager = new MulticastManager(serverId);
                    _multicastManagers.Add(serverId.Id, multicastManager);
                    // Subscribed before Init starts the manager's timers, so an event raised from
                    // the first timer tick already reaches this class.
                    multicastManager.NoActiveRecordersEvent += MulticastManagerNoActiveRecordersEvent;
                    multicastManager.Init();

                    string value;
                    // Re-read each time a new manager is created. NumberStyles.AllowDecimalPoint
                    // alone turns "0.1" into 0.1, but a sign or an exponent makes TryParse fail,
                    // and a failed TryParse sets the rate to 0.
                    if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("MULTICASTERRORRATE", out value))
                    {
                        float.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out MaxMulticastErrorRate); 
                    }
                }
            }
            return multicastManager;
        }

        internal static void MulticastManagerNoActiveRecordersEvent(MulticastManager multicastManager)
        {
            lock (_multicastManagersLock)
            {
                // Close runs only when this call removed the entry, so a repeated event for the
                // same manager does nothing.
                if (_multicastManagers.Remove(multicastManager.ServerId.Id))
                {
                    multicastManager.Close();
                }
            }
        }
    }
}
