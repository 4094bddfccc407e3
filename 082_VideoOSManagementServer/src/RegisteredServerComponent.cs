using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <model>
    ///   <type_map target="IRegisteredServerComponent">
    ///     <type_info class="RegisteredServer" type="RegisteredServer" dot="IDServer" />
    ///   </type_map>
    ///   <database_map target="RESmart.registered_servers" db_version="120">
    ///     <column_map class="RegisteredServer">
    ///       <column rid="0" mid="IDServer" name="IDServer" />
    ///       <column rid="1" mid="Type" name="Type" />
    ///       <column rid="2" mid="Name" name="Name" />
    ///       <column rid="3" mid="Description" name="Description" />
    ///       <column rid="4" mid="Addresses" name="Addresses" />
    ///       <column rid="5" mid="Trusted" name="Trusted" />
    ///       <column rid="6" mid="CustomData" name="CustomData" />
    ///       <column rid="7" mid="Enabled" name="Enabled" />
    ///       <column rid="8" mid="DataCollectorId" name="DataCollectorId" />
    ///     </column_map>
    ///   </database_map>
    ///   <stored_procedure class="IRegisteredServerComponent" method="QueryRegisteredServer">
    ///     <param name='serverId' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="QueryRegisteredServersByType">
    ///     <param name='serviceType' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="QueryAllRegisteredServers">
    ///     <param name='includeDisabled' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="QueryRegisteredServersWithoutDataCollectorId">
    ///     <param name='ruleServiceTypes' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="UpdateDataCollectors">
    ///     <param name='serverId' />
    ///     <param name='dataCollectorId' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="EnableService">
    ///     <param name='serverId' />
    ///     <param name='enabled' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="RegisterService">
    ///     <param name='serviceType' />
    ///     <param name='serverId' />
    ///     <param name='addresses' />
    ///     <param name='name' />
    ///     <param name='description' />
    ///     <param name='customData' />
    ///     <param name='endpointDefinition' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="UnregisterService">
    ///     <param name='serverId' />
    ///   </stored_procedure>
    ///   <stored_procedure class="IRegisteredServerComponent" method="SetServiceData">
    ///     <param name='serverId' />
    ///     <param name='customData' />
    ///   </stored_procedure>
    ///
    /// </model>
    internal sealed class RegisteredServerComponent : GeminiResourceComponent, IRegisteredServerComponent
    {
        #region Query operations

        /// <summary>
        /// Get the server with the defined service ID
        /// </summary>
        /// <param name="serverId">Service ID to get servers for</param>
        /// <returns>Located server</returns>
        public RegisteredServer QueryRegisteredServer(Guid serverId)
        {
            // Returns null when no service is registered with this id.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_registered_server_by_id");
                // The parameter is named @ServiceId, but the value passed is the serverId
                // argument. Both names refer to the same key.
                BindUniqueIdentifier("@ServiceId", serverId);

                // Read DB
                DatabaseDataReader reader = ExecuteReader();
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    RegisteredServer returnValue = RegisteredServerColumns.Bind(reader);
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }
                    return returnValue;
                }
            });
        }

        /// <summary>
        /// Get the servers with the defined service type
        /// </summary>
        /// <param name="serviceType">Service Type of registered services to get</param>
        /// <returns>Located servers</returns>
        public RegisteredServer[] QueryRegisteredServersByType(Guid serviceType)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // Every service of the given type is returned. An empty array means none is
                // registered.
                PrepareStoredProcedure("query_registered_server");
                BindUniqueIdentifier("@ServiceType", serviceType);

                // Read database
                DatabaseDataReader reader = ExecuteReader();
                List<RegisteredServer> resultList = new List<RegisteredServer>();
                while (reader.Read())
                {
                    resultList.Add(RegisteredServerColumns.Bind(reader));
                }
                return resultList.ToArray();
            });
        }

        /// <summary>
        /// Get all registered servers
        /// </summary>
        /// <param name="includeDisabled">Should disabled servers be included or not</param>
        /// <returns>All registered servers</returns>
        public RegisteredServer[] QueryAllRegisteredServers(bool includeDisabled)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_all_registered_servers");
                // When false, the procedure leaves out services that were disabled through
                // EnableService.
                BindBoolean("@IncludeDisabled", includeDisabled);

                // Read database
                DatabaseDataReader reader = ExecuteReader();
                List<RegisteredServer> resultList = new List<RegisteredServer>();
                while (reader.Read())
                {
                    resultList.Add(RegisteredServerColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }

                return resultList.ToArray();
            });
        }

        /// <summary>
        /// Get all registered servers that have a RuleService but the DataCollectorId is not yet set
        /// </summary>
        public RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId(string[] ruleServiceTypes)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_registered_servers_without_data_collector");
                // The service types are passed as a table of strings, so several rule service
                // types can be matched in one call.
                BindIdTable("@ServiceTypes", ruleServiceTypes);

                List<RegisteredServer> resultList = new List<RegisteredServer>();
                // Read database
                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    resultList.Add(RegisteredServerColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }

                return resultList.ToArray();
            });
        }

        /// <summary>
        /// Update the data collectors for all installations of the given ServerID
        /// </summary>
        public void UpdateDataCollectors(Guid serverId, int dataCollectorId)
        {
            Connection.ExecuteRetryable(() =>
            {
                // The procedure updates every registration row that carries this server id.
                PrepareStoredProcedure("update_datacollectors_for_registered_servers");
                BindUniqueIdentifier("@ServerId", serverId);
                BindInt("@DataColletorId", dataCollectorId);

                // Write database
                ExecuteNonQuery();
            });
        }

        #endregion

        #region Register operations

        /// <summary>
        /// Enable or disable a service
        /// </summary>
        /// <param name="serverId">Server ID</param>
        /// <param name="enabled">Enabled</param>
        public void EnableService(Guid serverId, bool enabled)
        {
            Connection.ExecuteRetryable(() =>
            {
                // Enabling or disabling only flips the flag. The registration stays, and so it is
                // still returned when disabled services are included.
                PrepareStoredProcedure("update_registered_server_enable");
                BindUniqueIdentifier("@ServiceId", serverId);
                BindBoolean("@Enabled", enabled);

                // Write database
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Register a service
        /// </summary>
        /// <param name="serviceType">Service type</param>
        /// <param name="serverId">Server id</param>
        /// <param name="addresses">Server addresses</param>
        /// <param name="name">Name of registered service</param>
        /// <param name="description">Description of registered service</param>
        /// <param name="customData">Service specific information</param>
        /// <param name="endpointDefinition">Endpoint definitions</param>
        public void RegisterService(Guid serviceType, Guid serverId, VideoOS.Management.Common.ServerAddress[] addresses, string name, string description, string customData, string endpointDefinition)
        {
            // Name and description use the bounded name and description types. The addresses,
            // custom data and endpoint definition are stored as unbounded strings.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("register_registered_server");
                BindUniqueIdentifier("@ServiceId", serverId);
                BindUniqueIdentifier("@ServiceType", serviceType);
                // The addresses are stored as a single XML text. Bind reads them back with
                // GetFromXml, so both directions must use the same format.
                BindStringMax("@Addresses", VideoOS.Management.Common.ServerAddresses.GetAsXml(addresses));
                BindNameType("@Name", name);
                BindDescription("@Description", description);
                BindStringMax("@CustomData", customData);
                BindStringMax("@EndpointDefinition", endpointDefinition);

                // Write database
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// An existing service is about to stop servicing
        /// </summary>
        /// <param name="serverId">The service ID that is already there</param>
        public void UnregisterService(Guid serverId)
        {
            Connection.ExecuteRetryable(() =>
            {
                // The effect of unregistering, whether the row is removed or only marked, is
                // decided by the procedure.
                PrepareStoredProcedure("unregister_registered_server");
                BindUniqueIdentifier("@ServiceId", serverId);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Set service custom data
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="customData">Service specific information</param>
        public void SetServiceData(Guid serverId, string customData)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_registered_server_custom_data");
                BindUniqueIdentifier("@ServiceId", serverId);
                // Only the custom data is replaced. The addresses, name and enabled state are
                // kept.
                BindStringMax("@CustomData", customData);
                ExecuteNonQuery();
            });
        }


        #endregion

        /// <summary>
        /// Maps one registered_servers row. Every server query above must return all of these
        /// columns, including EndpointDefinitions.
        /// </summary>
        private static class RegisteredServerColumns
        {
            public static RegisteredServer Bind(DatabaseDataReader reader)
            {
                RegisteredServer returnValue = new RegisteredServer();

                // The binder returns the raw value, which is wrapped in a new Guid to give a typed
                // id.
                returnValue.IDServer = new Guid(IDServer.GetGuid(reader));
                returnValue.Type = new Guid(Type.GetGuid(reader));
                returnValue.Name = Name.GetString(reader);
                returnValue.Description = Description.GetString(reader);
                // The Addresses column is parsed from XML into an array. Text that does not parse
                // makes the whole read fail.
                returnValue.Addresses = VideoOS.Management.Common.ServerAddresses.GetFromXml(Addresses.GetString(reader)).ToArray();
                returnValue.Trusted = Trusted.GetBoolean(reader);
                returnValue.CustomData = CustomData.GetString(reader);
                returnValue.Enabled = Enabled.GetBoolean(reader);
                returnValue.DataCollectorId = DataCollectorId.GetInt32(reader);
                // The column is named in the plural, EndpointDefinitions, while RegisterService
                // binds the parameter @EndpointDefinition.
                returnValue.EndpointDefition = EndpointDefinitions.GetString(reader);

                return returnValue;
            }

            private static DatabaseColumnBinder IDServer = new DatabaseColumnBinder("IDServer");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Addresses = new DatabaseColumnBinder("Addresses");
            private static DatabaseColumnBinder Trusted = new DatabaseColumnBinder("Trusted");
            private static DatabaseColumnBinder CustomData = new DatabaseColumnBinder("CustomData");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            private static DatabaseColumnBinder EndpointDefinitions = new DatabaseColumnBinder("EndpointDefinitions");
        }
    }
}
