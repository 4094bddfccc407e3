/*
 * Defines a command that names a target recorder by Guid and a file by string ID and passes itself
 * to command visitors. Also holds an internal helper that turns a hash byte array into a
 * hexadecimal ID string.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class FileUploadToRecorderCommand : CommonCommandBase
    {
        [DataMember]
        public Guid RecorderId { get; private set; }

        [DataMember]
        public string FileId { get; private set; }

        public FileUploadToRecorderCommand(Guid recorderId, string fileId)
        {
            RecorderId = recorderId;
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

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
    }

	internal class UploadCommandsCommon
	{
        /// <summary>
        /// BitConverter.ToString writes each byte as two uppercase hex digits joined by dashes.
        /// Removing the dashes leaves two characters per byte, e.g. {0x0A, 0xFF} gives "0A-FF" and
        /// then "0AFF". A null array makes BitConverter throw ArgumentNullException.
        /// </summary>
        public static string GetPermanentIdFromHash(byte[] hash)
		{
			return BitConverter.ToString(hash).Replace("-", String.Empty);
		}
	}
}
