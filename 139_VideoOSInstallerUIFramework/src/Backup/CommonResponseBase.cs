using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Common Operation base class for all responses from VideoOS Server (Task,Event,Config,...)
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public abstract class CommonResponseBase : ResponseBase
    {
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public abstract void Accept(ICommonResponseVisitor visitor);

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public abstract Task AcceptAsync(ICommonResponseVisitorAsync visitor);
    }
}
