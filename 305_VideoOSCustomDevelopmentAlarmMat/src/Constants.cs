using System;
using System.Reflection;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    /// <summary>
    /// Definition of several constants used throughout the AlarmMatrix View Item Plugin
    /// </summary>
    public static class Constants
    {

        #region User Properties

        /// <summary>
        /// put the Items Part horizontally or vertically 
        /// </summary>
        public static string PropertyViewItemOrientation = "ViewItemOrientation";

        /// <summary>
        /// Height of the Alarm List in pixels
        /// </summary>
        public static string PropertyAlarmListHeight = "AlarmListHeight";

        /// <summary>
        /// Whether received alarms should be shown in the Alarm Preview (YES) or the Alam Details (NO)
        /// </summary>
        public static string PropertyToggleAlarms = "ToggleAlarms";

        /// <summary>
        /// Used Close Alarm Model
        /// </summary>
        public static string PropertyCloseAlarmActionIndex = "CloseAlarmActionIndex";

        /// <summary>
        /// Used Alarm List/Item Location Splitter Position
        /// </summary>
        public static string PropertySplitterPosition = "SplitterPosition";

        /// <summary>
        /// Last Alarm ID
        /// </summary>
        public static string PropertyLastAlarmId = "LastAlarmId";

        /// <summary>
        /// Last Alarm Count
        /// </summary>
        public static string PropertyLastAlarmCount = "LastAlarmCount";

        /// <summary>
        /// Alarm List Column Configuration
        /// </summary>
        public static string PropertyAlarmListColumnConfiguration = "AlarmListColumnConfiguration";

        /// <summary>
        /// Sorting of AlarmList
        /// </summary>
        public static string PropertyAlarmsSorting = "AlarmsSorting";

        #endregion
        /// <summary>
        /// ID of the AlarmMatrix Plugin
        /// </summary>
        public static Guid AlarmMatrixPluginId = new Guid("bb0132e1-b8a8-4132-b40e-493dc0409a98");
        /// <summary>
        /// ID of the Kind of the Plugin
        /// </summary>
        public static Guid AlarmMatrixKind = new Guid("634849e9-2b3e-4164-bc76-d673338edec7");
        /// <summary>
        /// ID of the View Item Plugin
        /// </summary>
        public static Guid AlarmMatrixViewItemPlugin = new Guid("1e1ac0b4-b970-4bb7-ba3b-249fc3dca9b7");
        /// <summary>
        /// ID of the Alarm Matrix Options Dialog
        /// </summary>
        public static Guid AlarmMatrixOptiondDialog = new Guid("29E4B0C8-5E2B-42E1-8F70-7227DFF64275");

        /// <summary>
        /// Custom DRARIVEL event for updating the close alarm mode
        /// </summary>
        public static string CloseAlarmActionDRARIVELMessage = "Calbevia.CustomDevelopment.AlarmMatrixCloseAction";

        #region Close Alarm Models

        /// <summary>
        /// The names of the available Close Alarm Models
        /// </summary>
        public static string[] CloseActions = {
            Common.Properties.Resources.AlarmMatrixCloseAction1DisplayName,
            Common.Properties.Resources.AlarmMatrixCloseAction2DisplayName,
            Common.Properties.Resources.AlarmMatrixCloseAction3DisplayName,
            Common.Properties.Resources.AlarmMatrixCloseAction4DisplayName };

        #endregion

        /// <summary>
        /// Specific DRARIVEL information bar message text
        /// </summary>
        public static string AlarmSourceInforBarText
        {
            get { return global::VideoOS.CustomDevelopment.AlarmMatrix.Common.Properties.Resources.AlarmSourceInforBarText; }
        }

        /// <summary>
        /// Close alarm menu item text
        /// </summary>
        public static string CloseAlarmMenuItem
        {
            get { return global::VideoOS.CustomDevelopment.AlarmMatrix.Common.Properties.Resources.CloseAlarmMenuItem; }
        }

        /// <summary>
        /// Returns the version of the Smart Client or null, if it cannot be found.
        /// </summary>
        public static Version SmartClientVersion
        {
            get
            {
                var entry = Assembly.GetEntryAssembly();
                if (entry == null) return null;
                var attrs = entry.CustomAttributes;

                foreach (var attr in attrs)
                {
                    // Takes the first AssemblyInformationalVersionAttribute that has a constructor
                    // argument. The attribute is read from the entry assembly (the Smart Client
                    // executable), not from this library or the calling plugin.
                    if (attr.AttributeType.Name != "AssemblyInformationalVersionAttribute" || attr.ConstructorArguments.Count <= 0) continue;
                    var arg = attr.ConstructorArguments[0];
                    // Returns null if the informational version is not in dotted numeric
                    // form, for example "1.2.3-beta".
                    Version version;
                    return Version.TryParse(arg.Value.ToString(), out version) ? version : null;
                }
                return null;
            }
        }
    }
}
