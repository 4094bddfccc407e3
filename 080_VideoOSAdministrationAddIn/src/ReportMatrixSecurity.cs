/*
 * Reads one role's permissions on a single matrix into report items keyed by attribute ID. Unlike
 * the device and application lookups, a present row counts as allowed only when its Value text
 * parses as true. No time profile or limit period is ever set here, so both stay null.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Administration.AddIn
{
    public static class ReportMatrixSecurity
    {
        /// <summary>
        /// Get all actual matrix attributes for <paramref name="securityManager"/>, <paramref name="matrixId"/>, <paramref name="roleId"/>.
        /// </summary>
        /// <param name="matrixId"></param>
        /// <param name="roleId"></param>
        /// <param name="securityManager"></param>
        /// <param name="secItemTypes"></param>
        public static Dictionary<string, ReportSecurityAttributeItem> GetSecurityAttributes(Guid matrixId, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            if (securityManager == null)
                throw new ArgumentNullException("securityManager");
            if (secItemTypes == null)
                throw new ArgumentNullException("secItemTypes");

            // Keyed by type.ID; Dictionary.Add throws ArgumentException if secItemTypes holds the
            // same ID twice.
            Dictionary<string, ReportSecurityAttributeItem> items = new Dictionary<string, ReportSecurityAttributeItem>();
            SecurityDataSet.SecurityPermissionsMatrixDataTable table = securityManager.DataSet.SecurityPermissionsMatrix;

            foreach (ReportSecurityAttributeItemType type in secItemTypes)
            {
                // Matrix and role are passed as Guid strings, and the argument order is attribute,
                // role, matrix.
                SecurityDataSet.SecurityPermissionsMatrixRow row = table.FindBySecurityAttributeIDIDRoleIDMatrix(type.ID, roleId.ToString(), matrixId.ToString());

                string timeProfileName = null;
                string limitPeriod = null;
                if (row == null)
                {
                    // Not existing, Deny all
                    items.Add(type.ID, new ReportSecurityAttributeItem(false, type, timeProfileName, limitPeriod));
                }
                else
                {
                    bool value = false;
                    // bool.TryParse accepts "true" in any letter case. Any other text, including
                    // null, leaves value false and so gives a denied item.
                    if (!bool.TryParse(row.Value, out value))
                        value = false;

                    items.Add(type.ID, new ReportSecurityAttributeItem(value, type, timeProfileName, limitPeriod));
                }
            }

            return items;
        }
    }
}
