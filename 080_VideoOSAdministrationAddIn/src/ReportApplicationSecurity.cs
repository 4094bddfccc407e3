/*
 * Reads one role's application-wide permissions from the security manager's in-memory data set and
 * turns them into report items keyed by attribute ID. For each requested attribute type it looks
 * up the permission row for that role: a missing row gives a denied item, and a present row gives
 * an allowed one. For time-profile-based types a display name for the time profile is also
 * resolved. No limit period is set for application attributes, so LimitPeriod stays null.
 */
using System;
using System.Collections.Generic;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Administration.AddIn
{
    public static class ReportApplicationSecurity
    {
        /// <summary>
        /// Get all actual application attributes for <paramref name="securityManager"/>, <paramref name="roleId"/> and <paramref name="secItemTypes"/>.
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="securityManager"></param>
        /// <param name="secItemTypes"></param>
        public static Dictionary<string, ReportSecurityAttributeItem> GetSecurityAttributes(Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            if (securityManager == null)
                throw new ArgumentNullException("securityManager");
            if (secItemTypes == null)
                throw new ArgumentNullException("secItemTypes");

            // Keyed by type.ID; Dictionary.Add throws ArgumentException if secItemTypes holds the
            // same ID twice.
            Dictionary<string, ReportSecurityAttributeItem> items = new Dictionary<string, ReportSecurityAttributeItem>();

            SecurityDataSet.SecurityPermissionsDataTable table = securityManager.DataSet.SecurityPermissions;

            foreach (ReportSecurityAttributeItemType type in secItemTypes)
            {
                // The role is passed as its Guid string, because the lookup takes text keys.
                SecurityDataSet.SecurityPermissionsRow row = table.FindByIDRoleSecurityAttributeID(roleId.ToString(), type.ID);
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
                        if (row.IsDefaultTimeProfile)
                        {
                            timeProfileName = ConfigReportResources.DefaultTimeProfileIndicator;
                        }
                        else
                        {
                            // This fallback is kept when the row names no profile or an ID that
                            // does not parse as a Guid; GetTimeProfileName also returns it when
                            // the Guid matches no profile.
                            timeProfileName = ConfigReportResources.AlwaysTimeProfile;
                            if ((!row.IsIDTimeProfileNull()) && (!String.IsNullOrEmpty(row.IDTimeProfile)))
                            {
                                Guid timeProfileId;
                                if (Guid.TryParse(row.IDTimeProfile, out timeProfileId))
                                {
                                    timeProfileName = ReportTimeProfileSecurity.GetTimeProfileName(timeProfileId);
                                }
                            }
                        }
                    }

                    items.Add(type.ID, new ReportSecurityAttributeItem(true, type, timeProfileName, limitPeriod));
                }
            }

            return items;
        }
    }
}
