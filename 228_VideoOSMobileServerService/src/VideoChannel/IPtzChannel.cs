/*
 * Holds a channel's settable PTZ parameters and its list of preset names.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IPtzChannel
    {
        PtzParams PtzParams { get; set; }

        List<string> PtzPresets { get; }
    }
}
