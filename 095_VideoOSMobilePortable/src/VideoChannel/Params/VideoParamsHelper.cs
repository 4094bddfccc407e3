using VideoOS.Mobile.Portable;
using System;


namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// One of possible parameters that channel requests could got
    /// Will propelry help in command creation and parsing
    /// </summary>
    [Obsolete("VideoParamsHelper is renamed to StreamParamsHelper from release 2018R2")]
    public class VideoParamsHelper : StreamParamsHelper
    {
    }
}
