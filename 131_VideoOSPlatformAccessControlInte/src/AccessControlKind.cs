/*
 * Defines three fixed Guid identifiers for access control server, unit and event source items, and
 * registers them with the platform's shared Kind tables. The static constructor runs once, before
 * the class is first used. It assigns the Guids, then maps each one to the device master items
 * category and to a localized display name.
 */
using VideoOS.Platform.Admin;
using VideoOS.Platform.Resources;
using System;
using VideoOS.Platform;

namespace VideoOS.Platform.AccessControl.Internal
{
    /// <summary>
    /// The access control kind.
    /// </summary>
    public class AccessControlKind
    {
        /// <summary>
        /// Access control server kind.
        /// </summary>
        public static Guid AccessControlServerKind;

        /// <summary>
        /// Access control unit kind.
        /// </summary>
        public static Guid AccessControlUnitKind;

        /// <summary>
        /// Access control event source kind.
        /// </summary>
        public static Guid AccessControlEventSourceKind;

        static AccessControlKind()
        {
            // The Guids must be assigned before the Add calls below, because until then the fields
            // still hold Guid.Empty.
            AccessControlServerKind = new Guid("DBB3A246-122E-498D-A804-6363A154A127");
            AccessControlUnitKind = new Guid("F3B0A519-CE2F-4292-B637-97F93D441859");
            AccessControlEventSourceKind = new Guid("6D3BDB33-D913-470F-8784-3DD4EE94DB8C");

            // All three kinds are placed in the same category, so they are grouped together as
            // device master items.
            Kind.DefaultTypeToCategoryTable.Add(AccessControlServerKind, VideoOS.Platform.Admin.Category.DeviceMasterItems);
            Kind.DefaultTypeToCategoryTable.Add(AccessControlUnitKind, VideoOS.Platform.Admin.Category.DeviceMasterItems);
            Kind.DefaultTypeToCategoryTable.Add(AccessControlEventSourceKind, VideoOS.Platform.Admin.Category.DeviceMasterItems);

            // Each display name comes from the localized Strings resources, so the shown name
            // follows the UI language.
            Kind.DefaultTypeToNameTable.Add(AccessControlServerKind, Strings.AccessControlSystem);
            Kind.DefaultTypeToNameTable.Add(AccessControlUnitKind, Strings.AccessControlUnit);
            Kind.DefaultTypeToNameTable.Add(AccessControlEventSourceKind, Strings.AccessControlEventSourceKind);
        }
    }
}
