/*
 * Converts server endpoints to and from SerializableItem trees. GetItems wraps all endpoints in
 * one Endpoint-typed folder item, and each child carries a connection string and type text under
 * the ConnectionString and EndpointType property keys. GetServerEndPoints reverses this by finding
 * the first such folder that has children and rebuilding an endpoint from each Endpoint-typed
 * child. GetItems returns null for null or empty input, and GetServerEndPoints returns null when
 * no matching folder exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Contains methods useful for converting between Serialized items and Syste Item/RemoteItem
    /// </summary>
    public static class SerializableServerEndpoint
    {
        /// <summary>
        /// used at the session open - passing the plugin server endpoints
        /// </summary>
        /// <param name="connectionMethods"></param>
        /// <returns></returns>
        public static List<SerializableItem> GetItems(IEnumerable<ServerEndpoint> connectionMethods)
        {
            List<SerializableItem> items = null;
            // Null and empty input both leave items null, so callers get null rather than an empty
            // list.
            if (connectionMethods != null && connectionMethods.Any())
            {
                items = new List<SerializableItem>();
                // One folder holds every endpoint, and GetServerEndPoints looks for exactly this
                // shape: IsFolder set, Endpoint type and non-empty Children.
                var endPointsSerializableItemFolder = new SerializableItem { IsFolder = true };
                endPointsSerializableItemFolder.SetItemType(SerializableItemTypes.Endpoint);
                // ToList runs GetItem once per endpoint at this point, so the children are a fixed
                // list rather than a lazy query over connectionMethods.
                endPointsSerializableItemFolder.Children = connectionMethods.Select(GetItem).ToList();
                items.Add(endPointsSerializableItemFolder);
            }
            return items;
        }
        
        #region ConnectionMethods Serialize Deserialize Properties        
        /// <summary>
        /// These property keys are shared by GetItem when writing and GetServerEndPoint when
        /// reading, so renaming one changes the serialized format for both.
        /// </summary>
        public const string ConnectionString = "ConnectionString";
        public const string EndpointType = "EndpointType";
        #endregion

        private static SerializableItem GetItem(ServerEndpoint entry)
        {
            SerializableItem serializableObject = new SerializableItem();
            serializableObject.SetItemType(SerializableItemTypes.Endpoint);
            serializableObject.Properties.Add(ConnectionString, entry.ConnectionString);
            // The type is stored as its description text. GetServerEndPoint reads it back with
            // EnumConverter, so the two must agree for the type to survive the round trip.
            serializableObject.Properties.Add(EndpointType, entry.Type.GetDescription());
            return serializableObject;
        }


        /// <summary>
        /// Get the list of server endpoints from the serialized objects.
        /// </summary>
        /// <param name="items">the serialized objects</param>
        /// <returns>list of server endpoints with their connection string and type</returns>
        public static List<ServerEndpoint> GetServerEndPoints(List<SerializableItem> items)
        {
            List<ServerEndpoint> items1 = null;

            // Only the first Endpoint folder with at least one child is used and any later ones
            // are ignored. A null items list yields null through the ?. operator.
            var firstOrDefault = items?.FirstOrDefault(item =>
                 item.IsFolder && item.GetItemType() == SerializableItemTypes.Endpoint && 
                 item.Children != null && item.Children.Count > 0);
            if (firstOrDefault != null)
            {
                // Children of other types are skipped, so a folder holding no Endpoint-typed child
                // gives an empty list, not null.
                items1 = firstOrDefault.Children.Where(item => item.GetItemType() == SerializableItemTypes.Endpoint)
                    .Select(item => GetServerEndPoint(item)).ToList();
            }

            return items1;

        }

        private static ServerEndpoint GetServerEndPoint(SerializableItem serializableItem)
        {
            // A missing ConnectionString key yields an empty string rather than null.
            var connectionMethod = serializableItem.Properties.ContainsKey(ConnectionString) ?
                serializableItem.Properties[ConnectionString] : string.Empty;

            // A missing EndpointType key yields 0, which the cast below turns into the
            // ServerEndpointType value 0.
            var type = serializableItem.Properties.ContainsKey(EndpointType) ?
                 serializableItem.Properties[EndpointType].EnumConverter<ServerEndpointType>() : 0;


            var newEntry = new ServerEndpoint
            {
                ConnectionString = connectionMethod,
                Type = (ServerEndpointType)type,
            };
            return newEntry;
        }
    }
}
