/*
 * Describes one login session. Login and Validate report ErrorCodes, while State and UserContext
 * expose the outcome. The user name, password, ADUser flag and two-step verification provider name
 * describe who is logging in.
 */
using Newtonsoft.Json;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Notifications;
using VideoOS.Mobile.Server.Service.TwoStepsVerification;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    public interface ILoginProvider
    {
        ErrorCodes Login();
        ErrorCodes Validate();
        LoginState State { get; }

        UserContext UserContext { get; }

        string UserName { get; }
        string Password { get; }

        bool ADUser { get; }

        string TsvProviderName { get; }

    }
}
