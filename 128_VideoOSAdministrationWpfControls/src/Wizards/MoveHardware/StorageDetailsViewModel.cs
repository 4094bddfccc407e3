/*
 * View model for one storage's details. It holds the retention time and byte counts that
 * UpdateStorageUsage refreshes from a usage record. Setters notify only on real changes, and a
 * change to used or total bytes also notifies AvailableBytes, which is computed from both.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	public class StorageDetailsViewModel : ObjectDetailsViewModel {

		public const string PropertyTotalRetentionTime = "TotalRetentionTime";
		public const string PropertyUsedBytes = "UsedBytes";
		public const string PropertyAvailableBytes = "AvailableBytes";
		public const string PropertyTotalAvailableBytes = "TotalAvailableBytes";
		public const string PropertyDevicesAttached = "DevicesAttached";

		private TimeSpan? m_totalRetentionTime;
		private long? m_usedBytes;
		private long? m_totalAvailableBytes;

		/// <summary>
		/// Kept for IsDefault; the base class receives the same details with the Storage object
		/// type.
		/// </summary>
		private readonly StorageDetails m_details;

		public StorageDetailsViewModel(StorageDetails details) : base(details, ObjectType.Storage) {
			m_details = details;
		}

		public TimeSpan? TotalRetentionTime {
			get {
				return m_totalRetentionTime;
			}
			private set {
				if (Equals(m_totalRetentionTime, value)) {
					return;
				}
				m_totalRetentionTime = value;
				OnPropertyChanged(PropertyTotalRetentionTime);
			}
		}

		public bool IsDefault {
			get {
				return m_details.IsDefaultStorage;
			}
		}

		public long? UsedBytes {
			get {
				return m_usedBytes;
			}
			private set {
				if (m_usedBytes == value) {
					return;
				}
				m_usedBytes = value;
				OnPropertyChanged(PropertyUsedBytes);
				OnPropertyChanged(PropertyAvailableBytes);
			}
		}

		public long? TotalAvailableBytes {
			get {
				return m_totalAvailableBytes;
			}
			private set {
				if (m_totalAvailableBytes == value) {
					return;
				}
				m_totalAvailableBytes = value;
				OnPropertyChanged(PropertyTotalAvailableBytes);
				OnPropertyChanged(PropertyAvailableBytes);
			}
		}

		/// <summary>
		/// Returns null when either count is unknown, or when both are zero. For example, total 500
		/// and used 200 give 300, while total 0 and used 0 give null.
		/// </summary>
		public long? AvailableBytes {
			get {
				if(m_totalAvailableBytes.HasValue == false || m_usedBytes.HasValue == false) {
					return null;
				}
				if(m_totalAvailableBytes == 0 && m_usedBytes == 0) {
					return null;
				}
				return m_totalAvailableBytes.Value - m_usedBytes.Value;
			}
		}

		/// <summary>
		/// A null usage clears all three values. A usage record with a different Id is ignored, and
		/// the current values stay as they were.
		/// </summary>
		internal void UpdateStorageUsage(StorageUsage usage) {
			if (usage == null) {
				TotalRetentionTime = null;
				UsedBytes = null;
				TotalAvailableBytes = null;
				return;
			}
			if(usage.Id == Id) {
				TotalRetentionTime = usage.TotalRetentionTime;
				UsedBytes = usage.UsedBytes;
				// The record's AvailableBytes feeds TotalAvailableBytes; this class's
				// AvailableBytes is total minus used.
				TotalAvailableBytes = usage.AvailableBytes;
			}
		}
	}
}
