using System;
using System.Collections.Generic;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    public interface ISyncServer
    {
        /// <summary>
        /// Call to verify that this server is alive. 
        /// </summary>
        GetServerStatusResponse GetServerStatus(TimeSpan timeout);

        /// <summary>
        /// Transfer device specific settings from the client to the server
        /// </summary>
        bool ApplySettings(Dictionary<string, string> settings, TimeSpan timeout);

        /// <summary>
        /// Get a Json string with a specific configuration from a device driver.
        /// </summary>
        GetConfigurationResponse GetConfiguration(string name, Guid id, TimeSpan timeout);
    }


    /// <summary>
    /// Channel Interface for objects that want to --  change request and receive any new or updated VideoFrames 
    /// posted by the device driver
    /// </summary>
    public interface ISyncVideo
    {
        /// <summary>
        /// Each stream call takes its own timeout and reports the outcome only as a bool, so a
        /// false result does not say why it failed.
        /// </summary>
        bool ChangeStream(VideoParams tVideoParams, TimeSpan timeout);
        bool PauseStream(TimeSpan timeout);
        bool ResumeStream(TimeSpan timeout);
        bool RequestNextFrame(TimeSpan timeout);
    }

    /// <summary>
    /// Frame received sychronously
    /// </summary>
    /// <param name="frame"></param>
    public delegate void OnVideoFrame(VideoFrame frame);

    /// <summary>
    /// Async implementation of Video channel
    /// </summary>
    public interface IVideo
    {
        /// <summary>
        /// The setter replaces the whole delegate, so combine with += to keep existing handlers. A
        /// null value leaves no handler to receive frames.
        /// </summary>
        OnVideoFrame NewFrame { get; set; }

    }

    /// <summary>
    /// Async implementation of Video 
    /// </summary>
    public interface IVideoSub
    {
        /// <summary>
        /// Takes no timeout and returns nothing, unlike RequestNextFrame on the synchronous
        /// interface.
        /// </summary>
        void GetNextFrame();
    }
}
