/*
 * Wraps a private TypeID, exposes its three values as properties, reads and writes them as XML,
 * and converts back with ToTypeId. Each constructor makes its own TypeID, so an instance never
 * shares state with a TypeID passed in. ToTypeId likewise returns a new TypeID.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class TypeIdStorage : ITypeIdStorage
    {
        /// <summary>
        /// Created by each constructor; every property reads and writes through it.
        /// </summary>
        protected TypeID _typeId;

        public TypeIdStorage()
        {
            _typeId = new TypeID();
        }

        public TypeIdStorage(String Id, Guid type, Guid serverId)
        {
            _typeId = new TypeID(Id, type, serverId);
        }

        public TypeIdStorage(TypeID typeId)
        {
            _typeId = new TypeID(typeId.ID, typeId.Type, typeId.ServerID);
        }

        public virtual String Id
        {
            get
            {
                return _typeId.ID;
            }
            set
            {
                _typeId.ID = value;
            }
        }

        public virtual Guid Type
        {
            get
            {
                return _typeId.Type;
            }
            set
            {
                _typeId.Type = value;
            }
        }

        public virtual Guid ServerId
        {
            get
            {
                return _typeId.ServerID;
            }
            set
            {
                _typeId.ServerID = value;
            }
        }

        /// <summary>
        /// Only elements that are present and have content overwrite a field; a missing or empty
        /// id, type or serverID element leaves the current value.
        /// </summary>
        public virtual void LoadXml(System.Xml.XmlElement node)
        {
            XmlElement innerNode = node["id"];
            if (innerNode != null && innerNode.HasChildNodes)
            {
                _typeId.ID = innerNode.InnerText;
            }

            innerNode = node["type"];
            if (innerNode != null && innerNode.HasChildNodes)
            {
                // Text that is not a valid GUID makes the Guid constructor throw FormatException,
                // which is caught so the field keeps its previous value and the remaining elements
                // are still read.
                try
                {
                    _typeId.Type = new Guid(node["type"].InnerText);
                }
                catch (System.FormatException) { }
            }

            innerNode = node["serverID"];
            if (innerNode != null && innerNode.HasChildNodes)
            {
                try
                {
                    _typeId.ServerID = new Guid(node["serverID"].InnerText);
                }
                catch (System.FormatException) { }
            }
        }

        /// <summary>
        /// For ID 7 and root name item, writes an item element holding id 7. Type and serverID are
        /// added only when they differ from Guid.Empty, each in the Guid's default hyphenated form,
        /// which the Guid constructor in LoadXml accepts. A null ID is left out.
        /// </summary>
        public virtual string GetXml(string rootName)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.OmitXmlDeclaration = true;

                using (XmlWriter xTextWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xTextWriter.WriteStartElement(rootName);
                    {
                        if (_typeId.ID != null)
                        {
                            xTextWriter.WriteElementString("id", _typeId.ID);
                        }
                        if (_typeId.Type != Guid.Empty)
                        {
                            xTextWriter.WriteElementString("type", _typeId.Type.ToString());
                        }
                        if (_typeId.ServerID != Guid.Empty)
                        {
                            xTextWriter.WriteElementString("serverID", _typeId.ServerID.ToString());
                        }
                    }
                    xTextWriter.WriteEndElement();

                    // Flush before rewinding so the stream holds the complete element when it is
                    // read back.
                    xTextWriter.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    return (new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd());
                }
            }
        }

        public virtual TypeID ToTypeId()
        {
            return new TypeID(Id, Type, ServerId);
        }
    }
}
