using System.Xml;
using VideoOS.Common.SharedComponent.ClientProfile.Providers;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile setting specification is used to specify the information needed to render a setting element on the server.
    /// </summary>
    public class ClientProfileSettingSpecification
    {
        /// <summary>
        /// The node passed here is a Setting element despite the parameter name.
        /// </summary>
        internal ClientProfileSettingSpecification(XmlNode sectionNode, System.Collections.Generic.Dictionary<string, ClientProfileControlSpecification> controls, System.Collections.Generic.Dictionary<string, ClientProfileWarningSpecification> warnings, System.Collections.Generic.Dictionary<string, ClientProfileWarningTriggerSpecification> warningTriggers)
        {
            this.ID = sectionNode.SelectSingleNode("@ID").Value;

            if (sectionNode.SelectSingleNode("@IsSeperator") != null && bool.TryParse(sectionNode.SelectSingleNode("@IsSeperator").Value, out var isSeperator))
            {
                this.IsSeperator = isSeperator;
            }

            // Separators carry no control, so Control stays null for them and ControlID is not
            // required.
            if (!this.IsSeperator)
            {    
                var controlId = sectionNode.SelectSingleNode("@ControlID").Value;
                // An unknown ControlID throws KeyNotFoundException, failing the whole
                // specification load.
                this.Control = controls[controlId];
            }
            
            if (sectionNode.SelectSingleNode("@DefaultValue") != null)
            {
                this.DefaultValue = sectionNode.SelectSingleNode("@DefaultValue").Value;
            }

            if (sectionNode.SelectSingleNode("@LockedAvailable") != null && bool.TryParse(sectionNode.SelectSingleNode("@LockedAvailable").Value, out var isEnabled))
            {
                this.LockedAvailable = isEnabled;
            }

            if (sectionNode.SelectSingleNode("@DefaultLocked") != null && bool.TryParse(sectionNode.SelectSingleNode("@DefaultLocked").Value, out var isDefaultLocked))
            {
                this.DefaultLocked = isDefaultLocked;
            }

            // Feature must be set before the name lookup below, which routes on it.
            if (sectionNode.SelectSingleNode("@Feature") != null)
            {
                this.Feature = sectionNode.SelectSingleNode("@Feature").Value;
            }
            else
            {
                this.Feature = string.Empty;
            }
            
            if (sectionNode.SelectSingleNode("@WarningID") != null)
            {
                var warningID = sectionNode.SelectSingleNode("@WarningID").Value;
                // A WarningID or WarningTriggerID that is not defined throws KeyNotFoundException.
                this.Warning = warnings[warningID];
            }
            
            if (sectionNode.SelectSingleNode("@WarningTriggerID") != null)
            {
                var warningTriggerID = sectionNode.SelectSingleNode("@WarningTriggerID").Value;
                this.WarningTrigger = warningTriggers[warningTriggerID];
            }
            // LocalizationID is required even on separators.
            var locId = sectionNode.SelectSingleNode("@LocalizationID").Value;
            LocalizedName = ClientProfileSettingSpecificationProviderName.Instance.GetClientProfileSettingSpecificationName(Feature, locId);
        }
        
        /// <summary>
        /// The id of the setting
        /// </summary>
        public string ID { get; private set;}
        
        /// <summary>
        /// The control element specification.
        /// </summary>
        public ClientProfileControlSpecification Control { get; private set; }
        
        /// <summary>
        /// The default value
        /// </summary>
        public string DefaultValue { get; private set; }
        
        /// <summary>
        /// Whether the setting can be locked by administratory
        /// </summary>
        public bool LockedAvailable { get; private set; }
        
        /// <summary>
        /// Whether the setting is locked, when creating a new client profile
        /// </summary>
        public bool DefaultLocked { get; private set; }
        
        /// <summary>
        /// Localized name of the setting
        /// </summary>
        public string LocalizedName { get; private set; }

        /// <summary>
        /// Whether this setting is the start of a separate area
        /// </summary>
        public bool IsSeperator { get; set; }

        /// <summary>
        /// Feature it belongs to
        /// </summary>
        public string Feature { get; private set; }

        /// <summary>
        /// The warning to show, if the trigger is triggered
        /// </summary>
        public ClientProfileWarningSpecification Warning { get; }
        
        /// <summary>
        /// The trigger specifying how to show the warning
        /// </summary>
        public ClientProfileWarningTriggerSpecification WarningTrigger { get; }

    }
}
