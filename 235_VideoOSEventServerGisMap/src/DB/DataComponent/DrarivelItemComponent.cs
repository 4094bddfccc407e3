using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    /// <summary>
    /// Service Data Layer component used for data maintenance.
    /// </summary>
    public class DrarivelItemComponent : BaseComponent, IDrarivelItemComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrarivelItemComponent"/> class.
        /// </summary>
        /// <param name="serviceContainer">Service container.</param>
        public DrarivelItemComponent(IServiceContainer serviceContainer)
            : base(serviceContainer)
        { }

        /// <summary>
        /// Returns the list of all available items we need to show on the map.
        /// </summary>
        /// <returns>The list of DRARIVEL plugin data.</returns>
        public async Task<ReadOnlyCollection<DrarivelPluginData>> GetQuadaRo()
        {
            // The result is copied into a list before wrapping, so callers get a read-only
            // snapshot that later changes in the access layer cannot alter.
            return (await ServiceContainer.DrarivelAccess.GetQuadaRo()).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns the list of all available items we need to show on the map.
        /// </summary>
        /// <param name="userIds">The ids of the users.</param>
        /// <param name="language">the language to display the strings in.</param>
        /// <param name="onlyGisMapEnabled">Only get items that have GIS Map feature enabled.</param>
        /// <returns>The list of DRARIVEL plugin data.</returns>
        public async Task<ReadOnlyCollection<DrarivelPluginData>> GetQuadaRo(UserId[] userIds, string language, bool onlyGisMapEnabled)
        {
            // Same snapshot as the parameterless overload; filtering by users, language and the
            // map flag is left entirely to the access layer.
            return (await ServiceContainer.DrarivelAccess.GetQuadaRo(userIds, language, onlyGisMapEnabled)).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns the list of menu actions available for an item.
        /// </summary>
        /// <param name="userIds">The ids of the users.</param>
        /// <param name="kind">The kind of the item.</param>
        /// <param name="itemId">The id of the item.</param>
        /// <param name="language">the language to display the strings in.</param>
        /// <returns>The list of menu actions.</returns>
        public async Task<ReadOnlyCollection<DrarivelItemMenuActionsData>> GetDrarivelItemMenuActions(UserId[] userIds, Guid kind, Guid itemId, string language)
        {
            // Copied into a read-only snapshot so callers cannot change the list returned by the
            // access layer.
            return (await ServiceContainer.DrarivelAccess.GetDrarivelItemMenuActions(userIds, kind, itemId, language)).ToList().AsReadOnly();
        }

        /// <summary>
        /// Load the visibility settings for a set of item kinds.
        /// </summary>
        /// <param name="kindIds">Kind identifiers.</param>
        /// <returns>Visibility settings.</returns>
        public async Task<Dictionary<Guid, bool>> QueryKindsVisibility(IEnumerable<Guid> kindIds)
        {
            // Kinds with no row in the result are simply absent from the dictionary, so callers
            // must treat a missing key as its own case rather than as false.
            var result = new Dictionary<Guid, bool>();

            this.PrepareStoredProcedureWithSchema("Drarivel", "QueryKindsVisibility");
            this.BindUniqueIdentifiers("KindIds", kindIds);
            var kindIdColumn = new DatabaseColumnBinder("KindId");
            var displayOnGisMapColumn = new DatabaseColumnBinder("DisplayOnGisMap");

            var reader = await this.ExecuteReaderAsync();

            while (await reader.ReadAsync())
            {
                // Add throws if the procedure ever returns the same kind twice, so the procedure
                // must yield at most one row per kind.
                result.Add(kindIdColumn.GetGuid2(reader), displayOnGisMapColumn.GetBoolean(reader));
            }
            return result;
        }

        /// <summary>
        /// Returns the list of all items by kind and area.
        /// </summary>
        /// <param name="kindId">The id of the kind to query.</param>
        /// <param name="area">The area to query in.</param>
        /// <returns>The list of items.</returns>
        public async Task<ReadOnlyCollection<Platform.Item>> QueryItemsByKindAndArea(Guid kindId, Rectangle area)
        {
            // Runs without cancellation; use the token overload when the caller can abandon the
            // query.
            return await this.QueryItemsByKindAndArea(kindId, area, CancellationToken.None);
        }

        /// <summary>
        /// Returns the list of all items by kind and area.
        /// </summary>
        /// <param name="kindId">The id of the kind to query.</param>
        /// <param name="area">The area to query in.</param>
        /// <param name="token">Cancellation token to use.</param>
        /// <returns>The list of items.</returns>
        public async Task<ReadOnlyCollection<Platform.Item>> QueryItemsByKindAndArea(Guid kindId, Rectangle area, CancellationToken token)
        {
            var result = new List<Platform.Item>();

            this.PrepareStoredProcedureWithSchema("Drarivel", "QueryItemsByKindAndArea");

            this.BindUniqueIdentifier("Kind", kindId);
            // The rectangle is turned into a geography polygon before binding; a malformed area
            // surfaces as a sanity check failure rather than a database error.
            this.BindGeography("GisArea", this.CreatePolygon(area));

            var reader = await this.ExecuteReaderAsync();

            // The token only stops reading further rows; the command itself is started without it.
            while (await reader.ReadAsync(token))
            {
                var item = DRARIVELItemColumns.Bind(reader);
                result.Add(item);
            }

            return result.AsReadOnly();
        }

        /// <summary>
        /// Create new polygon <see cref="Microsoft.SqlServer.Types.SqlGeography"/> based on current build-in SQL-Server <see cref="Microsoft.SqlServer.Types.SqlGeography"/>
        /// - Create a "well-known-text" string from the corner GisPoints
        /// - Create from well known text.
        /// </summary>
        /// <param name="area">the <see cref="Rectangle"/> defining that area.</param>
        /// <returns>instance of SqlGeography.</returns>
        private Microsoft.SqlServer.Types.SqlGeography CreatePolygon(Rectangle area)
        {
            Microsoft.SqlServer.Types.SqlGeography geo = null;
            try
            {
                geo = area.ToSqlGeography();
            }
            catch (FormatException ex)
            {
                // The format error is rewrapped so callers see a map command failure that keeps
                // the original reason in its message.
                throw new MapCommandSanityCheckFailedException(string.Format(CultureInfo.InvariantCulture, "Invalid polygon; reason: \"{0}\".", ex.Message));
            }

            return geo;
        }

        /// <summary>
        /// Column binders are static and shared by every query, so the column names here must match
        /// what QueryItemsByKindAndArea returns.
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
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static VideoOS.Platform.Item Bind(DatabaseDataReader reader)
            {
                var itemId = ItemId.GetGuid2(reader);
                var name = Name.GetString(reader);
                var kind = Kind.GetGuid2(reader);
                // A missing parent is read as Guid.Empty instead of failing the row.
                var parentId = ParentId.GetGuid2(reader, true, Guid.Empty);
                var serverId = ServerId.GetGuid2(reader);
                var serverScheme = ServerScheme.GetString(reader);
                var serverHost = ServerHost.GetString(reader);
                var serverPort = ServerPort.GetInt32(reader);
                // Server type may be null in the database, unlike scheme, host and port, which
                // must be present.
                var serverType = ServerType.GetString(reader, true);
                var enabled = Enabled.GetBoolean(reader);
                var properties = Properties.GetString(reader);
                var point = GisPoint.GetString(reader);
                var lastModified = LastModified.GetDateTime(reader);

                var serverFQID = new VideoOS.Platform.ServerId(serverType, serverScheme, serverHost, serverPort, serverId);

                var itemFQID = new VideoOS.Platform.FQID(serverFQID, parentId, itemId, VideoOS.Platform.FolderType.No, kind);

                VideoOS.Platform.Item item = new VideoOS.Platform.Item(itemFQID, name);
                // Only the point string is stored; the three numeric arguments are always zero
                // here.
                item.PositioningInformation = new VideoOS.Platform.PositioningInformation(point, 0d, 0d, 0d);

                // Items without stored properties keep an empty property set; blank or whitespace
                // text is not parsed.
                if (!string.IsNullOrWhiteSpace(properties))
                {
                    var doc = new System.Xml.XmlDocument();
                    doc.LoadXml(properties);
                    // Only a root element named properties is read; any other root is silently
                    // ignored.
                    var extProps = doc.SelectSingleNode("properties");
                    if (extProps != null)
                    {
                        var extPropList = extProps.SelectNodes("property");
                        if (extPropList != null)
                        {
                            foreach (System.Xml.XmlNode extProp in extPropList)
                            {
                                // Each property element must carry both name and value attributes,
                                // or reading the attribute throws and the whole query fails.
                                var propName = extProp.Attributes["name"].Value;
                                var propValue = extProp.Attributes["value"].Value;
                                // A repeated name overwrites the earlier value, so the last
                                // occurrence wins.
                                item.Properties[propName] = propValue;
                            }
                        }
                    }
                }

                item.Enabled = enabled;
                // Set after the stored properties, so a stored LastModified entry is always
                // replaced by the column value, written in round-trip format.
                item.Properties["LastModified"] = lastModified.ToString("O", CultureInfo.InvariantCulture);

                return item;
            }
        }
    }
}
