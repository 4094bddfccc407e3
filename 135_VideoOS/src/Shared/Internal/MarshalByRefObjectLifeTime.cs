using System;
using System.Runtime.Remoting.Lifetime;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// Base class for remoted objects whose lease is set by SetLeaseTimeOuts instead of the
	/// remoting defaults.
	/// </summary>
	public class MarshalByRefObjectLifeTime: MarshalByRefObject
	{
		public MarshalByRefObjectLifeTime(): base()
		{
		}


		public override object InitializeLifetimeService()
		{
			return MarshalByRefObjectLifeTime.SetLeaseTimeOuts((ILease)base.InitializeLifetimeService());
		}

		public static ILease SetLeaseTimeOuts(ILease lease)
		{
			// New objects have LeaseState of INITIAL, existing objects have ACTIVE
			if (lease.CurrentState == LeaseState.Initial)
			{
				// The object lives 60 minutes at first, and each call extends the lease to at
				// least 10 minutes. Sponsors get 2 minutes to reply.
				lease.InitialLeaseTime = TimeSpan.FromMinutes(60);   // We keep calling base methods as refresh call on this.
				lease.SponsorshipTimeout = TimeSpan.FromMinutes(2);
				lease.RenewOnCallTime = TimeSpan.FromMinutes(10);
			}
			return lease;
		}
	}
}
