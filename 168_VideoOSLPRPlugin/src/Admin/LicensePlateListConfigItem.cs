/*
 * Wraps one plate list as a platform Item that also carries its property definitions and trigger
 * event ids.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin
{
    public class LicensePlateListConfigItem : Item
    {
        /// <summary>
        /// The FQID combines the configuration's server id, an empty parent id, the given id as
        /// object id and the plate-list kind, with no folder type.
        /// </summary>
        public LicensePlateListConfigItem(System.Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEventIds) : base(new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId,System.Guid.Empty, id, FolderType.No, Constants.PlateListKind), name)
        {
            // Null becomes a shared zero-length array so readers need no null check; trigger ids
            // are stored as passed and may be null.
            PropertyDefinitions = propertyDefinitions ?? EmptyPropertyDefinitions;
            TriggerEventIds = triggerEventIds;
        }

        internal LicensePlatePropertyDefinition[] PropertyDefinitions { get; set; }
        internal FQID[] TriggerEventIds { get; set; }

        private static readonly LicensePlatePropertyDefinition[] EmptyPropertyDefinitions = new LicensePlatePropertyDefinition[0];
    }
}
