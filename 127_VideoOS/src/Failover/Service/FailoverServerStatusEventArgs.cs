using System;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// A status that a failover server instance sent over UDP: whether it is in failover, and for
	/// which recorder.
	/// </summary>
	internal sealed class FailoverServerStatusEventArgs : EventArgs
	{
		public FailoverServerStatusEventArgs(Guid id, int instance, DateTime time, bool inFailover, Guid failingId, string hostName, ushort port)
		{
			Id = id;
			Instance = instance;
			Time = time;
			InFailover = inFailover;
			FailingId = failingId;
			HostName = hostName;
			Port = port;
		}

		/// <summary>The id of the failover server that sent the status.</summary>
		public Guid Id { get; }

		/// <summary>The instance of that failover server (its recorders taking over).</summary>
		public int Instance { get; }

		/// <summary>The local UTC time at which the status was received.</summary>
		public DateTime Time { get; }

		public bool InFailover { get; }

		/// <summary>The recorder that the instance stands in for.</summary>
		public Guid FailingId { get; }

		public string HostName { get; }

		public ushort Port { get; }
	}
}
