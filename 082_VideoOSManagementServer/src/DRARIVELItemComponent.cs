/*
 * Stores plug-in items and rebuilds them as platform Item objects, each identified by an FQID
 * built from a server id, parent id, object id and kind. An item's free-form Properties dictionary
 * is kept as one XML text column, optionally encrypted through the request context's encryption
 * service, while the enabled flag, the position and the last-modified time have columns of their
 * own. SaveItem strips those column-backed keys from the dictionary before serializing it, and
 * DRARIVELItemColumns.Bind adds LastModified and __Encrypt back as properties on read. The Enabled
 * special-format marker is set on both paths, so it travels in the serialized properties.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;

    using Microsoft.SqlServer.Types;

    using VideoOS.Platform;
    using VideoOS.Utilities.Database;

    internal sealed class DRARIVELItemComponent : GeminiResourceComponent, IMIPItemComponent, IDisposable
    {
        /// <summary>
        /// Column binders and the row-to-Item mapping used by every query in this component.
        /// </summary>
        private static class DRARIVELItemColumns
        {
            private static DatabaseColumnBinder ItemId = new DatabaseColumnBinder("ItemId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Kind = new DatabaseColumnBinder("Kind");
            private static DatabaseColumnBinder ParentId = new DatabaseColumnBinder("ParentId");
            private static DatabaseColumnBinder ServerId = new DatabaseColumnBinder("ServerId");
            private static DatabaseColumnBinder ServerScheme = new DatabaseColumnBinder("ServerScheme");
            private static DatabaseColumnBinder ServerHost = new DatabaseColumnBinder("ServerHost");
            private static DatabaseColumnBinder ServerPort = new DatabaseColumnBinder("ServerPort");
            private static DatabaseColumnBinder ServerType = new DatabaseColumnBinder("ServerType");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder Properties = new DatabaseColumnBinder("Properties");
            private static DatabaseColumnBinder GisPoint = new DatabaseColumnBinder("GisPointString");
            private static DatabaseColumnBinder Encrypted = new DatabaseColumnBinder("Encrypted");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            /// <summary>
            /// Builds an Item from the current row; requestContext is used only to decrypt the
            /// properties column when the Encrypted flag is set.
            /// </summary>
            public static Item Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                Guid id = DRARIVELItemColumns.ItemId.GetGuid2(reader);
                string name = DRARIVELItemColumns.Name.GetString(reader, true);
                Guid kind = DRARIVELItemColumns.Kind.GetGuid2(reader);
                // ParentId is read with Guid.Empty as its fallback value, while Name and
                // ServerType use the extra flag that the other string columns do not pass.
                Guid parentId = DRARIVELItemColumns.ParentId.GetGuid2(reader, true, Guid.Empty);
                Guid serverItemId = DRARIVELItemColumns.ServerId.GetGuid2(reader);
                string serverScheme = DRARIVELItemColumns.ServerScheme.GetString(reader);
                string serverHost = DRARIVELItemColumns.ServerHost.GetString(reader);
                int serverPort = DRARIVELItemColumns.ServerPort.GetInt32(reader);
                string serverType = DRARIVELItemColumns.ServerType.GetString(reader, true);
                bool enabled = DRARIVELItemColumns.Enabled.GetBoolean(reader);
                string properties = DRARIVELItemColumns.Properties.GetString(reader);
                string gisPoint = DRARIVELItemColumns.GisPoint.GetGeographyString(reader);
                bool encrypted = DRARIVELItemColumns.Encrypted.GetBoolean(reader);
                DateTime lastModified = DRARIVELItemColumns.LastModified.GetDateTime(reader);

                ServerId serverId = new ServerId(serverType, serverScheme, serverHost, serverPort, serverItemId);
                FQID fqid = new FQID(serverId, parentId, id, FolderType.No, kind);

                // Only the point text comes from the row; the other three PositioningInformation
                // arguments are always zero here.
                Item newItem = new Item(fqid, name) { PositioningInformation = new PositioningInformation(gisPoint, 0, 0, 0) };

                // An empty or whitespace properties column leaves the dictionary holding only the
                // keys added further down.
                if (!string.IsNullOrWhiteSpace(properties))
                {
                    // Check if encrypted
                    if (encrypted)
                    {
                        // decrypt
                        properties = requestContext.GetEncryptionService().Decrypt(properties);
                    }

                    // Load xml doc
                    XmlDocument xmlDoc = new XmlDocument();
                    // The text is expected in the shape SerializeProperties writes: a properties
                    // root element with property children that carry name and value attributes.
                    // Text that is not well-formed XML makes LoadXml throw XmlException out of
                    // Bind.
                    xmlDoc.LoadXml(properties);
                    // SelectSingleNode with this relative path, run from the document, finds the
                    // root only when the root is named properties; any other root copies nothing.
                    XmlNode propertiesNode = xmlDoc.SelectSingleNode("properties");
                    if (propertiesNode != null)
                    {
                        XmlNodeList xmlProperties = propertiesNode.SelectNodes("property");
                        if (xmlProperties != null)
                        {
                            foreach (XmlNode node in xmlProperties)
                            {
                                string propertyName = node.Attributes["name"].Value;
                                string propertyValue = node.Attributes["value"].Value;
                                // The indexer is used instead of Add, so when a name appears twice
                                // the later element's value wins.
                                newItem.Properties[propertyName] = propertyValue;
                            }
                        }
                    }
                }

                bool isBooleanValue;
                // When the stored properties carry an Enabled that parses as a bool, the column
                // value replaces it and the special-format marker is set; otherwise the column
                // sets Item.Enabled. For example, a stored Enabled=False with the column true
                // reads back as Enabled=True plus EnabledPropertySpecialFormat=Boolean, and
                // Item.Enabled is left unchanged.
                if (newItem.Properties.ContainsKey("Enabled") && bool.TryParse(newItem.Properties["Enabled"], out isBooleanValue))
                {
                    newItem.Properties["Enabled"] = enabled.ToString(CultureInfo.InvariantCulture);
                    newItem.Properties[EnabledPropertySpecialFormat] = BooleanProperty;
                }
                else
                {
                    newItem.Enabled = enabled;
                }

                // __Encrypt is always present afterwards and reports how the column was stored, so
                // saving the same item back through SaveItem keeps the same encryption choice.
                if (newItem.Properties.ContainsKey("__Encrypt"))
                {
                    newItem.Properties["__Encrypt"] = encrypted.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    newItem.Properties.Add("__Encrypt", encrypted.ToString(CultureInfo.InvariantCulture));
                }

                // Pass lastmodified as property
                newItem.Properties["LastModified"] = lastModified.ToString("O", CultureInfo.InvariantCulture);

                return newItem;
            }
        }

        /// <summary>
        /// Property key that marks Enabled as a Boolean property. Bind sets it on read, SaveItem
        /// adds it when the caller supplies a bool-valued Enabled, and it is serialized along with
        /// the other properties.
        /// </summary>
        internal const string EnabledPropertySpecialFormat = "EnabledPropertySpecialFormat";
        private const string BooleanProperty = "Boolean";

        /// <summary>
        /// Removes one item by object id; nothing is checked or returned here.
        /// </summary>
        public void DeleteItem(Guid id)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[DeleteItem]");
                BindUniqueIdentifier("@ItemId", id);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Looks up one item by object id and maps it through DRARIVELItemColumns.Bind, using this
        /// component's request context for decryption.
        /// </summary>
        public Item QueryItem(Guid id)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryItem]");
                BindUniqueIdentifier("@ItemId", id);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    // If the item isn't found, return Null rather than throwing an ItemNotFoundException to avoid
                    // unnecessary overhead.
                    return null;
                }

                Item result = DRARIVELItemColumns.Bind(reader, this.RequestContext);

                // Any further result set after the first is treated as a configuration error and
                // throws DatabaseConfigExtraRowsException.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Returns every item of one kind across all parents; no match gives an empty array.
        /// </summary>
        public Item[] QueryItemsByKind(Guid kind)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryItemsByKind]");
                BindUniqueIdentifier("@Kind", kind);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                List<Item> result = new List<Item>();
                while (reader.Read())
                {
                    Item newItem = DRARIVELItemColumns.Bind(reader, this.RequestContext);
                    result.Add(newItem);
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Uses the same row mapping as QueryItemsByKind(Guid), with the parent id as a second
        /// filter.
        /// </summary>
        public Item[] QueryItemsByKind(Guid kind, Guid parentId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryItemsByKindAndParent]");
                BindUniqueIdentifier("@Kind", kind);
                BindUniqueIdentifier("@ParentId", parentId);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                List<Item> result = new List<Item>();
                while (reader.Read())
                {
                    Item newItem = DRARIVELItemColumns.Bind(reader, this.RequestContext);
                    result.Add(newItem);
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Returns the children of one parent regardless of kind; no match gives an empty array.
        /// </summary>
        public Item[] QueryItemsByParent(Guid parentId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryItemsByParent]");
                BindUniqueIdentifier("@ParentId", parentId);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                List<Item> result = new List<Item>();
                while (reader.Read())
                {
                    Item newItem = DRARIVELItemColumns.Bind(reader, this.RequestContext);
                    result.Add(newItem);
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Saves an item and mutates item.Properties: it removes Enabled, Disabled, GisPoint,
        /// LastModified and __Encrypt and may add the special-format marker. Those values are read
        /// before the retryable part, so a retry does not read the already stripped dictionary.
        /// </summary>
        public void SaveItem(Item item, string modifiedUser)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (modifiedUser == null)
            {
                throw new ArgumentNullException("modifiedUser");
            }

            // lastModified stays null when the property is missing or cannot be parsed, and in
            // that case it is bound as a null @LastModifiedBefore.
            DateTime? lastModified = null;
            DateTime propertyForLastModified;
            if (item.Properties.ContainsKey("LastModified")
                && DateTime.TryParse(item.Properties["LastModified"], out propertyForLastModified))
            {
                // Bind writes LastModified in the round-trip O format. A string ending in Z parses
                // to local time, and ToUniversalTime turns it back into the same UTC instant; a
                // string with no offset is treated as local time and shifted to UTC.
                lastModified = propertyForLastModified.ToUniversalTime();
            }

            bool isBooleanValue;
            // A caller-supplied Enabled that parses as a bool gets the special-format marker,
            // unless the marker is already there, matching what Bind sets on read. The Enabled key
            // itself is removed later, so only the marker reaches the stored XML.
            if (item.Properties.ContainsKey("Enabled")
                && !item.Properties.ContainsKey(EnabledPropertySpecialFormat)
                && bool.TryParse(item.Properties["Enabled"], out isBooleanValue))
            {
                item.Properties[EnabledPropertySpecialFormat] = BooleanProperty;
            }

            bool encryptProperties = false;
            // __Encrypt decides whether the properties text is encrypted, and a value that is not
            // a bool leaves encryption off. The key is removed in either case, so it is never
            // serialized.
            if (item.Properties.ContainsKey("__Encrypt"))
            {
                bool encryptFlag;
                if (bool.TryParse(item.Properties["__Encrypt"], out encryptFlag))
                {
                    encryptProperties = encryptFlag;
                }

                item.Properties.Remove("__Encrypt");
            }

            // Every value read from item.Properties is taken here, once: the retryable part strips
            // those keys, so a retry reading them again would find them gone.
            bool enabled = item.Enabled;
            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[SaveItem]");

                // The identity and server fields are all taken straight from the item's FQID and
                // are not validated here.
                BindUniqueIdentifier("@ItemId", item.FQID.ObjectId);
                BindText("@Name", item.Name, true);
                BindUniqueIdentifier("@Kind", item.FQID.Kind);
                BindUniqueIdentifier("@ParentId", item.FQID.ParentId);
                BindUniqueIdentifier("@ServerId", item.FQID.ServerId.Id);
                // ---
                BindText("@ServerScheme", item.FQID.ServerId.ServerScheme, false);
                BindText("@ServerHost", item.FQID.ServerId.ServerHostname, false);
                BindInt("@ServerPort", item.FQID.ServerId.Serverport);
                BindText("@ServerType", item.FQID.ServerId.ServerType, true);
                // ---
                BindBoolean("@Enabled", enabled);

                // Enabled and Disabled are dropped from the dictionary because the flag is stored
                // only through @Enabled, which is bound from item.Enabled and not from either
                // property.
                if (item.Properties.ContainsKey("Enabled"))
                {
                    item.Properties.Remove("Enabled");
                }

                if (item.Properties.ContainsKey("Disabled"))
                {
                    item.Properties.Remove("Disabled");
                }

                // The stored position comes from PositioningInformation; a GisPoint property is
                // discarded rather than used.
                string gisPoint = PositionToPointString(item.PositioningInformation);
                if (item.Properties.ContainsKey("GisPoint"))
                {
                    item.Properties.Remove("GisPoint");
                }

                // can overwrite LastModified property, so now remove it.
                if (item.Properties.ContainsKey("LastModified"))
                {
                    item.Properties.Remove("LastModified");
                }

                // Serialization runs after all the removals, so the XML holds only the remaining
                // keys, the special-format marker included. When encryption is on, it wraps that
                // whole XML string.
                string properties = SerializeProperties(item);
                if (encryptProperties)
                {
                    properties = this.RequestContext.GetEncryptionService().Encrypt(properties);
                }
                BindText("@Properties", properties, true);
                BindText("@GisPoint", gisPoint, true);

                // @Encrypted records whether the bound text is encrypted, which is the flag Bind
                // checks before decrypting.
                BindBoolean("@Encrypted", encryptProperties);
                BindDateTime("@LastModifiedBefore", lastModified);
                BindText("@ModifiedUser", modifiedUser, false);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns the point as well-known text with Longitude as X and Latitude as Y, or null when
        /// there is no PositioningInformation or no point is defined. For example, longitude 10.5
        /// and latitude 55.2 give POINT (10.5 55.2). STAsText returns SqlChars, whose character
        /// array is turned into a string.
        /// </summary>
        private static string PositionToPointString(PositioningInformation positioningInformation)
        {
            if (positioningInformation != null && positioningInformation.IsPointDefined)
            {
                return new string(SqlGeometry.Point(positioningInformation.Longitude, positioningInformation.Latitude, 4326).STAsText().Value);
            }

            return null;
        }

        /// <summary>
        /// Writes every remaining property as a property element with name and value attributes
        /// under a single properties root. XmlTextWriter escapes the values, so a value such as
        /// x&amp;y is stored as x&amp;amp;y, and no XML declaration is written because
        /// WriteStartDocument is never called.
        /// </summary>
        private static string SerializeProperties(Item item)
        {
            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter textWriter = new XmlTextWriter(stringWriter))
                {
                    textWriter.WriteStartElement("properties");
                    foreach (var p in item.Properties)
                    {
                        textWriter.WriteStartElement("property");
                        textWriter.WriteAttributeString("name", p.Key);
                        textWriter.WriteAttributeString("value", p.Value);
                        textWriter.WriteEndElement();
                    }
                    textWriter.WriteEndElement();
                    textWriter.Flush();
                }
            }

            return stringBuilder.ToString();
        }
    }
}
