using System;

using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Data
{
    /// <summary>
    /// Feature updates event
    /// </summary>
    public class FeatureEventArgs : System.EventArgs
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="configHost"></param>
        public FeatureEventArgs(EventServer.Common.Domain.ConfigHost configHost)
        {
            ConfigHost = configHost;
        }

        /// <summary>
        /// The confighost
        /// </summary>
        public EventServer.Common.Domain.ConfigHost ConfigHost { get; private set; }
    }
}
