/*
 * Defines a response that carries a flag and a sequence of MsFailoverStatusData records, plus that
 * plain record type. The response goes to response visitors through the same null-checked Accept
 * and AcceptAsync pattern.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	[Serializable]
	[DataContract]
	public sealed class MsFailoverStatusResponse : CommonResponseBase
	{
		[DataMember]
		public bool InvokeFailoverStartedEvent { get; set; }

		[DataMember]
		public IEnumerable<MsFailoverStatusData> StatusResponseMessage { get; set; }

		public MsFailoverStatusResponse(bool invokeFailoverStartedEvent, IEnumerable<MsFailoverStatusData> statusResponseMessage)
		{
			InvokeFailoverStartedEvent = invokeFailoverStartedEvent;
			// The sequence reference is kept as passed, not copied. If it is a deferred query, it
			// runs only when enumerated, for example during serialization.
			StatusResponseMessage = statusResponseMessage;
		}

		/// <summary>
		/// Returns only the type name; the flag and the status records are left out of the text.
		/// </summary>
		public override string ToString()
		{
			return GetType().Name;
		}

		public override void Accept(ICommonResponseVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.Visit(this);
		}

		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
	}

	public class MsFailoverStatusData
	{
		/// <summary>
		/// The public parameterless constructor lets serializers and object initializers create an
		/// instance first and then set the string properties.
		/// </summary>
		public MsFailoverStatusData() { }

		public string Status { get; set; }
		public string StatusColor { get; set; }
		public string StatusMachineType { get; set; }

		/// <summary>
		/// A cluster node's name, state and status attribute as the cluster's status JSON gives them
		/// (the management server reads the remote node's).
		/// </summary>
		public string Name { get; set; }
		public string State { get; set; }
		public string StatusAttr { get; set; }
	}
}
