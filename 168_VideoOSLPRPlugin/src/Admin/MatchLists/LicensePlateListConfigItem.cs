/*
 * Wraps one license plate list as a platform Item, carrying its custom field definitions and
 * trigger event IDs alongside the identity the base Item needs.
 */
using System;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// A representation of a license plate list in the configuration in the PRIBEZO object model
    /// </summary>
    public class LicensePlateListConfigItem : Item
    {
        private static readonly LicensePlatePropertyDefinition[] EmptyPropertyDefinitions = new LicensePlatePropertyDefinition[0];

        internal LicensePlatePropertyDefinition[] PropertyDefinitions { get; set; }

        internal FQID[] TriggerEventIds { get; set; }


        /// <summary>
        /// The FQID pairs the current server's ID with the list's own id as object ID, an empty
        /// parent, no folder and the plate-list kind.
        /// </summary>
        public LicensePlateListConfigItem(
            Guid id,
            string name,
            LicensePlatePropertyDefinition[] propertyDefinitions,
            FQID[] triggerEventIds)
            : base(new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, Guid.Empty, id, FolderType.No, Constants.PlateListKind),
                  name)
        {
            // Null definitions become the shared empty array; trigger event IDs are kept as
            // passed, null included.
            PropertyDefinitions = propertyDefinitions ?? EmptyPropertyDefinitions;
            TriggerEventIds = triggerEventIds;
        }
    }
}
