/*
 * Pairs a failover message with an optional sequence of extra strings, and offers shared
 * ready-made results for the invalid and unassigned messages.
 */
using System.Collections.Generic;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Failover.Service
{
    internal class FailoverMessageResult
    {
        public FailoverMessage Response { get; }
        public IEnumerable<string> AdditionalData { get; }

        /// <summary>
        /// Leaves AdditionalData null, so readers must allow for a missing sequence.
        /// </summary>
        public FailoverMessageResult(FailoverMessage response)
            :this(response, null)
        {
        }

        public FailoverMessageResult(FailoverMessage response, IEnumerable<string> additionalData)
        {
            Response = response;
            AdditionalData = additionalData;
        }

        /// <summary>
        /// Each is one shared instance, and its get-only properties cannot be changed after
        /// creation.
        /// </summary>
        public static FailoverMessageResult Invalid { get; } = new FailoverMessageResult(FailoverMessage.INVALID);
        public static FailoverMessageResult Unassigned { get; } = new FailoverMessageResult(FailoverMessage.UNASSIGNED);
    }

}
