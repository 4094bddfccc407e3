using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// A set of well known Guids. Each Guid is associated with a type of element.
    ///
    /// There are a number of well known objects (see <see cref="AccessControlElementTypeIds.AllAccessControlTypeIds"/>) that
    /// are predefined.
    /// <list type="table">
    /// <item>
    /// <term>AccessControlServerId</term>
    /// <description>An <see cref="AccessControlServer"/> is a special element describing the access control server.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlServerTypeId</term>
    /// <description>An <see cref="AccessControlServerType"/> is the type of the <see cref="AccessControlServer"/>
    /// object.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlUnitTypeId</term>
    /// <description>An <see cref="AccessControlUnitType"/> is a special object type which is used as the type of all
    /// 'user space' access control units.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlUnitId</term>
    /// <description><see cref="AccessControlUnit"/> is a special element type which is the type of all 'user space'
    /// access control units.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlCommandTypeId</term>
    /// <description>An <see cref="AccessControlCommandType"/> is a special element type which represents commands
    /// that can be executed on access control units.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlEventTypeId</term>
    /// <description>An <see cref="AccessControlEventType"/> is a special element type which is the type of all
    /// access control events.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlStateTypeId</term>
    /// <description>An <see cref="AccessControlStateType"/> is a special element type which is the type of all
    /// access control states.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlZoneTypeId</term>
    /// <description>An <see cref="AccessControlZoneType"/> is a special type which is the type of all zones.</description>
    /// </item>
    /// <item>
    /// <term>AccessControlZoneId</term>
    /// <description>An <see cref="AccessControlZone"/> is a special element which is the element type of all zones.
    /// </description>
    /// </item>
    /// </list>
    /// </summary>
    public class AccessControlElementTypeIds
    {
        /// <summary>
        /// List of all well known access control type ids.
        /// </summary>
        public static ReadOnlyCollection<Guid> AllAccessControlTypeIds => new List<Guid>(new[]
        {
            AccessControlServerId,
            AccessControlServerTypeId,
            AccessControlUnitId,
            AccessControlUnitTypeId,
            AccessControlCommandTypeId,
            AccessControlEventTypeId,
            AccessControlStateTypeId,
            AccessControlZoneTypeId,
            AccessControlZoneId
        }).AsReadOnly();

        /// <summary>
        /// Id used to identify the <see cref="AccessControlServer"/> element.
        /// </summary>
        public static Guid AccessControlServerId = new Guid("DBB3A246-122E-498D-A804-6363A154A127");

        /// <summary>
        /// Id used to identify type of the <see cref="AccessControlServer"/> element.
        /// </summary>
        public static Guid AccessControlServerTypeId = new Guid("ED4A578E-8C02-41B2-AFA4-C9B3941A2CE2");

        /// <summary>
        ///  Id used to identify the <see cref="AccessControlUnit"/> element.
        /// </summary>
        public static Guid AccessControlUnitId = new Guid("F3B0A519-CE2F-4292-B637-97F93D441859");

        /// <summary>
        /// Id used to identify the type of the <see cref="AccessControlUnit"/> element.
        /// </summary>
        public static Guid AccessControlUnitTypeId = new Guid("0065ACC0-9588-49F9-B31B-34F2170DB1EF");

        /// <summary>
        /// Id used to identify the <see cref="AccessControlCommandType"/> element.
        /// </summary>
        public static Guid AccessControlCommandTypeId = new Guid("5D0D7644-0FDA-45D2-BC7C-C9C23E8B204E");

        /// <summary>
        ///  Id used to identify the <see cref="AccessControlEventType"/> element. 
        /// </summary>
        public static Guid AccessControlEventTypeId = new Guid("674A37BE-A2ED-4E63-9C60-077E3DD946D7");

        /// <summary>
        ///  Id used to identify the <see cref="AccessControlStateType"/> element.         
        /// </summary>
        public static Guid AccessControlStateTypeId = new Guid("BA01AE3E-92C5-4239-A948-285B857F689E");

        /// <summary>
        ///  Id used to identify the <see cref="AccessControlZoneType"/> element.
        /// </summary>
        public static Guid AccessControlZoneTypeId = new Guid("253ED5C9-687D-46C7-B275-6581BDAFA698");

        /// <summary>
        /// Id used to identify the <see cref="AccessControlZone"/> element.
        /// </summary>
        public static Guid AccessControlZoneId = new Guid("2C6D2AE4-8B15-4765-A18D-7AB46DF3A044");
    }
}
