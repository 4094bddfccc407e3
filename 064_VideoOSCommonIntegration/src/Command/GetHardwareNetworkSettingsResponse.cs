using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response to a GetHardwareNetworkSettings Command.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GetHardwareNetworkSettingsResponse: CommonResponseBase
	{
		/// <summary>
		/// Gets or sets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; set; }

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
		/// Initializes a new instance of the <see cref="GetHardwareNetworkSettingsResponse"/> class.
		/// </summary>
		public GetHardwareNetworkSettingsResponse()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetHardwareNetworkSettingsResponse"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="hardwareAddress">The hardware hostname or IP address.</param>
		/// <param name="hardwarePort">The hardware port number.</param>
		/// <param name="defaultGateway">The IP address of hardware default gateway.</param>
		/// <param name="subnetMask">The Subnet mask for the hardware</param>
		public GetHardwareNetworkSettingsResponse(Guid hardwareId, string hardwareAddress, int? hardwarePort, string defaultGateway, string subnetMask)
		{
			// HardwareId stays publicly settable; the other values are fixed once set here or by
			// the deserializer.
			HardwareId = hardwareId;
			// Address, gateway and mask are stored as plain strings and are not parsed. The
			// parameterless constructor leaves them all null.
			HardwareAddress = hardwareAddress;
			// A null port means no port value was supplied.
			HardwarePort = hardwarePort;
			DefaultGateway = defaultGateway;
			SubnetMask = subnetMask;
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
			// A null visitor throws before dispatch.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			// This method is not async, so the exception is thrown synchronously at the call.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// The visitor's task is returned as is and is not awaited.
			return visitor.Visit(this);
		}
	}
}
