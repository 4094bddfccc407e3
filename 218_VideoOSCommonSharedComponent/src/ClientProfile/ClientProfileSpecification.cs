using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile specification describes elements of the client profile that can be edited in the client, the warning icons to show when an element has been locked and the warning triggers.
    /// </summary>
    public class ClientProfileSpecification
    {
        /// <summary>
        /// Reads the specification from the embedded configuration file
        /// </summary>
        public ClientProfileSpecification()
        {
            var doc = new XmlDocument();
            // The resource name must match the embedded file's namespace-qualified name exactly;
            // if it is not found the stream is null and loading fails.
            var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Common.SharedComponent.ClientProfileSpecification.xml"));
            doc.Load(reader);
            
            // Controls, warnings and triggers are loaded before sections because settings look
            // them up by ID while being constructed.
            foreach (XmlNode controlNode in doc.SelectNodes("/Specification/Controls/Control"))
            {
                var cpc = new ClientProfileControlSpecification(controlNode);
                // A duplicate ID throws ArgumentException from Dictionary.Add, so IDs must be
                // unique within each list.
                this.Controls.Add(cpc.ID, cpc);
            }

            foreach (XmlNode warningNode in doc.SelectNodes("/Specification/Warnings/Warning"))
            {
                var cpw = new ClientProfileWarningSpecification(warningNode);
                this.Warnings.Add(cpw.ID, cpw);
            }
            
            foreach (XmlNode warningNode in doc.SelectNodes("/Specification/WarningTriggers/WarningTrigger"))
            {
                var cpw = new ClientProfileWarningTriggerSpecification(warningNode);
                this.WarningTriggers.Add(cpw.ID, cpw);
            }
            
            this.Sections = new List<ClientProfileSectionSpecification>();
            foreach (XmlNode sectionNode in doc.SelectNodes("/Specification/Settings/Section"))
            {
                var cps = new ClientProfileSectionSpecification(sectionNode, Controls, Warnings, WarningTriggers);
                this.Sections.Add(cps);
            }
        }
        
        /// <summary>
        /// Serialized from the specification configuration file
        /// </summary>
        public List<ClientProfileSectionSpecification> Sections { get; private set;}
        
        /// <summary>
        /// Serialized from the specification configuration file
        /// </summary>
        public Dictionary<string, ClientProfileControlSpecification> Controls = new Dictionary<string, ClientProfileControlSpecification>();

        /// <summary>
        /// Serialized from the specification configuration file
        /// </summary>
        public Dictionary<string, ClientProfileWarningSpecification> Warnings = new Dictionary<string, ClientProfileWarningSpecification>();
        
        /// <summary>
        /// Serialized from the specification configuration file
        /// </summary>
        public Dictionary<string, ClientProfileWarningTriggerSpecification> WarningTriggers = new Dictionary<string, ClientProfileWarningTriggerSpecification>();

    }
}
