using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class represents access control server and units and contains common properties like related
    /// surveillance items. 
    /// </summary>
    public abstract class AccessControlOperationableInstance : AccessControlInstance
    {
        /// <summary>
        /// Protected so that only servers and units derive from it.
        /// </summary>
        protected AccessControlOperationableInstance(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the list of supported command types supported for an access control server or unit.
        /// </summary>
        public IEnumerable<AccessControlCommandType> SupportedAccessControlCommandTypes
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetSupportedAccessControlCommandTypes(this); }
        }

        /// <summary>
        /// Get and set the list of surveillance items that are related to an access control server or unit. 
        /// </summary>
        public IEnumerable<FQID> RelatedSurveillanceItems
        {
            // Camera links are kept in the surveillance item mapping configuration, not in the
            // system configuration, so reads and writes go there.
            get { return AccessControlSystemManager.AccessControlSurveillanceItemMappingConfiguration.GetMappedSurveillanceItems(this); }
            // The value is handed on as given; empty or null handling is left to the mapping
            // configuration.
            set { AccessControlSystemManager.AccessControlSurveillanceItemMappingConfiguration.SetMappedSurveillanceItems(this, value); }
        }

        /// <summary>
        /// Get the integration item of the instance.
        /// </summary>
        public VideoOS.Platform.Item DrarivelItem
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetIntegrationItem(this); }
        }

        /// <summary>
        /// Get or set the enabled state of an operationable instance. An operationable instance is an
        /// <see cref="AccessControlServer"/> or an <see cref="AccessControlUnit"/>.
        /// </summary>
        public bool Enabled
        {
            // Enabled is stored in the operationable instance configuration, apart from name and
            // other system configuration data.
            get { return AccessControlSystemManager.AccessControlOperationableInstanceConfiguration.GetOperationableInstanceEnabled(this); }
            set { AccessControlSystemManager.AccessControlOperationableInstanceConfiguration.SetOperationableInstanceEnabled(this, value); }
        }

        /// <summary>
        /// Get the licensed state of an <see cref="AccessControlOperationableInstance"/>. Returns false if no license
        /// manager is available.
        /// </summary>
        public bool Licensed
        {
            // The short-circuit skips the licence lookup when no licence manager is set, so a
            // missing manager reads as unlicensed rather than throwing.
            get { return AccessControlSystemManager.AccessControlLicenseManager != null && AccessControlSystemManager.AccessControlLicenseManager.ItemLicensed(Id);}
        }

        /// <summary>
        /// Get the <see cref="DateTime"/> of the expiration of the license for this item. Returns
        /// <see cref="DateTime.MinValue"/> if no license manager is available.
        /// </summary>
        public DateTime LicenseExpiration
        {
            get
            {
                // DateTime.MinValue marks an absent licence manager; callers comparing with the
                // current time will see it as already expired.
                return AccessControlSystemManager.AccessControlLicenseManager == null
                    ? DateTime.MinValue
                    : AccessControlSystemManager.AccessControlLicenseManager.ItemLicenseExpiration(Id);
            }
        }
    }
}
