/*
 * Treats two alarm lines as equal when both camera id and local id match, and hashes a string
 * built from those two ids so equal lines hash alike.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    internal class AlarmLineComparer : IEqualityComparer<AlarmLine>
    {
        public bool Equals(AlarmLine x, AlarmLine y)
        {
            return x.CameraId == y.CameraId && x.LocalId == y.LocalId;
        }

        public int GetHashCode(AlarmLine obj)
        {
            return (obj.LocalId.ToString(CultureInfo.InvariantCulture) + (obj.CameraId.ToString())).GetHashCode();
        }
    }
}
