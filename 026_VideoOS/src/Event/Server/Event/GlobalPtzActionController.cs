/*
 * Tracks, per camera id, which PTZ action registered last, so when several actions move the same
 * camera only the latest one still triggers its presets.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.Event
{
    public static class GlobalPtzActionController
    {
        private static ConcurrentDictionary<Guid, Guid> _registeredActions = new ConcurrentDictionary<Guid, Guid>();

        public static void RegisterPtzActions(Guid cameraId, Guid actionId)
        {
            _registeredActions.AddOrUpdate(cameraId, actionId, (key, oldvalue) => actionId);
        }

        public static bool CanExecute(Guid actionId, PtzActionData ptzActionData)
        {
            Guid registered;
            // True when no action has claimed the preset's parent camera or this action holds the
            // claim.
            bool result = !_registeredActions.TryGetValue(ptzActionData.PtzPreset.ParentId, out registered) || registered.Equals(actionId);
            
            return result;
        }
    }
}
