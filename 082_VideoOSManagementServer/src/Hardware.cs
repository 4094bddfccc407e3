namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.Log;
    using VideoOS.Utilities;

    internal sealed class Hardware
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public String Address { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime LastModified { get; set; }
        public bool Enabled { get; set; }

        public String HardwareDriverId { get; set; }
        public String LoginId { get; set; }
        public String ProductId { get; set; }
        public int DriverNumber { get; set; }
        public CustomProperty[] CustomProperties { get; set; }
        public String RecordingServerId { get; set; }
        public int? HostedHardwareId { get; set; }

        public String DetectedModel { get; set; }
        public DateTime? CredentialsLastModified { get; set; }
        public DateTime? HardwareDataLastUpdated { get; set; }

        /// <summary>
        /// Query for all hardware by a recording server id.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="recordingServerId">Virtual server devices recording server id.</param>
        /// <returns>A collection of hardware.</returns>
        public static Hardware[] QueryHardwareByRecordingServer(IGeminiRequestContext requestContext, String recordingServerId)
        {
            Hardware[] retVal;
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                retVal = hardwareComponent.QueryHardwareByRecordingServer(recordingServerId);
            }
            // Rows are filtered by per-hardware read permission after the query, so callers get
            // only the hardware they may read, with no error for the rest.
            return FilterHardware(requestContext, retVal);
        }

        /// <summary>
        /// Query for a specified hardware by id.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="hardwareId">Id identifying the hardware of interest.</param>
        /// <returns>The specified hardware, or null if hardware not found.</returns>
        public static Hardware QueryHardwareById(IGeminiRequestContext requestContext, String hardwareId)
        {
            Hardware hardware = null;
            // Without read permission the result is null, the same as for hardware that does not
            // exist, so callers cannot tell the two cases apart.
            if (requestContext.GetSecurityManagerService().HasObjectPermission
                (requestContext, SecurityNamespaceIdentifier.Hardware, SecurityServiceBase.GENERIC_READ, hardwareId))
            {
                using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
                {
                    hardware = hardwareComponent.QueryHardwareById(hardwareId);
                }
            }

            return hardware;
        }

        /// <summary>
        /// Checks if a specified hardware exists.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="hardwareId">Id identifying the hardware to check the existence of.</param>
        /// <returns>True if hardware exists; otherwise false.</returns>
        public static Boolean HardwareExists(IGeminiRequestContext requestContext, String hardwareId)
        {
            Validation.CheckObjectId(ref hardwareId, "hardwareId");

            // Missing permission reports the hardware as absent rather than throwing.
            if (!requestContext.GetSecurityManagerService().HasObjectPermission
                (requestContext, SecurityNamespaceIdentifier.Hardware, SecurityServiceBase.GENERIC_READ, hardwareId))
            {
                return false;
            }

            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                return hardwareComponent.QueryHardwareById(hardwareId) != null;
            }
        }

        /// <summary>
        /// Query for specified hardware by ids.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="ids">The specified hardware ids.</param>
        /// <returns>The specified hardware collection.</returns>
        public static Hardware[] QueryHardwareByIds(IGeminiRequestContext requestContext, IEnumerable<String> ids)
        {
            Hardware[] hardware = Array.Empty<Hardware>();
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                hardware = hardwareComponent.QueryHardwareByIds(ids);
            }
            return FilterHardware(requestContext, hardware);
        }

        /// <summary>
        /// Query for the hardware ids of a recorder.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="recorderId">The recorderId.</param>
        /// <returns>The hardware id collection.</returns>
        public static String[] QueryHardwareIdsByRecorder(IGeminiRequestContext requestContext, String recorderId)
        {
            String[] ids = Array.Empty<String>();
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                ids = hardwareComponent.QueryHardwareIdsByRecorder(recorderId);
            }
            return FilterHardwareIds(requestContext, ids);
        }

        /// <summary>
        /// Validation part of the hardware update.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="id">Id of hardware to update</param>
        /// <param name="name">Name</param>
        /// <param name="description">Description</param>
        /// <param name="hardwareAddress">Address, URL and port</param>
        /// <param name="userName">Login id</param>
        /// <param name="enabled">Enabled flag</param>
        public static void UpdateHardwareValidation(IGeminiRequestContext requestContext, String id, String name, String description, String hardwareAddress,
            String userName, Boolean? enabled)
        {
            // Validation
            Validation.CheckObjectId(ref id, "Id");
            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            Validation.CheckHardwareAddress(hardwareAddress, "Address", true);
            Validation.CheckHardwareUserName(userName, "UserName", true);
            Validation.CheckBooleanValue(enabled, "Enabled", true);

            // Permission checks
            requestContext.GetSecurityManagerService().CheckObjectPermission
                (requestContext,
                SecurityNamespaceIdentifier.Hardware,
                SecurityServiceBase.GENERIC_WRITE,
                id);
        }

        /// <summary>
        /// Set the properties of a hardware by id. Parameters that is null are not updated.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="id">Id of hardware to update</param>
        /// <param name="name">Name</param>
        /// <param name="description">Description</param>
        /// <param name="hardwareAddress">Address, URL and port</param>
        /// <param name="userName">User name</param>
        /// <param name="enabled">Enabled flag</param>
        /// <returns>The updated hardware.</returns>
        public static Hardware UpdateHardware(
            IGeminiRequestContext requestContext,
            String id,
            String name,
            String description,
            String hardwareAddress,
            String userName,
            Boolean? enabled)
        {
            // Validation and permission checks
            UpdateHardwareValidation(requestContext, id, name, description, hardwareAddress, userName, enabled);

            // The two-step update validates first and then writes. Passing a null password leaves
            // credentials unchanged, and the current UTC time is stamped as the hardware update
            // date.
            return UpdateHardware(requestContext, id, name, description, hardwareAddress, userName, enabled, null, DateTime.UtcNow);
        }

        private static Hardware UpdateHardware
        (
            IGeminiRequestContext requestContext,
            String id,
            String name,
            String description,
            String hardwareAddress,
            String userName,
            Boolean? enabled,
            String password,
            DateTime? hardwareUpdateDate)
        {
            // One id ties the configuration change to its audit log session.
            Guid configurationItemId = Guid.NewGuid();

            // Update configuration
            Hardware updatedHardware;
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                DateTime? credentialsLastUpdated = null;
                DateTime dateTimeOpNow = DateTime.UtcNow;
                // CredentialsLastModified is set only when the password or user name actually
                // differs from the stored one. Resending the same values does not bump it.
                if (password != null && password != hardwareComponent.QueryPasswordById(id))
                {
                    credentialsLastUpdated = dateTimeOpNow;
                }
                // The user name is compared only when the password has not already marked the
                // credentials as changed, which saves a query.
                if (userName != null && credentialsLastUpdated == null)
                {
                    Hardware hardware = hardwareComponent.QueryHardwareById(id);
                    if (userName != hardware?.LoginId)
                    {
                        credentialsLastUpdated = dateTimeOpNow;
                    }
                }
                // Invalid XML characters are removed from the name and description before storing.
                // The address and user name are stored as given.
                hardwareComponent.UpdateHardware(id, Utilities.Character.RemoveInvalidXmlChars(name), Utilities.Character.RemoveInvalidXmlChars(description), hardwareAddress, userName, enabled, password, configurationItemId, credentialsLastUpdated, hardwareUpdateDate);
                updatedHardware = hardwareComponent.QueryHardwareById(id);
            }

            // Sync with MM
            Integration.TryNotifyServerAsync();

            // Create log entry
            using (VmoLogManager auditLog = new VmoLogManager(requestContext))
            {
                auditLog.LogSession(configurationItemId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // Publish configuration events
            Integration.FireConfigurationChanged(requestContext, ConfigurationApi.ConfigurationItemTypes.Hardware, updatedHardware.Id, EventAction.Updated, updatedHardware.Name);

            return updatedHardware;
        }

        /// <summary>
        /// Query for all hardware blocks.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <returns>All hardware blocks.</returns>
        public static HardwareBlock[] QueryHardwareBlocks(IGeminiRequestContext requestContext)
        {
            Validation.CheckRequestContext(requestContext);
            HardwareBlock[] hardwareBlocks = Array.Empty<HardwareBlock>();
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                hardwareBlocks = hardwareComponent.QueryHardwareBlocks();
            }
            return FilterHardwareBlocks(requestContext,hardwareBlocks);
        }

        /// <summary>
        /// Delete all hardware blocks which is past their expire datetime.
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        public static void CleanupExpiredHardwareBlocks(IGeminiRequestContext requestContext)
        {
            // The blocks come from QueryHardwareBlocks, so only blocks on hardware the context can
            // read are cleaned up.
            HardwareBlock[] hardwareBlocks = QueryHardwareBlocks(requestContext);

            foreach (HardwareBlock hb in hardwareBlocks)
            {
                // Expiry is compared against UTC, so Expires must be stored in UTC.
                if (DateTime.UtcNow > hb.Expires)
                {
                    using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
                    {
                        GeminiTrace.Info(TraceType.General, "Deleting expired hardware block {0} for hardware {1}. Expired: {2}", hb.Id, hb.HardwareId, hb.Expires);
                        // A failed delete is only traced, so one bad block does not stop the
                        // cleanup of the rest. It is retried on the next run.
                        try
                        {
                            hardwareComponent.DeleteHardwareBlock(hb.Id);
                        }
                        catch (HardwareUpdateException hue)
                        {
                            GeminiTrace.Warning(TraceType.General, "DeleteHardwareBlock failed during cleanup of expired hardware blocks.\r\nException:\r\n{0}", hue.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filtering of the ids (including checking super user etc...)
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="ids">all ids</param>
        /// <returns>filtered ids</returns>
        private static string[] FilterHardwareIds(IGeminiRequestContext requestContext, String[] ids)
        {
            return SecurityFilterUtilities.FilterItems(requestContext,
                SecurityNamespaceIdentifier.Hardware,
                SecurityServiceBase.GENERIC_READ,
                ids.Select(id => (id, id))).ToArray();
        }

        /// <summary>
        /// Filtering of the objects (including checking super user etc...)
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="items">all items</param>
        /// <returns>filtered items</returns>
        private static HardwareBlock[] FilterHardwareBlocks(IGeminiRequestContext requestContext, HardwareBlock[] items)
        {
            return SecurityFilterUtilities.FilterItems<HardwareBlock>(requestContext,
                SecurityNamespaceIdentifier.Hardware,
                SecurityServiceBase.GENERIC_READ,
                items.Select(h => (h, h.HardwareId))).ToArray();
        }

        /// <summary>
        /// Filtering of the objects (including checking super user etc...)
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="hardware">all hardware</param>
        /// <returns>filtered hardware</returns>
        private static Hardware[] FilterHardware(IGeminiRequestContext requestContext, Hardware[] hardware)
        {
            return SecurityFilterUtilities.FilterItems<Hardware>(requestContext,
                SecurityNamespaceIdentifier.Hardware,
                SecurityServiceBase.GENERIC_READ,
                hardware.Select(h => (h, h.Id))).ToArray();
        }

        /// <summary>
        /// Change the password of a hardware
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="id">Hardware Id.</param>
        /// <param name="pureTextPassword">The cleartext password</param>
        /// <returns>The updated hardware</returns>
        public static Hardware ChangeHardwarePassword(IGeminiRequestContext requestContext, String id, String pureTextPassword)
        {
            CheckEditPermissionOnHardware(requestContext, id);
            ValidatePasswordLength(pureTextPassword);
            // Only the password is changed. The hardware update date is null, so only a credential
            // change is recorded.
            return UpdateHardware(requestContext, id, null, null, null, null, null, pureTextPassword, null);
        }

        private static void ValidatePasswordLength(string password)
        {
            // initial password container was nvarchar(64) - still valid limit - update validation if active credential provider is changed
            int maxValue = 64;
            if (password.Length > maxValue)
            {
                // The message is given a range of 0 to the maximum.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO66035, 0, maxValue), "Password");
            }
        }

        /// <summary>
        /// Get the password of a hardware
        /// </summary>
        /// <param name="requestContext">Gemini request/component context</param>
        /// <param name="id">Hardware Id</param>
        /// <returns>The cleartext password of the hardware.</returns>
        public static String ReadHardwarePassword(IGeminiRequestContext requestContext, String id)
        {
            Validation.CheckObjectId(id, "id");
            Hardware hardware = null;
            RecordingServer recordingServer = null;
            // The hardware and recording server are read before the permission check, because
            // their names are needed for the failed-access audit entry.
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
                {
                    // Query hardware, we need it for the Id of the recording server
                    hardware = hardwareComponent.QueryHardwareById(id);
                    if (hardware == null)
                    {
                        // The message holds only the id; a missing recording server gives the same
                        // exception as missing hardware.
                        throw new HardwareNotFoundException("Guid: " + id);
                    }

                    // Query recording server
                    recordingServer = recordingServerComponent.QueryRecordingServer(hardware.RecordingServerId);
                    if (recordingServer == null)
                    {
                        throw new HardwareNotFoundException("Guid: " + id);
                    }
                }
            }

            // The permission used is the dedicated VIEW_HARDWARE_PASSWORDS right, not generic
            // read.
            try
            {
                // Check for permission to view hardware passwords
                requestContext.GetSecurityManagerService().CheckObjectPermission
                    (requestContext, SecurityNamespaceIdentifier.Hardware, "VIEW_HARDWARE_PASSWORDS", id);
            }
            catch (UnauthorizedAccessException)
            {
                // Log this error
                using (VmoLogManager auditLog = new VmoLogManager(requestContext))
                {
                    // The denied attempt is audited before the exception is rethrown, so each
                    // refusal leaves a record.
                    auditLog.LogEntryAuditLogger.AuditHardwarePasswordReadFailedInsufficientRights
                    (new Guid(id), hardware.Name, recordingServer.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }

                // A bare throw keeps the original stack trace.
                throw;
            }

            String retVal;
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                retVal = hardwareComponent.QueryPasswordById(id);
            }

            // A null password is treated as missing hardware, so no read is audited for it.
            if (retVal == null)
            {
                throw new HardwareNotFoundException("Guid: " + id);
            }

            // Create log entry
            using (VmoLogManager auditLog = new VmoLogManager(requestContext))
            {
                // The audit entry is written only after the password has been fetched
                // successfully.
                auditLog.LogEntryAuditLogger.AuditHardwarePasswordRead(
                    new Guid(id), hardware.Name, recordingServer.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return retVal;
        }

        /// <summary>
        /// Validates a user has permission to edit a hardware item.
        /// </summary>
        /// <param name="id">Id of the hardware.</param>
        /// <param name="requestContext">Gemini request/component context</param>
        private static void CheckEditPermissionOnHardware(IGeminiRequestContext requestContext, String id)
        {
            Validation.CheckObjectId(id, "id");
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, SecurityServiceBase.GENERIC_WRITE, id);
        }
    }
}
