/*
 * Subclasses of the configuration DataSet's table adapters that override the array form of Update.
 * Most of them throw NotSupportedException on any call, so saving that table through them fails.
 * The forcing adapters that accept rows walk them in array order and choose by RowState: Added
 * rows go to the single-row Update or to ForceInsert, Deleted rows to ForceDelete with their
 * Original key, Modified rows to ForceUpdate, and other states are skipped; two of them throw on
 * Deleted or Modified rows instead. They return the summed row count, and a ForceDelete or
 * ForceUpdate that reports zero rows raises DBConcurrencyException, as a DataAdapter does. The
 * device group adapters first replace the array with what PrepareForUpdate returns.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
	using System;

	/// <summary>
	/// Every call throws, even with a null or empty array, so any save that reaches this adapter
	/// fails. The message uses GetType().Name, so a class deriving from this one is reported under
	/// its own name.
	/// </summary>
	public class MatrixTableAdapterForce : MatrixTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			// String.Format runs with InvariantCulture, so the message text does not depend on the
			// current thread's culture.
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class CompressorsTableAdapterForce : CompressorsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class ExternalPluginsTableAdapterForce : ExternalPluginsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class RegisteredServersTableAdapterForce : RegisteredServersTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class NotificationProfilesTableAdapterForce : NotificationProfilesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class NotificationTypesTableAdapterForce : NotificationTypesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class NotificationSettingsTableAdapterForce : NotificationSettingsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Writes device rows in array order and returns the total rows affected. A null or empty array
	/// returns 0 without calling any adapter method.
	/// </summary>
	public class DevicesTableAdapterForce : DevicesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			// The foreach casts each element to DevicesRow, so a row from another table throws
			// InvalidCastException. Unchanged and Detached rows fall to default and add nothing.
			foreach (ConfigurationDataSet.DevicesRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						// Added rows go to the single-row Update overload rather than to a Force
						// method. Whatever count it returns is added to result, with no zero check
						// here.
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						// A deleted row only exposes its Original version; reading the current
						// IDDevice would throw DeletedRowInaccessibleException.
						string IDDevice_Original = row.GetIDDevice(System.Data.DataRowVersion.Original);
						rowsAffected = this.ForceDelete(IDDevice_Original);
						// When the delete matches nothing, the exception carries this row. Rows
						// earlier in the array have already been passed to the adapter by then.
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						string Presets_MF_cloned;
						// Typed DataSet properties throw on DBNull, so Presets and Settings are
						// checked with their Is...Null methods first and passed on as null.
						Presets_MF_cloned = row.IsPresetsNull()?null:row.Presets;
						string Settings_MF_cloned;
						Settings_MF_cloned = row.IsSettingsNull()?null:row.Settings;
						// The key IDDevice is passed last with its current value. If IDDevice
						// itself was changed from A to B, ForceUpdate is given B.
						rowsAffected = this.ForceUpdate(row.LastModified, row.IDHardware, row.Name, row.Description, row.Location, row.DeviceType, row.Enabled, Settings_MF_cloned, Presets_MF_cloned, row.Shortcut, row.MulticastEnabled, row.Streams, row.DeviceIndex, row.SubType, row.FailoverLiveOnly, row.DisableOnFailover, row.PtzManualSessionTimeout, row.PtzReservedSessionTimeout, row.PtzExtendedManualSessionTimeout, row.EdgeTrackId, row.GisPointString, row.ShortName, row.Icon, row.CoverageDirection, row.CoverageDepth, row.CoverageFieldOfView, row.IDDevice);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Same flow as the device adapter, but the key is the pair IDDevice and IDDeviceLinked.
	/// </summary>
	public class DeviceLinksTableAdapterForce : DeviceLinksTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.DeviceLinksRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						string IDDevice_Original = row.GetIDDevice(System.Data.DataRowVersion.Original);
						string IDDeviceLinked_Original = row.GetIDDeviceLinked(System.Data.DataRowVersion.Original);
						// Both parts of the composite key come from the Original version, in the
						// order device, then linked device.
						rowsAffected = this.ForceDelete(IDDevice_Original, IDDeviceLinked_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						// Only LastModified and Priority are written; both key columns are passed
						// with their current values.
						rowsAffected = this.ForceUpdate(row.LastModified, row.Priority, row.IDDevice, row.IDDeviceLinked);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Same dispatch as the device adapter, keyed on IDHardware.
	/// </summary>
	public class HardwareTableAdapterForce : HardwareTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.HardwareRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						string IDHardware_Original = row.GetIDHardware(System.Data.DataRowVersion.Original);
						rowsAffected = this.ForceDelete(IDHardware_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						string EventSettings_MF_cloned;
						// EventSettings, Settings, VendorProductID and CameraData are the columns
						// mapped from DBNull to null here; the others are read straight from the
						// typed properties.
						EventSettings_MF_cloned = row.IsEventSettingsNull()?null:row.EventSettings;
						string Settings_MF_cloned;
						Settings_MF_cloned = row.IsSettingsNull()?null:row.Settings;
						string VendorProductID_MF_cloned;
						VendorProductID_MF_cloned = row.IsVendorProductIDNull()?null:row.VendorProductID;
						System.Nullable<int> HostedHardware_id_MF_cloned;
						// HostedHardware_id is an int column, so its null case needs an int?. The
						// else branch only assigns default(int?), which is null.
						if (!row.IsHostedHardware_idNull()) HostedHardware_id_MF_cloned = new System.Nullable<int>(row.HostedHardware_id); else {
							System.Nullable<int> __dummy_3_initializer_value; 
							__dummy_3_initializer_value = default(System.Nullable<int>);
							HostedHardware_id_MF_cloned = __dummy_3_initializer_value;
						}
						string CameraData_MF_cloned;
						CameraData_MF_cloned = row.IsCameraDataNull()?null:row.CameraData;
						// The arguments are positional, so their order must match ForceUpdate's
						// parameter list; Settings comes before EventSettings here, the reverse of
						// the order they are read above. The current IDHardware goes last as the
						// key.
						rowsAffected = this.ForceUpdate(row.LastModified, row.IDHardwareDriver, row.Name, row.Description, row.URI, row.LoginID, row.EncryptedPassword, row.IDRecorder, row.Enabled, row.C18NDigest, Settings_MF_cloned, EventSettings_MF_cloned, VendorProductID_MF_cloned, row.DriverNumber, row.DriverProxyName, HostedHardware_id_MF_cloned, CameraData_MF_cloned, row.EdgeSettings, row.SubType, row.IDHardware);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Throws on every call, like the matrix adapter.
	/// </summary>
	public class HardwareBlockTableAdapterForce : HardwareBlockTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Supports inserts only. For [Added, Unchanged, Added] the result is 2.
	/// </summary>
	public class HardwareDefinitionTableAdapterForce : HardwareDefinitionTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.HardwareDefinitionRow row in dataRows) {
				switch (row.RowState) {
					case System.Data.DataRowState.Added : {
						// The return value of ForceInsert is discarded, so result counts the Added
						// rows sent, one each, not the rows the database reports.
						this.ForceInsert(row.C18NDigest, row.Definition);
						result++;
						break;
					}
					case System.Data.DataRowState.Deleted : {
						// A Deleted or Modified row throws when reached, after the Added rows
						// before it were already inserted. For [Added, Deleted], the first row is
						// inserted and then the call throws.
						throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																					 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																					 this.GetType().Name));
					}
					case System.Data.DataRowState.Modified : {
						throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																					 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																					 this.GetType().Name));
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	public class HardwareDriverRecorderTableAdapterForce : HardwareDriverRecorderTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class PatrollingProfilesTableAdapterForce : PatrollingProfilesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Accepts only new rows, which go to the single-row Update. The first Deleted or Modified row
	/// throws, after the rows before it have been handled.
	/// </summary>
	public class DevicePrivacyMaskTableAdapterForce : DevicePrivacyMaskTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.DevicePrivacyMaskRow row in dataRows) {
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted :
					case System.Data.DataRowState.Modified :
						throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																					 "The table adapter '{0}' does not support forcing updates (modifiy or delete) - but the corresponding table contains changes.",
																					 this.GetType().Name));
					default :
						break;
				}
			}
			return result;
		}
	}

	public class RecordersTableAdapterForce : RecordersTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Same flow as the device adapter, keyed on the pair IDDevice and IDRecorderPlugin.
	/// </summary>
	public class RecorderPluginDeviceTableAdapterForce : RecorderPluginDeviceTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.RecorderPluginDeviceRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						string IDDevice_Original = row.GetIDDevice(System.Data.DataRowVersion.Original);
						string IDRecorderPlugin_Original = row.GetIDRecorderPlugin(System.Data.DataRowVersion.Original);
						rowsAffected = this.ForceDelete(IDDevice_Original, IDRecorderPlugin_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						// LastModified is the row's own value. The key pair is taken from the
						// current version, while the delete branch above uses the Original
						// version.
						rowsAffected = this.ForceUpdate(row.LastModified, row.ProcessOrder, row.Settings, row.Enabled, row.IDDevice, row.IDRecorderPlugin);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Deletes by the row's recording storage id but updates by its device id, both read from the
	/// Original version.
	/// </summary>
	public class RecordingStorageDeviceTableAdapterForce : RecordingStorageDeviceTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						// The delete key is the original recording storage id, not the device id.
						string recordingstorage_id_Original = row.GetRecordingStorageId(System.Data.DataRowVersion.Original);
						rowsAffected = this.ForceDelete(recordingstorage_id_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						// The update is matched on the original device_id while the current
						// device_id is written. A row moved from device A to device B therefore
						// writes B to the record found by A.
						string device_id_Original = row.GetDeviceId(System.Data.DataRowVersion.Original);
						// The timestamp is DateTime.UtcNow at the moment of the call, not a value
						// from the row, so each updated record gets the time it was written.
						rowsAffected = this.ForceUpdate(row.recordingstorage_id, row.device_id, row.recording_enabled, row.recording_framerate, row.prebuffer_enabled, row.prebuffer_seconds, row.prebuffer_in_memory, row.edgestorage_enabled, row.edgestorage_playback, row.record_keyframes, row.manual_timeout_enabled, row.manual_timeout, row.record_on_related_devices, DateTime.UtcNow, device_id_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	public class RecordingStorageTableAdapterForce : RecordingStorageTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class ArchiveStorageTableAdapterForce : ArchiveStorageTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Same flow as the device adapter, keyed on the pair IDDeviceGroup and IDDevice.
	/// </summary>
	public class DeviceGroupMembersTableAdapterForce : DeviceGroupMembersTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null || dataRows.Length == 0)
				return result;

			foreach (ConfigurationDataSet.DeviceGroupMembersRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						string IDDevice_Original = row.GetIDDevice(System.Data.DataRowVersion.Original);
						string IDDeviceGroup_Original = row.GetIDDeviceGroup(System.Data.DataRowVersion.Original);
						// ForceDelete takes the group id first and the device id second, the
						// reverse of the order the two are read in.
						rowsAffected = this.ForceDelete(IDDeviceGroup_Original, IDDevice_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						// Only LastModified is written; IDDeviceGroup and IDDevice are passed with
						// their current values to find the record.
						rowsAffected = this.ForceUpdate(row.LastModified, row.IDDeviceGroup, row.IDDevice);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	public class DeviceDataDistributionTableAdapterForce : DeviceDataDistributionTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Unlike the other forcing adapters, a null array throws ArgumentNullException here. An empty
	/// one still returns 0 before PrepareForUpdate is called.
	/// </summary>
	public class DeviceGroupsTableAdapterForce : DeviceGroupsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null) {
				throw new System.ArgumentNullException("dataRows");
			}
			if (dataRows.Length == 0)
				return result;
			// From here on the loop uses the array PrepareForUpdate returns, so that array's order
			// decides the order of the writes below.
			dataRows = PrepareForUpdate(dataRows);

			foreach (ConfigurationDataSet.DeviceGroupsRow row in dataRows) {
				int rowsAffected = 0;
				switch (row.RowState) {
					case System.Data.DataRowState.Added :
						result += this.Update((System.Data.DataRow)row);
						break;
					case System.Data.DataRowState.Deleted : {
						string IDDeviceGroup_Original = row.GetIDDeviceGroup(System.Data.DataRowVersion.Original);
						rowsAffected = this.ForceDelete(IDDeviceGroup_Original);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the DeleteCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					case System.Data.DataRowState.Modified : {
						string IDParentDeviceGroup_MF_cloned;
						// IDParentDeviceGroup may be DBNull, which is passed on as null.
						IDParentDeviceGroup_MF_cloned = row.IsIDParentDeviceGroupNull()?null:row.IDParentDeviceGroup;
						// The current IDDeviceGroup goes last as the key.
						rowsAffected = this.ForceUpdate(row.LastModified, IDParentDeviceGroup_MF_cloned, row.DeviceType, row.Name, row.Description, row.BuiltIn, row.AutoInsertNew, row.IsUserControlled, row.IDDeviceGroup);
						if (rowsAffected == 0)
							throw new System.Data.DBConcurrencyException("Concurrency violation: the UpdateCommand affected 0 of the expected 1 records.", null, new System.Data.DataRow[] { row });
						result += rowsAffected;
						break;
					}
					default :
						break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Not a forcing adapter: it keeps the base adapter's update logic and only passes the rows
	/// through PrepareForUpdate first.
	/// </summary>
	public class DeviceGroupsTableAdapterWithSortedUpdate : DeviceGroupsTableAdapter {

		public override int Update(System.Data.DataRow[] dataRows) {
			int result = 0;
			if (dataRows == null) {
				throw new System.ArgumentNullException("dataRows");
			}
			if (dataRows.Length == 0)
				return result;

			dataRows = PrepareForUpdate(dataRows);
			// Calls base.Update rather than this.Update, which would call this override again
			// without end.
			return base.Update(dataRows);
		}

	}

	public class EventTypesTableAdapterForce : EventTypesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class LicenseTableAdapterForce : LicenseTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class RecorderPluginsTableAdapterForce : RecorderPluginsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class RegisteredDeviceTypesTableAdapterForce : RegisteredDeviceTypesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class RulesTableAdapterForce : RulesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class RuleVariablesTableAdapterForce : RuleVariablesTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class SystemSettingsTableAdapterForce : SystemSettingsTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	public class TimeProfileTableAdapterForce : TimeProfileTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// NotSupportedException is not a DBConcurrencyException, so a caller that catches only
	/// concurrency failures from the forcing adapters will not catch the exception thrown here.
	/// </summary>
	public class HostingServerTableAdapterForce : HostingServerTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}

	/// <summary>
	/// Throws on every call, like the other adapters that support no forced updates.
	/// </summary>
	public class HostedHardwareTableAdapterForce : HostedHardwareTableAdapter {
		public override int Update(System.Data.DataRow[] dataRows) {
			throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
																		 "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.",
																		 this.GetType().Name));
		}
	}
}
