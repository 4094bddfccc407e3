using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using VideoOS.Common.Configuration;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// Provides those methods that query the data about tasks.
  /// </summary>
  internal sealed class TaskComponent: GeminiResourceComponent, ITaskComponent
  {
    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public Task[] QueryTasksByRecordingServer(string recordingServerId)
    {
      // Every database call runs inside ExecuteRetryable, so a delegate may run more than once.
      // Anything it changes outside its own scope has to give the same result when it is run
      // again.
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_tasks_by_recording_server");
        this.BindGuidType("@recordingServerId", recordingServerId);

        var reader = ExecuteReader();

        var result = new List<Task>();
        while (reader.Read()) result.Add(TaskColumns.Bind(reader, RequestContext.GetEncryptionService().SymmetricEncryption));
        // The procedure has to return exactly one result set; a second one is treated as a
        // database/configuration mismatch and the whole query fails.
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public Task[] QueryTasksByParentRecordingServer(string recordingServerId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_tasks_by_parent_recording_server");
        this.BindGuidType("@recordingServerId", recordingServerId);

        var reader = ExecuteReader();

        var result = new List<Task>();
        while (reader.Read()) result.Add(TaskColumns.Bind(reader, RequestContext.GetEncryptionService().SymmetricEncryption));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public Task[] QueryTasksForManagementServer()
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_tasks_for_management_server");

        var reader = ExecuteReader();

        var result = new List<Task>();
        while (reader.Read()) result.Add(TaskColumns.Bind(reader, RequestContext.GetEncryptionService().SymmetricEncryption));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public Task QueryTask(string taskId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_task_by_id");
        // long.Parse throws FormatException or OverflowException for an id that is not numeric or
        // is out of range, before any database work. Invariant culture keeps the parsing the same
        // whatever the server locale is.
        this.BindLong("@pkid", long.Parse(taskId, NumberStyles.Integer, CultureInfo.InvariantCulture));

        var reader = ExecuteReader();

        // When no row matches the id, null is returned and no exception is thrown.
        if (!reader.Read()) return null;

        var result = TaskColumns.Bind(reader, RequestContext.GetEncryptionService().SymmetricEncryption);
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result;
      });
    }

    /// <summary>
    ///     Implementation of TaskComponent
    /// </summary>
    public Task[] QueryTasksByIds(string[] taskIds)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_tasks_by_ids");
        // The ids go in as a single table-valued parameter, so one round trip covers the whole
        // set. Ids with no matching row are left out without error, and the result may be in a
        // different order from the input.
        this.BindIdTable("@pkids", taskIds);

        var reader = ExecuteReader();

        var result = new List<Task>();
        while (reader.Read()) result.Add(TaskColumns.Bind(reader, RequestContext.GetEncryptionService().SymmetricEncryption));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public long[] QueryTasksIds(string recordingServerId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_task_ids_by_target");
        this.BindGuidType("@target_id", recordingServerId);

        var reader = ExecuteReader();

        var result = new List<long>();
        while (reader.Read()) result.Add(TaskIdColumn.Bind(reader));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    /// Query task ids for all targets. Note that the recording server Session is monitoring all tasks for ExecuteOnRecordingServer.
    /// </summary>
    public long[] QueryAllTasksIds()
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_all_task_ids");

        var reader = ExecuteReader();

        var result = new List<long>();
        while (reader.Read()) result.Add(TaskIdColumn.Bind(reader));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public long[] QueryTasksIds(Task.TaskType taskType, string recordingServerId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("query_task_ids_by_target_and_type");
        this.BindGuidType("@target_id", recordingServerId);
        // The enum is turned into the string the database stores for it; the same mapping is used
        // in reverse when rows are read, so the two must stay in step.
        this.BindString("@type", DatabaseTaskTypeStrings.TaskTypeToTaskTypeDb(taskType), 100);

        var reader = ExecuteReader();

        var result = new List<long>();
        while (reader.Read()) result.Add(TaskIdColumn.Bind(reader));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public void RequestStopTask(string taskId)
    {
      Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("request_stop_on_task");
        this.BindLong("@pkid", long.Parse(taskId, NumberStyles.Integer, CultureInfo.InvariantCulture));

        ExecuteNonQuery();
      });
    }

    /// <summary>
    ///     Implementation of Task Component
    /// </summary>
    public void CleanupExpiredTasks(Task.TaskType taskType, int retainMinutes)
    {
      Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("delete_tasks_expired_by_type");
        this.BindString("@type", DatabaseTaskTypeStrings.TaskTypeToTaskTypeDb(taskType), 100);
        // Passed straight through; the procedure decides how much age counts as expired.
        this.BindInt("@retain_minutes", retainMinutes);

        ExecuteNonQuery();
      });
    }

    #region Specific task methods

    /// <summary>
    ///     Delete the given device storage.
    /// </summary>
    public long TruncateDeviceStorage(string deviceId, string recordingServerId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_truncate_device_storage");

        this.BindGuidType("@device_id", deviceId);
        this.BindGuidType("@recording_server_id", recordingServerId);
        this.BindGuidType("@session_id", sessionId.ToString());

        // Each create procedure returns the new task's id as its scalar result. The cast to long
        // throws if the procedure returns NULL or another numeric type.
        return (long)ExecuteScalar();
      });
    }


    /// <summary>
    ///     Change the recording storage of the given device.
    /// </summary>
    public long ChangeDeviceRecordingStorage(string deviceId, string targetStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_device_storage");

        this.BindGuidType("@deviceId", deviceId);
        this.BindGuidType("@targetRecordingStorageId", targetStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }


    /// <summary>
    /// Delete the given recording server storage.
    /// </summary>
    /// <param name="recordingStorageId">Storage id of the storage that should be deleted</param>
    /// <param name="sessionId">Id of the session creating this task</param>
    public long DeleteRecordingStorage(string recordingStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("delete_recording_storage");

        this.BindGuidType("@pkid", recordingStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Move the storage location of the recording storage to a new location.
    /// </summary>
    /// <param name="recordingStorageId">Storage id of the storage that should be moved</param>
    ///<param name="newPath">New media database location</param>
    /// <param name="sessionId">Id of the session creating this task</param>
    public long MoveRecordingStorage(string recordingStorageId, string newPath, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_recording_storage_move");

        this.BindGuidType("@pkid", recordingStorageId);
        // The stored path is limited to 512 characters. Per the existing note, this is four less
        // than MaxPathLength.
        this.BindString("@target_path", newPath, 512);  // 512 === MaxPathLength -4
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Move the storage location of the recording storage to a new location.
    /// </summary>
    /// <param name="archiveStorageId">Storage id of the storage that should be moved</param>
    ///<param name="newPath">New media database location</param>
    /// <param name="sessionId">Id of the session creating this task</param>
    public long MoveArchiveStorage(string archiveStorageId, string newPath, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_archive_storage_move");

        this.BindGuidType("@pkid", archiveStorageId);
        this.BindString("@target_path", newPath, 512);  // 512 === MaxPathLength -4
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Move an archive storage from state offline to online
    /// </summary>
    /// <param name = "archiveStorageId" > Storage id of the archive storage that should be mounted</ param >
    /// < param name="sessionId">Id of the session creating this task</param>
    public long MountArchiveStorage(string archiveStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("archive_storage_mount");

        this.BindGuidType("@pkid", archiveStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Move an archive storage from state online to offline
    /// </summary>
    /// <param name="archiveStorageId">Storage id of the archive storage that should be unmounted</param>
    /// <param name="sessionId">Id of the session creating this task</param>
    public long UnmountArchiveStorage(string archiveStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("archive_storage_unmount");

        this.BindGuidType("@pkid", archiveStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }
    /// <summary>
    /// Delete the given archive storage.
    /// </summary>
    /// <param name="archiveStorageId">Storage id of the storage that should be deleted</param>
    /// <param name="sessionId">Id of the session creating this task</param>
    public long DeleteArchiveStorage(string archiveStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("delete_archive_storage");

        this.BindGuidType("@pkid", archiveStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Enable encryption of the recording storage.
    /// </summary>
    /// <param name="recordingStorageId"></param>
    /// <param name="encryptionMethod"></param>
    /// <param name="password"></param>
    /// <param name="sessionId"></param>
    public long[] EnableRecordingStorageEncryption(string recordingStorageId, EncryptionMethod encryptionMethod, string password, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_recording_storage_enable_encryption");

        this.BindGuidType("@pkid", recordingStorageId);
        this.BindEnumType("@encryption_method", typeof(EncryptionMethod), encryptionMethod);
        // The password is encrypted into a temporary value, so a retry that runs the delegate
        // again always starts from the plain text.
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));
        this.BindGuidType("@session_id", sessionId.ToString());

        // Enabling encryption can create more than one task, so the reader returns every task id
        // rather than a single scalar.
        var reader = ExecuteReader();

        var result = new List<long>();
        while (reader.Read()) result.Add(TaskIdColumn.Bind(reader));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    /// Disable encryption of the recording storage.
    /// </summary>
    /// <param name="recordingStorageId"></param>
    /// <param name="sessionId"></param>
    public long[] DisableRecordingStorageEncryption(string recordingStorageId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_recording_storage_disable_encryption");

        this.BindGuidType("@pkid", recordingStorageId);
        this.BindGuidType("@session_id", sessionId.ToString());

        var reader = ExecuteReader();

        var result = new List<long>();
        while (reader.Read()) result.Add(TaskIdColumn.Bind(reader));
        if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

        return result.ToArray();
      });
    }

    /// <summary>
    /// Change encryption method of the recording storage.
    /// </summary>
    /// <param name="recordingStorageId"></param>
    /// <param name="encryptionMethod"></param>
    /// <param name="sessionId"></param>
    public long ChangeRecordingStorageEncryptionMethod(string recordingStorageId, EncryptionMethod encryptionMethod, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_recording_storage_change_encryption_method");

        this.BindGuidType("@pkid", recordingStorageId);
        this.BindEnumType("@encryption_method", typeof(EncryptionMethod), encryptionMethod);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Change encryption password of the recording storage.
    /// </summary>
    /// <param name="recordingStorageId"></param>
    /// <param name="newPassword"></param>
    /// <param name="sessionId"></param>
    public long ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string newPassword, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("update_recording_storage_change_encryption_password");

        this.BindGuidType("@pkid", recordingStorageId);
        // This encrypts into a temporary value, so retries always start from the plain text again.
        this.BindPasswordType("@new_password", RequestContext.GetEncryptionService().Encrypt(newPassword));
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    ///     Request retrieval of potential edge content.
    /// </summary>
    public long RequestEdgeStorageRetrieval(string deviceId, DateTime startTime, DateTime endTime, string metadata, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("request_edge_storage_retrieval");

        this.BindGuidType("@deviceId", deviceId);
        // The times are converted to UTC and sent as round-trip ("O") ISO 8601 strings, not as SQL
        // datetime values, which keeps their full precision. A DateTime of Unspecified kind is
        // treated as local time when converted.
        this.BindString("@edgeStartTime", startTime.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture), int.MaxValue);
        this.BindString("@edgeEndTime", endTime.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture), int.MaxValue);
        // The metadata is escaped for XML because the procedure stores it inside the task's XML
        // data.
        this.BindString("@metadata", SecurityElement.Escape(metadata), int.MaxValue); // This metadata is very small data (no xml)
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware to be added.
    /// </summary>
    /// <param name="recordingServerId"></param>
    /// <param name="address"></param>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    /// <param name="driverNumber"></param>
    /// <param name="definitionXml"></param>
    /// <param name="customData"></param>
    public long AddHardware(string recordingServerId, string address, string userName, string password, int driverNumber, string definitionXml, string customData)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_add_hardware");

        this.BindGuidType("@recording_server_id", recordingServerId);
        this.BindUriTypeShort("@address", address);
        this.BindUserIdType("@user_name", userName);
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));
        this.BindInt("@driver_number", driverNumber);
        // A size of -1 binds an nvarchar(max) parameter, so there is no length limit.
        this.BindString("@definition_xml", definitionXml, -1);
        this.BindString("@customdata", customData, -1);

        // SecuredCustomer extension to bind IP Address, Domain account and Client SID
        this.BindStringMax("@location_ip_address", RequestContext.RemoteIPAddress);
        this.BindStringMax("@user_domain_name", RequestContext.UserDomainAccountName);
        this.BindStringMax("@user_sid", RequestContext.AuthenticatedUserSid);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware to be scanned.
    /// </summary>
    /// <param name="recordingServerId"></param>
    /// <param name="address"></param>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    /// <param name="useDefaultCredentials"></param>
    /// <param name="selectedDriversXml"></param>
    /// <param name="prioritizedDriversXml"></param>
    /// <param name="addressDriverPairsXml"></param>
    public long HardwareScan(string recordingServerId, string address, string userName, string password, bool useDefaultCredentials, string selectedDriversXml, string prioritizedDriversXml, string addressDriverPairsXml)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_hardware_scan");

        this.BindGuidType("@recording_server_id", recordingServerId);
        this.BindUriTypeShort("@address", address);
        this.BindUserIdType("@user_name", userName);
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));
        this.BindBoolean("@use_default_credentials", useDefaultCredentials);
        this.BindStringMax("@selected_drivers_xml", selectedDriversXml);
        this.BindStringMax("@prioritized_drivers_xml", prioritizedDriversXml);
        this.BindStringMax("@address_with_driver_list_xml", addressDriverPairsXml);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware to be moved.
    /// </summary>
    /// <param name="hardwareId"></param>
    /// <param name="destinationRecorderId"></param>
    /// <param name="destinationStorageId"></param>
    /// <param name="ignoreSourceRecordingServer"></param>
    /// <param name="sessionId"></param>
    public long MoveHardware(string hardwareId, string destinationRecorderId, string destinationStorageId, bool ignoreSourceRecordingServer, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_move_hardware");

        this.BindGuidType("@hardware_id", hardwareId);
        this.BindGuidType("@destination_recording_server_id", destinationRecorderId);
        this.BindGuidType("@destination_storage_id", destinationStorageId, true);
        this.BindBoolean("@ignore_source_recording_server", ignoreSourceRecordingServer);
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware be deleted. All task requests for the given 
    /// hardware will be completed prior to this operation.
    /// </summary>
    /// <param name="hardwareId"></param>
    public long DeleteHardware(string hardwareId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_delete_hardware");

        this.BindGuidType("@hardware_id", hardwareId);

        // SecuredCustomer extension to bind IP Address, Domain account and Client SID
        this.BindStringMax("@location_ip_address", RequestContext.RemoteIPAddress);
        this.BindStringMax("@user_domain_name", RequestContext.UserDomainAccountName);
        this.BindStringMax("@user_sid", RequestContext.AuthenticatedUserSid);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for recording server be deleted. All task requests for the given 
    /// hardware will be completed prior to this operation.
    /// All hardware that is tied to this recording server will be deleted automatically.
    /// </summary>
    /// <param name="recorderId"></param>
    /// <param name="userAcceptedToDeleteMarkedData"></param>
    public long DeleteRecordingServer(string recorderId, bool userAcceptedToDeleteMarkedData)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_delete_recorder");

        this.BindGuidType("@recorder_id", recorderId);
        this.BindBoolean("@deleteMarkedData", userAcceptedToDeleteMarkedData);

        // SecuredCustomer extension to bind IP Address, Domain account and Client SID
        this.BindStringMax("@location_ip_address", RequestContext.RemoteIPAddress);
        this.BindStringMax("@user_domain_name", RequestContext.UserDomainAccountName);
        this.BindStringMax("@user_sid", RequestContext.AuthenticatedUserSid);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware be updated. The update session must be open, and so
    /// a session id and a "data id" within this session must be provided.
    /// </summary>
    /// <param name="hardwareId"></param>
    /// <param name="sessionId"></param>
    /// <param name="sessionDataId"></param>
    public long UpdateHardware(string hardwareId, Guid sessionId, long sessionDataId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_update_hardware");

        this.BindGuidType("@hardware_id", hardwareId);
        this.BindGuidType("@session_id", sessionId.ToString());
        this.BindLong("@session_data_id", sessionDataId);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for hardware be replaced. All task requests for the given 
    /// hardware will be completed prior to this operation.
    /// </summary>
    /// <param name="hardwareId"></param>
    /// <param name="hardwareAddress">TCP/IP address of the hardware (prefixed with coding of the driver that connects to it).</param>
    /// <param name="port">TCP/IP port number used by the hardware (driver specific port used to connect).</param>
    /// <param name="useHttps">For the hardware: Should use https.</param>
    /// <param name="httpsPort"></param>
    /// <param name="userName">User name used to access the hardware (optional).</param>
    /// <param name="password">Password used to access the hardware (optional; DRARIVEL VMS currently no API for setting the password in the database).</param>
    /// <param name="driverNumber">Driver used to connect to the hardware (or "-1" if not part of the task).</param>
    /// <param name="customDriverData">Driver specific data (typically used for discovery or further driver specific connection information).</param>
    /// <param name="allowDeletingDisabledDevices">Whether disabled devices should be deleted during the replace operation. If set to true, the number of cameras on the replacement device seen from the recording server must match, else the replace hardware task will fail.</param>
    /// <param name="actingUserSid">Acting user sid</param>
    /// <param name="actingUserDomainAccountName"></param>
    /// <param name="actingUserLocationIPAddress">Acting user location ip address</param>
    public long ReplaceHardware(string hardwareId, string hardwareAddress, int port, bool useHttps, int httpsPort, string userName, string password, int driverNumber, string customDriverData, bool allowDeletingDisabledDevices,
      string actingUserSid, string actingUserDomainAccountName, string actingUserLocationIPAddress)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_replace_hardware");

        this.BindGuidType("@hardware_id", hardwareId);
        this.BindUriTypeShort("@hardware_address", hardwareAddress);
        this.BindInt("@port", port);
        this.BindBoolean("@use_https", useHttps);
        this.BindInt("@https_port", httpsPort);
        this.BindUserIdType("@user_name", userName);
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));
        this.BindInt("@driver_number", driverNumber);
        // Custom driver data is encrypted as well, because it may hold connection secrets. After
        // encryption and Base64 encoding it still has to fit the 1024-character limit, which
        // leaves noticeably less room for the plain text.
        this.BindString("@custom_driver_data", RequestContext.GetEncryptionService().Encrypt(customDriverData), 1024);
        this.BindBoolean("@allow_deleting_disabled_devices", allowDeletingDisabledDevices);
        // Here the acting user's identity comes from the caller's parameters rather than from
        // RequestContext, so a service can record the user it is acting for.
        this.BindSIDType("@acting_user_sid", actingUserSid);
        this.BindUserIdType("@acting_user_domain_account_name", actingUserDomainAccountName);
        this.BindUriTypeShort("@acting_user_location_ip_address", actingUserLocationIPAddress);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for change the password for the hardware. 
    /// </summary>
    /// <param name="hardwareId"></param>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    /// <param name="sessionId"></param>
    public long ChangeHardwarePassword(string hardwareId, string userName, string password, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_change_hardware_password");

        this.BindGuidType("@hardware_id", hardwareId);
        this.BindUserIdType("@user_name", userName);
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));
        this.BindGuidType("@session_id", sessionId.ToString());

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task request for activation of last recieved licenses.
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    public long ActivateLicense(string userName, string password)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_activate_license");

        this.BindString("@userName", userName, -1);
        this.BindPasswordType("@password", RequestContext.GetEncryptionService().Encrypt(password));

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Deletes completed tasks by device id before specified time
    /// </summary>
    /// <param name="deviceId">Device id</param>
    /// <param name="dt">Delete before time</param>
    public void DeleteCompletedTasksByDeviceIdBeforeDt(string deviceId, DateTime dt)
    {
      Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("delete_completed_tasks_by_device_id_before_time");

        this.BindGuidType("@IDDevice", deviceId);
        // Only completed tasks for this device that are older than dt are deleted. DateTime.Kind
        // is not taken into account, so dt has to use the same time basis as the stored times.
        this.BindDateTime("@Time", dt);

        ExecuteNonQuery();
      });
    }

    /// <summary>
    /// Cleanup the given task (that is, internal garbage collection).
    /// </summary>
    /// <param name="taskId"></param>
    public void CleanupTask(string taskId)
    {
      Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("cleanup_task");
        this.BindLong("@pkid", long.Parse(taskId, NumberStyles.Integer, CultureInfo.InvariantCulture));

        ExecuteNonQuery();
      });
    }

    /// <summary>
    /// Create a task scan to search for available devices and add them to the enviroment.
    /// </summary>
    /// <param name="recordingServerId">Which recording server performs the scanning</param>
    /// <param name="credentialsXml">Clear text xml element with one "credential" child element per IP address, indicating user name and password</param>
    /// <param name="useDefaultCredentials">True of the default factory credentials should be used</param>
    /// <param name="useSecurePort">True if credentialsXml IP address should include a port number for securityit</param>
    /// <param name="prioritizedDriversXml">Xml respersenting a list of the device drivers that may be used. When this XML state that a driver is disabled, no other drivers will first be tried (where such an attempt may fail)</param>
    public long HardwareScanExpress(string recordingServerId, string credentialsXml, bool useDefaultCredentials, bool useSecurePort, string prioritizedDriversXml)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_hardware_scan_express");

        this.BindGuidType("@recording_server_id", recordingServerId);
        this.BindBoolean("@use_default_credentials", useDefaultCredentials);
        this.BindBoolean("@use_secure_port", useSecurePort);
        // The credentials XML holds plain-text user names and passwords, so the whole document is
        // encrypted before it is stored.
        this.BindStringMax("@credentials_list_xml", RequestContext.GetEncryptionService().Encrypt(credentialsXml));
        this.BindStringMax("@prioritized_drivers_xml", prioritizedDriversXml);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task get PTZ presets from a device
    /// </summary>
    /// <param name="recordingServerId">Which recording server performs the scanning</param>
    /// <param name="deviceId">Device id</param>
    /// <param name="sessionDataId">Unique session data id</param>
    public long GetDevicePresets(string recordingServerId, string deviceId, long sessionDataId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_get_device_presets");

        this.BindGuidType("@recording_server_id", recordingServerId);
        this.BindGuidType("@device_id", deviceId);
        this.BindLong("@session_data_id", sessionDataId);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task add Identity Provider Administrator to Management Server
    /// This task represents a batch of instructions to complete adding an administrator with admin privileges to MS through the API Gateway.
    /// </summary>
    /// <param name = "adminId" > Identity Provider user id (guid)</ param >
    public long AddIdpAdmin(string adminId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_add_idp_admin");

        this.BindGuidType("@admin_id", adminId);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task delete Identity Provider Administrator from Management Server
    /// This task represents a batch of instructions to complete deleting an administrator with admin privileges from MS through the API Gateway.
    /// </summary>
    /// <param name = "adminId" > Identity Provider user id (guid)</ param >
    public long DeleteIdpAdmin(string adminId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_delete_idp_admin");

        this.BindGuidType("@admin_id", adminId);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a task Delete Identity Provider User from Management Server
    /// This task represents a batch of instructions to complete deleting a user identity provider through the API Gateway.
    /// </summary>
    /// <param name = "userId" > Identity Provider user id (guid)</ param >
    public long DeleteIdpUser(string userId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_delete_idp_user");

        this.BindGuidType("@id", userId);

        return (long)ExecuteScalar();
      });
    }

    /// <summary>
    /// Create a firmware upgrade task on a device.
    /// </summary>
    public long FirmwareUpgrade(string hardwareId, string fileId, Guid sessionId)
    {
      return Connection.ExecuteRetryable(delegate
      {
        this.PrepareStoredProcedure("create_task_firmware_upgrade");

        this.BindGuidType("@hardware_id", hardwareId);
        this.BindDescription("@file_id", fileId);
        this.BindGuidType("@session_id", sessionId.ToString());

        // SecuredCustomer extension to bind IP Address, Domain account and Client SID
        this.BindStringMax("@location_ip_address", RequestContext.RemoteIPAddress);
        this.BindStringMax("@user_domain_name", RequestContext.UserDomainAccountName);
        this.BindStringMax("@user_sid", RequestContext.AuthenticatedUserSid);

        return (long)ExecuteScalar();
      });
    }
    #endregion

    /// <summary>
    /// Reads the single "task_id" column returned by the procedures that only produce task ids.
    /// </summary>
    private static class TaskIdColumn
    {
      private static DatabaseColumnBinder TaskId = new DatabaseColumnBinder("task_id");

      public static long Bind(DatabaseDataReader reader)
      {
        return TaskId.GetInt64(reader);
      }
    }
    /// <summary>
    /// Maps one full task row to a Task, decrypting the task data and the status details with the
    /// symmetric key of the request's encryption service.
    /// </summary>
    private static class TaskColumns
    {
      private static DatabaseColumnBinder pkid = new DatabaseColumnBinder("pkid");
      private static DatabaseColumnBinder type = new DatabaseColumnBinder("type");
      private static DatabaseColumnBinder target = new DatabaseColumnBinder("target");
      private static DatabaseColumnBinder data_a = new DatabaseColumnBinder("data_a");
      private static DatabaseColumnBinder percent_completed = new DatabaseColumnBinder("percent_completed");
      private static DatabaseColumnBinder status_details = new DatabaseColumnBinder("status_details");
      private static DatabaseColumnBinder task_status = new DatabaseColumnBinder("task_status");
      private static DatabaseColumnBinder start_time = new DatabaseColumnBinder("start_time");
      private static DatabaseColumnBinder end_time = new DatabaseColumnBinder("end_time");

      public static Task Bind(DatabaseDataReader reader, ISymmetricEncryption symmetricEncryption)
      {
        var result = new Task();

        // The numeric primary key is turned into an invariant-culture string because the public
        // task id is a string; QueryTask, RequestStopTask and CleanupTask parse it back with
        // long.Parse, so the format must stay plain digits.
        result.Id = pkid.GetInt64(reader).ToString(CultureInfo.InvariantCulture);
        string sTaskType = type.GetString(reader);
        result.TypeDb = sTaskType;
        // TypeDb keeps the raw database string while Type holds the mapped enum; both come from
        // the same column so callers can still see a type string the mapping does not recognise.
        result.Type = DatabaseTaskTypeStrings.TaskTypeDbToTaskType(sTaskType);

        result.Target = target.GetGuid(reader);
        // The task type is passed along with data_a, so which parts of the stored XML get
        // decrypted depends on the task type. The salt argument is ignored and every encrypted
        // value is decrypted with the same symmetric key.
        var properties = XmlEncryptionHelper.DecryptXml(
             sTaskType,
             data_a.GetString(reader),
             (value, salt) => symmetricEncryption.DecryptFromBase64String(value)
        );
        result.TaskProperties = ReadAllProperties(properties);
        // A null percent_completed reads as 0, so a task that has not reported progress yet shows
        // zero rather than failing the bind.
        result.PercentCompleted = percent_completed.GetInt32(reader, true, 0);
        result.StartTime = start_time.GetDateTime(reader);
        // A null end_time becomes DateTime.MaxValue, which marks a task that has not finished.
        // Callers that compare end times have to treat MaxValue as "still running".
        result.EndTime = end_time.GetDateTime(reader, true, DateTime.MaxValue);
        string statusDetails = string.Empty;
        // Status details may be stored either encrypted as Base64 or as plain text. A
        // FormatException means the value is not valid Base64, and in that case the raw column
        // value is used instead. Any other decryption error is not caught and fails the whole
        // read.
        try
        {
          statusDetails = symmetricEncryption.DecryptFromBase64String(status_details.GetString(reader));
        }
        catch (FormatException)
        {
          statusDetails = status_details.GetString(reader);
        }

        result.AsyncStatus = new AsyncStatus
        {
          LastException = statusDetails,
          ExceptionStatus = (ExceptionStatus)task_status.GetInt32(reader)
        };

        return result;
      }

      private static TaskPropertyCollection ReadAllProperties(string xml)
      {
        var properties = new TaskPropertyCollection();
        // Turns the decrypted task XML into a flat list of string key/value pairs, taken from the
        // element children of the first "task" element.
        using (var stringReader = new StringReader(xml))
        {
          // Setting XmlResolver to null stops the reader from resolving external entities or DTD
          // references found in stored XML.
          XmlReader reader = new XmlTextReader(stringReader) { XmlResolver = null };

          // If there is no "task" element, an empty collection is returned instead of an error.
          if (reader.ReadToFollowing("task"))
          {
            // This steps past the "task" start tag so the loop begins with its first child.
            reader.Read();
            while (!reader.EOF)
            {
              if (reader.NodeType == XmlNodeType.Element)
              {
                var name = reader.Name;
                // The "callcontext" element and everything after it are left out of the
                // properties; reading stops at the first one found.
                if (name.Equals("callcontext"))
                {
                  break;
                }

                // ReadElementContentAsString moves the reader past the element, so the loop
                // advances on this branch without calling Read. It throws if the element has child
                // elements. Surrounding whitespace is removed from the value.
                var value = reader.ReadElementContentAsString().Trim();
                // Every property is typed as "string" whatever its content, and a repeated element
                // name produces a repeated key.
                properties.Add(new KeyValue
                {
                  Key = name,
                  Value = value,
                  Type = "string"
                });
              }
              else
              {
                // Whitespace, comments and end tags are skipped one node at a time. The loop does
                // not stop at the closing "task" tag, so elements after it are also read, up to a
                // "callcontext" element or the end of the document.
                reader.Read();
              }
            }
          }
        }

        return properties;
      }
    }
  }
}
