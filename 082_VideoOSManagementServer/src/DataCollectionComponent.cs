/*
 * Reads and writes data-collector records through stored procedures. It registers collectors,
 * returns their configured performance counters, stores collected counter samples, queries sample
 * history, and records a host's installed service applications and machine properties. Every
 * public method does its database work inside a delegate passed to Connection.ExecuteRetryable,
 * always in the order: prepare the procedure, bind parameters, execute. Reading methods map each
 * row through one of the static column-binder classes nested at the end, and throw if a second
 * result set follows. Methods that take arrays turn them into one XML string and pass it as a
 * single XML parameter.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using VideoOS.Utilities.Database;
    using VideoOS.WebService.Common.DataCollectorService;
    using System.Xml;
    using System.Globalization;
    using System.IdentityModel.Tokens.Jwt;

	/// <summary>
	/// DataCollectionComponent implementation.
	/// </summary>
    internal sealed class DataCollectionComponent : GeminiResourceComponent, IDataCollectionComponent
	{
        #region IDataCollectionComponent Members
        /// <summary>
        /// Returns data collector hosts.
        /// </summary>
        /// <param name="dataCollectorId">Data collector ID.</param>
        /// <returns>Array of <see cref="DataCollectorHost"/>.</returns>
        public DataCollectorHost[] GetDataCollectorHosts(int dataCollectorId)
        {
            // Returns one DataCollectorHost per row of query_datacollectors for the given ID. No
            // rows yields an empty array, not null.
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("query_datacollectors");

                BindInt("@DatacollectorId", dataCollectorId);

                DatabaseDataReader reader = ExecuteReader();

                List<DataCollectorHost> result = new List<DataCollectorHost>();

                while (reader.Read())
                {
                    result.Add(DataCollectorHostColumns.Bind(reader));
                }

                // The procedure must return exactly one result set. Any further set is treated as
                // an error and throws, rather than being ignored.
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return result.ToArray();
            });
        }

        /// <summary>
        /// Register data collector with new application ID.
        /// </summary>
        /// <param name="applicationId">New application ID.</param>
        /// <param name="oldApplicationId">Old application ID.</param>
        /// <param name="hostName">Host name.</param>
        /// <param name="version">Version.</param>
        /// <returns>New data collector ID.</returns>
        public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
        {
            // Registers the collector under applicationId while passing the old ID, so the
            // procedure can relate the new registration to the previous one. It returns the
            // collector ID produced by the procedure.
            return Connection.ExecuteRetryable(delegate
           {
               PrepareStoredProcedure("register_data_collector_new_application_id");

               // new Guid throws on a null or malformed string. That exception is raised inside
               // the delegate after the procedure is prepared and before anything is executed.
               BindUniqueIdentifier("@application_id", new Guid(applicationId));

               BindUniqueIdentifier("@old_application_id", new Guid(oldApplicationId));

               BindString("@host_name", hostName, 200, false, SqlDbType.NVarChar);

               BindInt("@version", version);

               // The cast unboxes the scalar, so the first column of the first row must be a
               // non-null int. A null or another numeric type makes the cast throw.
               return (int)ExecuteScalar();
	    });
        }

        /// <summary>
        /// Register data collector.
        /// </summary>
        /// <param name="applicationId">Application ID.</param>
        /// <param name="hostName">Host name.</param>
        /// <param name="version">Version.</param>
        /// <returns>New data collector ID.</returns>
        public int RegisterDataCollector(string applicationId, string hostName, int version)
        {
            // Same flow as the method above, but without an old application ID.
            return Connection.ExecuteRetryable(delegate
           {
               PrepareStoredProcedure("register_data_collector");

               BindUniqueIdentifier("@application_id", new Guid(applicationId));

               BindString("@host_name", hostName, 200, false, SqlDbType.NVarChar);

               BindInt("@version", version);

               return (int)ExecuteScalar();
	    });
        }

        /// <summary>
        /// Marks the performance counter data as obsolete.
        /// </summary>
        /// <param name="instances">Array instance names <see cref="string"/>.</param>
        public void MarkPerformanceCounterDataAsObsolete(string[] instances)
        {
            Connection.ExecuteRetryable(delegate
           {
               PrepareStoredProcedure("mark_as_obsolete_perf_counter_data");

               // All instance names go to the procedure in one call as a single table parameter,
               // rather than one call per instance.
               BindResultTable("@Instances", instances);

               // The scalar result is not read. Only the procedure's effect on the stored counter
               // data matters here.
               ExecuteScalar();
           });
        }

        /// <summary>
        /// Returns the Data Collector's configuration.
        /// </summary>
        /// <param name="dataCollectorId">Data collector ID.</param>
        /// <returns><see cref="DataCollectorConfiguration"/>.</returns>
        public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
        {
            // Wraps the configured counters for one collector in a DataCollectorConfiguration.
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_data_collector_configuration");

                BindInt("@data_collector_id", dataCollectorId);

                DatabaseDataReader reader = ExecuteReader();

                // Only ConfiguredCounters is set on the result. A collector with no configured
                // counters gets an empty array.
                DataCollectorConfiguration result = new DataCollectorConfiguration();

                List<PerformanceCounterConfiguration> configuredCounters = new List<PerformanceCounterConfiguration>();

                while (reader.Read())
                {
                    configuredCounters.Add(PerformanceCounterConfigurationColumns.Bind(reader));
                }

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                result.ConfiguredCounters = configuredCounters.ToArray();

                return result;
            });
        }

        /// <summary>
        /// Queries historic samples.
        /// </summary>
        /// <param name="data">Request data, <see cref="HistoricSampleRequestData"/>.</param>
        /// <returns>Array of <see cref="HistoricSample"/>.</returns>
        public HistoricSample[] QueryHistoricSamples(HistoricSampleRequestData data)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("query_datacollector_history");

                BindInt("@data_collector_id", data.DataCollectorId);

                BindDateTime("@utc_start_time", data.FromTime);

                // The end of the window is the current UTC time, read each time the delegate runs.
                // Callers choose only the start time, the collector, the counter path and the row
                // cap.
                BindDateTime("@utc_end_time", DateTime.UtcNow);

                // The cap is passed to the procedure. Any limiting or thinning of rows happens
                // there, not in this method.
                BindInt("@max_number_of_values", data.MaxSampleCount);

                BindString("@counter_path", data.CounterPath, 200, false, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();

                List<HistoricSample> historicSamples = new List<HistoricSample>();

                while (reader.Read())
                {
                    historicSamples.Add(DataCollectorHistoryColumns.Bind(reader));
                }

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return historicSamples.ToArray();
            });
        }

        /// <summary>
        /// Adds performance counter data.
        /// </summary>
        /// <param name="counterData">Counter data.</param>
        public void AddPerformanceCounterData(PerformanceCounterData counterData)
        {
            // Checked before the retryable call, so a null argument fails at once instead of
            // inside the database work.
            if (counterData == null) throw new ArgumentNullException("counterData");

            Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("process_performance_counter_data");

                BindInt("@data_collector_id", counterData.DataCollectorId);

                // A missing or empty Values array is sent as an SQL NULL of type Xml instead of an
                // empty element. The procedure therefore receives no counter values at all.
                if (counterData == null || counterData.Values == null || counterData.Values.Length == 0)
                {
                    BindNullValue("@counter_values", SqlDbType.Xml);
                }
                else
                {
                    // Builds one cvs root with a cv element per value. Its attributes are c1 for
                    // category, c2 for counter, in for instance, ct for collection time, rw for
                    // raw value and cv for calculated value. These attribute names must match what
                    // process_performance_counter_data reads.
                    StringBuilder xmlValue = new StringBuilder();

                    using (XmlWriter writer = XmlWriter.Create(xmlValue))
                    {
                        writer.WriteStartElement("cvs");

                        for (int i = 0; i < counterData.Values.Length; i++ )
                        {
                            writer.WriteStartElement("cv");
                            writer.WriteAttributeString("c1", counterData.Values[i].CategoryName);
                            writer.WriteAttributeString("c2", counterData.Values[i].CounterName);
                            writer.WriteAttributeString("in", counterData.Values[i].InstanceName);
                            // A fixed pattern with millisecond precision and the invariant culture
                            // give the same text on any server locale. The time is written as it
                            // is, with no time-zone conversion and no offset.
                            writer.WriteAttributeString("ct", counterData.Values[i].CollectionTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                            // The invariant culture keeps the decimal separator a period. A value
                            // of 1.5 is written as "1.5", not "1,5", even under a locale that uses
                            // commas.
                            writer.WriteAttributeString("rw", counterData.Values[i].RawValue.ToString(CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("cv", counterData.Values[i].CalculatedValue.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }
                    // The XmlWriter is disposed at the end of the using block, which flushes it.
                    // Reading the StringBuilder only after that ensures the closing tags are in
                    // the string.
                    BindXml("@counter_values", xmlValue.ToString());
                }

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns  service applications.
        /// </summary>
        /// <param name="dataCollectorId">Data collector ID.</param>
        public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
        {
            return Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("get_service_applications");

                BindInt("@data_collector_id", dataCollectorId);

                DatabaseDataReader reader = ExecuteReader();

                List<ServiceApplication> serviceApplications = new List<ServiceApplication>();

                while (reader.Read())
                {
                    serviceApplications.Add(ServiceApplicationColumns.Bind(reader));
                }

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return serviceApplications.ToArray();
            });
        }

        /// <summary>
        /// Registers service applications.
        /// </summary>
        /// <param name="dataCollectorId">Data collector ID.</param>
        public void RegisterServiceApplications(int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            // Checked before the XML is built. A null array would otherwise fail on Length inside
            // the loop.
            if (serviceApplications == null) throw new ArgumentNullException("serviceApplications");

            // generate the xml
            StringBuilder sb = new StringBuilder();

            // The XML is built once, outside the retryable delegate, so each run of the delegate
            // binds the same string.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb))
            {
                writer.WriteStartElement("ServiceApplications");

                for (int i = 0; i < serviceApplications.Length; i++)
                {
                    // Only installed applications are written. For input [A installed, B not
                    // installed] the XML holds a single ServiceApplication element named A. An
                    // empty array, or one where none is installed, still sends an empty
                    // ServiceApplications root.
                    if (!serviceApplications[i].IsInstalled) continue;

                    writer.WriteStartElement("ServiceApplication");
                    writer.WriteAttributeString("Name", serviceApplications[i].ApplicationName);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            Connection.ExecuteRetryable(delegate
 {
                PrepareStoredProcedure("update_service_applications");

                BindInt("@data_collector_id", dataCollectorId);

                BindXml("@service_applications", sb.ToString());

                ExecuteNonQuery();
             });
        }

        /// <summary>
        /// Updates the machine properties.
        /// </summary>
        /// <param name="dataCollectorId">Data collector ID.</param>
        /// <param name="machineProperties">Array of <see cref="MachineProperty"/>.</param>
        public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
        {
            // Rejected before the XML is built, because the loop below reads Length.
            if (machineProperties == null) throw new ArgumentNullException("machineProperties");

            // generate the xml
            StringBuilder sb = new StringBuilder();

            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb))
            {
                writer.WriteStartElement("MachineProperties");

                for (int i = 0; i < machineProperties.Length; i++)
                {
                    // Each property becomes one MachineProperty element with Name and Value
                    // attributes. The array is written in its given order, with no filtering and
                    // no duplicate check.
                    writer.WriteStartElement("MachineProperty");
                    writer.WriteAttributeString("Name", machineProperties[i].Name);
                    writer.WriteAttributeString("Value", machineProperties[i].Value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            Connection.ExecuteRetryable(delegate
            { 
                PrepareStoredProcedure("update_machine_properties");

                BindInt("@data_collector_id", dataCollectorId);

                BindXml("@machine_properties", sb.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Clean up obsolete Data Collector servers.
        /// </summary>
        public void CleanupObsoleteDataCollectorServers()
        {
            // Takes no parameters. Which servers count as obsolete is decided entirely by
            // data_collector_servers_cleanup.
            Connection.ExecuteRetryable(delegate
            {
                PrepareStoredProcedure("data_collector_servers_cleanup");

                ExecuteNonQuery();
            });
        }
        #endregion

        /// <summary>
        /// Private class for binding database columns to performance perf_counter_configuration data
        /// </summary>
        static class PerformanceCounterConfigurationColumns
        {
            /// <summary>
            /// Always creates a new PerformanceCounterInstance, so every returned configuration has
            /// a non-null CounterInstance. SampleFrequency is set on the configuration itself,
            /// while the name and flag columns go onto the instance.
            /// </summary>
            public static PerformanceCounterConfiguration Bind(DatabaseDataReader reader)
            {
                PerformanceCounterConfiguration result = new PerformanceCounterConfiguration();

                result.CounterInstance = new PerformanceCounterInstance();
                result.CounterInstance.CategoryName = CategoryName.GetString(reader);
                result.CounterInstance.CounterName = CounterName.GetString(reader);
                result.CounterInstance.InstanceName = InstanceName.GetString(reader);
                result.SampleFrequency = SampleFrequency.GetInt32(reader);
                result.CounterInstance.CounterDirection = CounterDirection.GetBoolean(reader);
                result.CounterInstance.EnableHistory = EnableHistory.GetBoolean(reader);
                result.CounterInstance.TriggerStatePerValue = TriggerStatePerValue.GetBoolean(reader);

                return result;
            }

            static DatabaseColumnBinder CategoryName = new DatabaseColumnBinder("category_name");
            static DatabaseColumnBinder CounterName = new DatabaseColumnBinder("counter_name");
            static DatabaseColumnBinder InstanceName = new DatabaseColumnBinder("instance_name");
            static DatabaseColumnBinder SampleFrequency = new DatabaseColumnBinder("sample_frequency");
            static DatabaseColumnBinder CounterDirection = new DatabaseColumnBinder("counter_direction");
            static DatabaseColumnBinder EnableHistory = new DatabaseColumnBinder("enable_history");
            /// <summary>
            /// The property TriggerStatePerValue is filled from the column trigger_per_value. The
            /// column name differs from the property name.
            /// </summary>
            static DatabaseColumnBinder TriggerStatePerValue = new DatabaseColumnBinder("trigger_per_value");
        }

        /// <summary>
        /// Private class for binding values to the DataCollectorHistory entity.
        /// </summary>
        static class DataCollectorHistoryColumns
        {
            internal static HistoricSample Bind(DatabaseDataReader reader)
            {
                HistoricSample result = new HistoricSample();

                result.Time = Time.GetDateTime(reader);

                // The column is read as double and narrowed to float, so digits beyond float
                // precision are lost.
                result.Value = (float) Value.GetDouble(reader);

                return result;
            }

            static DatabaseColumnBinder Time = new DatabaseColumnBinder("time");
            static DatabaseColumnBinder Value = new DatabaseColumnBinder("value");
        }

        /// <summary>
        /// Private class for binding values to the DataCollectorHost entity.
        /// </summary>
        static class DataCollectorHostColumns
        {
            internal static DataCollectorHost Bind(DatabaseDataReader reader)
            {
                DataCollectorHost result = new DataCollectorHost();

                result.DataCollectorId = Id.GetInt32(reader);
                result.HostName = HostName.GetString(reader);
                // The column value read through GetGuid2 is exposed as a string through ToString.
                result.ApplicationId = AppId.GetGuid2(reader).ToString();

                return result;
            }

            static DatabaseColumnBinder Id = new DatabaseColumnBinder("pkid");
            static DatabaseColumnBinder HostName = new DatabaseColumnBinder("host_name");
            static DatabaseColumnBinder AppId = new DatabaseColumnBinder("application_id");
        }
        /// <summary>
        /// Private class for binding database columns to service application data
        /// </summary>
        static class ServiceApplicationColumns
        {
            public static ServiceApplication Bind(DatabaseDataReader reader)
            {
                return new ServiceApplication
                {
                    ApplicationName = ApplicationName.GetString(reader),
                    UpgradeCode = UpgradeCode.GetString(reader, true, string.Empty),
                    IsInstalled = IsInstalled.GetBoolean(reader)
                };
            }

            /// <summary>
            /// The column "name" fills ApplicationName. The is_installed column is what
            /// RegisterServiceApplications filters on when it writes back.
            /// </summary>
            static DatabaseColumnBinder ApplicationName = new DatabaseColumnBinder("name");
            static DatabaseColumnBinder UpgradeCode = new DatabaseColumnBinder("upgrade_code");
            static DatabaseColumnBinder IsInstalled = new DatabaseColumnBinder("is_installed");
        }
    }
}
