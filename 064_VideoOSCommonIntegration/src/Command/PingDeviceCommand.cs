using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will ping the IP address 
	/// </summary>
	[Serializable]
	[DataContract]
	public class PingDeviceCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the device address to ping.
		/// </summary>
		[DataMember]
		public string DeviceAddress { get; private set; }

		/// <summary>
		/// Gets the recorderid of the recording server to ping from.
		/// </summary>
		[DataMember]
		public Guid RecorderId { get; private set; }

		/// <summary>
		/// Gets the ping timeout.
		/// </summary>
		[DataMember]
		public TimeSpan Timeout { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PingDeviceCommand"/> class.
		/// </summary>
		/// <param name="deviceAddress">The device address to ping.</param>
		/// <param name="recorderId">The recorderid of the recording server to ping from.</param>
		/// <param name="timeout">The ping timeout.</param>
		public PingDeviceCommand(string deviceAddress, Guid recorderId, TimeSpan timeout)
		{
			// The address is stored as given, with no null or format check.
			DeviceAddress = deviceAddress;
			RecorderId = recorderId;
			// No range check is made, so a zero or negative TimeSpan is carried unchanged.
			Timeout = timeout;
		}

		/// <inheritdoc />
		public override void Accept(ICommandVisitor visitor)
		{
			// A null visitor throws before dispatch.
			if (visitor == null)
				throw new ArgumentNullException(nameof(visitor));

			// The call binds to the overload for this command type.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			// The exception reaches the caller through the returned task.
			if (visitor == null)
				throw new ArgumentNullException(nameof(visitor));

			await visitor.Visit(this);
		}
	}
}
