using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using VideoOS.Common.Integration.Extensions;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will upload files to the server.
	/// </summary>
	[Serializable]
	[DataContract]
	public class FileUploadCommand : CommonCommandBase
	{
		/// <summary>
		/// Gets the Storage.
		/// </summary>
		/// <value>
		/// The Storage.
		/// </value>
		[DataMember]
		public IServerFileStorageEntry Storage { get; private set; }

		/// <summary>
		/// Gets the upload progress reporter.
		/// </summary>
		/// <value>
		/// The upload progress reporter.
		/// </value>
		public IProgress<int> UploadProgress { get; private set; }

		/// <summary>
		/// Gets or sets UploadError.
		/// </summary>
		/// <value>
		/// The upload error.
		/// </value>
		public FileUploadError UploadError { get; set; }

		/// <summary>
		/// Gets or sets the upload error message.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileUploadCommand"/> class.
		/// </summary>
		/// <param name="storage"> Storage instance.</param>
		public FileUploadCommand(IServerFileStorageEntry storage)
		{
			// Storage is not checked here. GetPermanentId dereferences it, so a null storage fails
			// only when the id is requested.
			Storage = storage;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FileUploadCommand"/> class.
		/// </summary>
		/// <param name="storage">Storage instance.</param>
		/// <param name="uploadProgress">The upload progress reporter.</param>
		public FileUploadCommand(IServerFileStorageEntry storage, IProgress<int> uploadProgress)
		{
			Storage = storage;
			// UploadProgress is not a DataMember, so data contract serialization does not carry
			// it. It is null after deserialization and when the one-argument constructor is used.
			UploadProgress = uploadProgress;
		}
		/// <summary>
		/// When implemented by a class, executes the strongly typed code indirectly
		/// so the handler can call the method that is appropriate for the command type.
		/// (See http://en.wikipedia.org/wiki/Visitor_pattern).
		/// <seealso cref="Message.Message.Accept(IMessageVisitor)"/>
		/// </summary>
		/// <param name="visitor">The visitor that will accept this message.</param>
		public override void Accept(ICommandVisitor visitor)
		{
			if (visitor == null)
			{
				// Null is rejected before dispatch, so a visitor is never called without a target.
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// In an async method this exception is stored in the returned task rather than thrown
			// at the call.
			await visitor.Visit(this);
		}

		/// <summary>
		/// Return PermanentId of the attached file, derived from the SHA256 hash of its content.
		/// </summary>
		/// <returns>The permanent id.</returns>
		public string GetPermanentId()
		{
			// Each call opens a new stream and disposes it, so the whole content is read again
			// every time and cost grows with file size.
			using (Stream s = Storage.CreateStream())
			{
				return UploadCommandsCommon.GetPermanentIdFromHash(StreamExtensions.GetSHA256Hash(s));
			}
		}
	}
}
