using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement
{
    /// <summary>
    /// Some Scopes are constants, used for special purposes
    /// </summary>
    public class DynamicalTypesAndOptionsScopeStrings
    {
        /// <summary>
        /// Every scope string is static, so an instance carries no state. The values are wrapped in
        /// braces so they cannot collide with ordinary scope names. Each one must stay equal to the
        /// DynamicalPropKey stored in the matching Category drop-down default in
        /// IncidentProperties, because saved configuration refers to these exact texts.
        /// </summary>
        public DynamicalTypesAndOptionsScopeStrings()
        {

        }

        ///<summary>Used when checking if a user has access to set or view Incident.Type on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Type = "{IncidentDetails-Type}";
        ///<summary>Used when checking if a user has access to set or view Incident.Status on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Status = "{IncidentDetails-Status}";
        ///<summary>Used when checking if a user has access to set or view Incident.Category1 on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Category1 = "{IncidentDetails-Category1}";
        ///<summary>Used when checking if a user has access to set or view Incident.Category2 on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Category2 = "{IncidentDetails-Category2}";
        ///<summary>Used when checking if a user has access to set or view Incident.Category3 on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Category3 = "{IncidentDetails-Category3}";
        ///<summary>Used when checking if a user has access to set or view Incident.Category4 on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Category4 = "{IncidentDetails-Category4}";
        ///<summary>Used when checking if a user has access to set or view Incident.Category5 on IncidentDetailsDialog</summary>
        public static string IncidentDetails_Category5 = "{IncidentDetails-Category5}";
    }
}
