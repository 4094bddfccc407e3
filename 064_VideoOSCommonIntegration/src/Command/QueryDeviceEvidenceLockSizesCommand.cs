using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will query device evidence lock sizes from server with specific evidence lock id.
	/// </summary>
	[Serializable]
	[DataContract]
	public class QueryDeviceEvidenceLockSizesCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets or sets EvidenceLockId.
		/// </summary>
		[DataMember]
		public Guid EvidenceLockId { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="QueryDeviceEvidenceLockSizesCommand"/> class.
		/// </summary>
		public QueryDeviceEvidenceLockSizesCommand()
		{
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
			// A null visitor throws synchronously here, before any dispatch.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// Passing this statically typed selects the visitor overload for this command type;
			// without the override the base type's overload would be chosen.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			if (visitor == null)
			{
				// Because the method is async, this exception reaches the caller through the
				// returned task.
				throw new ArgumentNullException(nameof(visitor));
			}

			await visitor.Visit(this);
		}
	}

	/// <summary>
	/// DeviceEvidenceLockSize.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DeviceEvidenceLockSize
	{
		/// <summary>
		/// Gets DeviceId.
		/// </summary>
		[DataMember]
		public Guid DeviceId { get; private set; }

		/// <summary>
		/// Gets Size.
		/// </summary>
		[DataMember]
		public long Size { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceEvidenceLockSize"/> class.
		/// </summary>
		/// <param name="deviceId">The device id of the evidence lock.</param>
		/// <param name="size">The size.</param>
		public DeviceEvidenceLockSize(Guid deviceId, long size)
		{
			// The setters are private, so DeviceId and Size change only here or through the
			// deserializer.
			DeviceId = deviceId;
			Size = size;
		}
	}
}
