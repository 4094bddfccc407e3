/*
 * Response that wraps another ResponseBase as the result of a configuration update and passes
 * itself to response visitors. The inner response is set once, in the constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public sealed class UpdateConfigurationManagerResponse : CommonResponseBase
    {
        [DataMember]
        public ResponseBase Response
        {
            get;
            private set;
        }

        /// <summary>
        /// A null inner response is accepted.
        /// </summary>
        public UpdateConfigurationManagerResponse(ResponseBase response)
        {
            Response = response;
        }

        /// <summary>
        /// Produces, for example, "UpdateConfigurationManagerResponse -&gt; X", where X is the
        /// inner response's ToString; with a null inner response it gives only the type name.
        /// </summary>
        public override string ToString()
        {
            string returnValue = GetType().Name;
            if (Response != null)
            {
                returnValue = returnValue + " -> " + Response.ToString();
            }
            return returnValue;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }
        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Response.ResponseBase.AcceptAsync(ICommonResponseVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
