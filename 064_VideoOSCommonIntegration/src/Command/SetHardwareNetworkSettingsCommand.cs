using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will set Hardware network settings.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SetHardwareNetworkSettingsCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; private set; }

		/// <summary>
		/// Gets the hardware host name.
		/// </summary>
		[DataMember]
		public string HardwareAddress { get; private set; }

		/// <summary>
		/// Gets the hardware port number.
		/// </summary>
		[DataMember]
		public int? HardwarePort { get; private set; }

		/// <summary>
		/// Gets the hardware IP address of Default gateway.
		/// </summary>
		[DataMember]
		public string DefaultGateway { get; private set; }

		/// <summary>
		/// Gets the hardware Subnet mask.
		/// </summary>
		[DataMember]
		public string SubnetMask { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SetHardwareNetworkSettingsCommand"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="hardwareAddress">The hardware hostname or IP address.</param>
		/// <param name="hardwarePort">The hardware port number.</param>
		/// <param name="defaultGateway">The IP address of the hardware default gateway.</param>
		/// <param name="subnetMask">The Subnet mask for the hardware</param>
		public SetHardwareNetworkSettingsCommand(Guid hardwareId, string hardwareAddress, int? hardwarePort, string defaultGateway, string subnetMask)
		{
			// The values are fixed after construction; only the deserializer sets them otherwise.
			HardwareId = hardwareId;
			// Address, gateway and mask are passed on as strings without validation, so malformed
			// text is carried unchanged.
			HardwareAddress = hardwareAddress;
			// A null port is stored as null; no default port is substituted here.
			HardwarePort = hardwarePort;
			DefaultGateway = defaultGateway;
			SubnetMask = subnetMask;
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

			// The call binds to the overload for this command type.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			// The exception reaches the caller through the returned task.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			await visitor.Visit(this);
		}
	}
}
