using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for querying directories
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerFileSystemResponseQueryDirectories : ServerFileSystemResponse
    {
        /// <summary>
        /// Existing directories
        /// </summary>
        [DataMember]
        public string[] Directories { get; internal set; }

        /// <summary>
        /// Create a successfull response
        /// </summary>
        /// <param name="directories">Existing directories</param>
        public ServerFileSystemResponseQueryDirectories(string[] directories) 
            : base(ServerFileSystemOperation.QueryDirectories)
        {
            // Directories is set only on success; failed responses leave it null.
            Directories = directories;
        }


        /// <summary>
        /// Create an unsuccessfull response
        /// </summary>
        /// <param name="status">Status of operation</param>
        /// <param name="message">Message for info</param>
        public ServerFileSystemResponseQueryDirectories(ServerFileSystemResponseStatus status, string message)
            : base(ServerFileSystemOperation.QueryDirectories, status, message)
        {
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
