/*
 * Builds the program's AppConfig from command-line arguments of the form name or name:value. It
 * first rejects any argument that is not a CmdArgs constant. Empty arguments or a help switch give
 * a help-only config. Otherwise it logs the arguments with secrets masked, reads each value,
 * generates a site id and, when a master key is given, encrypted TLS data. It then checks that the
 * scripts directory exists. The result is cached after the first Get. Any exception is logged and
 * turns into a null config, which IsValidConfiguration reports as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Statics;
using VideoOS.Common.Crypto;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    public class AppConfigProvider : IAppConfigProvider
    {
        private IEnumerable<string> _args;
        private readonly ILogger _logger;
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly IFileSystemWrapper _fileSystemWrapper;
        private readonly IWindowsIdentityWrapper _windowsIdentityWrapper;
        private readonly IAssemblyWrapper _assemblyWrapper;
        /// <summary>
        /// Used when no -product argument is given.
        /// </summary>
        private readonly string _defaultProduct = "XPCO";
        /// <summary>
        /// Built once per instance by reflection, so adding a const string to CmdArgs makes it an
        /// accepted argument with no change here.
        /// </summary>
        private readonly IReadOnlyList<string> _supportedArgs = GetSupportedArgs();
        private AppConfig _appConfig;
        /// <summary>
        /// Marks that loading was attempted, so a null result from a failed load is returned again
        /// rather than retried.
        /// </summary>
        private bool isLoaded;

        public AppConfigProvider(ILogger logger, IEnvironmentWrapper environmentWrapper, IFileSystemWrapper fileSystemWrapper,
            IWindowsIdentityWrapper windowsIdentityWrapper, IAssemblyWrapper assemblyWrapper)
        {
            _logger = logger;
            _environmentWrapper = environmentWrapper;
            _fileSystemWrapper = fileSystemWrapper;
            _windowsIdentityWrapper = windowsIdentityWrapper;
            _assemblyWrapper = assemblyWrapper;
        }

        public AppConfig Get()
        {
            if (_appConfig == null && !isLoaded)
            {
                _appConfig = TryGetConfiguration();
                isLoaded = true;
            }

            return _appConfig;
        }

        public bool IsValidConfiguration()
        {
            return Get() != null;
        }

        private static IReadOnlyList<string> GetSupportedArgs()
        {
            // IsLiteral with !IsInitOnly keeps only const fields and skips static readonly ones.
            return typeof(CmdArgs).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                                  .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(string))
                                  .Select(fi => (string)fi.GetRawConstantValue())
                                  .ToList();
        }

        private static string CreateLicenseTlsData(string homeSiteId, string masterKey)
        {
            // Without a master key there is nothing to encrypt with, so the config gets null TLS
            // data.
            if (string.IsNullOrEmpty(masterKey))
                return null;

            // A new RSA key pair is generated on every call.
            var asymmetric = AsymmetricAlgorithm.Create("RSA");
            var stringBuilder = new StringBuilder();

            // OmitXmlDeclaration makes WriteStartDocument emit nothing, so the text starts
            // directly with the TLS element.
            var settings = new XmlWriterSettings {OmitXmlDeclaration = true, Encoding = Encoding.Unicode};
            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("TLS");
                xmlWriter.WriteAttributeString("Id", homeSiteId.ToUpperInvariant());
                // ToXmlString(true) includes the private key parameters, and WriteRaw inserts that
                // XML unescaped as the element's content.
                xmlWriter.WriteRaw(asymmetric.ToXmlString(true));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();

                xmlWriter.Close();
            }

            // The TLS element, private key included, is returned only as a Base64 string encrypted
            // with the master key.
            return Encrypt(stringBuilder.ToString(), masterKey);
        }

        private static string Encrypt(string value, string masterKey)
        {
            var symmetric = EncryptionFactory.CreateSymmetric(masterKey);
            return symmetric.EncryptToBase64String(value);
        }

        private AppConfig TryGetConfiguration()
        {
            try
            {
                _args = _environmentWrapper.GetCommandLineArgs();

                // Runs before the help check, so an unknown argument alongside -help still fails
                // and yields a null config.
                ValidateSupportedArgs();

                if (!_args.Any() || ArgExists(CmdArgs.Help) || ArgExists(CmdArgs.HelpAlternate))
                    return new AppConfig(null, null, null, null, null, null, null, null, null, false, false, false, false, false, true, false, null, null);

                _logger.LogDebug(GetLogMessage());

                // A new upper-case GUID for each load, shared by the config and the TLS data's Id
                // attribute.
                var homeSiteId = Guid.NewGuid().ToString().ToUpperInvariant();
                var masterKey = GetArgValue(CmdArgs.MasterKey);

                var appConfig = new AppConfig(
                    GetArgValue(CmdArgs.VmsConnectionString),
                    GetArgValue(CmdArgs.IdpConnectionString),
                    GetArgValue(CmdArgs.IncidentManagerConnectionString),
                    GetArgValue(CmdArgs.EventServerConnectionString),
                    GetArgValue(CmdArgs.LogServerConnectionString),
                    GetArgValue(CmdArgs.ScriptsPath) ?? _assemblyWrapper.GetExecutingAssemblyDirectory(),
                    GetArgValue(CmdArgs.Product) ?? _defaultProduct,
                    GetArgValue(CmdArgs.MasterKey),
                    GetArgValue(CmdArgs.MasterKeyEncrypted),
                    ArgExists(CmdArgs.DeleteVmsDb),
                    ArgExists(CmdArgs.DeleteIdpDb),
                    ArgExists(CmdArgs.DeleteIncidentManagerDb),
                    ArgExists(CmdArgs.DeleteLogServerDb),
                    ArgExists(CmdArgs.IsExternallyManagedDb),
                    false,
                    _windowsIdentityWrapper.IsRunningAsAdministrator(),
                    homeSiteId,
                    CreateLicenseTlsData(homeSiteId, masterKey));

                // Throws InvalidArgException, which the catch below turns into a null result.
                ValidateConfiguration(appConfig);

                return appConfig;
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return null;
            }
        }

        private string GetLogMessage()
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("Args:");
            // Checks both null and empty and adds a note line when there are no arguments.
            if (_args is null || !_args.Any())
                stringBuilder.AppendLine("empty command line arguments list");
            foreach (var arg in _args)
                stringBuilder.AppendLine(Messages.PrintedArg(ExtractArgName(arg), MaskSecretValue(ExtractArgName(arg), ExtractArgValue(arg))));

            stringBuilder.AppendLine(string.Empty);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Master key and connection string values are replaced so they never reach the log file.
        /// </summary>
        private static string MaskSecretValue(string argName, string value)
        {
            // Names are compared case-insensitively, like lookups in GetArgValue, so -MASTER-KEY
            // is masked too.
            if (argName.Equals(CmdArgs.MasterKey, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.MasterKeyEncrypted, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.VmsConnectionString, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.IdpConnectionString, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.IncidentManagerConnectionString, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.EventServerConnectionString, StringComparison.OrdinalIgnoreCase) ||
                argName.Equals(CmdArgs.LogServerConnectionString, StringComparison.OrdinalIgnoreCase))
                return "******";

            return value;
        }

        private void ValidateSupportedArgs()
        {
            // A prefix test, so "-path:C:\Scripts" matches "-path" whatever its value. StartsWith
            // here is case-sensitive, unlike the lookups below.
            string notSupportedArg = _args.FirstOrDefault(arg => !_supportedArgs.Any(supportedArg => arg.StartsWith(supportedArg)));

            if (!string.IsNullOrEmpty(notSupportedArg))
                throw new InvalidArgException(Messages.NotSupportedArg(notSupportedArg));
        }

        private void ValidateConfiguration(AppConfig appConfig)
        {
            // Both a missing path and one that DirectoryExists reports as absent (including when
            // the check itself fails) are rejected.
            if (string.IsNullOrEmpty(appConfig.ScriptsPath) || !_fileSystemWrapper.DirectoryExists(appConfig.ScriptsPath))
                throw new InvalidArgException(Messages.InvalidScriptsPath(appConfig.ScriptsPath));
        }

        private bool ArgExists(string argName)
        {
            // Matches the whole argument, so a flag counts only when written bare;
            // "-del-vms-db:true" is not seen as the flag.
            return _args.Any(arg => arg.Equals(argName, StringComparison.OrdinalIgnoreCase));
        }

        private string GetArgValue(string argName)
        {
            // When a name appears twice, the first occurrence wins. Example:
            // "-vms-cs:Server=a;Database=b" gives "Server=a;Database=b" for "-vms-cs".
            return _args.Where(arg => ExtractArgName(arg).Equals(argName, StringComparison.OrdinalIgnoreCase))
                        .Select(arg => ExtractArgValue(arg))
                        .FirstOrDefault();
        }

        private string ExtractArgName(string arg)
        {
            // Splits at the first colon only: "-path:C:\Scripts" gives name "-path".
            return arg.IndexOf(":") > -1 ? arg.Substring(0, arg.IndexOf(":")) : arg;
        }

        private string ExtractArgValue(string arg)
        {
            // Keeps everything after the first colon, so "-path:C:\Scripts" gives "C:\Scripts"; an
            // argument without a colon gives an empty string, not null.
            return arg.IndexOf(":") > -1 ? arg.Substring(arg.IndexOf(":") + 1) : string.Empty;
        }
    }

    public interface IAppConfigProvider
    {
        AppConfig Get();
        bool IsValidConfiguration();
    }
}
