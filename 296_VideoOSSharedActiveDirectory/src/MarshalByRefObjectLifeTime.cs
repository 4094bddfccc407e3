/*
 * Gives remoted objects derived from this class a two-minute initial lease, sponsorship timeout
 * and renewal time per call.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace VideoOS.Shared.ActiveDirectory
{
	public class MarshalByRefObjectLifeTime : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return SetLeaseTimeOuts((ILease)base.InitializeLifetimeService());
		}

		public static ILease SetLeaseTimeOuts(ILease lease)
		{
			// Lease times can be changed only while the lease is still in its initial state.
			if (lease.CurrentState == LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.FromMinutes(2);
				lease.SponsorshipTimeout = TimeSpan.FromMinutes(2);
				lease.RenewOnCallTime = TimeSpan.FromMinutes(2);
			}
			return lease;
		}
	}
}
