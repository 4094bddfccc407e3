/*
 * Database component behind the detected-device credentials service; it runs one stored procedure
 * per call through its GeminiResourceComponent base. Every call follows the same sequence:
 * PrepareStoredProcedure names the procedure, the Bind methods attach parameters, and then
 * ExecuteNonQuery or ExecuteReader runs it. Readers are drained row by row into a list and then
 * checked for a second result set, which raises an exception.
 */
#pragma warning disable 1591

namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Globalization;
    using VideoOS.Management.Server.Log;
    using VideoOS.Management.Server.Properties;

    internal sealed class DetectedDeviceCredentialsComponent : GeminiResourceComponent, IDetectedDeviceCredentialsComponent
    {    
        public void UpdateDetectedDeviceCredentialData(DetectedDeviceCredential config, Guid sessionId)
        {
            // Writes pass the audit session Guid as text in @session_id. This is the same value
            // the service layer later hands to LogSession.
            PrepareStoredProcedure("update_detected_device_credentials");
            BindGuidType("@Id", config.Id);
            BindNameType("@UserName", config.UserName);
            BindNameType("@Password", config.Password);
            BindGuidType("@session_id", sessionId.ToString());
            ExecuteNonQuery();
        }

        public void CreateDetectedDeviceCredential(DetectedDeviceCredential credential, Guid sessionId)
        {
            PrepareStoredProcedure("create_detected_device_credentials");
            BindGuidType("@Id", credential.Id);
            BindNameType("UserName", credential.UserName);
            BindNameType("Password", credential.Password);
            BindGuidType("@session_id", sessionId.ToString());
            ExecuteNonQuery();
        }

        public void DeleteDetectedDeviceCredential(string configId, Guid sessionId)
        {
            PrepareStoredProcedure("delete_detected_device_credentials");
            BindGuidType("@Id", configId);
            BindGuidType("@session_id", sessionId.ToString());
            ExecuteNonQuery();
        }

        public string[] QueryDetectedDeviceCredentialsIds()
        {
            PrepareStoredProcedure("query_detected_device_credentials_ids");
            SqlDataReader reader = this.ExecuteReader();
            List<string> ids = new List<string>();

            // The binder is created on each call for the column "id". Values are added in reader
            // order, so an empty result yields an empty array.
            SqlColumnBinder idColumn = new SqlColumnBinder("id");
            while (reader.Read())
            {
                ids.Add(idColumn.GetString(reader,false).ToString(CultureInfo.InvariantCulture));
            }

            // make sure there aren't more records
            if (reader.NextResult())
            {
                throw new DatabaseConfigExtraRowsException();
            }

            return ids.ToArray();
        }

        public DetectedDeviceCredential[] QueryDetectedDeviceCredentialsByIds(string[] ids)
        {
            PrepareStoredProcedure("query_detected_device_credentials_by_ids");
            // All requested ids are bound to the single @Ids parameter, so one call fetches any
            // number of credentials.
            BindIdTable("@Ids", ids);

            SqlDataReader reader = ExecuteReader();
            List<DetectedDeviceCredential> configList = new List<DetectedDeviceCredential>();
            while (reader.Read())
            {
                configList.Add(DetectedDeviceCredentialsColumns.Bind(reader));
            }

            if (reader.NextResult())
            {
                // This path throws SecurityDatabaseConfigExtraRowsException, while the id queries
                // throw DatabaseConfigExtraRowsException.
                throw new SecurityDatabaseConfigExtraRowsException();
            }

            return configList.ToArray();
        }

        public string[] QueryDetectedDeviceInfoIds()
        {
            // Uses the same read-then-check pattern as QueryDetectedDeviceCredentialsIds, but
            // against query_detected_device_credential_ids.
            PrepareStoredProcedure("query_detected_device_credential_ids");
            SqlDataReader reader = this.ExecuteReader();
            List<string> ids = new List<string>();

            SqlColumnBinder idColumn = new SqlColumnBinder("id");
            while (reader.Read())
            {
                ids.Add(idColumn.GetString(reader, false).ToString(CultureInfo.InvariantCulture));
            }

            // make sure there aren't more records
            if (reader.NextResult())
            {
                throw new DatabaseConfigExtraRowsException();
            }

            return ids.ToArray();
        }
        /// <summary>
        /// The column binders are static readonly, created once and reused for every row and every
        /// call.
        /// </summary>
        private static class DetectedDeviceCredentialsColumns
        {
            private static readonly SqlColumnBinder Id = new SqlColumnBinder("Id");
            private static readonly SqlColumnBinder UserName = new SqlColumnBinder("UserName");
            private static readonly SqlColumnBinder Password = new SqlColumnBinder("Password");


            internal static DetectedDeviceCredential Bind(SqlDataReader reader)
            {
                // Password is read as stored, still encrypted. Decryption happens only in the
                // generic layer.
                DetectedDeviceCredential config = new DetectedDeviceCredential() {
                    Id = Id.GetGuid(reader),
                    UserName = UserName.GetString(reader),
                    Password = Password.GetString(reader)
                };
                return config;
            }
        }
    }
}
