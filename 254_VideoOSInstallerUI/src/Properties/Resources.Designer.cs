namespace VideoOS.Installer.UI.Properties {
    
    
    // Written for the installer from the resource names that its files read; the strings are in
    // the .resx beside this file.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Installer.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folder location.
        /// </summary>
        internal static string BackupConfiguration_FolderLocation {
            get {
                return ResourceManager.GetString("BackupConfiguration_FolderLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headline.
        /// </summary>
        internal static string BackupConfiguration_Headline {
            get {
                return ResourceManager.GetString("BackupConfiguration_Headline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subheadline.
        /// </summary>
        internal static string BackupConfiguration_Subheadline {
            get {
                return ResourceManager.GetString("BackupConfiguration_Subheadline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse....
        /// </summary>
        internal static string ButtonBrowse {
            get {
                return ResourceManager.GetString("ButtonBrowse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create configuration backup.
        /// </summary>
        internal static string CheckBox_CreateConfigurationBackup {
            get {
                return ResourceManager.GetString("CheckBox_CreateConfigurationBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection string label.
        /// </summary>
        internal static string DatabaseAdvancedSetupStandalone_ConnectionStringLabel {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetupStandalone_ConnectionStringLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Authentication type header.
        /// </summary>
        internal static string DatabaseAdvancedSetup_AuthenticationTypeHeader {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_AuthenticationTypeHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database header.
        /// </summary>
        internal static string DatabaseAdvancedSetup_DatabaseHeader {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_DatabaseHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DatabaseAdvancedSetup_Description {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headline.
        /// </summary>
        internal static string DatabaseAdvancedSetup_Headline {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_Headline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Identity server.
        /// </summary>
        internal static string DatabaseAdvancedSetup_IdentityServer {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_IdentityServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident manager.
        /// </summary>
        internal static string DatabaseAdvancedSetup_IncidentManager {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_IncidentManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server header.
        /// </summary>
        internal static string DatabaseAdvancedSetup_ServerHeader {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_ServerHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect fail.
        /// </summary>
        internal static string DatabaseAdvancedSetup_TryConnect_Fail {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_TryConnect_Fail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect missing database name.
        /// </summary>
        internal static string DatabaseAdvancedSetup_TryConnect_MissingDatabaseName {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_TryConnect_MissingDatabaseName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect missing server name.
        /// </summary>
        internal static string DatabaseAdvancedSetup_TryConnect_MissingServerName {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_TryConnect_MissingServerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect success.
        /// </summary>
        internal static string DatabaseAdvancedSetup_TryConnect_Success {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_TryConnect_Success", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect unexpected.
        /// </summary>
        internal static string DatabaseAdvancedSetup_TryConnect_Unexpected {
            get {
                return ResourceManager.GetString("DatabaseAdvancedSetup_TryConnect_Unexpected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create newdb.
        /// </summary>
        internal static string DatabaseExistType_CreateNewdb {
            get {
                return ResourceManager.GetString("DatabaseExistType_CreateNewdb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database name.
        /// </summary>
        internal static string DatabaseExistType_DatabaseName {
            get {
                return ResourceManager.GetString("DatabaseExistType_DatabaseName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exist data keep.
        /// </summary>
        internal static string DatabaseExistType_ExistDataKeep {
            get {
                return ResourceManager.GetString("DatabaseExistType_ExistDataKeep", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exist data overwrite.
        /// </summary>
        internal static string DatabaseExistType_ExistDataOverwrite {
            get {
                return ResourceManager.GetString("DatabaseExistType_ExistDataOverwrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed load servers.
        /// </summary>
        internal static string DatabaseExistType_FailedLoadServers {
            get {
                return ResourceManager.GetString("DatabaseExistType_FailedLoadServers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Head line.
        /// </summary>
        internal static string DatabaseExistType_HeadLine {
            get {
                return ResourceManager.GetString("DatabaseExistType_HeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sub line.
        /// </summary>
        internal static string DatabaseExistType_SubLine {
            get {
                return ResourceManager.GetString("DatabaseExistType_SubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use exist db.
        /// </summary>
        internal static string DatabaseExistType_UseExistDb {
            get {
                return ResourceManager.GetString("DatabaseExistType_UseExistDb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use exist options.
        /// </summary>
        internal static string DatabaseExistType_UseExistOptions {
            get {
                return ResourceManager.GetString("DatabaseExistType_UseExistOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DatabaseExternallyManaged_Description {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headline.
        /// </summary>
        internal static string DatabaseExternallyManaged_Headline {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_Headline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Melta lio.
        /// </summary>
        internal static string DatabaseExternallyManaged_MeltaLio {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_MeltaLio", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Melta lio description.
        /// </summary>
        internal static string DatabaseExternallyManaged_MeltaLio_Description {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_MeltaLio_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pre created.
        /// </summary>
        internal static string DatabaseExternallyManaged_PreCreated {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_PreCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pre created description.
        /// </summary>
        internal static string DatabaseExternallyManaged_PreCreated_Description {
            get {
                return ResourceManager.GetString("DatabaseExternallyManaged_PreCreated_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert server address.
        /// </summary>
        internal static string DatabaseInstallType_InsertServerAddress {
            get {
                return ResourceManager.GetString("DatabaseInstallType_InsertServerAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prepare sqlservers.
        /// </summary>
        internal static string DatabaseInstallType_PrepareSQLServers {
            get {
                return ResourceManager.GetString("DatabaseInstallType_PrepareSQLServers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsupported component.
        /// </summary>
        internal static string DatabaseInstallType_UnsupportedComponent {
            get {
                return ResourceManager.GetString("DatabaseInstallType_UnsupportedComponent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Head line.
        /// </summary>
        internal static string DatabaseInstall_HeadLine {
            get {
                return ResourceManager.GetString("DatabaseInstall_HeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install new.
        /// </summary>
        internal static string DatabaseInstall_InstallNew {
            get {
                return ResourceManager.GetString("DatabaseInstall_InstallNew", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installed version not supported.
        /// </summary>
        internal static string DatabaseInstall_InstalledVersionNotSupported {
            get {
                return ResourceManager.GetString("DatabaseInstall_InstalledVersionNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installed version not supported head line.
        /// </summary>
        internal static string DatabaseInstall_InstalledVersionNotSupportedHeadLine {
            get {
                return ResourceManager.GetString("DatabaseInstall_InstalledVersionNotSupportedHeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual select server.
        /// </summary>
        internal static string DatabaseInstall_ManualSelectServer {
            get {
                return ResourceManager.GetString("DatabaseInstall_ManualSelectServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server not found error.
        /// </summary>
        internal static string DatabaseInstall_ServerNotFoundError {
            get {
                return ResourceManager.GetString("DatabaseInstall_ServerNotFoundError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sub line.
        /// </summary>
        internal static string DatabaseInstall_SubLine {
            get {
                return ResourceManager.GetString("DatabaseInstall_SubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use existing.
        /// </summary>
        internal static string DatabaseInstall_UseExisting {
            get {
                return ResourceManager.GetString("DatabaseInstall_UseExisting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use installed.
        /// </summary>
        internal static string DatabaseInstall_UseInstalled {
            get {
                return ResourceManager.GetString("DatabaseInstall_UseInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User rights error.
        /// </summary>
        internal static string DatabaseInstall_UserRightsError {
            get {
                return ResourceManager.GetString("DatabaseInstall_UserRightsError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup description header.
        /// </summary>
        internal static string DatabaseRestore_BackupDescription_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_BackupDescription_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Button restore header.
        /// </summary>
        internal static string DatabaseRestore_ButtonRestore_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_ButtonRestore_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm apply description.
        /// </summary>
        internal static string DatabaseRestore_ConfirmApply_Description {
            get {
                return ResourceManager.GetString("DatabaseRestore_ConfirmApply_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm apply header.
        /// </summary>
        internal static string DatabaseRestore_ConfirmApply_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_ConfirmApply_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DatabaseRestore_Description {
            get {
                return ResourceManager.GetString("DatabaseRestore_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failure description.
        /// </summary>
        internal static string DatabaseRestore_Failure_Description {
            get {
                return ResourceManager.GetString("DatabaseRestore_Failure_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failure header.
        /// </summary>
        internal static string DatabaseRestore_Failure_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_Failure_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headline.
        /// </summary>
        internal static string DatabaseRestore_Headline {
            get {
                return ResourceManager.GetString("DatabaseRestore_Headline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip description.
        /// </summary>
        internal static string DatabaseRestore_Skip_Description {
            get {
                return ResourceManager.GetString("DatabaseRestore_Skip_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip header.
        /// </summary>
        internal static string DatabaseRestore_Skip_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_Skip_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Success description.
        /// </summary>
        internal static string DatabaseRestore_Success_Description {
            get {
                return ResourceManager.GetString("DatabaseRestore_Success_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Success header.
        /// </summary>
        internal static string DatabaseRestore_Success_Header {
            get {
                return ResourceManager.GetString("DatabaseRestore_Success_Header", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm message overwrite caption.
        /// </summary>
        internal static string Database_ConfirmMessageOverwriteCaption {
            get {
                return ResourceManager.GetString("Database_ConfirmMessageOverwriteCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm message overwrite text.
        /// </summary>
        internal static string Database_ConfirmMessageOverwriteText {
            get {
                return ResourceManager.GetString("Database_ConfirmMessageOverwriteText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing system.
        /// </summary>
        internal static string ErrorMessage_ExistingSystemsExistCaption {
            get {
                return ResourceManager.GetString("ErrorMessage_ExistingSystemsExistCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is already installed on this computer..
        /// </summary>
        internal static string ErrorMessage_ExistingSystemsExistText {
            get {
                return ResourceManager.GetString("ErrorMessage_ExistingSystemsExistText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred.
        /// </summary>
        internal static string ErrorMessage_GeneralErrorLabelHeadLine {
            get {
                return ResourceManager.GetString("ErrorMessage_GeneralErrorLabelHeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to See the log for details..
        /// </summary>
        internal static string ErrorMessage_GeneralErrorLabelMessage {
            get {
                return ResourceManager.GetString("ErrorMessage_GeneralErrorLabelMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The installation could not continue..
        /// </summary>
        internal static string ErrorMessage_GeneralErrorLabelSubLine {
            get {
                return ResourceManager.GetString("ErrorMessage_GeneralErrorLabelSubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} could not be removed..
        /// </summary>
        internal static string ErrorMessage_GeneralErrorUninstallLabelSubLine {
            get {
                return ResourceManager.GetString("ErrorMessage_GeneralErrorUninstallLabelSubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid url text.
        /// </summary>
        internal static string ErrorMessage_InvalidUrlText {
            get {
                return ResourceManager.GetString("ErrorMessage_InvalidUrlText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prerequisites required label sub line.
        /// </summary>
        internal static string ErrorMessage_PrerequisitesRequiredLabelSubLine {
            get {
                return ResourceManager.GetString("ErrorMessage_PrerequisitesRequiredLabelSubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prerequisites required more info.
        /// </summary>
        internal static string ErrorMessage_PrerequisitesRequiredMoreInfo {
            get {
                return ResourceManager.GetString("ErrorMessage_PrerequisitesRequiredMoreInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restart required.
        /// </summary>
        internal static string ErrorMessage_RestartLabelHead {
            get {
                return ResourceManager.GetString("ErrorMessage_RestartLabelHead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restart the computer to continue..
        /// </summary>
        internal static string ErrorMessage_RestartLabelSubLine {
            get {
                return ResourceManager.GetString("ErrorMessage_RestartLabelSubLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server is running secure.
        /// </summary>
        internal static string ErrorMessage_ServerIsRunningSecure {
            get {
                return ResourceManager.GetString("ErrorMessage_ServerIsRunningSecure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server is running unsecure.
        /// </summary>
        internal static string ErrorMessage_ServerIsRunningUnsecure {
            get {
                return ResourceManager.GetString("ErrorMessage_ServerIsRunningUnsecure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View log.
        /// </summary>
        internal static string ErrorMessage_ViewLogButton {
            get {
                return ResourceManager.GetString("ErrorMessage_ViewLogButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string Finish_ButtonClose {
            get {
                return ResourceManager.GetString("Finish_ButtonClose", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a folder.
        /// </summary>
        internal static string FolderBrowseDialog_Description {
            get {
                return ResourceManager.GetString("FolderBrowseDialog_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string InstallationType_ButtonInstallCustom {
            get {
                return ResourceManager.GetString("InstallationType_ButtonInstallCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Typical.
        /// </summary>
        internal static string InstallationType_ButtonInstallTypical {
            get {
                return ResourceManager.GetString("InstallationType_ButtonInstallTypical", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label install custom comp description.
        /// </summary>
        internal static string InstallationType_LabelInstallCustomCompDescription {
            get {
                return ResourceManager.GetString("InstallationType_LabelInstallCustomCompDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label install custom group description.
        /// </summary>
        internal static string InstallationType_LabelInstallCustomGroupDescription {
            get {
                return ResourceManager.GetString("InstallationType_LabelInstallCustomGroupDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label install typical comp description.
        /// </summary>
        internal static string InstallationType_LabelInstallTypicalCompDescription {
            get {
                return ResourceManager.GetString("InstallationType_LabelInstallTypicalCompDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label install typical group description.
        /// </summary>
        internal static string InstallationType_LabelInstallTypicalGroupDescription {
            get {
                return ResourceManager.GetString("InstallationType_LabelInstallTypicalGroupDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Example: http://server.
        /// </summary>
        internal static string ServerSelection_LabelExample {
            get {
                return ResourceManager.GetString("ServerSelection_LabelExample", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the server.
        /// </summary>
        internal static string ServerSelection_LabelHeader {
            get {
                return ResourceManager.GetString("ServerSelection_LabelHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter the address of the management server..
        /// </summary>
        internal static string ServerSelection_LabelSubHeader {
            get {
                return ResourceManager.GetString("ServerSelection_LabelSubHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The server was not found..
        /// </summary>
        internal static string ServerSelection_ServerNotFound {
            get {
                return ResourceManager.GetString("ServerSelection_ServerNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to connect....
        /// </summary>
        internal static string ServerSelection_TryingToConnect {
            get {
                return ResourceManager.GetString("ServerSelection_TryingToConnect", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the installation type.
        /// </summary>
        internal static string TrecksInterssection_HeadLine {
            get {
                return ResourceManager.GetString("TrecksInterssection_HeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prepare uninstall.
        /// </summary>
        internal static string UninstallWelcome_PrepareUninstall {
            get {
                return ResourceManager.GetString("UninstallWelcome_PrepareUninstall", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Uninstall completed.
        /// </summary>
        internal static string Uninstalling_CompletedHeadline {
            get {
                return ResourceManager.GetString("Uninstalling_CompletedHeadline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} was removed..
        /// </summary>
        internal static string Uninstalling_CompletedMessage {
            get {
                return ResourceManager.GetString("Uninstalling_CompletedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Uninstalling.
        /// </summary>
        internal static string Uninstalling_LabelHeadLine {
            get {
                return ResourceManager.GetString("Uninstalling_LabelHeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing systems move config text.
        /// </summary>
        internal static string WarningMessage_ExistingSystemsMoveConfigText {
            get {
                return ResourceManager.GetString("WarningMessage_ExistingSystemsMoveConfigText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing systems uninstall old text.
        /// </summary>
        internal static string WarningMessage_ExistingSystemsUninstallOldText {
            get {
                return ResourceManager.GetString("WarningMessage_ExistingSystemsUninstallOldText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing systems uninstall old trialext.
        /// </summary>
        internal static string WarningMessage_ExistingSystemsUninstallOldTrialext {
            get {
                return ResourceManager.GetString("WarningMessage_ExistingSystemsUninstallOldTrialext", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I have read the warnings.
        /// </summary>
        internal static string WarningPageCheckBoxInfo {
            get {
                return ResourceManager.GetString("WarningPageCheckBoxInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warnings.
        /// </summary>
        internal static string WarningPageHeader {
            get {
                return ResourceManager.GetString("WarningPageHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read the following before you continue..
        /// </summary>
        internal static string WarningPageHeaderInfo {
            get {
                return ResourceManager.GetString("WarningPageHeaderInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        internal static string Welcome_ButtonContinue {
            get {
                return ResourceManager.GetString("Welcome_ButtonContinue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install trial version.
        /// </summary>
        internal static string Welcome_ButtonInstallTrial {
            get {
                return ResourceManager.GetString("Welcome_ButtonInstallTrial", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to the {0} installer.
        /// </summary>
        internal static string Welcome_LabelHeadLine {
            get {
                return ResourceManager.GetString("Welcome_LabelHeadLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to the installer.
        /// </summary>
        internal static string Welcome_LabelHeadLine2 {
            get {
                return ResourceManager.GetString("Welcome_LabelHeadLine2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License file location:.
        /// </summary>
        internal static string Welcome_LabelLicenseFileLocation {
            get {
                return ResourceManager.GetString("Welcome_LabelLicenseFileLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License key:.
        /// </summary>
        internal static string Welcome_LabelLicenseKey {
            get {
                return ResourceManager.GetString("Welcome_LabelLicenseKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To install {0}, select a license file and click Continue, or install a trial version..
        /// </summary>
        internal static string Welcome_LabelSubHeading {
            get {
                return ResourceManager.GetString("Welcome_LabelSubHeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To install, select a license file and click Continue..
        /// </summary>
        internal static string Welcome_LabelSubHeading2 {
            get {
                return ResourceManager.GetString("Welcome_LabelSubHeading2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string btn_Cancel {
            get {
                return ResourceManager.GetString("btn_Cancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip.
        /// </summary>
        internal static string btn_Skip {
            get {
                return ResourceManager.GetString("btn_Skip", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap error {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap refresharrow_3_16x16 {
            get {
                object obj = ResourceManager.GetObject("refresharrow_3_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap spinner_16x16 {
            get {
                object obj = ResourceManager.GetObject("spinner_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    

        /// <summary>
        ///   Looks up a localized string similar to {0} must be removed before the trial version of {1} is installed. Do you want to continue?.
        /// </summary>
        internal static string WarningMessage_ExistingSystemsUninstallOldVersionDependentTrialText {
            get {
                return ResourceManager.GetString("WarningMessage_ExistingSystemsUninstallOldVersionDependentTrialText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be removed before {1} is installed. Do you want to continue?.
        /// </summary>
        internal static string WarningMessage_ExistingSystemsUninstallOldVersionDependentText {
            get {
                return ResourceManager.GetString("WarningMessage_ExistingSystemsUninstallOldVersionDependentText", resourceCulture);
            }
        }
    

        /// <summary>
        ///   Looks up a localized string similar to Do you want to cancel the installation?.
        /// </summary>
        internal static string Installer_ConfirmClosing {
            get {
                return ResourceManager.GetString("Installer_ConfirmClosing", resourceCulture);
            }
        }
    }


}
