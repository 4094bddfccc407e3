using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains all the Videowall related public methods.
    /// </summary>
    internal interface IVideoWallComponent : IDisposable
    {
        /// <summary>
        /// Create a videowall.
        /// </summary>
        /// <param name="videoWall">Videowall to create</param>
        /// <param name="userSid">Id of the creating user</param>
        void CreateVideoWall(VideoWall videoWall, string userSid);
        /// <summary>
        /// Query videowall by videowallId.
        /// </summary>
        /// <param name="videoWallId">Guid of the video wall to fetch</param>
        /// <returns>Returns a videowall object.</returns>
        VideoWall QueryVideoWall(string videoWallId);
        /// <summary>
        /// Query video walls by an array of videowallIds.
        /// </summary>
        /// <param name="videoWallIds">Guid array of video walls to fetch</param>
        /// <returns>Returns a list of videowall objects.</returns>
        VideoWall[] QueryVideoWallsByIds(string[] videoWallIds);
        /// <summary>
        /// Update a videowall object.
        /// </summary>
        /// <param name="videoWall">The videowall to update</param>
        /// <param name="sessionId">Session guid</param>
        void UpdateVideoWall(VideoWall videoWall, Guid sessionId);
        /// <summary>
        /// Delete a videowall by given id.
        /// </summary>
        /// <param name="videoWallId">Guid of the video all to delelete</param>
        /// <param name="sessionId">Session guid</param>
        void DeleteVideoWall(string videoWallId, Guid sessionId);
#pragma warning disable SA1600
        /// <summary>
        /// Ids are returned as strings, matching the string ids taken by QueryVideoWall and
        /// QueryVideoWallsByIds. UpdateVideoWall and DeleteVideoWall take a session id, while
        /// CreateVideoWall takes the creating user's sid instead.
        /// </summary>
        string[] QueryVideoWallIds();
#pragma warning restore SA1600

    }
}
