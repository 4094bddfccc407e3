/*
 * Represents a reply with no content, whose arrival alone tells the receiving side that a
 * long-running command is still making progress. It carries only the token from ResponseBase and
 * reaches handlers through the synchronous or asynchronous visitor accept methods, which reject a
 * null visitor.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Empty response used to inform the message queue that there is progress during a long running command.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public sealed class HeartBeatResponse : CommonResponseBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HeartBeatResponse"/> class.
        /// </summary>
        public HeartBeatResponse()
        {
        }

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
            // Returns just the type name, since there is no content to show.
            return this.GetType().Name;
        }

        #endregion

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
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

            // Awaits the visitor's handling, so the returned task finishes only after the
            // heartbeat has been processed.
            await visitor.Visit(this);
        }
    }
}
