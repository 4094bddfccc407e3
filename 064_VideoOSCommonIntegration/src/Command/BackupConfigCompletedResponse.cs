using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The BackupConfigCompletedResponse class contain a response if the <see cref="BackupConfigCommand"/> successfully has performed a requested action
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class BackupConfigCompletedResponse : CommonResponseBase
    {
        /// <summary>
        /// Gets the list of files that was handled
        /// </summary>
        [DataMember]
        public string[] FilesHandled { get; private set; }

        /// <summary>
        /// Initializes a new instance of the BackupConfigCompletedResponse class.
        /// </summary>
        /// <param name="filesHandled">The list of files that was touched</param>
        public BackupConfigCompletedResponse(IList<string> filesHandled)
        {
            // A null list becomes an empty array, so readers of FilesHandled never have to test
            // for null.
            if (filesHandled == null)
            {
                FilesHandled = new string[0];
            }
            else
            {
                // The list is copied, so later changes to the caller's list do not alter this
                // response.
                FilesHandled = filesHandled.ToArray();
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Only the type name is printed; the file list stays out of logs.
            return GetType().Name;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
