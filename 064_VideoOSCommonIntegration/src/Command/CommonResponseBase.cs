using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Common Operation base class for all responses from VideoOS Server (Task,Event,Config,...)
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class CommonResponseBase : ResponseBase
    {
        /// <summary>
        /// Accepts the specified visitor. A response that the visitor has no Visit method for
        /// reaches its NotSupported method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public virtual void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null) throw new ArgumentNullException("visitor");
            visitor.NotSupported(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public virtual Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null) throw new ArgumentNullException("visitor");
            return visitor.NotSupported(this);
        }
    }
}
