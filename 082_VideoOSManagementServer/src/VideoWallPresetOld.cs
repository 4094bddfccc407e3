/*
 * Adapts video wall presets between the old viewer client data contract and VideoWallPreset, the
 * same way VideoWallOld does for walls. Every call goes through VideoWallPreset, and results are
 * copied back into VideoWallPresetOld, whose nested VideoWallPresetOptions holds the custom
 * properties and a copy of the id. A lookup by name first finds the wall by name, then lists that
 * wall's presets and filters them in memory.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The video wall preset as the old viewer client service sends it; the work is done by <see cref="VideoWallPreset"/>.
    /// </summary>
    [DataContract(Name = "VideoWallPresetInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class VideoWallPresetOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal VideoWallPresetOptions VideoWallPresetOptions { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static VideoWallPresetOld[] QueryVideoWallPresets(IGeminiRequestContext requestContext, string videoWallId)
        {
            string[] ids = VideoWallPreset.QueryVideoWallPresetIds(requestContext, videoWallId);
            // Fetches the ids first, then the presets for those ids; a null stays null after
            // conversion.
            return VideoWallPreset.QueryVideoWallPresetsByIds(requestContext, ids).Select(ConvertToVideoWallPresetOld).ToArray();
        }

        internal static VideoWallPresetOld QueryVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            return ConvertToVideoWallPresetOld(VideoWallPreset.QueryVideoWallPreset(requestContext, videoWallPresetId));
        }

        /// <summary>
        /// Null when the caller can read no video wall of that name, or it has no preset of that name.
        /// </summary>
        internal static VideoWallPresetOld QueryVideoWallPresetByName(IGeminiRequestContext requestContext, string videoWallName, string videoWallPresetName)
        {
            VideoWallOld videoWall = VideoWallOld.QueryVideoWallByName(requestContext, videoWallName);
            if (videoWall == null)
                return null;
            // Compares names with ==, ordinal and case-sensitive, and the wall name is matched the
            // same way. When preset names repeat, the first preset in query order wins.
            return QueryVideoWallPresets(requestContext, videoWall.Id).FirstOrDefault(preset => preset.Name == videoWallPresetName);
        }

        internal static VideoWallPresetOld CreateVideoWallPreset(IGeminiRequestContext requestContext, string videoWallId, VideoWallPresetOld videoWallPresetOld)
        {
            VideoWallPreset videoWallPreset = ConvertToVideoWallPreset(videoWallPresetOld);
            // Replaces the Id that ConvertToVideoWallPreset copied, so a new preset takes its id
            // from UserDefinedId. Example: an object with Id "p1" and UserDefinedId "p2" creates
            // "p2", while UpdateVideoWallPreset with the same object updates "p1".
            videoWallPreset.Id = videoWallPresetOld.VideoWallPresetOptions.UserDefinedId;
            return ConvertToVideoWallPresetOld(VideoWallPreset.CreateVideoWallPreset(requestContext, videoWallId, videoWallPreset));
        }

        internal static VideoWallPresetOld UpdateVideoWallPreset(IGeminiRequestContext requestContext, VideoWallPresetOld videoWallPresetOld)
        {
            // Unlike create, the id used here is the old object's Id, and UserDefinedId is
            // ignored.
            return ConvertToVideoWallPresetOld(VideoWallPreset.UpdateVideoWallPreset(requestContext, ConvertToVideoWallPreset(videoWallPresetOld)));
        }

        /// <summary>
        /// Delete and activate need no conversion and go to VideoWallPreset by id.
        /// </summary>
        internal static void DeleteVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            VideoWallPreset.DeleteVideoWallPreset(requestContext, videoWallPresetId);
        }

        internal static void ActivateVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            VideoWallPreset.ActivateVideoWallPreset(requestContext, videoWallPresetId);
        }

        /// <summary>
        /// UserDefinedId is set equal to Id, so a preset read here and passed back to create asks
        /// for the same id.
        /// </summary>
        private static VideoWallPresetOld ConvertToVideoWallPresetOld(VideoWallPreset videoWallPreset)
        {
            if (videoWallPreset == null)
                return null;
            return new VideoWallPresetOld
            {
                Id = videoWallPreset.Id,
                Name = videoWallPreset.Name,
                Description = videoWallPreset.Description,
                CreatedDate = videoWallPreset.CreatedDate,
                LastModified = videoWallPreset.LastModified,
                VideoWallPresetOptions = new VideoWallPresetOptions { UserDefinedId = videoWallPreset.Id, CustomProperties = videoWallPreset.CustomProperties }
            };
        }

        /// <summary>
        /// VideoWallPresetOptions must be set, or reading CustomProperties throws
        /// NullReferenceException. CreatedDate and LastModified are not copied.
        /// </summary>
        private static VideoWallPreset ConvertToVideoWallPreset(VideoWallPresetOld videoWallPresetOld)
        {
            return new VideoWallPreset
            {
                Id = videoWallPresetOld.Id,
                Name = videoWallPresetOld.Name,
                Description = videoWallPresetOld.Description,
                CustomProperties = videoWallPresetOld.VideoWallPresetOptions.CustomProperties
            };
        }
    }

    /// <summary>
    /// The settings of a video wall preset in the old viewer client service.
    /// </summary>
    [DataContract(Name = "VideoWallPresetOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class VideoWallPresetOptions
    {
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
    }
}
