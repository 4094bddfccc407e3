/*
 * Holds a session's login state and login parameters. DeviceId is the only settable member.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel.CommChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    internal interface ILoginDetails
    {
        LoginState State { get; }

        Guid DeviceId { get; set; }

        LoginParams LoginParams { get; }

    }
}
