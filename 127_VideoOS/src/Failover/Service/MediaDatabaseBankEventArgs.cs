/*
 * Event data pairing a recorder Guid with a storage location string, both set once in the
 * constructor and exposed only through getters.
 */
using System;


namespace VideoOS.Failover.Service
{


	public class MediaDatabaseBankEventArgs : EventArgs
	{
		private Guid recorderId;
		private string storageLocation;

		/// <summary>
		/// Stores both arguments unchecked, so a null location or Guid.Empty reaches handlers as
		/// given.
		/// </summary>
		public MediaDatabaseBankEventArgs(Guid recorderId, string storageLocation)
		{
			this.recorderId = recorderId;
			this.storageLocation = storageLocation;
		}

		public Guid RecorderId
		{
			get
			{
				return recorderId;
			}
		}
		public string StorageLocation
		{
			get
			{
				return storageLocation;
			}
		}
	}
}
