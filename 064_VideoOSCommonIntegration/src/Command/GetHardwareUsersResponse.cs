using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response to a GetHardwareUsersCommand Command.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GetHardwareUsersResponse: CommonResponseBase
	{
		/// <summary>
		/// Gets or sets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; set; }

		/// <summary>
		/// Gets the hardware users.
		/// </summary>
		[DataMember]
		public Collection<HardwareUser> HardwareUsers { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GetHardwareUsersResponse"/> class.
		/// </summary>
		public GetHardwareUsersResponse()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetHardwareUsersResponse"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="hardwareUsers">The hardware users.</param>
		public GetHardwareUsersResponse(Guid hardwareId, IList<HardwareUser> hardwareUsers)
		{
			// HardwareId stays settable after construction.
			HardwareId = hardwareId;
			// Collection<T> built from an IList wraps that list without copying it, so later
			// changes to the caller's list show through. A null list throws here. The
			// parameterless constructor leaves HardwareUsers null.
			HardwareUsers = new Collection<HardwareUser>(hardwareUsers);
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
			// This method is not async, so a null visitor throws synchronously at the call.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// The visitor's task is returned directly and is not awaited here.
			return visitor.Visit(this);
		}
	}
}
