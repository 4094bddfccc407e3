using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile section specification describes a section of settings.
    /// </summary>
    public class ClientProfileSectionSpecification
    {
        /// <summary>
        /// The dictionaries must already be filled, because each setting resolves its control,
        /// warning and trigger from them while being built.
        /// </summary>
        internal ClientProfileSectionSpecification(XmlNode sectionNode, Dictionary<string, ClientProfileControlSpecification> controls, Dictionary<string, ClientProfileWarningSpecification> warnings, Dictionary<string, ClientProfileWarningTriggerSpecification> warningTriggers)
        {
            // ID, App, LocalizationIDName, LocalizationIDHeader and IconKey are all required
            // attributes; any missing one throws.
            this.ID = sectionNode.SelectSingleNode("@ID").Value;
            this.App = sectionNode.SelectSingleNode("@App").Value;

            string locId = sectionNode.SelectSingleNode("@LocalizationIDName").Value;
            this.LocalizedName = ResourcesUtility.GetResourceString(locId);

            locId = sectionNode.SelectSingleNode("@LocalizationIDHeader").Value;
            this.LocalizedHeader = ResourcesUtility.GetResourceString(locId);

            var imgkey = sectionNode.SelectSingleNode("@IconKey").Value;
            this.Image = ResourcesUtility.GetResourceImage(imgkey);
            
            // An absent Feature becomes an empty string, never null, so callers can compare
            // without a null check.
            if (sectionNode.SelectSingleNode("@Feature") != null)
            {
                this.Feature = sectionNode.SelectSingleNode("@Feature").Value;
            }
            else
            {
                this.Feature = string.Empty;
            }

            this.Settings = new List<ClientProfileSettingSpecification>();
            // Settings keep the document order of the Setting children.
            foreach (XmlNode childNode in sectionNode.SelectNodes("Setting"))
            {
                var element = new ClientProfileSettingSpecification(childNode, controls, warnings, warningTriggers);
                this.Settings.Add(element);
            }
        }

        /// <summary>
        /// The id of the section.
        /// </summary>
        public string ID { get; private set;}

        /// <summary>
        /// The appId specifying where the Setting Element should be rendered on the server
        /// </summary>
        public string App { get; private set; }

        /// <summary>
        /// Localized name of the App
        /// </summary>
        public string LocalizedName { get; private set; }

        /// <summary>
        /// Localized header of the section
        /// </summary>
        public string LocalizedHeader { get; private set; }

        /// <summary>
        /// Bitmap created for an image contained in the dynamic resx.
        /// </summary>
        public Bitmap Image { get; private set; }

        /// <summary>
        /// Contained settings
        /// </summary>
        public List<ClientProfileSettingSpecification> Settings { get; private set; }

        /// <summary>
        /// Feature it belongs to
        /// </summary>
        public string Feature { get; private set; }
    }
}
