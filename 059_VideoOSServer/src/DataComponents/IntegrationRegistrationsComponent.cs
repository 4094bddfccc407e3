/*
 * Reads and prunes integration registrations through two stored procedures in the Drarivel schema.
 * The query maps every returned row into an IntegrationRegistrationRow through a column-binder
 * helper. The delete passes an age in days and leaves the cutoff rule to the procedure. Both run
 * inside Connection.ExecuteRetryable. Database errors are not caught here, so they reach the
 * caller as ExecuteRetryable raises them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
    internal sealed class IntegrationRegistrationsComponent : VmoResourceComponent, IIntegrationRegistrationsComponent
    {
        internal IntegrationRegistrationsComponent()
        {
        }

        /// <summary>
        /// Gets a list of all integration registrations.
        /// </summary>
        public List<IntegrationRegistrationRow> QueryIntegrationRegistrations()
        {
            // The list is created inside the lambda, so a retried attempt starts from an empty
            // list instead of appending to a partial one.
            return Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("[Drarivel].[QueryIntegrationRegistrations]");

                var reader = this.ExecuteReader();
                var registrations = new List<IntegrationRegistrationRow>();
                while (reader.Read())
                {
                    var registration = IntegrationRegistrationColumns.Bind(reader);
                    registrations.Add(registration);
                }
                return registrations;
            });
        }

        /// <summary>
        /// Delete integration registrations that are more than the specified number of days old.
        /// </summary>
        /// <param name="days">Delete registrations this age or older</param>
        public void DeleteIntegrationRegistrationsOlderThan(int days)
        {
            // The lambda returns nothing, so the caller gets no count of removed rows.
            Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("[Drarivel].[DeleteIntegrationRegistrationsOlderThan]");

                // Days is passed without checks. Zero or negative values go to the procedure as
                // they are.
                this.BindInt("@Days", days);
                this.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Provides methods to interpret columns in a result from view IntegrationRegistration.
        /// </summary>
        private static class IntegrationRegistrationColumns
        {
            /// <summary>
            /// These binders are created once, when the class is first used, and all calls to Bind
            /// share them.
            /// </summary>
            private static readonly DatabaseColumnBinder IntegrationId = new DatabaseColumnBinder("IntegrationId");
            private static readonly DatabaseColumnBinder IntegrationName = new DatabaseColumnBinder("IntegrationName");
            private static readonly DatabaseColumnBinder ManufacturerName = new DatabaseColumnBinder("ManufacturerName");
            private static readonly DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            private static readonly DatabaseColumnBinder IntegrationVersion = new DatabaseColumnBinder("IntegrationVersion");
            private static readonly DatabaseColumnBinder VersionCount = new DatabaseColumnBinder("VersionCount");
            private static readonly DatabaseColumnBinder RegistrationTime = new DatabaseColumnBinder("RegistrationTime");
            private static readonly DatabaseColumnBinder AllowIntegrationRegistration = new DatabaseColumnBinder("AllowIntegrationRegistration");

            /// <summary>
            /// Maps the reader's current row, so Read must already have returned true. The binder
            /// named Type fills IntegrationType; each other binder fills the property of the same
            /// name. The four text columns are read with GetString passing false as the second
            /// argument.
            /// </summary>
            public static IntegrationRegistrationRow Bind(DatabaseDataReader reader)
            {
                var row = new IntegrationRegistrationRow
                {
                    IntegrationId = IntegrationId.GetGuid2(reader),
                    IntegrationName = IntegrationName.GetString(reader, false),
                    ManufacturerName = ManufacturerName.GetString(reader, false),
                    IntegrationType = Type.GetString(reader, false),
                    IntegrationVersion = IntegrationVersion.GetString(reader, false),
                    VersionCount = VersionCount.GetInt32(reader),
                    RegistrationTime = RegistrationTime.GetDateTime(reader),
                    AllowIntegrationRegistration = AllowIntegrationRegistration.GetBoolean(reader)
                };
                return row;
            }
        }
    }
}
