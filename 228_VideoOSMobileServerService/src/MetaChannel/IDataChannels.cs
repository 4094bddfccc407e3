/*
 * Checks whether a stream supports data type T, taking a callback and returning an error code.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    internal interface IDataChannels
    {
        ErrorCodes DoesSupport<T>(Guid streamId, OnSupported<T> callback) where T: class;
    }
}
