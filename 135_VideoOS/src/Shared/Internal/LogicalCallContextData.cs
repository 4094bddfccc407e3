using System;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// LogicalCallContextData class.
	/// </summary>
	[Serializable()]
	public class LogicalCallContextData : ILogicalThreadAffinative
	{
		/// <summary>
		/// The principal attribute.
		/// </summary>
		private IPrincipal _principal;
		/// <summary>
		/// The user host address attribute.
		/// </summary>
		private string _userHostAddress;

		/// <summary>
		/// Gets the Principal.
		/// </summary>
		public IPrincipal Principal
		{
			get
			{
				// The principal sent with the call is kept as given; the class adds no checks on
				// it.
				return _principal;
			}
		}

		/// <summary>
		/// Gets the UserHostAddress.
		/// </summary>
		public string UserHostAddress
		{
			get
			{
				return _userHostAddress;
			}
		}

		/// <summary>
		/// Initializes a new instance of the LogicalCallContextData class.
		/// </summary>
		/// <param name="principal">IPrincipal object, containing the Windows account properties.</param>
		/// <param name="userHostAddress">String, containing the machine and adapter address for the client.</param>
		public LogicalCallContextData(IPrincipal principal, string userHostAddress)
		{
			// Because the class is ILogicalThreadAffinative, a value stored in the call context
			// flows with remoting calls, so both fields must be serializable.
			_principal = principal;
			_userHostAddress = userHostAddress;
		}
	}
}
