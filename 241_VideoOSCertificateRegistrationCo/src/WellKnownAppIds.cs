using System;
using System.Collections.Generic;
namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Contains well-known app ids
    /// </summary>
    public static class WellKnownAppIds
    {
        /// <summary>
        /// The Server Api service app id
        /// </summary>
        public static readonly Guid ServerApiService = Guid.Parse("9172FFF6-FA78-4E6B-8C3D-2FDFE21E0606");

        /// <summary>
        /// The Recorder Api service app id
        /// </summary>
        public static readonly Guid RecorderApiService = Guid.Parse("327A57CD-4A77-4022-BA4F-E6BF5AF3F751");

        /// <summary>
        /// The Data Collector service app id
        /// </summary>
        public static readonly Guid DataCollectorService = Guid.Parse("F0DC5445-D3C6-40C8-9DB9-2E5CEA7561B7");

        /// <summary>
        /// The Failover server's Api service app id
        /// </summary>
        public static readonly Guid FailoverApiService = Guid.Parse("EE97FE20-5CA3-444D-9E33-529B67C87CEF");

        /// <summary>
        /// Gets a collection with the id of all known well known service app id
        /// </summary>
        public static IReadOnlyCollection<Guid> All { get { return new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(new Guid[] 
        { ServerApiService, RecorderApiService, DataCollectorService, FailoverApiService }); } }
    }
}
