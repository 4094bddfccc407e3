using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will setup the hardware with specified user.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SetupInitialHardwareUserCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the Recorder id.
		/// </summary>
		[DataMember]
		public Guid RecorderId { get; private set; }

		/// <summary>
		/// Gets the hardware Uri.
		/// </summary>
		[DataMember]
		public Uri HardwareUri { get; private set; }

		/// <summary>
		/// Gets the driver number.
		/// </summary>
		[DataMember]
		public int DriverNumber { get; private set; }

		/// <summary>
		/// Gets the hardware user.
		/// </summary>
		[DataMember]
		public HardwareUser HardwareUser { get; private set; }

		/// <summary>
		/// Gets the https port to be used in outbound traffic for the secured origin to be added.
		/// </summary>
		/// <remarks>
		/// When this value is set to not <c>null</c> and hardware uri uses https scheme, this port number will be used.
		/// In case hardware is using https scheme and this value is <c>null</c>, hardware uri port value will be used.
		/// In case hardware uri uses whatever other different than https scheme, this property value will be ignored.
		/// </remarks>
		[DataMember]
		public int? SecurePort { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupInitialHardwareUserCommand"/> class.
		/// </summary>
		/// <param name="recorderId">The recorder id (GUID).</param>
		/// <param name="hardwareUri">Hardware address Uri.</param>
		/// <param name="driverNumber">Driver number.</param>
		/// <param name="hardwareUser">The initial user to setup.</param>
		/// <param name="httpsPort">The https port to be used in outbound traffic for the secured origin to be added.</param>
		public SetupInitialHardwareUserCommand(Guid recorderId, Uri hardwareUri, int driverNumber, HardwareUser hardwareUser, int? httpsPort)
		{
			RecorderId = recorderId;
			// Neither the URI nor the user is checked for null.
			HardwareUri = hardwareUri;
			DriverNumber = driverNumber;
			// HardwareUser is a class, so the command holds the caller's instance. Later edits to
			// that object show through; the HardwareUser copy constructor gives an independent
			// one.
			HardwareUser = hardwareUser;
			// The httpsPort argument becomes SecurePort. No range check is made, so zero, negative
			// or out-of-range values are stored as given.
			SecurePort = httpsPort;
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
			// A null visitor throws before dispatch.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// The call binds to the Visit overload for this command type.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// Exceptions here, including the null check above, reach the caller through the
			// returned task.
			await visitor.Visit(this);
		}
	}
}
