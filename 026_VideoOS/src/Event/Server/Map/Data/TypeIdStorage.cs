/*
 * Keeps an identifier made of an Id string, a type Guid and a server Guid in a TypeID. It moves
 * that identifier to and from a small XML element with optional children "id", "type" and
 * "serverID". GetXml writes under any root name and LoadXml reads the children back, so
 * VisualElementStorage can nest this XML inside its own.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.WebService.Map;


namespace VideoOS.Event.Server.Map.Data
{
    public class TypeIdStorage : ITypeIdStorage
    {
        /// <summary>
        /// Every property reads and writes this one object.
        /// </summary>
        protected TypeID _typeId;

        public TypeIdStorage()
        {
            _typeId = new TypeID();
        }

        public TypeIdStorage(string Id, Guid type, Guid serverId)
        {
            _typeId = new TypeID(Id, type, serverId);
        }

        public TypeIdStorage(TypeID typeId)
        {
            // Builds a new TypeID from the fields, so the setters here do not change the TypeID
            // that was passed in.
            _typeId = new TypeID(typeId.ID, typeId.Type, typeId.ServerID);
        }

        public virtual string Id
        {
            get => _typeId.ID;
            set => _typeId.ID = value;
        }

        public virtual Guid Type
        {
            get => _typeId.Type;
            set => _typeId.Type = value;
        }

        public virtual Guid ServerId
        {
            get => _typeId.ServerID;
            set => _typeId.ServerID = value;
        }

        public virtual void LoadXml(XmlElement node)
        {
            // Each child element is optional, and an empty one is skipped, so absent parts keep
            // their current values.
            var innerNode = node["id"];
            if (innerNode != null)
            {
                if (innerNode.HasChildNodes)
                {
                    _typeId.ID = innerNode.InnerText;
                }
            }

            innerNode = node["type"];
            if (innerNode != null)
            {
                if (innerNode.HasChildNodes)
                {
                    // Text that is not a valid Guid throws FormatException, which is swallowed and
                    // leaves Type unchanged; the same holds for serverID below.
                    try
                    {
                        _typeId.Type = new Guid(node["type"].InnerText);
                    }
                    catch (FormatException)
                    {
                    }

                }
            }

            innerNode = node["serverID"];
            if (innerNode != null)
            {
                if (innerNode.HasChildNodes)
                {
                    try
                    {
                        _typeId.ServerID = new Guid(node["serverID"].InnerText);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
        }

        public virtual string GetXml(string rootName)
        {
            string resultedXML;
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                // No XML declaration is written, so the result can be embedded in a larger
                // document.
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartElement(rootName);
                    // A null ID is omitted. An empty string becomes an empty element, which
                    // LoadXml then skips.
                    if (_typeId.ID != null)
                    {
                        writer.WriteElementString("id", _typeId.ID);
                    }

                    // A Guid.Empty type or server is left out. Example: ID "7" with both Guids
                    // empty gives <r><id>7</id></r>.
                    if (_typeId.Type != Guid.Empty)
                    {
                        writer.WriteElementString("type", _typeId.Type.ToString());
                    }

                    if (_typeId.ServerID != Guid.Empty)
                    {
                        writer.WriteElementString("serverID", _typeId.ServerID.ToString());
                    }

                    writer.WriteEndElement();
                    // The flush must come before the seek, so the buffered writer output is in the
                    // stream when it is read back.
                    writer.Flush();

                    stream.Seek(0, SeekOrigin.Begin);
                    resultedXML = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
            }
            return resultedXML;
        }

        public virtual TypeID ToTypeId()
        {
            // Returns a new TypeID rather than the wrapped one, so callers cannot change this
            // storage through it.
            return new TypeID(Id, Type, ServerId);
        }

    }
}
