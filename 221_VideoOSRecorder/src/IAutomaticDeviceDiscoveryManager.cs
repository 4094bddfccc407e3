using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface to automatic discovery system - holds a queue of automatic discovery responses until a PSIM Integration client requests and clears them.
    /// Designed to only hold data temporarily.
    /// </summary>
    public interface IAutomaticDeviceDiscoveryManager
    {
        /// <summary>
        /// Query all pending discovery responses.
        /// Calling this will remove them as well.
        /// </summary>
        /// <returns>Array of discovery responses</returns>
        IEnumerable<AutomaticScanResult> QueryDiscoveries();
    }

    /// <summary>
    /// Interface to automatic discovery system holding the queue of discovery responses - only used internally for communication with a web api.
    /// </summary>
    public interface IAutomaticDiscoveryQueue
    {
        /// <summary>
        /// Adding a discovery response to the queue. 
        /// </summary>
        /// <param name="data"></param>
        void AddDiscovery(string data);

        /// <summary>
        /// Query all pending discovery responses.
        /// </summary>
        /// <returns>Discovery responses</returns>
        IEnumerable<AutomaticScanResult> QueryDiscoveries();
    }
}
