/*
 * Helpers for the single-alarm view. They shorten text for display, decide from the event server's
 * version whether a feature may be used, and detect whether two AlarmLine objects differ by
 * comparing every public property through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Types;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Null becomes an empty string. Longer text keeps the first maxChars characters plus
        /// "...", so "abcdef" with 4 gives "abcd...", seven characters in all.
        /// </summary>
        public static string Truncate(this string value, int maxChars)
        {
            if (value == null)
            {
                return "";
            }

            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
        }
        
        public static bool IsFeatureSupported(this Version serverVersion, ServerFeature serverFeature)
        {
            var isFeatureSupported = false;
            // Features not named in the switch stay unsupported. Version comparison treats a
            // missing build part as lower, so both 3.0 and 3.0.1 pass the 3.0 check, while 3.3
            // fails the 3.4 check.
            switch (serverFeature)
            {
                case ServerFeature.ActivitiesDrarivelMessage:
                    if (serverVersion >= new Version("3.4"))
                    {
                        isFeatureSupported = true;
                    }

                    break;
                case ServerFeature.AlarmLineSession:
                case ServerFeature.AlarmUpdate:
                case ServerFeature.ReasonCodes:
                case ServerFeature.SaveMultipleAlarmUpdates:
                case ServerFeature.AlarmEdit:
                case ServerFeature.AlarmDataSettings:
                    if (serverVersion >= new Version("3.0"))
                    {
                        isFeatureSupported = true;
                    }

                    break;
            }

            return isFeatureSupported;
        }
        /// <summary>
        /// Returns true when the two alarm lines differ in at least one property.
        /// </summary>
        public static bool ContainsUpdatesComparedTo(this AlarmLine self, AlarmLine to)
        {
            if (self != null && to != null)
            {
                var alarmLineType = typeof(AlarmLine);
                // Each public AlarmLine property is read from both objects. A property counts as
                // changed when the two values are not the same reference and either the first is
                // null or Equals reports a difference. Boxed value-type properties are never the
                // same reference, so Equals decides for them. Any stops at the first changed
                // property.
                return alarmLineType.GetProperties()
                    .Select(pi => new
                    {
                        pi,
                        selfValue = alarmLineType.GetProperty(pi.Name).GetValue(self, null)
                    })
                    .Select(a => new
                    {
                        a, toValue = alarmLineType.GetProperty(a.pi.Name).GetValue(to, null)
                    })
                    .Where(a => a.a.selfValue != a.toValue && (a.a.selfValue == null || !a.a.selfValue.Equals(a.toValue)))
                    .Select(a => a.a.selfValue).Any();
            }

            // With one or both null, only two nulls count as the same, so this returns false
            // exactly when neither side has updates.
            return self != to;
        }
    }
}
