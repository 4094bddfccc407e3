/*
 * Maps recording server records between the management layer and the configuration database. Most
 * operations call stored procedures, and a few lookups use SQL batches assembled here. Every
 * operation runs its prepare, bind and execute steps inside a lambda passed to
 * Connection.ExecuteRetryable, so each run of the lambda builds the command again. Row mapping
 * sits in two nested column classes, one for full server records and one for service info. Lookups
 * report a missing record in different ways: several return null, QueryRecordingServerHostName
 * throws RecordingServerNotFoundException, and the list queries return empty arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// RecordingServerComponent
	/// </summary>
	internal sealed class RecordingServerComponent : GeminiResourceComponent, IRecordingServerComponent
	{
		#region Public functions

		/// <summary>
		/// Creates the recording server.
		/// </summary>
		/// <param name="name">The new name.</param>
		/// <param name="hostName">The new host name.</param>
		/// <param name="timeZoneName">The new time zone name.</param>
		/// <returns></returns>
		public string CreateRecordingServer(string id, string name, string hostName, string webserverHostName, int webserverPort, string timeZoneName, string scanRanges, bool isMulticastLicensed, int failoverUdpPort)
		{
			// Calls the create-or-update procedure with FailOnUpdate bound true. The scalar result
			// is thrown away and the method returns the id it was given, so a null id comes
			// straight back as null.
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("recording_server_create_or_update");
					BindGuidType("@RecorderId", id);
					// The same id is bound as both recorder id and service id, so the two
					// parameters always carry one value.
					BindGuidType("@ServiceId", id);
					// Several parameters are fixed instead of coming from arguments: type 0,
					// certificate not configured, authorized true, empty device pack text,
					// database port 5210 and Guid.Empty as failover id. Changing any of them
					// changes what every server created here starts with.
					BindInt("@Type", 0);
					BindNameType("@Name", name);
					BindNameType("@HostName", hostName);
					BindBoolean("@CertificateConfigured", false);
					BindBoolean("@IsMulticastLicensed", isMulticastLicensed);
					BindNameType("@WebServerHostName", webserverHostName);
					BindInt("@WebServerPort", webserverPort);
					BindText("@ScanRanges", scanRanges, false);
					BindNameType("@TimeZoneName", timeZoneName);
					BindText("@DevicePackInfo", "", false);
					BindInt("@FailoverUdpPort", failoverUdpPort);
					BindBoolean("@authorized", true);
					BindInt("@Databaseport", 5210);
					BindGuidType("@FailoverId", Guid.Empty.ToString());
					BindBoolean("@FailOnUpdate", true);
					// ExecuteScalar is called only for its effect; its return value is ignored.
					ExecuteScalar();
					return id;
				});
		}

		/// <summary>
		/// Queries the recording server.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <returns></returns>
		public RecordingServer QueryRecordingServer(string recordingServerId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_server_by_id");
					BindGuidType("@IDRecorder", recordingServerId);
					var reader = ExecuteReader();
					// An unknown id returns null, and when rows exist only the first one is
					// mapped.
					if (!reader.Read()) return null;
					RecordingServer result = RecordingServerColumns.Bind(reader);
					// NextResult looks for a further result set, not a further row, so this check
					// does not catch a second row in the first set.
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result;
				});
		}

		/// <summary>
		/// Queries the recording servers by ids.
		/// </summary>
		/// <param name="recorderIds">The recorder ids.</param>
		/// <returns></returns>
		public RecordingServer[] QueryRecordingServersByIds(string[] recorderIds)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_servers_by_ids");
					// All ids go through one BindIdTable call; the array follows the order the
					// rows come back in, not the order of recorderIds.
					BindIdTable("@IDRecorderIds", recorderIds);
					var reader = ExecuteReader();
					var result = new List<RecordingServer>();
					while (reader.Read())
					{
						result.Add(RecordingServerColumns.Bind(reader));
					}
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		/// <summary>
		/// Queries the recording server ids.
		/// </summary>
		/// <param name="serverGroupId">The server group id.</param>
		/// <returns></returns>
		public string[] QueryRecordingServerIds(string serverGroupId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_servers_ids");
					BindGuidType("@IDServerGroup", serverGroupId);
					var reader = ExecuteReader();
					var result = new List<string>();
					// A local IDRecorder binder reads the one column needed instead of mapping the
					// full row, and no rows gives an empty array.
					var idRecorderColumn = new DatabaseColumnBinder("IDRecorder");
					while (reader.Read())
					{
						result.Add(idRecorderColumn.GetString(reader));
					}
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		/// <summary>
		/// Queries the number of recording servers that are enabled.
		/// </summary>
		/// <returns>Number of enabled recording servers.</returns>
		public int QueryEnabledRecordingServersCount()
		{
			// The query text is built once, outside the lambda, and reused on any repeat run;
			// joining with CRLF puts each clause on its own line.
			string[] sqlLines = new string[]
			{
				"SELECT COUNT([IDRecorder])",
				"FROM   [Recorders]",
				"WHERE  [Enabled] = 1"
			};
			string sql = string.Join("\r\n", sqlLines);

			return Connection.ExecuteRetryable(
				() =>
				{
					// PrepareSqlBatch receives the length of the text, which is then added as a
					// single statement.
					PrepareSqlBatch(sql.Length);
					AddStatement(sql);
					// The cast unboxes the scalar, so it works only if the count comes back as a
					// 32-bit int; any other boxed numeric type would throw InvalidCastException.
					return (int)ExecuteScalar();
				});
		}

		/// <summary>
		/// Queries the recording server ids.
		/// </summary>
		/// <returns></returns>
		public string[] QueryRecordingServerIds()
		{
			// Delegates to the group-filtered overload with a fixed server group id literal.
			return QueryRecordingServerIds("909749AE-88C4-4780-A381-383D691E98FA");
		}

		/// <summary>
		/// Updates the recording server.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <param name="name">The new name.</param>
		/// <param name="description">The new description.</param>
		public void UpdateRecordingServer(string recordingServerId, string name, string description, int? synchronizationTime, CustomProperty[] customProperties, Guid sessionId)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("update_recording_server");
					BindGuidType("@IDRecorder", recordingServerId);
					// Name and description use the bind forms that take an extra true flag, which
					// the create method does not pass. SynchronizationTime is an int?, so null
					// reaches BindInt as null and not as a number.
					BindNameType("@Name", name, true);
					BindDescription("@Description", description, true);
					BindInt("@SynchronizationTime", synchronizationTime);
					BindCustomProperties("@custom_properties", customProperties);
					// Guid.ToString gives the hyphenated 36-character form, which is the same text
					// form the string id parameters carry.
					BindGuidType("@session_id", sessionId.ToString());
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Update Recording Server multicast settings.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <param name="multicastSettings">The new multicast settings.</param>
		public void UpdateRecordingServerMulticastSettings(string recordingServerId, string multicastSettings)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("update_recording_server_multicast");
					BindGuidType("@IDRecorder", recordingServerId);
					// The multicast settings string is passed as XML text as given; this method
					// does not parse or check it.
					BindXml("@multicastSettings", multicastSettings, false);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Update Recording Server failover settings. 
		/// </summary>
		/// <param name="recordingServerId"></param>
		/// <param name="primaryFailoverGroupId"></param>
		/// <param name="secondaryFailoverGroupId"></param>
		/// <param name="failoverPorts"></param>
		public void UpdateRecordingServerFailoverSettings(string recordingServerId, string primaryFailoverGroupId,
			string secondaryFailoverGroupId, int failoverPorts)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("update_recording_server_failover");
					BindGuidType("@IDRecorder", recordingServerId);
					// The primary and secondary group ids are bound separately, and the single int
					// failoverPorts goes to @Port.
					BindGuidType("@IDPrimary", primaryFailoverGroupId);
					BindGuidType("@IDSecondary", secondaryFailoverGroupId);
					BindInt("@Port", failoverPorts);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Updates the service configurable data of Recording server.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <param name="publicAccessEnabled">The public access enabled flag.</param>
		/// <param name="publicWebAddress">The public web address.</param>
		/// <param name="publicWebPort">The public web port.</param>
		/// <param name="shutdownOnStorageFailure">The shutdown on storage failure flag.</param>
		/// <param name="multicastServerAddress">The multicast server address.</param>
		public void UpdateRecordingServerServiceConfigurable(string recordingServerId, bool? publicAccessEnabled, string publicWebAddress, int? publicWebPort, bool? shutdownOnStorageFailure, string multicastServerAddress)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("recording_server_service_configurable_update");
					BindGuidType("@IDRecorder", recordingServerId);
					// The flags and port are nullable and go to nullable bind overloads, so a
					// caller can pass null for any of them. The web address uses the flagged
					// BindNameType form, and the multicast address does not.
					BindBoolean("@EnableAccess", publicAccessEnabled);
					BindNameType("@WebAddress", publicWebAddress, true);
					BindInt("@WebPort", publicWebPort);
					BindBoolean("@ShutdownOnStorageFailure", shutdownOnStorageFailure);
					BindNameType("@MulticastServerAddress", multicastServerAddress);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Queries the recording server host name.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <returns></returns>
		public string QueryRecordingServerHostName(string recordingServerId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					// The query is built from three AddStatement fragments. Only the WHERE
					// fragment passes an extra 1, and it is the one that carries the bound
					// parameter.
					PrepareSqlBatch();
					AddStatement("SELECT host_name FROM [RecordingServerService] rss");
					AddStatement("INNER JOIN [RecordingServerServiceRecorder] rssr ON rss.pkid = rssr.[recording_server_service_id]");
					AddStatement("WHERE rssr.[recorder_id] = @recordingServerId", 1);
					BindGuidType("@recordingServerId", recordingServerId);
					// Only this method casts the reader to DatabaseDataReader, because it reads by
					// ordinal through reader.GetString.
					DatabaseDataReader reader = (DatabaseDataReader)ExecuteReader();
					if (!reader.Read())
					{
						// No rows selected - throw not found exception.
						throw new RecordingServerNotFoundException();
					}
					// host_name is the only selected column, so ordinal 0 reads it. Unlike
					// QueryRecordingServer, a missing recorder throws instead of returning null,
					// so callers must handle RecordingServerNotFoundException.
					string result = reader.GetString(0);
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result;
				});
		}

		/// <summary>
		/// Get Recording Server id from a device (camera) id.
		/// </summary>
		/// <param name="deviceId">The device id to find the associated Recording Server id for.</param>
		/// <returns>Recording Server id or null if not found.</returns>
		public string GetIdFromDeviceId(string deviceId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					// The SQL text is assembled on every run of the lambda. The device id reaches
					// the query only through the bound @IDDevice parameter, never by joining it
					// into the text.
					StringBuilder sb = new StringBuilder();
					sb.Append("SELECT h.[IDRecorder] ");
					sb.Append("FROM [Hardware] h ");
					sb.Append("INNER JOIN [Devices] d ON d.[IDHardware] = h.[IDHardware] ");
					sb.Append("WHERE d.[IDDevice] = @IDDevice");

					PrepareSqlBatch();
					AddStatement(sb.ToString());
					BindGuidType("@IDDevice", deviceId);

					// The string cast turns a null scalar into null, which is how a device with no
					// matching hardware reaches the caller.
					return (string)ExecuteScalar();
				});
		}

		/// <summary>
		/// Get Recording Server's id from Hosting Server's id.
		/// </summary>
		/// <param name="hostingServerId">The Hosting Server's id.</param>
		/// <returns>Array of Recording Servers' id.</returns>
		/// <exception cref="DatabaseConfigExtraRowsException">The query returned an unexpected extra result set</exception>
		public Guid[] GetIdsFromHostingServerId(int hostingServerId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_servers_by_hosting_server");
					BindInt("@pkid", hostingServerId);
					var reader = ExecuteReader();
					var result = new List<Guid>();
					while (reader.Read())
					{
						// Each id is read as text at ordinal 0 and parsed. new Guid throws
						// FormatException on text that is not a GUID, which ends the whole call;
						// duplicate ids are kept.
						string id = reader.GetString(0);
						Guid recordingServerGuid = new Guid(id);
						result.Add(recordingServerGuid);
					}
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		public Guid? GetIdFromhostedHardwareId(int hostedHardwareId)
		{
			// The explicit Guid? type argument is needed because the lambda returns both null and
			// a Guid, and C# cannot infer one return type from those.
			return Connection.ExecuteRetryable<Guid?>(
				() =>
				{
					PrepareStoredProcedure("query_recording_server_by_hosted_hardware");
					BindInt("@pkid", hostedHardwareId);

					var reader = ExecuteReader();
					// Only the first row is read, and this method makes no check for a further
					// result set.
					if (!reader.Read()) return null;

					string id = reader.GetString(0);
					Guid recordingServerGuid = new Guid(id);
					return recordingServerGuid;

				});
		}

		/// <summary>
		/// Queries the recording server disk usage.
		/// </summary>
		/// <param name="recordingServerId">The recording server id.</param>
		/// <returns></returns>
		public string QueryRecordingServerDiskUsage(string recordingServerId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_server_statusdata");
					BindGuidType("@IDRecorder", recordingServerId);
					BindGuidType("@Type", "DiskUsage");
					// The scalar is returned as text through a string cast, so a null scalar gives
					// null.
					object result = ExecuteScalar();
					return (string)result;
				});
		}

		/// <summary>
		/// Query recording_server_id for specified recording_server_service_id from database.
		/// </summary>
		/// <param name="recordingServerServiceId">RecordingServerService id.</param>
		/// <returns>RecordingServer id or null if not found.</returns>
		public string QueryRecordingServerIdFromRecordingServerServiceId(string recordingServerServiceId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_server_id_by_service_id");
					BindGuidType("@recording_server_service_id", recordingServerServiceId);

					// The string cast turns a null scalar into null, which gives the documented
					// not-found result.
					return (string)ExecuteScalar();
				});
		}

		/// <summary>
		/// Query RecordingServerService info for specified service id.
		/// </summary>
		/// <param name="recordingServerServiceId">RecordingServerService id.</param>
		/// <returns>RecordingServerServiceInfo or null if not found.</returns>
		public RecordingServerServiceInfo QueryRecordingServerServiceInfo(string recordingServerServiceId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("query_recording_server_service_info");
					BindGuidType("@recording_server_service_id", recordingServerServiceId);

					var reader = ExecuteReader();
					// No row gives null. When a row exists, a further result set throws
					// DatabaseConfigExtraRowsException, as elsewhere in this class.
					if (!reader.Read()) return null;
					RecordingServerServiceInfo result = RecordingServerServiceInfoColumns.Bind(reader);
					if (reader.NextResult())
					{
						throw new DatabaseConfigExtraRowsException();
					}
					return result;
				});
		}

		#endregion
		#region Private classes

		/// <summary>
		/// Maps one service row into RecordingServerServiceInfo. Unlike the plugin event mapping,
		/// an unrecognised type string here throws instead of falling back to a default member.
		/// </summary>
		private static class RecordingServerServiceInfoColumns
		{
			private static readonly DatabaseColumnBinder Pkid = new DatabaseColumnBinder("pkid");
			private static readonly DatabaseColumnBinder ServerType = new DatabaseColumnBinder("server_type");
			private static readonly DatabaseColumnBinder ServerId = new DatabaseColumnBinder("server_id");

			public static RecordingServerServiceInfo Bind(DatabaseDataReader reader)
			{
				// store typed pkid
				var result = new RecordingServerServiceInfo
				{
					Id = Pkid.GetGuid(reader)
				};

				string serverTypeString = ServerType.GetString(reader);    // store as enumerated type
				// Enum.Parse with ignoreCase true matches names in any case, so "ABC" and "abc"
				// hit the same member. An unknown name throws ArgumentException and a null string
				// throws ArgumentNullException.
				result.ServerType = StringToEnum<RecordingServerServiceInfo.ServiceServerType>(serverTypeString);
				result.ServerId = ServerId.GetGuid(reader);

				return result;
			}

			/// <summary>
			/// Casts a string to the specified enumerated type
			/// </summary>
			/// <typeparam name="T">The enumerated type to cast to</typeparam>
			/// <param name="enumName">The string value of the enumerated type</param>
			/// <returns>The enumerated type</returns>
			private static T StringToEnum<T>(string enumName)
			{
				// return the enumerated value using our string value
				return (T)Enum.Parse(typeof(T), enumName, true);
			}
		}

		/// <summary>
		/// RecordingServerColumns
		/// </summary>
		private static class RecordingServerColumns
		{
			/// <summary>
			/// Static binders created once and shared by every Bind call; each one names a column
			/// of the rows that the recording server queries return.
			/// </summary>
			private static readonly DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
			private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
			private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
			private static readonly DatabaseColumnBinder SynchronizationTime = new DatabaseColumnBinder("SynchronizationTime");
			private static readonly DatabaseColumnBinder HostName = new DatabaseColumnBinder("host_name");
			private static readonly DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
			private static readonly DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("certificate_configured");
			private static readonly DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("webserver_hostname");
			private static readonly DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("webserver_port");
			private static readonly DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");
			private static readonly DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
			private static readonly DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");
			private static readonly DatabaseColumnBinder ScanRanges = new DatabaseColumnBinder("scan_ranges");
			private static readonly DatabaseColumnBinder TimeZoneName = new DatabaseColumnBinder("time_zone_name");
			private static readonly DatabaseColumnBinder IDPrimaryFailoverGroup = new DatabaseColumnBinder("IDFailoverPrimaryGroup");
			private static readonly DatabaseColumnBinder IDSecondaryFailoverGroup = new DatabaseColumnBinder("IDFailoverSecondaryGroup");
			private static readonly DatabaseColumnBinder FailoverPort = new DatabaseColumnBinder("failover_udp_port");
			private static readonly DatabaseColumnBinder FailoverHostName = new DatabaseColumnBinder("failover_host_name");
			private static readonly DatabaseColumnBinder MulticastSettings = new DatabaseColumnBinder("MulticastSettings");
			private static readonly DatabaseColumnBinder DevicePackInfo = new DatabaseColumnBinder("devicepack_info");
			private static readonly DatabaseColumnBinder X64 = new DatabaseColumnBinder("x64");
			private static readonly DatabaseColumnBinder FailoverId = new DatabaseColumnBinder("failover_server_id");
			private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
			private static readonly DatabaseColumnBinder MulticastServerAddress = new DatabaseColumnBinder("MulticastServerAddress");
			private static readonly DatabaseColumnBinder ShutdownOnStorageFailure = new DatabaseColumnBinder("ShutdownOnStorageFailure");
			private static readonly DatabaseColumnBinder ActivePublicAccessEnabled = new DatabaseColumnBinder("ActivePublicAccessEnabled");
			private static readonly DatabaseColumnBinder ActivePublicWebServerHostName = new DatabaseColumnBinder("ActivePublicWebServerHostName");
			private static readonly DatabaseColumnBinder ActivePublicWebServerPort = new DatabaseColumnBinder("ActivePublicWebServerPort");
			private static readonly DatabaseColumnBinder Version = new DatabaseColumnBinder("version");

			/// <summary>
			/// Maps the current row to a RecordingServer; callers advance the reader first, so the
			/// same mapping serves single and multi-row queries. Columns are read through different
			/// getter overloads with flag and value arguments, such as -1 for SynchronizationTime
			/// and 11000 for FailoverPort. ScanRangeWarning is not read from any column and is
			/// always 255.
			/// </summary>
			public static RecordingServer Bind(DatabaseDataReader reader)
			{
				return new RecordingServer
				{
					Id = IDRecorder.GetString(reader, false),
					Name = Name.GetString(reader),
					Description = Description.GetString(reader, true),
					SynchronizationTime = SynchronizationTime.GetInt32(reader, false, -1),
					LastModified = LastModified.GetDateTime(reader),
					Enabled = Enabled.GetBoolean(reader),
					TimeZoneName = TimeZoneName.GetString(reader, true),
					HostName = HostName.GetString(reader),
					MulticastSettings = MulticastSettings.GetString(reader, true),
					DevicePackInfo = DevicePackInfo.GetString(reader, true),
					X64 = X64.GetBoolean(reader, false, true),
					FailoverHostName = FailoverHostName.GetString(reader, true),
					FailoverPort = FailoverPort.GetInt32(reader, true, 11000),
					PrimaryFailoverGroup = IDPrimaryFailoverGroup.GetString(reader, true),
					SecondaryFailoverGroup = IDSecondaryFailoverGroup.GetString(reader, true),
					FailoverId = FailoverId.GetString(reader, true),
					ScanRanges = ScanRanges.GetString(reader, true),
					ScanRangeWarning = 255,
					CertificateConfigured = CertificateConfigured.GetBoolean(reader),
					WebServerHostName = WebServerHostName.GetString(reader),
					WebServerPort = WebServerPort.GetInt32(reader),
					ActivePublicAccessEnabled = ActivePublicAccessEnabled.GetBoolean(reader),
					ActivePublicWebServerHostName = ActivePublicWebServerHostName.GetString(reader),
					ActivePublicWebServerPort = ActivePublicWebServerPort.GetInt32(reader),
					PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader),
					PublicWebServerHostName = PublicWebServerHostName.GetString(reader),
					PublicWebServerPort = PublicWebServerPort.GetInt32(reader),
					MulticastServerAddress = MulticastServerAddress.GetString(reader),
					ShutdownOnStorageFailure = ShutdownOnStorageFailure.GetBoolean(reader),
					Version = Version.GetString(reader)
				};
			}

		}

		#endregion
	}
}
