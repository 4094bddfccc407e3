using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace VideoOS.Common.Integration 
{
	/// <summary>
	/// MarshalByRefObject with infinite lifetime
	/// </summary>
	public class MarshalByRefObjectLifeTime : MarshalByRefObject 
	{
		/// <summary>
		/// MarshalByRefObject with infinite lifetime
		/// </summary>
		public MarshalByRefObjectLifeTime() : base()
		{
		}

		/// <summary>
		/// This method is used to establish a lifetime service for the object. It overrides
		/// MarshalByRefObject.
		/// </summary>
		/// <returns>Returns an object of type ILease used to control the lifetime policy for this instance.</returns>
		public override object InitializeLifetimeService()
		{
			ILease lease = (ILease)base.InitializeLifetimeService();
			return SetLeaseTimeOuts(lease);
		}

		/// <summary>
		/// This method is used to establish a lifetime service for the object. It is currently called from
		/// the InitializeLifetimeService method in instances where this class is relevant.
		/// </summary>
		/// <param name="lease"></param>
		/// <returns>Returns an object of type ILease used to control the lifetime policy for this instance.</returns>

		public static ILease SetLeaseTimeOuts(ILease lease)
		{
			if (lease == null)
				throw new ArgumentNullException("lease");

			// Timeouts can only be changed while the lease is still Initial; later calls return
			// the lease unchanged.
			if (lease.CurrentState == LeaseState.Initial)
			{
				//If no change is made for X minutes then client can renew
				lease.InitialLeaseTime = TimeSpan.FromMinutes(MARSHALINITIALLEASETIME);
				//If client is NOT sponsored. amount of time to wait for sponsor. Probably not necessary.
				lease.SponsorshipTimeout = TimeSpan.FromMinutes(MARSHALSPONSORSHIPTIMEOUT);
				//This is the amount of time the lease is reset with after a method call
				lease.RenewOnCallTime = TimeSpan.FromMinutes(MARSHALRENEWONCALLTIME);
			}

			return lease;
		}

		private const int MARSHALINITIALLEASETIME = 60; //How old should the remote object be before client is allowed to renew it?
		private const int MARSHALSPONSORSHIPTIMEOUT = 2; //My time to wait for the sponsor
		private const int MARSHALRENEWONCALLTIME = 10; //This is the amount of time the lease is reset with after a method call
	}
}
