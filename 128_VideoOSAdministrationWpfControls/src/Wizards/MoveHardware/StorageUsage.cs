/*
 * Immutable usage figures for one storage, identified by Id: the total retention time plus the
 * used and available byte counts. The values are stored exactly as passed, with no check for
 * negative or inconsistent numbers.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class StorageUsage
	{
		private readonly Guid		m_id;
		private readonly TimeSpan	m_totalRetentionTime;
		private readonly long		m_usedBytes;
		private readonly long		m_availableBytes;

		public StorageUsage(Guid id, TimeSpan totalRetentionTime, long usedBytes, long availableBytes)
		{
			m_id					= id;
			m_totalRetentionTime	= totalRetentionTime;
			m_usedBytes				= usedBytes;
			m_availableBytes		= availableBytes;
		}

		public Guid Id
		{
			get { return m_id; }
		}

		public TimeSpan TotalRetentionTime
		{
			get { return m_totalRetentionTime; }
		}

		public long UsedBytes
		{
			get { return m_usedBytes; }
		}

		public long AvailableBytes
		{
			get { return m_availableBytes; }
		}
	}
}
