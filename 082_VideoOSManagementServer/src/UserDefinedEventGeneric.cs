using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Support for generic API access for user defined events
    /// </summary>
    [EntityNameAttribute("UserDefinedEvent")]
    internal class UserDefinedEventGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Queries the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">The entity name.</param>
        /// <param name="id">The id.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The found user defined event, or <code>null</code> if the user cannot read user defined events</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null from the query, either missing or not readable, becomes a null generic
            // object.
            UserDefinedEvent userDefinedEvent = UserDefinedEvent.QueryUserDefinedEvent(requestContext, id);

            return (ConvertToUserGenericObject2(userDefinedEvent));
        }

        /// <summary>
        /// Queries the user defined events.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The user defined event ids to query.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The user defined events found</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // The result may be shorter than ids, since unreadable events are filtered out before
            // conversion.
            UserDefinedEvent[] userDefinedEvents = UserDefinedEvent.QueryUserDefinedEvents(requestContext, ids);

            return (ConvertToUserGenericObject2s(userDefinedEvents));
        }

        /// <summary>
        /// Query user defined event ids.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">The entity name.</param>
        /// <param name="parentEntityName">The parent entity name.</param>
        /// <param name="parentId">The parent Id.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The user defined events ids found</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the ManagementServer parent with UserDefinedEvent entities is served; any other
            // pair yields null, not an empty array.
            if (parentEntityName == "ManagementServer" && entityName == "UserDefinedEvent")
            {
                return UserDefinedEvent.QueryUserDefinedEventIds(requestContext);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">The entity name.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="customProperties">The custom properties.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The newly created user defined event</returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Only properties present in the input are copied; absent ones stay at their defaults,
            // null strings and DateTime.MinValue.
            UserDefinedEvent userDefinedEvent = ConvertToUserDefinedEvent(properties);

            userDefinedEvent.CustomProperties = customProperties;

            return ConvertToUserGenericObject2(UserDefinedEvent.CreateUserDefinedEvent(requestContext, userDefinedEvent));
        }

        /// <summary>
        /// Updates the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="genericObject">The generic object.</param>
        /// <param name="customProperties">The custom properties.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The modified user defined event</returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The id comes only from the object's properties, not from the generic object's own
            // id.
            UserDefinedEvent userDefinedEvent = ConvertToUserDefinedEvent(genericObject);

            userDefinedEvent.CustomProperties = customProperties;

            return ConvertToUserGenericObject2(UserDefinedEvent.UpdateUserDefinedEvent(requestContext, userDefinedEvent));
        }

        /// <summary>
        /// Deletes the user defined event.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="clientVersion">The client version.</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            UserDefinedEvent.DeleteUserDefinedEvent(requestContext, id);
        }

        private static GenericObject2 ConvertToUserGenericObject2(UserDefinedEvent userDefinedEvent)
        {
            // Null passes through, so query results keep their null entries.
            if (userDefinedEvent == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", userDefinedEvent.Id));
            properties.Add(new ObjectProperty2("Name", userDefinedEvent.Name));
            properties.Add(new ObjectProperty2("CreatedDate", userDefinedEvent.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", userDefinedEvent.LastModified));
            properties.Add(new ObjectProperty2("Subtype", userDefinedEvent.Subtype));

            // The same five properties are written back that ConvertToUserDefinedEvent reads, so a
            // round trip keeps them all.
            return new GenericObject2(userDefinedEvent.Id, "UserDefinedEvent", properties.ToArray(), null);
        }

        private static GenericObject2[] ConvertToUserGenericObject2s(UserDefinedEvent[] userDefinedEvents)
        {
            List<GenericObject2> results = new List<GenericObject2>();

            // Null elements stay null in the output, and order is kept.
            foreach (UserDefinedEvent userDefinedEvent in userDefinedEvents)
            {
                results.Add(ConvertToUserGenericObject2(userDefinedEvent));
            }

            return results.ToArray();
        }

        private static UserDefinedEvent ConvertToUserDefinedEvent(GenericObject2 genericObject)
        {
            return ConvertToUserDefinedEvent(genericObject.Properties);
        }

        private static UserDefinedEvent ConvertToUserDefinedEvent(ObjectProperty2[] properties)
        {
            UserDefinedEvent userDefinedEvent = new UserDefinedEvent();
            // Each property is read only if present, so a partial update leaves missing fields at
            // defaults rather than at stored values.
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                userDefinedEvent.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                userDefinedEvent.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                userDefinedEvent.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                userDefinedEvent.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }
            if (GenericObjectHelper2.Contains(properties, "Subtype"))
            {
                userDefinedEvent.Subtype = GenericObjectHelper2.GetProperty<string>(properties, "Subtype");
            }
            return userDefinedEvent;
        }
    }
}
