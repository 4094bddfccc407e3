/*
 * Carries the final reply to a backup configuration command when the requesting client canceled
 * it, with no data beyond the token inherited from ResponseBase. Its two accept methods hand the
 * instance to a synchronous or asynchronous response visitor, whose overload for this type decides
 * how the cancellation is handled.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Final response to a BackupConfigCommand request sent to VideoOS Server, indicating that the request
    /// has been canceled by the requesting client.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public sealed class BackupConfigAbortedResponse : CommonResponseBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigAbortedResponse"/> class.
        /// </summary>
        public BackupConfigAbortedResponse()
        { }

        #endregion

        #region Object members

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns only the runtime type name, so log output shows which response arrived but
            // none of its content.
            return GetType().Name;
        }

        #endregion

        #region ResponseBase members

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws here, before dispatch, instead of failing later with a null
            // reference inside the visitor call.
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            // The returned task completes when the visitor's handling of this response completes,
            // so exceptions from the visitor reach whoever awaits AcceptAsync.
            await visitor.Visit(this);
        }
        #endregion
    }
}
