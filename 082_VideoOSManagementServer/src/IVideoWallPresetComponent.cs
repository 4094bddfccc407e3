using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains all the video wall preset related public methods.
    /// </summary>
    public interface IVideoWallPresetComponent : IDisposable
    {
        /// <summary>
        /// Create a new video wall preset
        /// </summary>
        /// <param name="videoWallId">Videowall preset creation done for</param>
        /// <param name="videoWallPreset">New videowall preset object</param>
        /// <param name="sessionId">Session guid</param>
        void CreateVideoWallPreset(string videoWallId, VideoWallPreset videoWallPreset, Guid sessionId);
        /// <summary>
        /// Delete a video wall preset
        /// </summary>
        /// <param name="videoWallPresetId">Videowall preset to delete</param>
        /// <param name="sessionId">Session guid</param>
        void DeleteVideoWallPreset(string videoWallPresetId, Guid sessionId);
        /// <summary>
        /// Get a videowall id from an videowall preset id
        /// </summary>
        /// <param name="videoWallPresetId">Preset id to get videowall id from</param>
        /// <returns>Guid for found Videowall.</returns>
        string GetVideoWallId(string videoWallPresetId);
        /// <summary>
        /// Query a video wall preset
        /// </summary>
        /// <param name="videoWallPresetId">Videowall preset guid to fetch</param>
        /// <returns>Videowall preset object</returns>
        VideoWallPreset QueryVideoWallPreset(string videoWallPresetId);
        /// <summary>
        /// Query the ids for all presets directly under a videowall
        /// </summary>
        /// <param name="videoWallId">Videowall guid to fetch preset ids from</param>
        /// <returns>Ids of video wall presets.</returns>
        string[] QueryVideoWallPresetIds(string videoWallId);
        /// <summary>
        /// Query videowall presets by given Ids.
        /// </summary>
        /// <param name="videoWallPresetIds">List of videowall presetIds to fetch</param>
        /// <returns>List of video wall presets.</returns>
        VideoWallPreset[] QueryVideoWallPresetsByIds(string[] videoWallPresetIds);

        /// <summary>
        /// Queries all videowall presets by video wall ids.
        /// </summary>
        /// <param name="videoWallIds">The video wall ids.</param>
        /// <returns>IEnumerable&lt;VideoWallPreset&gt;.</returns>
        IEnumerable<VideoWallPreset> QueryVideoWallPresetsByVideoWallIds(Guid[] videoWallIds);

        /// <summary>
        /// Update a video wall preset.
        /// </summary>
        /// <param name="videoWallPreset">Video wall preset to update</param>
        /// <param name="sessionId">Session guid.</param>
        void UpdateVideoWallPreset(VideoWallPreset videoWallPreset, Guid sessionId);
    }
}
