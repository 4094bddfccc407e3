using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;

namespace VideoOS.Platform
{
    /// <summary>
    /// This class defines a unique object in the MeltaLio system. 
    /// It is using ServerId and GUIDs for identifying the object.
    /// It also contains a FolderType to further define the object if it is to be inside another object (when using GetChildren).
    /// </summary>
    [Serializable]
    [DataContract]
    public class FQID
    {
        /// <summary>
        /// Gets or sets the server ID.
        /// </summary>
        /// <value>Unique reference to server</value>
        [DataMember(Name = "ServerId", Order = 1, EmitDefaultValue = false)]
        public ServerId ServerId { get; set; }

        /// <summary>
        /// GUID referring to the parent's object id
        /// </summary>
        [DataMember(Name = "ParentId", Order = 2, EmitDefaultValue = false)]
        public Guid ParentId { get; set; }

        /// <summary>
        /// GUID referring to the object id
        /// </summary>
        [DataMember(Name = "ObjectId", Order = 3, EmitDefaultValue = false)]
        public Guid ObjectId { get; set; }

        /// <summary>
        /// String referring to the id in String format, only set when ObjectId is not a GUID.
        /// </summary>
        [DataMember(Name = "ObjectIdString", Order = 4, EmitDefaultValue = false)]
        public string ObjectIdString { get; set; }

        /// <summary>
        /// Gets or sets the parent folder type.
        /// </summary>
        /// <remarks>
        /// This is not part of the unique identification of the object.
        /// </remarks>
        /// <value>The folder type.</value>
        [DataMember(Name = "FolderType", Order = 5)]
        public FolderType FolderType { get; set; }

        /// <summary>
        /// GUID of kind of object
        /// </summary>
        [DataMember(Name = "Kind", Order = 6)]
        public Guid Kind { get; set; }

        /// <summary>
        /// Initializes a new FQID
        /// </summary>
        public FQID()
        {
        }

        /// <summary>
        /// Instantiate a new FQID from parameters
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="parentId">The GUID referring to the parent's object id</param>
        /// <param name="objectId">The GUID of the object within the server. Server objects have Guid.Empty as the object id.</param>
        /// <param name="folderType">Type of the folder the the object belongs to.</param>
        /// <param name="kind">The kind Guid defining the item.</param>
        public FQID(ServerId serverId, Guid parentId, Guid objectId, FolderType folderType, Guid kind)
        {
            ServerId = serverId;
            ParentId = parentId;
            ObjectId = objectId;
            FolderType = folderType;
            Kind = kind;
        }

        /// <summary>
        /// Instantiate a new FQID from parameters
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="parentId">The GUID referring to the parent's object id</param>
        /// <param name="objectIdString">The the id as a string.</param>
        /// <param name="folderType">Type of the folder the the object belongs to.</param>
        /// <param name="kind">The kind Guid defining the item.</param>
        public FQID(ServerId serverId, Guid parentId, string objectIdString, FolderType folderType, Guid kind)
        {
            ServerId = serverId;
            ParentId = parentId;
            ObjectIdString = objectIdString;
            ObjectId = Guid.Empty;
            FolderType = folderType;
            Kind = kind;
        }

        /// <summary>
        /// Create a new FQID (kind can not be server)
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="folderType"></param>
        /// <param name="kind"></param>
        public FQID(ServerId serverId, FolderType folderType, Guid kind)
        {
            ServerId = serverId;
            ObjectId = Guid.Empty;
            ParentId = Guid.Empty;
            FolderType = folderType;
            Kind = kind;
        }

        /// <summary>
        /// Create a new FQID representing a Server, does not work with configuration
        /// </summary>
        /// <param name="serverId"></param>
        public FQID(ServerId serverId)
        {
            ServerId = serverId;
            ObjectId = Guid.Empty;
            ParentId = Guid.Empty;
            FolderType = FolderType.No;
            Kind = VideoOS.Platform.Kind.Server;
        }

        /// <summary>
        /// Instantiate from an XML string
        /// </summary>
        /// <param name="xmlString">XML String</param>
        public FQID(string xmlString)
        {
            // A null string leaves every property at its default, including a null ServerId; there
            // is nothing to throw on.
            if (xmlString == null) return;
            XmlDocument xmlNode = new XmlDocument();
            xmlNode.InnerXml = xmlString;
            BuildFromXmlNode(xmlNode);
            // The user context is copied from the current configuration only when every link in
            // the chain is non-null; otherwise the parsed ServerId keeps no context.
            if (Configuration.Instance != null)
                if (Configuration.Instance.ServerFQID != null)
                    if (Configuration.Instance.ServerFQID.ServerId != null)
                        if (Configuration.Instance.ServerFQID.ServerId.UserContext != null)
                            //On the Client set this FQID to the same user context as the current Configuration, so that we dont blow away the context by changing to another.
                            ServerId.UserContext = Configuration.Instance.ServerFQID.ServerId.UserContext;
        }

        /// <summary>
        /// Instantiate from an XML string
        /// </summary>
        /// <param name="xmlString">XML String</param>
        public FQID(string xmlString, UserContext context)
        {
            if (xmlString == null) throw new ArgumentNullException(nameof(xmlString));
            if (context == null) throw new ArgumentNullException(nameof(context));

            // Unlike the single-argument form, null input throws here and the given context always
            // replaces whatever BuildFromXmlNode left.
            XmlDocument xmlNode = new XmlDocument { InnerXml = xmlString };
            BuildFromXmlNode(xmlNode);
            ServerId.UserContext = context;
        }

        /// <summary>
        /// Instantiate from an XML node
        /// </summary>
        /// <param name="xmlNode">XML node</param>
        public FQID(XmlNode xmlNode)
        {
            // A null node leaves ServerId null, while BuildFromXmlNode given null would set a
            // placeholder ServerId; returning early keeps these apart.
            if (xmlNode == null)
                return;
            BuildFromXmlNode(xmlNode);
        }


        /// <summary>
        /// Get the parent FQID
        /// </summary>
        /// <returns>Parent FQID or null if no parent exist.</returns>
        public FQID GetParent()
        {
            try
            {
                // An empty ParentId means no parent, so no configuration lookup is made.
                if (ParentId == Guid.Empty)
                    return null;

                Item item;
                // Server items are found directly by ParentId with kind Server rather than through
                // this item's own configuration entry.
                if (Kind == VideoOS.Platform.Kind.Server)
                {
                    item = FindItem(ServerId, ParentId, VideoOS.Platform.Kind.Server);
                    if (item != null)
                        return item.FQID;
                    return null;
                }

                // A bookmark's parent may be a camera, microphone or speaker, tried in that order;
                // the first match wins.
                if (Kind == VideoOS.Platform.Kind.Bookmark)
                {
                    item = FindItem(ServerId, ParentId, VideoOS.Platform.Kind.Camera);
                    if (item == null)
                        item = FindItem(ServerId, ParentId, VideoOS.Platform.Kind.Microphone);
                    if (item == null)
                        item = FindItem(ServerId, ParentId, VideoOS.Platform.Kind.Speaker);
                    if (item != null)
                        return item.FQID;
                    return null;
                }

                Item thisItem;
                // With user contexts the lookup goes through this FQID's own ServerId.UserContext,
                // so that context must be set or the call fails and lands in the catch.
                if (EnvironmentManager.UsingUserContext)
                    thisItem = ServerId.UserContext.Configuration.GetItem(this);
                else
                    thisItem = Configuration.Instance.GetItem(this);

                if (thisItem != null)
                {
                    item = thisItem.GetParent();
                    if (item != null)
                        return item.FQID;
                }

                return null;
            }
            catch (Exception ex)
            {
                // Any failure during lookup is reported and turned into a null parent, so callers
                // cannot tell an error from a missing parent.
                EnvironmentManager.Instance.ExceptionHandler("FQID:Parent", ex);
                return null;
            }

        }

        /// <summary>
        /// The lookup uses the ParentId property and the serverId and objectId arguments are not
        /// read, so passing other values does not change the result.
        /// </summary>
        private Item FindItem(ServerId serverId, Guid objectId, Guid kind)
        {
            Item serverItem;
            if (EnvironmentManager.UsingUserContext)
                serverItem = ServerId.UserContext.Configuration.GetItem(ParentId, kind);
            else
                serverItem = Configuration.Instance.GetItem(ParentId, kind);

            return serverItem;
        }

        /// <summary>
        /// Create a new clone of this object
        /// </summary>
        /// <returns></returns>
        public FQID Clone()
        {
            // ServerId.Clone copies the fields but not UserContext, so the clone has no user
            // context, and a null ServerId throws here.
            FQID retVal = new FQID(ServerId.Clone(), ParentId,
                               ObjectId, FolderType, Kind)
            { ObjectIdString = this.ObjectIdString };
            return retVal;
        }

        #region Operators

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Only ServerId, Kind and ObjectId feed the hash, so FQIDs equal under Equals always
            // hash alike; ParentId, ObjectIdString and FolderType may differ between entries with
            // the same hash.
            return ServerId.GetHashCode() * (int)Kind.GetHashCode() * ObjectId.GetHashCode();
        }

        /// <summary>
        /// Return if this object is equal to given object.
        /// Using ServerId, ParentKind, ParentId, ActualKind and ActualId as comparison parameters.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <returns></returns>
        public override bool Equals(object fqid)
        {
            FQID otherFQID = fqid as FQID;

            if (otherFQID == null)
                return false;

            // Two null ServerIds count as a match; a null on one side only does not.
            if (ServerId == null)
            {
                if (otherFQID.ServerId != null)
                    return false;
            }
            else
            {
                if (!ServerId.Equals(otherFQID.ServerId))
                    return false;
            }

            if (ParentId != otherFQID.ParentId)
                return false;
            if (ObjectId != otherFQID.ObjectId)
                return false;
            // String ids are compared ordinally and case-sensitively, and null only equals null.
            if (ObjectIdString != otherFQID.ObjectIdString)
                return false;
            if (Kind != otherFQID.Kind)
                return false;
            // FolderType takes part in equality here, although the property remarks say it is not
            // part of the identification; EqualsIgnoreFolderType covers that case.
            if (FolderType != otherFQID.FolderType)
                return false;
            return true;
        }

        /// <summary>
        /// Check two FQIDs for equality
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool operator ==(FQID obj1, FQID obj2)
        {
            // Reference check first so that two nulls compare equal and the later Equals call
            // never sees a null receiver.
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null))
            {
                return false;
            }
            if (ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Check two FQIDs for inequality
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool operator !=(FQID obj1, FQID obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Return if this object is equal to given object.
        /// Using ServerId, ParentKind, ParentId, ActualKind and ActualId as comparison parameters.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <returns></returns>
        public bool EqualsIgnoreFolderType(object fqid)
        {
            // Same checks as Equals except FolderType, for comparing one object reached through
            // different folders.
            FQID otherFQID = fqid as FQID;

            if (otherFQID == null)
                return false;

            if (ServerId == null)
            {
                if (otherFQID.ServerId != null)
                    return false;
            }
            else
            {
                if (!ServerId.Equals(otherFQID.ServerId))
                    return false;
            }

            if (ParentId != otherFQID.ParentId)
                return false;
            if (ObjectId != otherFQID.ObjectId)
                return false;
            if (ObjectIdString != otherFQID.ObjectIdString)
                return false;
            if (Kind != otherFQID.Kind)
                return false;
            return true;
        }

        /// <summary>
        /// Return if this object is equal to given object.
        /// Using ServerId, ParentKind, ParentId, ActualKind and ActualId as comparison parameters.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <returns></returns>
        public bool EqualGuids(object fqid)
        {
            // Compares only server GUID, ParentId, ObjectId and Kind; hostname, port and
            // ObjectIdString are ignored, so the same server reached by different addresses still
            // matches.
            FQID otherFQID = fqid as FQID;

            if (otherFQID == null)
                return false;

            // Both ServerIds must be null or both non-null; one-sided null is a mismatch.
            if (ServerId == null || otherFQID.ServerId == null)
            {
                if (ServerId != null || otherFQID.ServerId != null)
                    return false;
            }
            else
            {
                if (ServerId.Id != otherFQID.ServerId.Id)
                    return false;
            }

            if (ParentId != otherFQID.ParentId)
                return false;
            if (ObjectId != otherFQID.ObjectId)
                return false;
            if (Kind != otherFQID.Kind)
                return false;
            return true;
        }

        /// <summary>
        /// Check if Item is of a specific Kind or belongs to a location/server from a specific Kind
        /// </summary>
        /// <param name="match">Test string for match, usually a Kind or ObjectId GUID</param>
        /// <returns></returns>
        public bool Contains(string match)
        {
            // Matching is by substring, so a match string holding several GUIDs succeeds if any of
            // Kind, ObjectId or the server's fields appear in it.
            if (match == null)
                return false;

            if (ReferenceEquals(ServerId, null))
                return false;

            // Kind and ObjectId are searched for inside match, while ServerId.Contains also
            // searches match inside hostname and type, so the direction differs by field.
            if (!match.Contains(Kind.ToString()))
                if (!match.Contains(ObjectId.ToString()))
                    return ServerId.Contains(match);
            return true;
        }

        #endregion

        /// <summary>
        /// Builds from XML node.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        private void BuildFromXmlNode(XmlNode xmlNode)
        {
            XmlNode childNode;
            // Defaults used when an element is absent: port "80", scheme http, empty server GUID,
            // no parent or object id, folder type 0.
            string serverType = "";
            string serverHostname = "";
            string serverPort = "80";
            string serverId = Guid.Empty.ToString();
            string parentId = "";
            string objectId = "";
            string serverSchemaType = "http";
            int folderType = 0;

            if (xmlNode != null)
            {
                try
                {
                    // Accepts either a node whose child is FQID or the FQID element itself.
                    XmlNode fqidNode = xmlNode.SelectSingleNode("FQID");
                    if (fqidNode != null)
                        xmlNode = fqidNode;

                    childNode = xmlNode.SelectSingleNode("ServerId/Type");
                    if (childNode != null)
                    {
                        serverType = childNode.InnerText;
                    }
                    childNode = xmlNode.SelectSingleNode("ServerId/Scheme");
                    {
                        // InnerText is never null for a found node, so an empty Scheme element
                        // gives an empty scheme, not http.
                        if (childNode != null)
                            serverSchemaType = childNode.InnerText ?? Uri.UriSchemeHttp;
                    }
                    {
                        childNode = xmlNode.SelectSingleNode("ServerId/Hostname");
                        if (childNode != null)
                        {
                            serverHostname = childNode.InnerText;
                        }
                    }
                    childNode = xmlNode.SelectSingleNode("ServerId/Port");
                    if (childNode != null)
                    {
                        serverPort = childNode.InnerText;
                    }
                    childNode = xmlNode.SelectSingleNode("ServerId/Id");
                    if (childNode != null)
                    {
                        serverId = childNode.InnerText;
                    }
                    childNode = xmlNode.SelectSingleNode("ParentId");
                    if (childNode != null)
                    {
                        parentId = childNode.InnerText;
                    }
                    childNode = xmlNode.SelectSingleNode("ObjectId");
                    if (childNode != null)
                    {
                        objectId = childNode.InnerText;
                    }
                    childNode = xmlNode.SelectSingleNode("ObjectIdString");
                    if (childNode != null)
                    {
                        ObjectIdString = childNode.InnerText;
                    }

                    childNode = xmlNode.SelectSingleNode("FolderType");
                    if (childNode != null)
                    {
                        // A non-numeric FolderType leaves folderType at 0 because TryParse writes
                        // 0 on failure.
                        Int32.TryParse(childNode.InnerText, out folderType);
                    }

                    childNode = xmlNode.SelectSingleNode("Kind");
                    if (childNode != null)
                    {
                        // Kind is assigned as soon as it is read, so it keeps that value even if a
                        // later GUID parse fails.
                        Kind = new Guid(childNode.InnerText);
                    }

                    // A Port of 443 or 80 overrides the parsed scheme inside the ServerId
                    // constructor.
                    ServerId = new ServerId(serverType, serverSchemaType, serverHostname, serverPort, new Guid(serverId));
                    // An empty or missing id becomes Guid.Empty; any other text must be a valid
                    // GUID or the whole read falls to the catch.
                    if (parentId != "")
                        ParentId = new Guid(parentId);
                    else
                        ParentId = Guid.Empty;

                    if (objectId != "")
                        ObjectId = new Guid(objectId);
                    else
                        ObjectId = Guid.Empty;

                    FolderType = (FolderType)folderType;
                }
                catch (Exception ex)
                {
                    // On any parse error the ServerId becomes a placeholder with an empty GUID,
                    // but fields already set before the failure are kept.
                    EnvironmentManager.Instance.ExceptionHandler("FQID.InstantiateFromXml:" + xmlNode.InnerXml, ex);
                    ServerId = new ServerId("NA", "nourl", 80, Guid.Empty);
                }
            }
            else
            {
                // Only reached by the string constructors; the XmlNode constructor returns before
                // calling this with null.
                ServerId = new ServerId("NA", "nourl", 80, Guid.Empty);
            }
        }

        /// <summary>
        /// Serialize as XML to an XmlWriter
        /// </summary>
        /// <param name="xmlWriter">XmlWriter to output XML with our information to</param>
        public void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("FQID");

            // The ServerId element is always written, empty when ServerId is null; reading it back
            // gives type and host empty, port 80 and an empty server GUID.
            xmlWriter.WriteStartElement("ServerId");
            if (ServerId != null)
            {
                xmlWriter.WriteElementString("Type",
                                             ServerId.ServerType);
                xmlWriter.WriteElementString("Scheme",
                                             ServerId.ServerScheme);
                xmlWriter.WriteElementString("Hostname",
                                             ServerId.ServerHostname);
                xmlWriter.WriteElementString("Port",
                                             ServerId.Serverport.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("Id",
                                             ServerId.Id.ToString());
            }
            xmlWriter.WriteEndElement();

            // Empty GUIDs are omitted, which BuildFromXmlNode reads back as Guid.Empty, so the
            // round trip keeps the value.
            if (ParentId != Guid.Empty)
                xmlWriter.WriteElementString("ParentId",
                                             ParentId.ToString());
            if (ObjectId != Guid.Empty)
                xmlWriter.WriteElementString("ObjectId",
                                             ObjectId.ToString());
            if (this.ObjectIdString != null)
                xmlWriter.WriteElementString("ObjectIdString",
                                             ObjectIdString);

            // Written as an integer with invariant culture to match the Int32.TryParse on read.
            xmlWriter.WriteElementString("FolderType",
                                         ((int)FolderType).ToString(CultureInfo.InvariantCulture));

            xmlWriter.WriteElementString("Kind", Kind.ToString());


            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Serializes Item as XML
        /// </summary>
        /// <returns></returns>
        public XmlNode ToXmlNode()
        {
            StringBuilder sb = new StringBuilder();
            TextWriter textWriter = new StringWriter(sb, CultureInfo.InvariantCulture);
            try
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(textWriter))
                {
                    // Once the XmlTextWriter owns the StringWriter it disposes it, so the local is
                    // cleared to keep finally from disposing it twice; finally only disposes it if
                    // the XmlTextWriter constructor threw.
                    textWriter = null;
                    Serialize(xmlTextWriter);
                    // The XML is parsed before the writer is disposed, which works because
                    // XmlTextWriter writes straight to the StringBuilder with nothing held back.
                    XmlDocument doc = new XmlDocument { InnerXml = sb.ToString() };
                    return doc;
                }
            }
            finally
            {
                if (textWriter != null)
                    textWriter.Dispose();
            }
        }

        /// <summary>
        /// Returns Item as string
        /// </summary>
        /// <returns></returns>
        public new string ToString()
        {
            string retVal = "";
            if (ServerId != null)
            {
                // The server part is skipped unless both type and hostname are set, leaving the
                // result starting with a comma.
                if (ServerId.ServerType != null && ServerId.ServerHostname != null)
                    retVal = "Server:" + ServerId.ServerType + ":" + ServerId.ServerHostname + "  Id:" + ServerId.Id;
            }
            retVal += ", ObjectId:" + ObjectId + ", Type:" + Kind;
            return retVal;
        }
    }
}
