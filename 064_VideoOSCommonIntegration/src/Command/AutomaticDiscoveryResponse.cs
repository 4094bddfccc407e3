using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response containing details about discovered devices.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AutomaticDiscoveryResponse : CommonResponseBase
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="discoveredDevices">List of discovered devices.</param>
        public AutomaticDiscoveryResponse(IEnumerable<AutomaticScanResult> discoveredDevices)
        {
            // The sequence is stored as given, without copying, so later changes to the source
            // show through.
            DiscoveredDevices = discoveredDevices;
        }

        /// <summary>
        /// List of discovered devices.
        /// </summary>
        [DataMember]
        public IEnumerable<AutomaticScanResult> DiscoveredDevices { get; private set; }

        /// <summary>
        /// Output info
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the type name is returned; the device list and credentials are left out of the
            // text.
            return GetType().Name;
        }

        /// <summary>
        /// Accepts a response visitor.
        /// </summary>
        /// <param name="visitor">The visitor instance which should visit this instance.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // Double dispatch: the visitor gets the concrete response type without a type check.
            if (visitor == null) throw new ArgumentNullException("visitor");

            visitor.Visit(this);
        }
    }
}
