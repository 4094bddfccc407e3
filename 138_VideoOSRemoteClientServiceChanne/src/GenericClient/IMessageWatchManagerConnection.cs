using System;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// One connection to the message watch service, made by GenericClient's factory for each call
    /// and released after it.
    /// </summary>
    internal interface IMessageWatchManagerConnection : ISCHMessageWatchManager, IDisposable
    {
    }
}
