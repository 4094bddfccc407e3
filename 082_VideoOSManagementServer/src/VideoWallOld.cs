/*
 * Adapts video walls between the old viewer client data contract and VideoWall. Queries, create
 * and update pass through VideoWall, and each result is copied back into a VideoWallOld. The old
 * shape keeps width, height, status text, title bar and custom properties in a nested
 * VideoWallOptions, and the wall id in both Id and VideoWallOptions.UserDefinedId. A lookup by
 * name reads every wall the query returns and filters in memory.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The video wall as the old viewer client service sends it; the work is done by <see cref="VideoWall"/>.
    /// </summary>
    [DataContract(Name = "VideoWallInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class VideoWallOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal VideoWallOptions VideoWallOptions { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static VideoWallOld[] QueryVideoWalls(IGeminiRequestContext requestContext)
        {
            // Works in two steps: first the id list, then the walls for those ids. A null in the
            // result stays null after conversion.
            return VideoWall.QueryVideoWalls(requestContext, VideoWall.QueryVideoWallIds(requestContext)).Select(ConvertToVideoWallOld).ToArray();
        }

        internal static VideoWallOld QueryVideoWall(IGeminiRequestContext requestContext, string videoWallId)
        {
            return ConvertToVideoWallOld(VideoWall.QueryVideoWall(requestContext, videoWallId));
        }

        /// <summary>
        /// Null when no video wall that the caller may read has that name.
        /// </summary>
        internal static VideoWallOld QueryVideoWallByName(IGeminiRequestContext requestContext, string videoWallName)
        {
            // Compares with ==, so the match is ordinal and case-sensitive; if two walls share the
            // name, the first in query order wins.
            return QueryVideoWalls(requestContext).FirstOrDefault(videoWall => videoWall.Name == videoWallName);
        }

        internal static VideoWallOld CreateVideoWall(IGeminiRequestContext requestContext, VideoWallOld videoWallOld)
        {
            // The new wall's id comes from VideoWallOptions.UserDefinedId, not from Id, through
            // ConvertToVideoWall.
            return ConvertToVideoWallOld(VideoWall.CreateVideoWall(requestContext, ConvertToVideoWall(videoWallOld)));
        }

        internal static VideoWallOld UpdateVideoWall(IGeminiRequestContext requestContext, VideoWallOld videoWallOld)
        {
            // Example: a call with Id "w1" and UserDefinedId "w2" updates the wall "w1", because
            // the assignment below replaces the "w2" copied by the conversion.
            VideoWall videoWall = ConvertToVideoWall(videoWallOld);
            // The id of the call is the one that is updated; UserDefinedId only names a new wall.
            videoWall.Id = videoWallOld.Id;
            return ConvertToVideoWallOld(VideoWall.UpdateVideoWall(requestContext, videoWall));
        }

        /// <summary>
        /// UserDefinedId is filled with the wall's Id, so a wall read here and passed back to
        /// CreateVideoWall asks for the same id.
        /// </summary>
        private static VideoWallOld ConvertToVideoWallOld(VideoWall videoWall)
        {
            if (videoWall == null)
                return null;
            return new VideoWallOld
            {
                Id = videoWall.Id,
                Name = videoWall.Name,
                Description = videoWall.Description,
                CreatedDate = videoWall.CreatedDate,
                LastModified = videoWall.LastModified,
                VideoWallOptions = new VideoWallOptions
                {
                    UserDefinedId = videoWall.Id,
                    CustomProperties = videoWall.CustomProperties,
                    Width = videoWall.Width,
                    Height = videoWall.Height,
                    StatusText = videoWall.StatusText,
                    TitleBar = videoWall.TitleBar
                }
            };
        }

        /// <summary>
        /// VideoWallOptions must be set, since a null one throws NullReferenceException. The old
        /// object's Id, CreatedDate and LastModified are not copied, and the id is taken from
        /// UserDefinedId.
        /// </summary>
        private static VideoWall ConvertToVideoWall(VideoWallOld videoWallOld)
        {
            VideoWallOptions options = videoWallOld.VideoWallOptions;
            return new VideoWall
            {
                Id = options.UserDefinedId,
                Name = videoWallOld.Name,
                Description = videoWallOld.Description,
                CustomProperties = options.CustomProperties,
                Width = options.Width,
                Height = options.Height,
                StatusText = options.StatusText,
                TitleBar = options.TitleBar
            };
        }
    }

    /// <summary>
    /// The settings of a video wall in the old viewer client service.
    /// </summary>
    [DataContract(Name = "VideoWallOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class VideoWallOptions
    {
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal double Width { get; set; }
        [DataMember] internal double Height { get; set; }
        [DataMember] internal bool StatusText { get; set; }
        [DataMember] internal TitleBar TitleBar { get; set; }
    }
}
