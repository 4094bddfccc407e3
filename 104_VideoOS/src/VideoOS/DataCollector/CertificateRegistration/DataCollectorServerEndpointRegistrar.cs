/*
 * Rewrites the Kestrel endpoint section of the Data Collector's JSON config to switch between HTTP
 * and HTTPS. ModifyConfiguration finds the config one folder above the assembly and reads the
 * first endpoint Url. It rebuilds that Url with the scheme chosen by the encryption flag, keeping
 * host and port, then replaces the Kestrel object with a single endpoint that carries the
 * thumbprint for HTTPS. Failures come back as a logged ErrorUpdateAppSettingsFailed status rather
 * than exceptions. File access and the config name go through virtual members that derived classes
 * can replace.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using VideoOS.CertificateRegistration.Common;
using VideoOS.DataCollector.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;

using static VideoOS.ServerConfigurator.CertificateRegistration.Status;

namespace VideoOS.DataCollector.CertificateRegistration
{
    public class DataCollectorServerEndpointRegistrar : ServerEndpointRegistrarBase
    {
        public DataCollectorServerEndpointRegistrar()
                : this(DataCollectorOemResource.Instance.DataCollectorServiceName)
        {
        }

        internal DataCollectorServerEndpointRegistrar(string serviceName)
            : base(serviceName)
        {
        }

        protected override Status ModifyConfiguration(bool encryptionEnabled, string thumbprint)
        {
            const string protocolRegExPattern = @"^(?<proto>\w+)://\*:(?<port>\d+)?";

            try
            {
                // working directory is: VMSInstallationFolder/DataCollectorService
                var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // Stays empty when the assembly directory is unknown, and the next check then
                // reports the file as missing.
                var configFile = string.Empty;
                if (executingPath != null)
                {
                    configFile = Path.Combine(executingPath, "..", GetConfigFileName());
                }

                // If Data Collector isn't installed in default location, this might be null
                if (string.IsNullOrEmpty(configFile) || !FileExists(configFile))
                {
                    return LoggedStatus(ErrorStatus(StatusCode.ErrorUpdateAppSettingsFailed), "Configuration file not found.");
                }

                var jAppSettings = JObject.Parse(FileReadAllText(configFile));

                // Updating the Kestrel#"Endpoints" property based on the encryption parameter
                // Example from Identity Provider:
                // {
                //   "Endpoints": {
                //     "Http": {
                //       "Url": "http://*:80",
                //     },
                //     "Https": {
                //       "Url": "https://*:443",
                //       "Certificate": {
                //         "Path": "idsvr.pfx",
                //         "Password": "password"
                //       }
                //     }
                //   }
                // }
                var urlValue = jAppSettings.SelectTokens("$.Kestrel.Endpoints.*.Url").FirstOrDefault()?.ToString();
                // Only the first Url found under any Kestrel endpoint serves as the template,
                // while the whole Kestrel object is the token that gets replaced later.
                var endpoints = jAppSettings.SelectToken("$.Kestrel");

                if (urlValue == null || endpoints == null)
                {
                    return LoggedStatus(ErrorStatus(StatusCode.ErrorUpdateAppSettingsFailed), "Configuration file invalid: 'Kestrel'.");
                }
                
                const string httpScheme = "http";
                const string httpsScheme = "https";
                var acceptedSchemes = new List<string>(){httpScheme, httpsScheme};
                var urlString = string.Empty;

                // for universality of the registration tool update format of URL before replacing it
                if (Uri.IsWellFormedUriString(urlValue, UriKind.Absolute))
                {
                    var currentUri = new Uri(urlValue);
                    // A scheme other than http or https leaves urlString empty, which is reported
                    // below as an invalid Url.
                    if (acceptedSchemes.Contains(currentUri.Scheme))
                    {
                        urlString = (new UriBuilder(currentUri)
                        {
                            Scheme = encryptionEnabled ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                            Host = currentUri.Host, // any host e.g. "localhost", "127.0.0.1", "hostname"
                            Port = currentUri.IsDefaultPort ? -1 : currentUri.Port
                        }).ToString();
                    }
                }
                else
                {
                    const int regExTimeoutInMs = 150;
                    // The timeout bounds the match, and a RegexMatchTimeoutException lands in the
                    // catch below, where it becomes an error status.
                    var regEx = new Regex(protocolRegExPattern, RegexOptions.None, TimeSpan.FromMilliseconds(regExTimeoutInMs));
                    var regExMatch = regEx.Match(urlValue);
                    if (regExMatch.Success && acceptedSchemes.Contains(regExMatch.Groups["proto"].Value))
                    {
                        urlString = (encryptionEnabled ? Uri.UriSchemeHttps : Uri.UriSchemeHttp) + "://*:" + regExMatch.Groups["port"].Value;
                    }
                }

                if (string.IsNullOrEmpty(urlString))
                {
                    return LoggedStatus(ErrorStatus(StatusCode.ErrorUpdateAppSettingsFailed), "Configuration file invalid: 'Url'.");
                }

                // Only the HTTPS variant uses the thumbprint argument; the HTTP variant ignores
                // it.
                string replacementEndpoints = encryptionEnabled ? 
                    "{ \"Endpoints\": { \"Https\": { \"Url\": \"" + urlString + "\", \"CertificateThumbprint\": \"" + thumbprint + "\" }}}" :
                    "{ \"Endpoints\": { \"Http\": { \"Url\": \"" + urlString + "\" }}}";
                
                // Replacing the Kestrel token drops any other endpoints or Kestrel settings,
                // leaving just the one endpoint built above, and the file is then rewritten
                // indented.
                endpoints.Replace(JObject.Parse(replacementEndpoints));
                FileWriteAllText(configFile, jAppSettings.ToString(Formatting.Indented));
            }
            catch (Exception e)
            {
                // Parse, regex and file errors all end here with the same status code.
                return LoggedErrorStatus(e, StatusCode.ErrorUpdateAppSettingsFailed, "Updating configuration file failed.");
            }

            return SuccessStatus();
        }

        /// <summary>
        /// Virtual so that a derived class can replace the disk check; the read and write members
        /// below follow the same pattern.
        /// </summary>
        internal virtual bool FileExists(string file)
        {
            return File.Exists(file);
        }

        internal virtual string FileReadAllText(string file)
        {
            return File.ReadAllText(file);
        }

        internal virtual void FileWriteAllText(string file, string content)
        {
            File.WriteAllText(file, content);
        }

        internal virtual string GetConfigFileName() // not a static call to DataCollectorOemResource.Instance.ConfigFileName to allow for mocking
        {
            return DataCollectorOemResource.Instance.ConfigFileName;
        }
    }
}
