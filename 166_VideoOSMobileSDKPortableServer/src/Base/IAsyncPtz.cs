using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// IAsyncPtz defines an interface that can be used to request movements for PTZ cameras.
    /// </summary>
    public interface IAsyncPtz
    {
        /// <summary> DoPtz contain all standard PTZ commands.
        /// The commands are to some extent defined in the PtzCommandTypeEnum.
        /// When making a call to this method the returned IAsyncResult should be waited on to make sure the call completed successfully.
        /// </summary>
        /// <param name="tPtzParams"> PTZ command to be executed. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        /// The result object that may be waited on to be sure the command has completed successfully.
        /// </returns>
        IAsyncResult DoPtz(PtzParams tPtzParams, OnResponse onResponse = null);

        /// <summary>
        /// Gets the PTZ presets for a specific camera.
        /// </summary>
        /// <param name="onResponse">
        /// This method is called when the result comes. If not a null value.
        /// </param>
        /// <returns>
        /// IAsyncResult that can be waited on.
        /// </returns>
        IAsyncResult GetPtzPresets(OnResponse onResponse = null);
    }
}
