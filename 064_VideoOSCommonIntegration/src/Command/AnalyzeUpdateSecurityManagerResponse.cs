/*
 * Wraps a ResponseBase so that it can travel through response visitors. The inner response has a
 * private setter, so after construction only deserialization can set it.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public sealed class AnalyzeUpdateSecurityManagerResponse : CommonResponseBase
    {
        [DataMember]
        public ResponseBase Response { get; private set; }

        public AnalyzeUpdateSecurityManagerResponse(ResponseBase response)
        {
            Response = response;
        }

        /// <summary>
        /// Returns the type name, followed by " -&gt; " and the inner response's own text when
        /// there is one, e.g. "AnalyzeUpdateSecurityManagerResponse -&gt; X". When the response is
        /// null, only the type name comes back.
        /// </summary>
        public override string ToString()
        {
            string result = GetType().Name;

            if (Response != null)
            {
                result += " -> " + Response;
            }

            return result;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
    }
}
