using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Simple wrapper class to define Recorder and related Hardware.
	/// </summary>
	internal sealed class RecorderHardwareRelation
	{
		/// <summary>
		/// Links one piece of hardware, by MAC address, to the recorder that owns it.
		/// </summary>
		public string Mac { get; private set; }
		public Guid RecorderId { get; private set; }

		public RecorderHardwareRelation(string mac, Guid recorderId)
		{
			Mac = mac;
			RecorderId = recorderId;
		}
	}

	/// <summary>
	/// Gathers all data required for adding a recorder to the demand list. 
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Id: {Id}")]
	internal class RecorderRequestInfo
	{
		#region Public props

		public Guid Id { get; private set; }
		public Boolean Enabled { get; set; }

		public List<IHardwareInfo> Hardware { get; private set; }
		public List<IDeviceInfo> Devices { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// The lists start empty rather than null, so callers can add to them at once; Enabled
		/// starts false until set.
		/// </summary>
		public RecorderRequestInfo(Guid recorderId)
		{
			Id = recorderId;
			Hardware = new List<IHardwareInfo>();
			Devices = new List<IDeviceInfo>();
		}
		#endregion
	}
}
