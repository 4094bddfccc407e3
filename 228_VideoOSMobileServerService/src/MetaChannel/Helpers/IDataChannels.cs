/*
 * Checks whether a stream supports data of type T. It takes an OnSupported<T> callback and returns
 * the result as ErrorCodes.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    internal interface IDataChannels
    {
        ErrorCodes DoesSupport<T>(System.Guid streamId, OnSupported<T> callback) where T : class;
    }
}
