/*
 * Names of the installer parameters shared by the wizard pages and tasks, plus two fixed GUIDs
 * kept in both string and Guid form.
 */
using System;

namespace VideoOS.Mobile.InstallerWizard
{
    public class ParametersKeys
    {
        public const string HTTPPort = "HTTPPORT";
        public const string HttpSecurePort = "HTTPSECUREPORT";
        public const string HttpSecureCertificatePath = "HTTPSCERTIFICATEPATH";
        public const string HttpSecureCertificatePassword = "HTTPSCERTIFICATEPASSWORD";
        public const string HttpSecureCertificateThumbprint = "HTTPSCERTIFICATETHUMBPRINT";
        public const string DeleteLogs = "DELETELOGS";
        public const string DeleteExports = "DELETEEXPORTS";
        public const string InstallerConfiguration = "INSTALLERCONFIGURATION";
        public const string Caller = "CALLER";
        /// <summary>
        /// These three keys carry the service account: whether a custom account is used, its user
        /// name, and its encrypted password, which ManagementServerSelectionPageAction decrypts.
        /// </summary>
        public const string MosServiceUsername = "SERVICEACCOUNT";
        public const string MosServicePassword = "ENCRYPTEDPASSWORD";
        public const string MosServiceUserAccount = "USERACCOUNT";
        public const string MosVmsUseBasicUser = "MOSVMSUSEBASICUSER";
        public const string MosVmsUser = "MOSVMSUSER";
        public const string MosVmsPassword = "MOSVMSPASSWORD";
        public const string MosKeyManagementPassword = "KEYMANAGEMENTPASSWORD";

        public const string CallerWizardName = "{74CDB09C-BDEF-4FA6-ABF4-088DF4546501}";
        /// <summary>
        /// Each Guid field is parsed from the string constant just above it, so both forms hold the
        /// same identifier.
        /// </summary>
        public static Guid CallerWizardId = new Guid(CallerWizardName);

        public const string HttpsGenerateCertificateName = "{69B1AC1E-2DE5-4F81-8180-A868BE307D75}";
        public static Guid HttpsGenerateCertificate = new Guid(HttpsGenerateCertificateName);
    }
}
