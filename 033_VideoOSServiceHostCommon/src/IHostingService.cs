/*
 * Contract for a group of WCF service hosts that are opened, closed and disposed together.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VideoOS.ServiceHost.Common
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    /// <summary>
    /// Interface for the base class for wcf services to open them.
    /// </summary>
    public interface IHostingService : IDisposable
    {
        IEnumerable<ServiceHost> Hosts { get; }
        void Open();
        void Close();
    }
}
