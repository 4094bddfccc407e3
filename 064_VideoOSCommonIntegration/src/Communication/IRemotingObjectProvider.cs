#pragma warning disable 1591

namespace VideoOS.Common.Integration.Communication
{
    using System;


    /// <summary>
    /// Hands out remoting objects by the singleton name used in the client configuration file.
    /// </summary>
    public interface IRemotingObjectProvider
    {
        /// <summary>
        /// The client-callable object is given by its name according to entries in the client configurationfile.
        /// </summary>
        System.MarshalByRefObject GetObject(string singletonName);
    }
}

#pragma warning restore 1591
