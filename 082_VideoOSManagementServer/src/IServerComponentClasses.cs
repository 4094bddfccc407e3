/*
 * Reads and writes licensing and integration-registration rows through stored procedures, each one
 * run inside Connection.ExecuteRetryable from the shared GeminiResourceComponent base.
 * IntegrationRegistrationsComponent only writes: it binds one registration and executes a single
 * procedure. LicenseComponent stores license payloads encrypted. Writes encrypt with the request
 * context's encryption service before binding. Reads decrypt the Data column with the same
 * service, then turn the bytes into a license document or a LicenseRow. The two whole-table
 * queries use static column binders held in nested helper classes, while QueryLicenseItemById
 * builds its own binders on each call.
 */
using System;

using VideoOS.Common.Interfaces.Licensing;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Authentication;
using VideoOS.Management.Server.DataComponents;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class IntegrationRegistrationsComponent : GeminiResourceComponent, IIntegrationRegistrationsComponent
    {
        public void CreateIntegrationRegistration(string instanceId,
                                                    Guid integrationId,
                                                    WebService.Common.ServerCommandService.IntegrationType integrationType,
                                                    string integrationVersion,
                                                    string integrationName,
                                                    string manufacturerName,
                                                    bool allowIntegrationRegistration)
        {
            // Preparation, binding and execution all sit inside the delegate given to
            // ExecuteRetryable, so each time it is invoked it prepares the procedure and binds
            // every parameter again instead of reusing earlier state.
            Connection.ExecuteRetryable(
                      () =>
                      {
                          PrepareStoredProcedure("[Drarivel].[CreateOrUpdateIntegrationRegistration]");
                          BindString("@InstanceId", instanceId, 256, false, System.Data.SqlDbType.NVarChar);
                          BindGuidType("@IntegrationId", integrationId);
                          // The enum is stored by its member name from ToString, not by its
                          // number, in a 32-character NVarChar; the other string parameters allow
                          // up to 256 characters.
                          BindString("@Type", integrationType.ToString(), 32, false, System.Data.SqlDbType.NVarChar);
                          BindString("@IntegrationVersion", integrationVersion, 256, false, System.Data.SqlDbType.NVarChar);
                          BindString("@IntegrationName", integrationName, 256, false, System.Data.SqlDbType.NVarChar);
                          BindString("@ManufacturerName", manufacturerName, 256, false, System.Data.SqlDbType.NVarChar);
                          BindBoolean("@AllowIntegrationRegistration", allowIntegrationRegistration);
                          ExecuteNonQuery();
                      }
                      );
        }

    }

    internal sealed class LicenseComponent : GeminiResourceComponent, ILicenseComponent
    {
        #region private classes and methods
        /// <summary>
        /// Maps the single LastModified column of the admin_query_license_modified result; the
        /// binder is static, so one instance serves every reader passed in.
        /// </summary>
        private static class LicenseModifiedColumns
        {
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static DateTime Bind(DatabaseDataReader reader)
            {
                return LastModified.GetDateTime(reader);
            }
        }

        /// <summary>
        /// Turns a Data column into a license document in three steps: read the encrypted bytes,
        /// decrypt them with the request's encryption service, then parse the plaintext with the
        /// license loader.
        /// </summary>
        private static class LicenseColumns
        {
            private static DatabaseColumnBinder Data = new DatabaseColumnBinder("Data");

            public static ILicenseDocument Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                // Blocks on the asynchronous byte read so that Bind stays synchronous inside the
                // ExecuteRetryable delegate.
                byte[] encrypted = Data.GetBytesAsync(reader).ConfigureAwait(false).GetAwaiter().GetResult();
                byte[] decrypted = requestContext.GetEncryptionService().Decrypt(encrypted);
                return VideoOS.Common.Integration.LicenseInfo.LicenseFactory.CreateLicenseLoader().CreateLicenseDocument(decrypted);
            }
        }
        #endregion

        public DateTime QueryLicenseModifiedTime()
        {
            return Connection.ExecuteRetryable(
                    () =>
                    {
                        PrepareStoredProcedure("admin_query_license_modified");
                        DatabaseDataReader reader = ExecuteReader();
                        DateTime licenseDateTime = DateTime.MinValue;
                        // Every row is read and the last one wins; when the procedure returns no
                        // rows, callers get DateTime.MinValue.
                        while (reader.Read())
                        {
                            licenseDateTime = LicenseModifiedColumns.Bind(reader);
                        }
                        return licenseDateTime;
                    }
                );
        }

        public ILicenseDocument QueryLicenseDocument()
        {
            return Connection.ExecuteRetryable(
                    () =>
                    {
                        PrepareStoredProcedure("admin_query_license_document");
                        DatabaseDataReader reader = ExecuteReader();
                        ILicenseDocument licenseDocument = null;
                        // As above, the last row wins; null is returned when the procedure yields
                        // no rows, so callers must handle a missing document.
                        while (reader.Read())
                        {
                            licenseDocument = LicenseColumns.Bind(reader, RequestContext);
                        }
                        return licenseDocument;
                    }
                );
        }

        public ILicenseInfo QueryLicenseItemById(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
              {
                  PrepareStoredProcedure("query_license_by_id");
                  BindUniqueIdentifier("@IDLicense", id);
                  DatabaseDataReader reader = ExecuteReader();
                  LicenseRow licenseRow = null;
                  // These binders are created on each call rather than shared through the nested
                  // helper classes.
                  DatabaseColumnBinder dataBinder = new DatabaseColumnBinder("Data");
                  DatabaseColumnBinder lastModifiedBinder = new DatabaseColumnBinder("LastModified");
                  // Only the first row is read; with no row the method returns null.
                  if (reader.Read())
                  {
                      licenseRow = new LicenseRow();
                      byte[] encrypted = dataBinder.GetBytesAsync(reader).ConfigureAwait(false).GetAwaiter().GetResult();
                      licenseRow.Data = RequestContext.GetEncryptionService().Decrypt(encrypted);
                      licenseRow.LastModified = lastModifiedBinder.GetDateTime(reader);
                      // Id is copied from the argument, not read from the result set.
                      licenseRow.Id = id;
                  }
                  // A second result set after the license row is treated as an error rather than
                  // ignored.
                  if (reader.NextResult())
                      throw new DatabaseConfigExtraRowsException();
                  return licenseRow;
              });
        }

        public void SafelyAddOrUpdateLicenseItem(Guid id, DateTime previousLastModified, byte[] data)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("add_or_update_lic_safely");
                    BindUniqueIdentifier("@IDLicense", id);
                    // The caller's previous LastModified is handed to the procedure together with
                    // the new data; QueryLicenseItemById returns a LicenseRow that carries
                    // LastModified for the same Id.
                    BindDateTime("@PreviousLastModified", previousLastModified);
                    // Encryption happens inside the delegate and mirrors the Decrypt call on the
                    // read path, so bytes written here come back as plaintext from
                    // QueryLicenseItemById.
                    byte[] encryptedData = RequestContext.GetEncryptionService().Encrypt(data);
                    BindByteArray("@Data", encryptedData, false);
                    ExecuteNonQuery();
                });
        }
    }
}
