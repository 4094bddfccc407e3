using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response to a FirmwareUpgradeCommand command.
	/// </summary>
	[Serializable]
	[DataContract]
	public sealed class FirmwareUpgradeSuccessResponse : CommonResponseBase
	{
		/// <summary>
		/// Gets or sets the new firmware version.
		/// </summary>
		[DataMember]
		public string NewFirmwareVersion { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FirmwareUpgradeSuccessResponse"/> class.
		/// </summary>
		/// <param name="newFirmwareVersion">The new firmware version as <see cref="string"/>.</param>
		public FirmwareUpgradeSuccessResponse(string newFirmwareVersion)
		{
			// The version is kept as an opaque string and is not parsed. It is publicly settable,
			// so it can change after construction.
			NewFirmwareVersion = newFirmwareVersion;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Only the type name is returned; the new version never appears in logs.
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
			// A null visitor throws synchronously before dispatch.
			if (visitor == null)
				throw new ArgumentNullException(nameof(visitor));
			// The call binds to the overload for this response type.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			// In this async method the exception is carried by the returned task.
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));
			// Awaiting passes on any failure from the visitor's task.
			await visitor.Visit(this);
		}
	}
}
