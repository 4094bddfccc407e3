/*
 * Resolves time profile names for reports, using the always-profile text when no profile can be
 * found. GetDefaultTimeProfileName finds the role's default-profile row in the security data set
 * and passes that row's ID to GetTimeProfileName. GetTimeProfileName then loads the profile from
 * the VMO repositories.
 */
using System;
using System.Data;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;
using static VideoOS.Administration.Client.StaticApp;

namespace VideoOS.Administration.AddIn
{
    public static class ReportTimeProfileSecurity
    {
        public static string GetTimeProfileName(Guid timeProfileId)
        {
            TimeProfile theTimeProfile = App.VmoClient.Repositories.GetObjectById<TimeProfile>(timeProfileId, false);
            if (theTimeProfile == null)
            {
                return (ConfigReportResources.AlwaysTimeProfile);
            }

            return theTimeProfile.Name;
        }

        public static string GetDefaultTimeProfileName(Guid roleId, SecurityManager securityManager)
        {
            SecurityDataSet.TimeProfileDefaultRoleRelationRow row = GetDefaultTimeProfileRow(roleId, securityManager);
            if (row == null)
            {
                return (ConfigReportResources.AlwaysTimeProfile);
            }

            // new Guid throws FormatException if the stored ID is not a valid Guid string.
            return (GetTimeProfileName(new Guid(row.IDTimeProfile)));
        }

        private static SecurityDataSet.TimeProfileDefaultRoleRelationRow GetDefaultTimeProfileRow(Guid roleId, SecurityManager securityManager)
        {
            SecurityDataSet.TimeProfileDefaultRoleRelationRow defaultRow = null;
            foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow row in securityManager.DataSet.TimeProfileDefaultRoleRelation.Rows)
            {
                // The comparison ignores case, so role IDs stored in upper case still match. The
                // loop does not stop at a match, so when several rows match, the last one wins.
                if (String.Compare(row.IDRole, roleId.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    defaultRow = row;
                }
            }
            return defaultRow;
        }
    }
}
