using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.VmoClient;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// A failover server as the management server configures it, with the statuses that its
	/// instances last sent.
	/// </summary>
	internal sealed class FailoverServerInformation
	{
		private DateTime _lastStatusTime = DateTime.MinValue;

		public FailoverServerInformation(FailoverServer failoverServer)
		{
			Id = failoverServer.Id;
			Name = failoverServer.Name;
			HostName = failoverServer.HostName;
			UdpPort = failoverServer.UdpPort;
			Enabled = failoverServer.Enabled;
			HotStandbyRecorderId = failoverServer.HotStandbyRecorderId;
			FailoverGroupId = failoverServer.ParentFailoverServerGroup?.Id ?? Guid.Empty;
			Sequence = failoverServer.Position;
			MediaDatabaseLocation = failoverServer.DatabasePath;
		}

		public Guid Id { get; }
		public string Name { get; private set; }
		public string HostName { get; private set; }
		public int UdpPort { get; private set; }
		public bool Enabled { get; private set; }
		public Guid HotStandbyRecorderId { get; private set; }
		public Guid FailoverGroupId { get; private set; }

		/// <summary>The server's place in its group.</summary>
		public int Sequence { get; private set; }

		public string MediaDatabaseLocation { get; private set; }

		/// <summary>The statuses last received, by instance.</summary>
		public Dictionary<int, FailoverServerInstanceInformation> FailoverServerInstanceInformation { get; } = new Dictionary<int, FailoverServerInstanceInformation>();

		/// <summary>
		/// Whether a status came from the server within twice the time in which it sends one.
		/// </summary>
		public bool IsResponding => DateTime.UtcNow - _lastStatusTime < FailoverConfig.Instance.Failover.FailoverServerResponseTime + FailoverConfig.Instance.Failover.FailoverServerResponseTime;

		/// <summary>
		/// Takes the configuration of another copy of this server and keeps the statuses received.
		/// </summary>
		public void AssignFailoverServer(FailoverServerInformation failoverServer)
		{
			Name = failoverServer.Name;
			HostName = failoverServer.HostName;
			UdpPort = failoverServer.UdpPort;
			Enabled = failoverServer.Enabled;
			HotStandbyRecorderId = failoverServer.HotStandbyRecorderId;
			FailoverGroupId = failoverServer.FailoverGroupId;
			Sequence = failoverServer.Sequence;
			MediaDatabaseLocation = failoverServer.MediaDatabaseLocation;
		}

		public void UpdateStatus(FailoverServerStatusEventArgs status)
		{
			FailoverServerInstanceInformation[status.Instance] = new FailoverServerInstanceInformation(status);
			_lastStatusTime = status.Time;
		}

		public bool GetIsHandlingFailover(Guid recorderId)
		{
			return FailoverServerInstanceInformation.Values.Any(i => i.InFailover && i.FailingId == recorderId);
		}
	}
}
