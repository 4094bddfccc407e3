using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response to a query device evidence lock sizes command.
	/// </summary>
	[Serializable]
	[DataContract]
	public class QueryDeviceEvidenceLockSizesResponse: CommonResponseBase
	{
		/// <summary>
		/// Gets Evidence lock sizes.
		/// </summary>
		[DataMember]
		public Collection<DeviceEvidenceLockSize> Sizes { get; } = new Collection<DeviceEvidenceLockSize>();


		/// <summary>
		/// Initializes a new instance of the <see cref="QueryDeviceEvidenceLockSizesResponse"/> class.
		/// </summary>
		public QueryDeviceEvidenceLockSizesResponse()
		{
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
			// A null visitor throws synchronously, before any visitor code runs.
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));
			// The call binds to the overload for this response type, so subclasses must override
			// to reach their own.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			// In this async method the null check surfaces through the awaited task, not at the
			// call.
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));
			await visitor.Visit(this);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Only the type name is returned; the collected sizes never appear in logs.
			return GetType().Name;
		}
	}
}
