/*
 * Holds one settable platform `TimeInterval` value and contains no logic of its own.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Common
{
    class TimeIntervalData
    {
        public VideoOS.Platform.Util.TimeInterval TimeInterval { get; set; }
    }
}
