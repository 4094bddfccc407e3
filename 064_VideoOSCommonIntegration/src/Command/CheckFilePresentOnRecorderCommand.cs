/*
 * Serializable command that names a file by its FileId string, for a visitor to check on a
 * recorder. The constructor stores the ID without checks, so null or empty IDs reach the visitor
 * as given.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class CheckFilePresentOnRecorderCommand : CommonCommandBase
    {
        [DataMember]
        public string FileId { get; private set; }

        public CheckFilePresentOnRecorderCommand(string fileId)
        {
            FileId = fileId;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Like Accept, this throws ArgumentNullException for a null visitor before it dispatches
        /// anything.
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
    }
}
