using System;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// The last known status of one instance of a failover server.
	/// </summary>
	internal sealed class FailoverServerInstanceInformation
	{
		public FailoverServerInstanceInformation(FailoverServerStatusEventArgs status)
		{
			Instance = status.Instance;
			InFailover = status.InFailover;
			FailingId = status.FailingId;
		}

		public int Instance { get; }

		public bool InFailover { get; }

		/// <summary>The recorder that the instance stands in for while in failover.</summary>
		public Guid FailingId { get; }
	}
}
