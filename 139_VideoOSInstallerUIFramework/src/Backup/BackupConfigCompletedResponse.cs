/*
 * Reports that a backup configuration command finished successfully, carrying the names of the
 * files it handled. The constructor turns the incoming list into an array, which is the data
 * member sent with the response, and visitors receive the instance through the accept methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{

    /// <summary>
    /// Final response to a BackupConfigCommand request sent to VideoOS Server, indicating the Request
    /// is successfully completed.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public sealed class BackupConfigCompletedResponse : CommonResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Gets the files handled.
        /// </summary>
        /// <value>
        /// The files handled.
        /// </value>
        [DataMember]
        public string[] FilesHandled { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigCompletedResponse"/> class.
        /// </summary>
        /// <param name="filesHandled">The files handled.</param>
        public BackupConfigCompletedResponse(IList<string> filesHandled)
        {
            // Cannot be null!
            if (filesHandled == null)
            {
                // A null list becomes an empty array, so FilesHandled is never null after
                // construction; passing null gives Length 0.
                FilesHandled = new string[0];
            }
            else
            {
                // ToArray takes a snapshot, so adding to or clearing the caller's list afterwards
                // does not change the response.
                FilesHandled = filesHandled.ToArray();
            }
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
            // Only the type name is returned; the file names are left out of the text.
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
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            // Dispatches to the visitor overload for completed responses once the null check above
            // has passed.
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
            await visitor.Visit(this);
        }

        #endregion
    }
}
