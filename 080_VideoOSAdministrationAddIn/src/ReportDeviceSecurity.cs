/*
 * Reads one role's permissions on a single device and turns them into report items keyed by
 * attribute ID, with display text for time profiles and time-backward limits.
 * GetSecurityAttributes looks up one row per attribute type by attribute, role and device ID; a
 * missing row gives a denied item and a present row an allowed one. For time-backward types the
 * stored number is first put into a bucket by ConvertToTimeBackward and then turned into localized
 * text by GetTimeBackwardText. As a result, the report shows the smallest listed period at or
 * above the stored value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Administration.AddIn
{
    public static class ReportDeviceSecurity
    {
        /// <summary>
        /// Get all actual device attributes for <paramref name="securityManager"/>, <paramref name="roleId"/> and <paramref name="device"/>.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="roleId"></param>
        /// <param name="securityManager"></param>
        /// <param name="secItemTypes"></param>
        public static Dictionary<string, ReportSecurityAttributeItem> GetSecurityAttributes(Device device, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            if (securityManager == null)
                throw new ArgumentNullException("securityManager");
            if (secItemTypes == null)
                throw new ArgumentNullException("secItemTypes");
            if (device == null)
                throw new ArgumentNullException("device");

            // Keyed by type.ID; Dictionary.Add throws ArgumentException if secItemTypes holds the
            // same ID twice.
            Dictionary<string, ReportSecurityAttributeItem> items = new Dictionary<string, ReportSecurityAttributeItem>();

            SecurityDataSet.SecurityPermissionsDeviceDataTable table = securityManager.DataSet.SecurityPermissionsDevice;

            foreach (ReportSecurityAttributeItemType type in secItemTypes)
            {
                // Role and device are passed as Guid strings, and the argument order here is
                // attribute, role, device.
                SecurityDataSet.SecurityPermissionsDeviceRow row = table.FindBySecurityAttributeIDIDRoleIDDevice(type.ID, roleId.ToString(), device.ID.ToString());
                string timeProfileName = null;
                string limitPeriod = null;
                if (row == null)
                {
                    // Not existing, Deny all
                    items.Add(type.ID, new ReportSecurityAttributeItem(false, type, timeProfileName, limitPeriod));
                }
                else
                {
                    if (type.TimeProfileBased)
                    {
                        // First get time profile name
                        if (row.IsDefaultTimeProfile)
                        {
                            timeProfileName = ConfigReportResources.DefaultTimeProfileIndicator;
                        }
                        else
                        {
                            // Kept when the row is not marked as default but names no profile, or
                            // names one whose ID does not parse as a Guid.
                            timeProfileName = ConfigReportResources.AlwaysTimeProfile;
                            if ((!row.IsIDTimeProfileNull()) && (!String.IsNullOrEmpty(row.IDTimeProfile)))
                            {
                                Guid timeProfileId;
                                if (Guid.TryParse(row.IDTimeProfile, out timeProfileId))
                                {
                                    // Gives the profile's name, or again the always-profile text
                                    // when no profile has that ID.
                                    timeProfileName = ReportTimeProfileSecurity.GetTimeProfileName(timeProfileId);
                                }
                            }
                        }
                    }

                    // Only time-backward types get a limit period; all other types keep it null,
                    // which ReportSecurityAttributeItem accepts.
                    if (type.TimeBackwardBased)
                    {
                        // Include
                        limitPeriod = GetTimeBackwardText(ReportDeviceSecurity.ConvertToTimeBackward(row.TimeBackward));
                    }

                    // A present row always counts as allowed here; no column of the row decides
                    // Allow.
                    items.Add(type.ID, new ReportSecurityAttributeItem(true, type, timeProfileName, limitPeriod));
                }
            }

            return items;
        }

        /// <summary>
        /// Convert <param name="timeBackward"/> to a <see cref="TimeBackward"/>-value.
        /// </summary>
        /// <param name="timeBackward"></param>
        /// <returns></returns>
        private static TimeBackward ConvertToTimeBackward(int timeBackward)
        {
            // Zero and negative values mean no restriction. The thresholds read as minutes: 60 is
            // one hour, 1440 one day and 10080 one week.
            if (timeBackward <= 0)
            {
                return TimeBackward.TimeBackwardNoRestriction;
            }
            // Each check runs only after every smaller threshold has failed, so a value lands in
            // the first bucket whose upper bound it does not exceed. For example, 7 fails the
            // check against 5, passes the check against 10 and becomes TimeBackward10Minutes, and
            // 61 becomes TimeBackwardLast2Hours.
            if (timeBackward <= 5)
            {
                return TimeBackward.TimeBackward5Minutes;
            }
            if (timeBackward <= 10)
            {
                return TimeBackward.TimeBackward10Minutes;
            }
            if (timeBackward <= 15)
            {
                return TimeBackward.TimeBackward15Minutes;
            }
            if (timeBackward <= 30)
            {
                return TimeBackward.TimeBackward30Minutes;
            }
            if (timeBackward <= 60)
            {
                return TimeBackward.TimeBackwardLast1Hour;
            }
            if (timeBackward <= 120)
            {
                return TimeBackward.TimeBackwardLast2Hours;
            }
            if (timeBackward <= 240)
            {
                return TimeBackward.TimeBackwardLast4Hours;
            }
            if (timeBackward <= 480)
            {
                return TimeBackward.TimeBackwardLast8Hours;
            }
            if (timeBackward <= 1440)
            {
                return TimeBackward.TimeBackwardLast1Day;
            }
            if (timeBackward <= 2880)
            {
                return TimeBackward.TimeBackwardLast2Days;
            }
            if (timeBackward <= 10080)
            {
                return TimeBackward.TimeBackwardLast1Week;
            }
            if (timeBackward <= 20160)
            {
                return TimeBackward.TimeBackwardLast2Weeks;
            }
            // 43200 minutes is 30 days; the following bounds 86400, 129600 and 172800 are 60, 90
            // and 120 days.
            if (timeBackward <= 43200)
            {
                return TimeBackward.TimeBackwardLast30Days;
            }
            if (timeBackward <= 86400)
            {
                return TimeBackward.TimeBackwardLast60Days;
            }
            if (timeBackward <= 129600)
            {
                return TimeBackward.TimeBackwardLast90Days;
            }
            if (timeBackward <= 172800)
            {
                return TimeBackward.TimeBackwardLast120Days;
            }

            // Anything above 172800 minutes, that is more than 120 days, falls back to no
            // restriction, the same as zero or less.
            return TimeBackward.TimeBackwardNoRestriction;
        }

        /// <summary>
        /// Return localized text for <param name="timeBackward"/>.
        /// </summary>
        /// <param name="timeBackward"></param>
        /// <returns></returns>
        private static string GetTimeBackwardText(TimeBackward timeBackward)
        {
            string text;

            // Periods of one hour, one day and one week have their own resource strings; every
            // other period puts a number into a minutes, hours, days or weeks pattern.
            switch (timeBackward)
            {
                case TimeBackward.TimeBackwardNoRestriction:
                    text = ConfigReportResources.TimeBackwardNoRestriction;
                    break;
                case TimeBackward.TimeBackward5Minutes:
                    // The invariant culture only affects how the inserted number is formatted; the
                    // surrounding pattern still comes from the localized resources.
                    text = String.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNMinutes, 5);
                    break;
                case TimeBackward.TimeBackward10Minutes:
                    text = String.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNMinutes, 10);
                    break;
                case TimeBackward.TimeBackward15Minutes:
                    text = String.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNMinutes, 15);
                    break;
                case TimeBackward.TimeBackward30Minutes:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNMinutes, 30);
                    break;
                case TimeBackward.TimeBackwardLast1Hour:
                    text = ConfigReportResources.TimeBackwardLast1Hour;
                    break;
                case TimeBackward.TimeBackwardLast2Hours:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNHours, 2);
                    break;
                case TimeBackward.TimeBackwardLast4Hours:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNHours, 4);
                    break;
                case TimeBackward.TimeBackwardLast8Hours:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNHours, 8);
                    break;
                case TimeBackward.TimeBackwardLast1Day:
                    text = ConfigReportResources.TimeBackwardLast1Day;
                    break;
                case TimeBackward.TimeBackwardLast2Days:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNDays, 2);
                    break;
                case TimeBackward.TimeBackwardLast1Week:
                    text = ConfigReportResources.TimeBackwardLast1Week;
                    break;
                case TimeBackward.TimeBackwardLast2Weeks:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNWeeks, 2);
                    break;
                case TimeBackward.TimeBackwardLast30Days:
                    // 30 days is shown with the days pattern, not as a month.
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNDays, 30);
                    break;
                case TimeBackward.TimeBackwardLast60Days:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNDays, 60);
                    break;
                case TimeBackward.TimeBackwardLast90Days:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNDays, 90);
                    break;
                case TimeBackward.TimeBackwardLast120Days:
                    text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ConfigReportResources.TimeBackwardLastNDays, 120);
                    break;
                // Any enum value not listed above shows the no-restriction text, which matches the
                // fallback in ConvertToTimeBackward.
                default:
                    text = ConfigReportResources.TimeBackwardNoRestriction;
                    break;
            }

            return text;
        }
    }
}
