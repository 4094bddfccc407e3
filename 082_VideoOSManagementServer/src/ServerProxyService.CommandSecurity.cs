/*
 * Authorizes configuration and security update commands arriving through the server proxy before
 * they are carried out. The visitor walks each changed DataTable in a command's dataset and asks
 * the shared securityManager, using the shared requestContext, for the permission that each row's
 * RowState implies, or throws NotSupportedException for kinds of change it refuses. Each per-table
 * helper raises OnProcessingTable with the table's name before it inspects any rows, so listeners
 * can follow which table is being evaluated. Visit(UpdateSecurityManagerCommand) runs the
 * security-table helpers in a fixed order and forces a reload of all security namespaces only
 * after all of them return. The upload-related visits either check one permission or refuse the
 * command outright.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Data;
    using System.Net.Http;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Channels;

    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Security;
    using VideoOS.Management.Common;

    internal partial class ServerProxyService : GeminiWebServiceBase, IServerProxyService
    {
        internal partial class SendCommandSecurityVisitor : ICommandVisitor
        {
            /// <summary>
            /// Added rows pass with no check. A Modified or Deleted row stops the whole request
            /// with NotSupportedException. Unchanged rows fall to the default branch and pass.
            /// Because the loop stops at the first throw, a single modified row anywhere in the
            /// table rejects the request.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_RecordingStorageDevice(ConfigurationDataSet.RecordingStorageDeviceDataTable recordingStorageDeviceChanges)
            {
                // The event is raised before any row is inspected, so listeners see this table's
                // name even when the loop below throws.
                OnProcessingTable(new TableInfoEventArgs(recordingStorageDeviceChanges.TableName));
                foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in recordingStorageDeviceChanges)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            // no permission required - that we can check, must be performed by the system
                            break;
                        case DataRowState.Deleted:
                        case DataRowState.Modified:
                            throw new NotSupportedException();
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// An added rule has no id to check against yet, so creation is checked against the
            /// namespace root "/". A modified rule needs GENERIC_WRITE on its current id, and a
            /// deleted rule needs DELETE on its original id. Unchanged rows are not checked.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_Rules(ConfigurationDataSet.RulesDataTable ruleChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(ruleChanges.TableName));
                foreach (ConfigurationDataSet.RulesRow row in ruleChanges)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "CREATE_RULE", "/");
                            break;
                        case DataRowState.Modified:
                            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "GENERIC_WRITE", row.IDRule);
                            break;
                        case DataRowState.Deleted:
                            {
                                // In ADO.NET a deleted row's current values cannot be read, so the
                                // id comes from the Original version.
                                string id = row.GetIDRule(DataRowVersion.Original);
                                securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "DELETE", id);
                                break;
                            }
                    }
                }
            }

            /// <summary>
            /// Every row counts, whatever its RowState, so even an unchanged row demands
            /// application-wide GENERIC_WRITE. An empty table demands nothing.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_TimeProfile(ConfigurationDataSet.TimeProfileDataTable timeProfileChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(timeProfileChanges.TableName));
                if (timeProfileChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }
            }

            private void Visit_UpdateConfigurationManagerCommand_SystemSettings(ConfigurationDataSet.SystemSettingsDataTable systemSettingsChanges)
            {
                // The data set contains all system settings dealing with the management client's user/role profiles. Some of the values are privileged (e.g. lockdown configurations).
                // We will require administer security permission if any of the "privileged" values are changed. Otherwise general data change permission will be sufficient.
                bool containsPrivilegedChanges = false;

                OnProcessingTable(new TableInfoEventArgs(systemSettingsChanges.TableName));
                foreach (ConfigurationDataSet.SystemSettingsRow row in systemSettingsChanges)
                {
                    // This rejection must come before row.Name is read, because reading a deleted
                    // row's current value would throw a different exception.
                    if (row.RowState == DataRowState.Deleted)
                    {
                        throw new NotSupportedException();
                    }

                    // The name is compared case-insensitively, and a single matching row is enough
                    // to mark the whole table as privileged.
                    if (row.Name.Equals("ManagementClientUIProfilesXml", StringComparison.OrdinalIgnoreCase))
                    {
                        // We always assume this is a privileged change. Varying degrees of privileges will be evaluated in  EnterpriseManager.
                        containsPrivilegedChanges = true;
                    }
                }

                if (containsPrivilegedChanges)
                {
                    securityManager.CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

                    // If this is not the only system setting being changed
                    if (systemSettingsChanges.Count > 1)
                    {
                        // Count covers every row. A table holding only the profiles row needs
                        // ADMIN_SECURITY alone. The profiles row plus one other row needs
                        // ADMIN_SECURITY and then GENERIC_WRITE. Two ordinary rows need only
                        // GENERIC_WRITE.
                        securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                    }
                }
                else if (systemSettingsChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }
            }

            /// <summary>
            /// Added, Modified and Deleted rows all go through the same three steps in the same
            /// order: the generator type must be External or HardwareDriver, a user-defined subtype
            /// triggers a permission check, and a HardwareDriver type is accepted only with the ICP
            /// subtype. Because the permission check runs before the last rule, a HardwareDriver
            /// row with a user-defined subtype is checked and then rejected.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_EventTypes(ConfigurationDataSet.EventTypesDataTable eventTypeChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(eventTypeChanges.TableName));
                foreach (ConfigurationDataSet.EventTypesRow row in eventTypeChanges)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            // Generator types are compared case-sensitively, while subtypes below
                            // are compared case-insensitively.
                            if (!string.Equals(row.GeneratorType, EventGeneratorTypeName.External, StringComparison.Ordinal) && !string.Equals(row.GeneratorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal))
                            {
                                throw new NotSupportedException();
                            }

                            if (string.Equals(row.GeneratorSubType, EventGeneratorSubtypeName.UserDefined, StringComparison.OrdinalIgnoreCase))
                            {
                                // A new event type has no id yet, so creation is checked against
                                // the root "/". Non-user-defined rows that pass the type rules
                                // need no permission here.
                                securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "CREATE_USER_DEFINED_EVENT", "/");
                            }

                            // For example, a HardwareDriver row with subtype ICP passes, while a
                            // HardwareDriver row with any other subtype is refused.
                            if (string.Equals(row.GeneratorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal) && !string.Equals(row.GeneratorSubType, EventGeneratorSubtypeName.ICP, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new NotSupportedException();
                            }

                            break;
                        case DataRowState.Modified:
                            if (!string.Equals(row.GeneratorType, EventGeneratorTypeName.External, StringComparison.Ordinal) && !string.Equals(row.GeneratorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal))
                            {
                                throw new NotSupportedException();
                            }

                            if (string.Equals(row.GeneratorSubType, EventGeneratorSubtypeName.UserDefined, StringComparison.OrdinalIgnoreCase))
                            {
                                securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "GENERIC_WRITE", row.IDEventType);
                            }

                            if (string.Equals(row.GeneratorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal) && !string.Equals(row.GeneratorSubType, EventGeneratorSubtypeName.ICP, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new NotSupportedException();
                            }

                            break;
                        case DataRowState.Deleted:
                            // All three values for a deleted row are read from the Original
                            // version, because its current values cannot be read.
                            string generatorType = row.GetGeneratorType(DataRowVersion.Original);
                            if (!string.Equals(generatorType, EventGeneratorTypeName.External, StringComparison.Ordinal) && !string.Equals(generatorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal))
                            {
                                throw new NotSupportedException();
                            }

                            string eventTypeID = row.GetIDEventType(DataRowVersion.Original);
                            string generatorSubType = row.GetGeneratorSubType(DataRowVersion.Original);
                            if (string.Equals(generatorSubType, EventGeneratorSubtypeName.UserDefined, StringComparison.OrdinalIgnoreCase))
                            {
                                securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "DELETE", eventTypeID);
                            }

                            if (string.Equals(generatorType, EventGeneratorTypeName.HardwareDriver, StringComparison.Ordinal) && !string.Equals(generatorSubType, EventGeneratorSubtypeName.ICP, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new NotSupportedException();
                            }

                            break;
                    }
                }
            }

            /// <summary>
            /// Any row at all in the license table demands application-wide GENERIC_WRITE, in the
            /// same way as the time profile table.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_License(ConfigurationDataSet.LicenseDataTable licenseChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(licenseChanges.TableName));
                if (licenseChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }

            }

            /// <summary>
            /// Matrix rows follow the same scheme as rules: CREATE_MATRIX on "/" when added,
            /// GENERIC_WRITE on the current id when modified, and DELETE on the original id when
            /// deleted.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_Matrix(ConfigurationDataSet.MatrixDataTable matrixChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(matrixChanges.TableName));
                foreach (ConfigurationDataSet.MatrixRow row in matrixChanges)
                {
                    switch (row.RowState)
                    {

                        case DataRowState.Added:
                            this.securityManager.CheckObjectPermission(
                                this.requestContext,
                                SecurityNamespaceIdentifier.Matrix,
                                "CREATE_MATRIX",
                                "/");
                            break;

                        case DataRowState.Modified:
                            this.securityManager.CheckObjectPermission(
                                this.requestContext,
                                SecurityNamespaceIdentifier.Matrix,
                                "GENERIC_WRITE",
                                row.IDMatrix);
                            break;

                        case DataRowState.Deleted:
                            {
                                // A deleted row's current values cannot be read, so the id comes
                                // from the Original version.
                                string matrixID = row.GetIDMatrix(DataRowVersion.Original);
                                this.securityManager.CheckObjectPermission(
                                    this.requestContext,
                                    SecurityNamespaceIdentifier.Matrix,
                                    "DELETE",
                                    matrixID);
                                break;
                            }
                    }
                }

            }

            /// <summary>
            /// The table is treated as a whole: one row or more demands application-wide
            /// GENERIC_WRITE.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_NotificationProfiles(ConfigurationDataSet.NotificationProfilesDataTable notificationProfileChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(notificationProfileChanges.TableName));
                if (notificationProfileChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }
            }

            /// <summary>
            /// As with notification profiles, a non-empty table demands application-wide
            /// GENERIC_WRITE, whatever the rows' states.
            /// </summary>
            private void Visit_UpdateConfigurationManagerCommand_NotificationSettings(ConfigurationDataSet.NotificationSettingsDataTable notificationSettingsChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(notificationSettingsChanges.TableName));
                if (notificationSettingsChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }
            }

            #region IUploadCommandVisitor Members

            /// <summary>
            /// This proxy refuses this command with NotSupportedException before any permission is
            /// considered. The next two evidence-lock visits do the same.
            /// </summary>
            public void Visit(QueryDeviceEvidenceLockSizesCommand command)
            {
                throw new NotSupportedException();
            }

            public void Visit(EvidenceLockOnOldRecorderCommand evidenceLockOnOldRecorderCommand)
            {
                throw new NotSupportedException();
            }

            public void Visit(EvidenceLockOnOldRecorderCommand2 evidenceLockOnOldRecorderCommand)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// A plain file upload is refused outright. Only uploads aimed at a specific recorder
            /// are permitted, as shown below.
            /// </summary>
            public void Visit(FileUploadCommand command)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The write permission is checked on the single recording server named by RecorderId,
            /// which is passed as its string form.
            /// </summary>
            public void Visit(FileUploadToRecorderCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }

                this.securityManager.CheckObjectPermission(this.requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_WRITE", command.RecorderId.ToString());
            }

            /// <summary>
            /// A chunk carries no target object here, so only the application-wide write permission
            /// is checked.
            /// </summary>
            public void Visit(UploadFileChunkCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }

                this.securityManager.CheckApplicationPermission(this.requestContext, "GENERIC_WRITE");
            }

            public void Visit(CheckFilePresentOnRecorderCommand command)
            {
                throw new NotSupportedException();
            }

            public void Visit(CheckExternalRecorderRegistrationCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }
                // Only read access to the hardware object named by HardwareId is needed.
                this.securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", command.HardwareId.ToString());
            }

            public void Visit(CheckMsFailoverStatusCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }
                // An application-wide read permission is enough for a failover status query.
                securityManager.CheckApplicationPermission(requestContext, "GENERIC_READ");
            }

            #endregion Public Methods

            /// <summary>
            /// Changes to security attributes are never accepted through this path: a single row
            /// rejects the request.
            /// </summary>
            private void Visit_UpdateSecurityManagerCommand_SecurityAttributes(SecurityDataSet.SecurityAttributesDataTable securityAttributeChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(securityAttributeChanges.TableName));
                if (securityAttributeChanges.Count > 0)
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Any row in this table demands application-wide ADMIN_SECURITY, whatever its
            /// RowState.
            /// </summary>
            private void Visit_UpdateSecurityManagerCommand_SecurityPermissions(SecurityDataSet.SecurityPermissionsDataTable securityPermissionsChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(securityPermissionsChanges.TableName));
                if (securityPermissionsChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
                }
            }

            /// <summary>
            /// For each row, the device type is found from the row's security attribute id and
            /// mapped to that device type's security namespace. ADMIN_SECURITY is then required on
            /// the row's device within that namespace. A failed check writes a failed-permission
            /// audit entry before the request is denied.
            /// </summary>
            private void Visit_UpdateSecurityManagerCommand_SecurityPermissionsDevice(SecurityDataSet.SecurityPermissionsDeviceDataTable securityPermissionsDeviceChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(securityPermissionsDeviceChanges.TableName));
                foreach (SecurityDataSet.SecurityPermissionsDeviceRow row in securityPermissionsDeviceChanges)
                {
                    string referenceID = row.GetDeviceId();
                    IGeminiSecurityNamespace securityNamespace;
                    switch (deviceTypeLookup.QueryDeviceTypeFromSecurityAttributeValue(row.GetSecurityAttributeId()))
                    {
                        case DeviceType.Unknown:
                            // An attribute that maps to no device type is denied as unauthorized.
                            // Known device types without a case below go to the default branch and
                            // are rejected as not supported instead.
                            throw new UnauthorizedAccessException(VideoOS.Management.Server.Properties.VmoResources.VMO61008);
                        case DeviceType.Camera:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Camera);
                            break;
                        case DeviceType.Microphone:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Microphone);
                            break;
                        case DeviceType.Input:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Input);
                            break;
                        case DeviceType.Output:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Output);
                            break;
                        case DeviceType.Speaker:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Speaker);
                            break;
                        case DeviceType.Metadata:
                            securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, SecurityNamespaceIdentifier.Metadata);
                            break;
                        default:
                            throw new NotSupportedException();
                    }

                    // The check uses the namespace GUID taken from the resolved namespace, not the
                    // enum identifier used in the other helpers.
                    if (!securityManager.HasObjectPermission(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, "ADMIN_SECURITY", referenceID, true))
                    {

                        // The role and object names are looked up only on the failure path, for
                        // the audit entry.
                        string roleID = row.GetRoleId();
                        string roleName = requestContext.GetNameLookupService().GetRoleName(requestContext, new Guid(roleID));
                        string objectName = requestContext.GetNameLookupService().GetObjectName(requestContext, securityNamespace.NamespaceInfo.NamespaceId, referenceID);

                        // The audit entry is written before the throw, so each denied row is
                        // recorded before the request stops.
                        SecuredSecurityManager.FailedPermissionAuditLog(requestContext, securityNamespace, referenceID, new Guid(roleID), roleName, objectName);
                        throw new UnauthorizedAccessException(VideoOS.Management.Server.Properties.VmoResources.VMO61008);
                    }
                }
            }

            /// <summary>
            /// This applies the same per-row ADMIN_SECURITY check and audit-then-deny sequence as
            /// the device table, but on the fixed Matrix namespace with the row's matrix id.
            /// </summary>
            private void Visit_UpdateSecurityManagerCommand_SecurityPermissionsMatrix(SecurityDataSet.SecurityPermissionsMatrixDataTable securityPermissionsMatrixChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(securityPermissionsMatrixChanges.TableName));
                foreach (SecurityDataSet.SecurityPermissionsMatrixRow row in securityPermissionsMatrixChanges)
                {
                    string matrixID = row.GetMatrixId();
                    if (!securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Matrix, "ADMIN_SECURITY", matrixID))
                    {
                        string roleID = row.GetRoleId();

                        NameLookupService nameLookupService = requestContext.GetService<NameLookupService>();
                        string roleName = nameLookupService.GetRoleName(requestContext, new Guid(roleID));
                        // The name lookup takes the namespace as the enum's string form, whereas
                        // the audit call below needs the resolved namespace object.
                        string objectName = nameLookupService.GetObjectName(requestContext, SecurityNamespaceIdentifier.Matrix.ToString(), matrixID);

                        SecurityManagerService securityManagerService = requestContext.GetService<SecurityManagerService>();
                        IGeminiSecurityNamespace securityNamespace = securityManagerService.GetSecurityNamespace(requestContext, VideoOS.Management.Common.SecurityNamespaceIdentifier.Matrix);

                        SecuredSecurityManager.FailedPermissionAuditLog(requestContext, securityNamespace, matrixID, new Guid(roleID), roleName, objectName);
                        throw new UnauthorizedAccessException(VideoOS.Management.Server.Properties.VmoResources.VMO61008);
                    }
                }
            }

            /// <summary>
            /// Any row changing default time profile role relations demands application-wide
            /// ADMIN_SECURITY.
            /// </summary>
            private void Visit_UpdateSecurityManagerCommand_TimeProfileDefaultRoleRelation(SecurityDataSet.TimeProfileDefaultRoleRelationDataTable timeProfileDefaultRoleRelationChanges)
            {
                OnProcessingTable(new TableInfoEventArgs(timeProfileDefaultRoleRelationChanges.TableName));
                if (timeProfileDefaultRoleRelationChanges.Count > 0)
                {
                    securityManager.CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
                }
            }

            /// <summary>
            /// Visits the specified executable command.
            /// </summary>
            /// <param name="command">The executable command.</param>
            public void Visit(UpdateSecurityManagerCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }

                // A command that carries no dataset has nothing to authorize and returns without
                // any check.
                SecurityDataSet updatedSecurityConfiguration = command.SecurityManagerDto.DataSet;
                if (null == updatedSecurityConfiguration)
                {
                    return;
                }

                // Each helper either returns or throws, so this order decides which failure is
                // reported first, and a throw leaves the later tables unchecked.
                Visit_UpdateSecurityManagerCommand_SecurityPermissions(updatedSecurityConfiguration.SecurityPermissions);
                Visit_UpdateSecurityManagerCommand_SecurityAttributes(updatedSecurityConfiguration.SecurityAttributes);
                Visit_UpdateSecurityManagerCommand_SecurityPermissionsDevice(updatedSecurityConfiguration.SecurityPermissionsDevice);
                Visit_UpdateSecurityManagerCommand_SecurityPermissionsMatrix(updatedSecurityConfiguration.SecurityPermissionsMatrix);
                Visit_UpdateSecurityManagerCommand_TimeProfileDefaultRoleRelation(updatedSecurityConfiguration.TimeProfileDefaultRoleRelation);

                // Reaching this line means every check above passed. A dataset with no pending
                // changes needs no reload.
                if (!updatedSecurityConfiguration.HasChanges())
                {
                    return;
                }

                // The reload is done only when the context is a GeminiRequestContext; any other
                // context returns without reloading.
                GeminiRequestContext geminiRequestContext = requestContext as GeminiRequestContext;
                if (geminiRequestContext == null)
                {
                    return;
                }

                SecurityManagerService securityManagerService = geminiRequestContext.GetService<SecurityManagerService>();
                securityManagerService.ForceReloadOfAllNamespaces(geminiRequestContext);
            }
        }

        /// <summary>
        /// Event argument providing <see cref="TableName"/> information.
        /// </summary>
        public class TableInfoEventArgs : EventArgs
        {
            /// <summary>
            /// Gets the name of the table.
            /// </summary>
            /// <value>The name of the table.</value>
            public String TableName { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="TableInfoEventArgs"/> class.
            /// </summary>
            /// <param name="tableName">Name of the table.</param>
            public TableInfoEventArgs(String tableName)
            {
                // The name is stored as given, with no check for null or empty.
                TableName = tableName;
            }
        }
    }
}
