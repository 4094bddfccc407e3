using System;
using System.IO;
using System.Text;
using System.Xml;


namespace VideoOS.Management.Client
{

    /// <summary>
    /// Axis one-click camera
    /// </summary>
    public class AxisOneClickCamera : HostedHardware, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Gets or sets the OAK code of the camera
        /// </summary>
        public string OAK
        {
            get
            {
                string oakString = string.Empty;

                string hostingInfoString = HostingInfo;
                XmlDocument doc = new XmlDocument();
                // Setting the resolver to null keeps external entities and DTDs in the stored
                // hosting info from being fetched.
                doc.XmlResolver = null;
                try
                {
                    // A null or malformed HostingInfo leaves the document empty, so the getter
                    // returns an empty string instead of throwing.
                    doc.Load(new StringReader(hostingInfoString));
                }
                catch (XmlException)
                {
                    // We just ignore invalid XML errors and return string.empty
                }
                XmlNode node = doc.SelectSingleNode("/Data");

                if (node != null)
                {
                    // The attribute name is matched without regard to case. If several match, the
                    // last one wins.
                    foreach (XmlNode attr in node.Attributes)
                    {
                        if (String.Equals(attr.Name, "OAK", StringComparison.OrdinalIgnoreCase))
                        {
                            oakString = attr.Value;
                        }
                    }
                }

                return oakString;
            }
            set
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // The declaration is left out so HostingInfo holds only the bare element, for
                // example <Data OAK="..." />.
                settings.OmitXmlDeclaration = true;
                using (XmlWriter w = XmlWriter.Create(sb, settings))
                {
                    w.WriteStartElement("Data");
                    w.WriteAttributeString("OAK", value);
                    w.WriteEndElement();
                    w.Flush();
                }
                // Writing OAK replaces the whole HostingInfo, so any other content stored there is
                // lost.
                HostingInfo = sb.ToString();
            }
        }

        /// <summary>
        /// Constructor for an Axis one-click camera.
        /// This method must be called before the object is added to the hosted hardware collection.
        /// </summary>
        public AxisOneClickCamera()
        {
        }

        /// <summary>
        /// Constructor for an Axis one-click camera.
        /// This method must be called before the object is added to the hosted hardware collection.
        /// </summary>
        public AxisOneClickCamera(HostingServer hostingServer, string name)
        {
            // Order matters here: the name is validated before anything is set, and the parent is
            // attached before the key and name are assigned.
            ValidateName(name);
            Parent = hostingServer;
            Key = new HostedHardwareObjectKey("AxisOneClickCamera", name);
            Name = name;
            // The enum setter stores the type as the string constant in the Type property.
            EHostedHardwareType = EnumHostedHardwareType.AxisOneClickCamera;
        }

        internal AxisOneClickCamera(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Create a VMO object with the underlying content (settings)
        /// </summary>
        public void Create()
        {
            CreateInternal2();
        }

        /// <summary>
        /// Update a VMO object with the underlying content (settings)
        /// </summary>
        public void Update()
        {
            UpdateInternal2();
        }

        /// <summary>
        /// Delete a VMO object from the collection
        /// </summary>
        public void Delete()
        {
            DeleteInternal2();
        }

        internal static new string ElementType
        {
            get { return "AxisOneClickCamera"; }
        }
    }
}
