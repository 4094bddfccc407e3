/*
 * Serves a "get banners" command by filling it with the banner list for the current user, taken
 * from the shared BannerManager. The command also gets a state id in its return parameters. Any
 * exception is logged and reported as InternalServerError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.MetaChannel;
using Command = VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelBanners
    {
        protected readonly ICommChannelUserContext UserContext;

        public CommChannelBanners(ICommChannelUserContext userContext)
        {
            UserContext = userContext;
        }

        public ErrorCodes ProcessCommandGetBanners(Command command, string channelId, IInputResponse iResponse)
        {
            var result = ErrorCodes.NoError;

            try
            {
                IList<SerializableItem> banners;
                // A null user context is passed to BannerManager as an empty user name.
                result = BannerManager.Instance.GetBanners(UserContext == null ? string.Empty : UserContext.UserName, out banners);
                if (result == ErrorCodes.NoError)
                    command.Items = banners.ToList();
                command.GetDictionary(Command.ParamsType.ReturnParameter)["BannerChangesStateId"] = BannerManager.Instance.BannerChangesStateId.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                // An exception thrown after GetBanners overrides its result code.
                result = ErrorCodes.InternalServerError;
            }

            return result;
        }
    }
}
