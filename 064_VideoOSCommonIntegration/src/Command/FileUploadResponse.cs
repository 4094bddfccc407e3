using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response to a upload file command.
	/// </summary>
	[Serializable]
	[DataContract]
	public sealed class FileUploadResponse : CommonResponseBase
	{
		/// <summary>
		/// Gets or sets the storage id.
		/// </summary>
		[DataMember]
		public string StorageId { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileUploadResponse"/> class.
		/// </summary>
		/// <param name="storageId">The storage id.</param>
		public FileUploadResponse(string storageId)
		{
			// StorageId is publicly settable, so it can be replaced after construction.
			StorageId = storageId;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Only the type name is returned, so logs show no storage id.
			return GetType().Name;
		}

		/// <summary>
		/// Implement this function to allow extension stuff to operate on your response like this:
		/// <pre><code>
		/// // This is extension code:
		/// visitor.Visit(new MyResponseSubType());
		/// <br/>
		/// // This is basically what happens once your response gets delivered to it's destination:
		/// public override void Accept(ICommonResponseVisitor visitor)
		/// {
		///   visitor.Visit(this);
		/// }
		/// </code></pre>
		/// </summary>
		/// <param name="visitor">The response visitor.</param>
		public override void Accept(ICommonResponseVisitor visitor)
		{
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));
			// The call binds at compile time to the Visit overload for FileUploadResponse; each
			// response type needs its own override to reach its overload.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));
			await visitor.Visit(this);
		}
	}
}
