using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// One configuration change: the item that changed and how.
	/// </summary>
	[Serializable]
	public class SystemConfigurationChangedDetails
	{
		/// <summary>
		/// Creates the details of a change of the item.
		/// </summary>
		public SystemConfigurationChangedDetails(FQID fqid, ChangeType changeType)
		{
			FQID = fqid;
			ChangeType = changeType;
		}

		/// <summary>The item that changed.</summary>
		public FQID FQID { get; }

		/// <summary>Whether the item was added, updated or deleted.</summary>
		public ChangeType ChangeType { get; }
	}

	/// <summary>
	/// Data of the <see cref="MessageId.System.SystemConfigurationChangedDetailsIndication"/> message: the changes it tells of.
	/// </summary>
	[Serializable]
	public class SystemConfigurationChangedDetailsIndicationData
	{
		/// <summary>
		/// Creates the data of the changes.
		/// </summary>
		public SystemConfigurationChangedDetailsIndicationData(List<SystemConfigurationChangedDetails> details)
		{
			Details = details;
		}

		/// <summary>The changes.</summary>
		public List<SystemConfigurationChangedDetails> Details { get; }
	}
}
