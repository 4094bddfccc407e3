using System;
using System.Collections.Generic;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Maps the generic object interface onto VideoWall. Permissions and the licence check are left
    /// to the VideoWall methods.
    /// </summary>
    [EntityName("VideoWall")]
    class VideoWallGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Queries a generic object.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">The name of the entity to query.</param>
        /// <param name="id">Id of the object to query.</param>
        /// <param name="propertiesToLoad">The name of the properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // QueryVideoWall throws VideoWallNotFoundException for a missing or unreadable wall,
            // so the null branch in the conversion is reached only if the component returns null.
            VideoWall videoWall = VideoWall.QueryVideoWall(requestContext, id);
            return ConvertToGenericObject2(videoWall);
        }

        /// <summary>
        /// Queries generic objects.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">Ids of the objects to query.</param>
        /// <param name="propertiesToLoad">The name of the properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            VideoWall[] videoWalls = VideoWall.QueryVideoWalls(requestContext, ids);
            return ConvertToGenericObject2s(videoWalls);
        }

        /// <summary>
        /// Returns all objects ids of a specific entity that is child of the specified parent.
        /// </summary>
        /// <param name="requestContext">Represents the connection between the client and the server.</param>
        /// <param name="entityName">Name of the entity to request.</param>
        /// <param name="parentEntityName">Name of the parent entity.</param>
        /// <param name="parentId">Id of the parent entity.</param>
        /// <param name="propertiesToLoad">The name of the properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>Available ids, null if no objects are relevant.</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Walls are only listed under the management server. Any other parent gets null, which
            // means no relevant objects.
            if (parentEntityName == "ManagementServer" && entityName == "VideoWall")
            {
                return VideoWall.QueryVideoWallIds(requestContext);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a generic object.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">The name of the entity to create.</param>
        /// <param name="properties">The properties of the generic object.</param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>
        /// The created generic object.
        /// </returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            VideoWall newVideoWall = ConvertToVideoWall(properties);
            // The custom properties are set after conversion, because ConvertToVideoWall reads
            // only the named properties.
            newVideoWall.CustomProperties = customProperties;
            VideoWall createdVideoWall = VideoWall.CreateVideoWall(requestContext, newVideoWall);
            return ConvertToGenericObject2(createdVideoWall);
        }

        /// <summary>
        /// Updates a generic object.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="genericObject">Generic object to update.</param>
        /// <param name="customProperties">The custom properties.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>
        /// Returns updated generic object.
        /// </returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            VideoWall videoWall = ConvertToVideoWall(genericObject);
            videoWall.CustomProperties = customProperties;
            VideoWall updated = VideoWall.UpdateVideoWall(requestContext, videoWall);
            return ConvertToGenericObject2(updated);
        }

        /// <summary>
        /// Deletes a generic object.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id.</param>
        /// <param name="clientVersion">The client version.</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            VideoWall.DeleteVideoWall(requestContext, id);
        }


        // Conversion
        #region Convert To GenericObject

        /// <summary>
        /// Converts a <see cref="VideoWall" /> to a GenericObject.
        /// </summary>
        /// <param name="videoWall">The <see cref="VideoWall">VideoWall</see></param>
        /// <returns>A generic object</returns>
        private static GenericObject2 ConvertToGenericObject2(VideoWall videoWall)
        {
            if (videoWall == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", videoWall.Id));
            properties.Add(new ObjectProperty2("Name", videoWall.Name));
            properties.Add(new ObjectProperty2("Description", videoWall.Description));
            properties.Add(new ObjectProperty2("CreatedDate", videoWall.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", videoWall.LastModified));
            properties.Add(new ObjectProperty2("Height", videoWall.Height));
            properties.Add(new ObjectProperty2("StatusText", videoWall.StatusText));
            // TitleBar is sent as its enum name, while the reverse conversion reads it back typed.
            // Both directions must stay aligned.
            properties.Add(new ObjectProperty2("TitleBar", videoWall.TitleBar.ToString()));
            properties.Add(new ObjectProperty2("Width", videoWall.Width));

            return new GenericObject2(videoWall.Id, "VideoWall", properties.ToArray(), null);
        }

        /// <summary>
        /// Converts an array of <see cref="VideoWall" /> to GenericObjectArray.
        /// </summary>
        /// <param name="videoWalls">Array of <see cref="VideoWall" />.GenericObject</param>
        /// <returns>The converted array of generic objects</returns>
        private static GenericObject2[] ConvertToGenericObject2s(VideoWall[] videoWalls)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // Null entries in the input are turned into null generic objects by
            // ConvertToGenericObject2.
            foreach (var videoWall in videoWalls)
            {
                genericObjects.Add(ConvertToGenericObject2(videoWall));
            }

            return genericObjects.ToArray();
        }

        #endregion

        /// <summary>
        /// Converts a GenericObject to a <see cref="VideoWall" />.
        /// </summary>
        /// <param name="genericObject">the generic object</param>
        /// <returns>The <see cref="VideoWall">VideoWall</see></returns>
        private static VideoWall ConvertToVideoWall(GenericObject2 genericObject)
        {
            return ConvertToVideoWall(genericObject.Properties);
        }

        /// <summary>
        /// Converts a  GenericObjectArray to a <see cref="VideoWall" />.
        /// </summary>
        /// <param name="properties">The generic object</param>
        /// <returns>The <see cref="VideoWall">VideoWall</see></returns>
        private static VideoWall ConvertToVideoWall(ObjectProperty2[] properties)
        {

            // Properties that are absent keep their default values, such as 0 width or false
            // StatusText, so a partial update would write those defaults.
            VideoWall videoWall = new VideoWall();
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                videoWall.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");   
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                videoWall.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                videoWall.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }

            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                videoWall.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                videoWall.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "Height"))
            {
                videoWall.Height = GenericObjectHelper2.GetProperty<double>(properties, "Height");
            }

            if (GenericObjectHelper2.Contains(properties, "StatusText"))
            {
                // StatusText is a flag, read as bool.
                videoWall.StatusText = GenericObjectHelper2.GetProperty<bool>(properties, "StatusText");
            }

            if (GenericObjectHelper2.Contains(properties, "TitleBar"))
            {
                videoWall.TitleBar = GenericObjectHelper2.GetProperty<TitleBar>(properties, "TitleBar");
            }

            if (GenericObjectHelper2.Contains(properties, "Width"))
            {
                videoWall.Width = GenericObjectHelper2.GetProperty<double>(properties, "Width");
            }
            return videoWall;
        }

    }
}
