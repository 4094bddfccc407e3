using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for VideoWallPreset
    /// </summary>
    [EntityName("VideoWallPreset")]
    class VideoWallPresetGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query VideoWallPreset
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="id">Identifier of object</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // Returns null when the preset is missing or its wall is not readable.
            return ConvertToGenericObject2(VideoWallPreset.QueryVideoWallPreset(requestContext, id));
        }

        /// <summary>
        /// Query VideoWallPresets
        /// </summary>
        /// <param name="ids">Identifiers of the VideoWallPresets</param>
        /// <param name="requestContext">Request Context</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // The result can hold fewer entries than ids, because unreadable presets are filtered
            // out.
            return ConvertToGenericObject2s(VideoWallPreset.QueryVideoWallPresetsByIds(requestContext, ids));
        }

        /// <summary>
        /// Query VideoWallPreset Identifiers
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="parentEntityName">Parent entity name</param>
        /// <param name="parentId">Parent Identifier</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Presets are listed only under a VideoWall parent. Any other combination returns
            // null.
            if (parentEntityName == "VideoWall" && entityName == "VideoWallPreset")
                return VideoWallPreset.QueryVideoWallPresetIds(requestContext, parentId);
            return null;
        }

        /// <summary>
        /// Create a VideoWallPreset object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="properties">Properties of the object</param>
        /// <param name="customProperties">Custom properties (should be null)</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            VideoWallPreset videoWallPreset = ConvertToVideoWallPreset(properties);
            videoWallPreset.CustomProperties = customProperties;
            // VideoWallId must be among the properties. It names the wall the preset is created
            // under and whose permission is checked.
            string videoWallId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallId");
            return ConvertToGenericObject2(VideoWallPreset.CreateVideoWallPreset(requestContext, videoWallId, videoWallPreset));
        }

        /// <summary>
        /// Update a VideoWallPreset object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="genericObject">New object delta</param>
        /// <param name="customProperties">Custom properties (should be null)</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties missing from the delta stay at their defaults. CustomProperties is always
            // replaced by the argument.
            VideoWallPreset videoWallPreset = ConvertToVideoWallPreset(genericObject);
            videoWallPreset.CustomProperties = customProperties;
            return ConvertToGenericObject2(VideoWallPreset.UpdateVideoWallPreset(requestContext, videoWallPreset));
        }

        /// <summary>
        /// Delete a VideoWallPreset object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="id">The ID of the VideoWallPreset</param>
        /// <param name="clientVersion">Client version</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            VideoWallPreset.DeleteVideoWallPreset(requestContext, id);
        }

        #region Convertors
        /// <summary>
        /// The property names must match those read by ConvertToVideoWallPreset so that values
        /// survive a round trip. A null preset becomes null.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(VideoWallPreset videoWallPreset)
        {
            if (videoWallPreset == null)
                return null;

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", videoWallPreset.Id));
            properties.Add(new ObjectProperty2("Name", videoWallPreset.Name));
            properties.Add(new ObjectProperty2("Description", videoWallPreset.Description));
            properties.Add(new ObjectProperty2("CreatedDate", videoWallPreset.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", videoWallPreset.LastModified));
            properties.Add(new ObjectProperty2("VideoWallId", videoWallPreset.VideoWallId));

            List<RelationProperty> relations = new List<RelationProperty>();
            relations.Add(new RelationProperty("VideoWall", videoWallPreset.VideoWallId));

            return new GenericObject2(videoWallPreset.Id, "VideoWallPreset", properties.ToArray(), relations.ToArray());
        }

        private static GenericObject2[] ConvertToGenericObject2s(VideoWallPreset[] videoWallPresets)
        {
            List<GenericObject2> videoWallPresetsList = new List<GenericObject2>();
            // Throws NullReferenceException if videoWallPresets is null.
            foreach (VideoWallPreset videoWallPreset in videoWallPresets)
            {
                videoWallPresetsList.Add(ConvertToGenericObject2(videoWallPreset));
            }

            return videoWallPresetsList.ToArray();
        }

        private static VideoWallPreset ConvertToVideoWallPreset(GenericObject2 genericObject)
        {
            return ConvertToVideoWallPreset(genericObject.Properties);
        }

        /// <summary>
        /// Only properties that are present are set, and unknown names are ignored, so partial
        /// deltas are accepted.
        /// </summary>
        private static VideoWallPreset ConvertToVideoWallPreset(ObjectProperty2[] properties)
        {
            VideoWallPreset videoWallPreset = new VideoWallPreset();
            if (GenericObjectHelper2.Contains(properties, "Id"))
                videoWallPreset.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            if (GenericObjectHelper2.Contains(properties, "Name"))
                videoWallPreset.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            if (GenericObjectHelper2.Contains(properties, "Description"))
                videoWallPreset.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
                videoWallPreset.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
                videoWallPreset.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            if (GenericObjectHelper2.Contains(properties, "VideoWallId"))
                videoWallPreset.VideoWallId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallId");
            return videoWallPreset;
        }
        #endregion
    }
}
