using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Security;
using Microsoft.Web.Administration;
using VideoOS.Server.Admin.Properties;

namespace VideoOS.Server.Admin.Utilities
{
    public class IisActual : IIisInternal
    {
        public IServerAdminLog LogComponent { get; set; }

        public IisActual(IServerAdminLog logger)
        {
            LogComponent = logger;
        }

        /// <summary>
        /// Deletes all SSL certificate bindings for a given HTTPS port.
        /// </summary>
        /// <param name="httpsPort">The HTTPS port.</param>
        public void Iis7DeleteSslCertificateBindings(int httpsPort)
        {
            // A failure to start netsh is deliberately ignored here, but a missing netsh.exe still
            // throws from the parameter builder.
            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo psInfo = IIS7DeleteSSLCertProcessParameters(httpsPort);
                    process.StartInfo = psInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception)
            {
                //Do nothing...
            }
        }

        /// <summary>
        /// Creates process start parameters to delete all certificate bindings for a given port 
        /// </summary>
        private static ProcessStartInfo IIS7DeleteSSLCertProcessParameters(int httpsPort)
        {
            string netshPath = Path.Combine(Environment.SystemDirectory, "netsh.exe");
            if (!File.Exists(netshPath))
                throw new ServerAdminException(IISHelper_Resources.Error_netsh_not_found);
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = netshPath,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };
            string arguments = string.Format(CultureInfo.InvariantCulture, "http delete sslcert ipport=0.0.0.0:{0}", httpsPort);
            startInfo.Arguments = arguments;
            return startInfo;
        }

        /// <summary>
        /// Deletes all secure binding for the givven website ID.
        /// </summary>
        /// <param name="websiteId">The identifier of the website in IIS</param>
        public void DeleteSecureBindings(string websiteId)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = FindSiteByID(serverManager, websiteId);

                if (site != null)
                {
                    // The matches are copied to a list first, because removing from site.Bindings
                    // while enumerating it would invalidate the enumeration.
                    List<Microsoft.Web.Administration.Binding> bindings = site.Bindings.Where(b => b.Protocol.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (bindings.Count > 0)
                    {
                        foreach (Microsoft.Web.Administration.Binding binding in bindings)
                            site.Bindings.Remove(binding);

                        try
                        {
                            // A missing configuration file at commit time is only logged, so the
                            // caller is not told whether the bindings were removed.
                            serverManager.CommitChanges();
                        }
                        catch (FileNotFoundException ex)
                        {
                            LogComponent.WriteDebugLog(ex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find if the Website has a binding for the HTTPS port.
        /// </summary>
        /// <param name="websiteId">The website ID</param>
        /// <param name="httpsPort">The secure https port to test for</param>
        /// <returns>True if the website has a secure binding on this port and false on any other bindings</returns>
        private bool HasSecureBindings(string websiteId, int httpsPort)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = FindSiteByID(serverManager, websiteId);

                    //Do we have a http binding and is it the port we want to connect to?
                    return site != null && site.Bindings
                        .Where(b => string.Equals(b.Protocol, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                        .Select(b => ParseBindingToPort(b.BindingInformation))
                        .Any(p => p.HasBinding && p.Port == httpsPort);
                }
            }
            catch (COMException ex)
            {
                // throw a better exception if a COM exception is generated here.
                throw new ServerAdminException(IISHelper_Resources.Error_Get_secure_bindings, ex);
            }
        }

        /// <summary>
        /// Get physical path
        /// </summary>
        /// <param name="websiteId">The website ID</param>
        /// <param name="path">The path to get physical path for</param>
        /// <returns>Physical path</returns>
        public string GetPhysicalPath(string websiteId, string path)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = FindSiteByID(serverManager, websiteId);

                if (site != null)
                {
                    Microsoft.Web.Administration.Application application = site.Applications.FirstOrDefault(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase));
                        
                    if(application != null)
                        return application.VirtualDirectories.First().PhysicalPath;
                }
            }
            throw new ServerAdminException(IISHelper_Resources.Could_not_find_IIS_directory);
        }

        /// <summary>
        /// Gets the HTTP port of the website.
        /// </summary>
        /// <param name="websiteId">The website ID</param>
        /// <returns>The HTTP binding information</returns>
        public HttpBindingInformation GetHttpPort(string websiteId)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                try
                {
                    Site site = FindSiteByID(serverManager, websiteId);

                    // An unknown site yields an empty result rather than an error. Only COM
                    // failures become ServerAdminException.
                    if (site == null)
                        return new HttpBindingInformation();

                    foreach (Microsoft.Web.Administration.Binding binding in site.Bindings)
                    {
                        // Only the first http binding with a parsable port is returned. Later http
                        // bindings are ignored.
                        if (string.Equals(binding.Protocol, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase))
                        {
                            BindingInformation retVal = ParseBindingToPort(binding.BindingInformation);
                            if (retVal.HasBinding)
                                return new HttpBindingInformation(retVal);
                        }
                    }
                }
                catch (COMException ex)
                {
                    // throw a better exception if a COM exception is generated here.
                    throw new ServerAdminException(IISHelper_Resources.Error_Get_secure_bindings, ex);
                }
            }
            return new HttpBindingInformation();
        }

        /// <summary>
        /// Set secure bindings
        /// </summary>
        /// <param name="websiteId">The website ID</param>
        /// <param name="httpsPort">The port to set a secure binding for</param>
        public void SetSecureBindings(string websiteId, int httpsPort)
        {
            // If the port is already bound, nothing is written, so repeated calls leave a single
            // https binding.
            if (HasSecureBindings(websiteId, httpsPort))
            {
                LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_secure_bindings_ok, httpsPort));
                return;
            }

            //first connect to iis and get website
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = FindSiteByID(serverManager, websiteId);

                // When the site id is unknown, nothing is added. The check that follows then
                // fails, and the method throws.
                if (site != null)
                {
                    Microsoft.Web.Administration.Binding binding = site.Bindings.CreateElement("binding");
                    binding.Protocol = Uri.UriSchemeHttps;
                    // "*:443:" means all addresses, port 443, and no host header. This is the form
                    // ParseBindingToPort reads back.
                    binding.BindingInformation = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:", "*", httpsPort);
                    //add secure binding
                    site.Bindings.Add(binding);
                    serverManager.CommitChanges();
                }
            }
            //now check everything OK
            if (HasSecureBindings(websiteId, httpsPort))
            {
                LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_secure_bindings_ok, httpsPort));
                return;
            }
            LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Set_secure_bindings));
            throw new ServerAdminException(IISHelper_Resources.Error_Set_secure_bindings);
        }

        /// <summary>
        /// Controlled shutdown of IIS and restart.
        /// </summary>
        public void IisControlledReset()
        {
            LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_stopping_services));
            // Stopping WAS with its dependents takes the web server down as a whole. The helper is
            // disposed after resuming.
            using (IisControlledResetHelper iisControlledResetHelper = new IisControlledResetHelper("WAS", LogComponent))
            {
                // The stop is allowed up to 2 minutes and the resume up to 1 minute.
                iisControlledResetHelper.StopServiceWithDependencies(TimeSpan.FromMinutes(2));
                // This pause gives the services time to settle between stop and start.
                Thread.Sleep(2000);
                LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_starting_services));
                iisControlledResetHelper.ResumeServiceWithDependencies(TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>
        /// Parses the binding information and return port.
        /// </summary>
        /// <returns>The binding information, without a binding if not possible</returns>
        public static BindingInformation ParseBindingToPort(string binding)
        {
            BindingInformation retVal = new BindingInformation();
            if(string.IsNullOrWhiteSpace(binding))
                return retVal;

            // does cut the https:// but could net removed if it is http
            Match m = Regex.Match(binding, @"(:)(\d+)(:)");
            if (!m.Success)
                return retVal;

            int port;
            // A digit run too long for an int fails TryParse, and the result reports no binding
            // instead of throwing.
            if (!int.TryParse(m.Groups[2].Value, out port))
                return retVal;

            retVal.HasBinding = true;
            retVal.Port = port;
            return retVal;
        }

        /// <summary>
        /// Finds the site by using ID.
        /// </summary>
        /// <param name="mgr">The managed server</param>
        /// <param name="websiteId">The website ID</param>
        /// <returns>The site object or null if not found</returns>
        private static Site FindSiteByID(ServerManager mgr, string websiteId)
        {
            foreach (Site s in mgr.Sites)
            {
                // Ids are compared as invariant decimal strings with ordinal equality. "1" matches
                // site 1, but "01" or " 1" match nothing.
                if (s.Id.ToString(CultureInfo.InvariantCulture) == websiteId)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// Checks the secure bindings.
        /// </summary>
        /// <param name="websiteId">The site ID</param>
        /// <returns>The HTTPS binding information</returns>
        private HttpsBindingInformation CheckSecureBindingsAndGetHttpsBindingInformation(string websiteId)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = FindSiteByID(serverManager, websiteId);

                    if (site == null)
                        return new HttpsBindingInformation();

                    foreach (Microsoft.Web.Administration.Binding binding in site.Bindings)
                    {
                        // As with http, only the first https binding with a parsable port counts.
                        if (string.Equals(binding.Protocol, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                        {
                            BindingInformation retVal = ParseBindingToPort(binding.BindingInformation);
                            if (retVal.HasBinding)
                                return new HttpsBindingInformation(retVal);
                        }
                    }
                }
                return new HttpsBindingInformation();
            }
            catch (COMException ex)
            {
                // throw a better exception if a COM exception is generated here.
                throw new ServerAdminException(IISHelper_Resources.Error_Get_secure_bindings, ex);
            }
        }

        /// <summary>
        /// Checks the secure bindings.
        /// </summary>
        /// <param name="websiteId">The site ID</param>
        /// <returns>The HTTPS binding information</returns>
        public HttpsBindingInformation CheckSecureBindingsAndGetHttpsPort(string websiteId)
        {
            return CheckSecureBindingsAndGetHttpsBindingInformation(websiteId);
        }

        /// <summary>
        /// Gets the certificate binding for https port in netsh output.
        /// </summary>
        /// <param name="httpsPort">The https port.</param>
        /// <returns>The SSL certificate binding information</returns>
        public SslCertificateBindingInformation GetCertificateBinding(int httpsPort)
        {
            // read out the IIS config
            SslCertificateBindingInformation info = IIS7CheckHttpsPortInSSLCertificateBindings(httpsPort);

            // if we have an entry, also get the certificate information
            if (info.HasCertificateBinding)
                GetCertificateInformation(info.CertificateHash, info);

            return info;
        }

        /// <summary>
        /// Recycle an apppool
        /// </summary>
        /// <param name="appPoolName">The name of the appPool</param>
        public AppPoolState RecycleAppPool(string appPoolName)
        {
            return Convert(AppPoolHelper.RecycleApplicationPool(appPoolName));
        }

        /// <summary>
        /// Return apppool status
        /// </summary>
        /// <param name="appPoolName">The name of the appPool</param>
        public AppPoolState GetAppPoolState(string appPoolName)
        {
            return Convert(AppPoolHelper.GetAppPoolState(appPoolName));
        }

        /// <summary>
        /// Any ObjectState not listed, for example one reported while the state cannot be read,
        /// maps to Unknown.
        /// </summary>
        private static AppPoolState Convert(ObjectState objectState)
        {
            switch (objectState)
            {
                case ObjectState.Starting:
                    return AppPoolState.Starting;

                case ObjectState.Started:
                    return AppPoolState.Started;

                case ObjectState.Stopping:
                    return AppPoolState.Stopping;

                case ObjectState.Stopped:
                    return AppPoolState.Stopped;

                default:
                    return AppPoolState.Unknown;
            }
        }

        /// <summary>
        /// Controls IIS action.
        /// </summary>
        /// <param name="action">The action to execute</param>
        public void Control(IisAction action)
        {
            try
            {

                using (Process process = new Process())
                {
                    ProcessStartInfo psInfo = CreateControlProcessParameters(action);
                    process.StartInfo = psInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception ex)
            {
                // Only a failure to launch iisreset.exe is reported. Its exit code is not
                // examined.
                throw new ServerAdminException(Resources.IISResetNotFound, ex);
            }
        }

        /// <summary>
        /// Creates process start parameters for controlling IIS with iisreset.exe.
        /// </summary>
        /// <param name="action">The action.</param>
        private ProcessStartInfo CreateControlProcessParameters(IisAction action)
        {
            string sysFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = Path.Combine(sysFolder, "iisreset.exe");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // An action outside these three leaves Arguments empty and logs nothing.
            switch (action)
            {
                case IisAction.Start:
                    startInfo.Arguments = "/start";
                    LogComponent.WriteDebugLog(IISHelper_Resources.Starting_the_IIS_service);
                    break;

                case IisAction.Stop:
                    // /TIMEOUT:120 gives services 120 seconds to stop before iisreset proceeds.
                    startInfo.Arguments = "/stop /TIMEOUT:120";
                    LogComponent.WriteDebugLog(IISHelper_Resources.Stopping_the_IIS_service);
                    break;

                case IisAction.Restart:
                    startInfo.Arguments = "/TIMEOUT:120";
                    LogComponent.WriteDebugLog(IISHelper_Resources.Restarting_the_IIS_service);
                    break;
            }
            return startInfo;
        }

        /// <summary>
        /// These are 1-based positions among the "label : value" lines of netsh output, not raw
        /// line numbers.
        /// </summary>
        private const int IIS7_IP_LINE_IN_SSL_CERTIFICATE_BINDING = 1;
        private const int II7_CERTIFICATE_LINE_IN_SSL_CERTIFICATE_BINDING = 2;

        /// <summary>
        /// Gets the hash from SSL certificate bindings.
        /// Contents depend on Windows version. In one version, the Certificate Store Name is available, in another it is not.
        /// We wish to get the Certificate Hash, regardless of the Windows version.
        ///   Hash: b611040190fe0139a8966eca360d364daafaf180
        ///   Certificate Store Name  : MY
        /// </summary>
        /// <param name="processOutput">The process output.</param>
        private static string Iis7GetHashFromSSLCertificateBindings(List<string> processOutput)
        {
            string certificateHash = null;
            int counter = 0;
            // Blank lines and the null that marks end of output are skipped, so they never advance
            // the counter. If no second field is found, the method returns null.
            foreach (string fileLine in processOutput)
            {
                if (!string.IsNullOrEmpty(fileLine))
                {
                    // Only lines of the form "label : value" with text on both sides of the first
                    // colon are counted. A heading such as "SSL Certificate bindings:" has nothing
                    // after its colon, so it is skipped, and the count starts at the first real
                    // field.
                    string[] parts = fileLine.Split(new[] { ':' });
                    if (parts.Length >= 2 &&
                        !string.IsNullOrEmpty(parts[0].Trim()) &&
                        !string.IsNullOrEmpty(parts[1].Trim()))
                    {
                        // The first counted field is taken as the IP:port line and the second as
                        // the certificate hash. This order must match the constants above, which
                        // Iis7FindHttpsPortInShowSSLCert also relies on.
                        counter++;
                        if (counter == II7_CERTIFICATE_LINE_IN_SSL_CERTIFICATE_BINDING)
                        {
                            // Only the text between the first and second colon is kept. This works
                            // for the hash line because a hex hash contains no colon.
                            certificateHash = parts[1].Trim();

                            // found what we need, so lets break out
                            break;
                        }
                    }
                }
            }
            return certificateHash;
        }

        /// <summary>
        /// Is HttpsPort in Show SSL Certificate Output.
        /// </summary>
        /// <param name="processOutput">The process output.</param>
        /// <param name="httpsPort">The HttpsPort.</param>
        /// <param name="info">The result.</param>
        private static void Iis7FindHttpsPortInShowSSLCert(List<string> processOutput, int httpsPort, SslCertificateBindingInformation info)
        {
            // Reset first so a stale value from a reused info object is never reported when no
            // field line is found.
            info.FoundHttpsPortString = string.Empty;
            int counter = 0;
            string portString = httpsPort.ToString(CultureInfo.InvariantCulture);

            foreach (string fileLine in processOutput)
            {
                if (!string.IsNullOrEmpty(fileLine))
                {
                    // This uses the same field-counting rule as
                    // Iis7GetHashFromSSLCertificateBindings, so both methods agree on which line
                    // is the first field.
                    string[] parts = fileLine.Split(new[] { ':' });
                    if (parts.Length >= 2 &&
                        !string.IsNullOrEmpty(parts[0].Trim()) &&
                        !string.IsNullOrEmpty(parts[1].Trim()))
                    {
                        counter++;
                        if (counter == IIS7_IP_LINE_IN_SSL_CERTIFICATE_BINDING)
                        {
                            // The matched line is stored whether or not it holds the port, so
                            // callers can log what netsh actually reported.
                            info.FoundHttpsPortString = fileLine;
                            // This is a plain substring test on the whole line, which includes the
                            // "IP:port" label and the address as well as the port digits.
                            if (fileLine.Contains(portString))
                            {
                                info.HasCertificateBinding = true;
                                return;
                            }
                        }
                    }
                }
            }

            info.HasCertificateBinding = false;
        }

        /// <summary>
        /// Check existence of https port in SSL certificate configurations from IIS7.
        /// </summary>
        /// <param name="httpsPort">The https port.</param>
        /// <returns>The SSL certificate binding information</returns>
        private static SslCertificateBindingInformation IIS7CheckHttpsPortInSSLCertificateBindings(int httpsPort)
        {
            try
            {
                SslCertificateBindingInformation retVal = new SslCertificateBindingInformation();
                List<string> processOutput = new List<string>();
                using (Process process = new Process())
                {
                    ProcessStartInfo psInfo = IIS7ShowSSLCertProcessParameters(httpsPort);
                    process.StartInfo = psInfo;
                    // netsh output is collected asynchronously line by line. When the stream
                    // closes the handler also receives a null, which is added to the list and
                    // later ignored by the parsers.
                    process.OutputDataReceived += (sender, e) => processOutput.Add(e.Data);
                    process.Start();
                    // Reading must start after Start and before WaitForExit. Otherwise the
                    // redirected output buffer can fill and block netsh.
                    process.BeginOutputReadLine();
                    process.WaitForExit();
                    process.CancelOutputRead();
                }

                // The port check and the hash read both walk the same captured list, so netsh runs
                // only once per query.
                Iis7FindHttpsPortInShowSSLCert(processOutput, httpsPort, retVal);

                // the below code depend on certain hardcoded line numbers exists in the output from the command line and therefore may not be robust against
                // future changes in Windows.
                retVal.CertificateHash = Iis7GetHashFromSSLCertificateBindings(processOutput);

                return retVal;
            }
            catch (Win32Exception ex)
            {
                throw new ServerAdminException(IISHelper_Resources.Error_Show_SSL_cert, ex);
            }
        }

        /// <summary>
        /// netsh http show sslcert ipport=0.0.0.0:https_port
        /// </summary>
        private static ProcessStartInfo IIS7ShowSSLCertProcessParameters(int httpsPort)
        {
            string netshPath = Path.Combine(Environment.SystemDirectory, "netsh.exe");
            if (!File.Exists(netshPath))
                throw new ServerAdminException(IISHelper_Resources.Error_netsh_not_found);
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = netshPath,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };
            string arguments = string.Format(CultureInfo.InvariantCulture, "http show sslcert ipport=0.0.0.0:{0}", httpsPort);
            startInfo.Arguments = arguments;
            return startInfo;
        }

        private static void GetCertificateInformation(string certHash, SslCertificateBindingInformation binding)
        {
            binding.CertificateExistsInStore = false;
            binding.CertificateName = null;

            // With no hash from netsh, the result stays "not in store" and "no name" rather than
            // failing.
            if (string.IsNullOrEmpty(certHash))
                return;

            X509Store x509CertStore = null;
            try
            {
                x509CertStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                x509CertStore.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 cert in x509CertStore.Certificates)
                {
                    // The hash is compared ignoring case, because netsh prints it in lowercase
                    // while GetCertHashString returns uppercase.
                    if (string.Equals(cert.GetCertHashString(), certHash, StringComparison.OrdinalIgnoreCase))
                    {
                        binding.CertificateName = cert.SubjectName.Name;
                        binding.CertificateExistsInStore = true;
                        break;
                    }
                }
            }
            catch (CryptographicException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            catch (SecurityException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            finally
            {
                // The store is closed in finally so that read errors, which are rethrown as
                // ServerAdminException, still release the handle.
                if (x509CertStore != null)
                    x509CertStore.Close();
            }
        }

        /// <summary>
        /// Adds the certificate https binding
        /// </summary>
        /// <param name="httpsPort">The https port.</param>
        /// <param name="certificateHash">The certificate hash.</param>
        public void AddSslCertificate(int httpsPort, string certificateHash)
        {
            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo psInfo = IIS7AddSSLCertProcessParameters(httpsPort, certificateHash);
                    process.StartInfo = psInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception ex)
            {
                throw new ServerAdminException(IISHelper_Resources.Error_Add_SSL_cert, ex);
            }
        }

        /// <summary>
        /// Creates process start parameters for adding SSL certificate.
        /// </summary>
        /// <param name="httpsPort">The https port.</param>
        /// <param name="certificateHash">The certificate hash.</param>
        private static ProcessStartInfo IIS7AddSSLCertProcessParameters(int httpsPort, string certificateHash)
        {
            string netshPath = Path.Combine(Environment.SystemDirectory, "netsh.exe");
            if (!File.Exists(netshPath))
                throw new ServerAdminException(IISHelper_Resources.Error_netsh_not_found);
            // The hash is placed unquoted into the netsh command line, so anything other than hex
            // digits is rejected. A null or empty hash skips the check and reaches netsh as given.
            if (!string.IsNullOrEmpty(certificateHash) && !Regex.IsMatch(certificateHash, "^[0-9A-Fa-f]+$"))
                throw new ArgumentException("The certificate hash must be hexadecimal.", "certificateHash");
            // A new application id is generated on every call, so the id is not stable across
            // repeated adds for the same port.
            Guid guid = Guid.NewGuid();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = netshPath;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            // The braces are inserted separately because literal braces inside a format string
            // would have to be escaped as "{{" and "}}".
            string arguments = string.Format(CultureInfo.InvariantCulture, "http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={2}{3}{4}", httpsPort, certificateHash, "{", guid, "}");
            startInfo.Arguments = arguments;
            return startInfo;
        }

        /// <summary>
        /// Creates a self signed certificate if none exists in the Certificate Store and returns the certificate hash.
        /// </summary>
        /// <returns>The certificate hash</returns>
        public string CreateSelfSignedCertificateIfNeeded()
        {
            // The name comes from resolving "localhost" through DNS, so the certificate subject is
            // the host name that resolution returns.
            return CreateSelfSignedCertificateIfNeeded(Dns.GetHostEntry("localhost").HostName);
        }

        /// <summary>
        /// Creates a self signed certificate if none exists in the Certificate Store and returns the certificate hash.
        /// </summary>
        /// <returns>The certificate hash</returns>
        public string CreateSelfSignedCertificateIfNeeded(string iisCertificateName)
        {
            LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Creating_certificate, iisCertificateName));
            // Lookup is by exact subject "CN=name", ignoring case. The first match in
            // LocalMachine\My wins, and its hash is used.
            string certificateHash = ReadCertificateHashFromStore(iisCertificateName);
            if (string.IsNullOrEmpty(certificateHash))
            {
                CreateCertificateAndImportToStore(iisCertificateName);

                // make sure we have them now
                certificateHash = ReadCertificateHashFromStore(iisCertificateName);
                // If the hash is still missing after creation, the import did not land in the
                // store. certutil's exit code is not checked, so this read is the only
                // confirmation.
                if (certificateHash == null)
                    throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_create_certificate, iisCertificateName));
            }
            return certificateHash;
        }

        /// <summary>
        /// Imports a certificate into the Certificate Store.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="password">The password.</param>
        private static void ImportCertificateProcess(string filename, string password)
        {
            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo psInfo = ImportCertificateProcessParameters(filename, password);
                    process.StartInfo = psInfo;
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_import_certificate, filename), ex);
            }
        }

        /// <summary>
        /// Creates process start parameters for certificate import using certificate utility (=part of Windows)
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="password">The password.</param>
        private static ProcessStartInfo ImportCertificateProcessParameters(string filename, string password)
        {
            string certPath = Path.Combine(Environment.SystemDirectory, "certutil.exe");
            if (!File.Exists(certPath))
                throw new ServerAdminException(IISHelper_Resources.Error_certutil_not_found);
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = certPath,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };
            // The password and file name are quoted so that spaces survive argument splitting. -f
            // forces the import to overwrite, and NoRoot keeps the certificate out of the root
            // store.
            string arguments = string.Format(CultureInfo.InvariantCulture, "-f -p \"{0}\" -importpfx \"{1}\" NoRoot", password, filename);
            startInfo.Arguments = arguments;
            return startInfo;
        }

        /// <summary>
        /// Creates the certificate and import to store.
        /// </summary>
        private static bool CreateCertificateAndImportToStore(string certificateName)
        {
            try
            {
                // If a certificate with this subject already exists, nothing is created and false
                // is returned. CreateSelfSignedCertificateIfNeeded reads the existing hash in that
                // case.
                if (ReadCertificateFromStore(certificateName) != null)
                    return false;
                // This is a relative name, so the pfx is written to the process working directory
                // and named after the certificate, for example "host.pfx".
                string filename = string.Format(CultureInfo.InvariantCulture, "{0}.pfx", certificateName);
                // The password has 128 characters. A minimum of 0 non-alphanumeric characters
                // means it may consist only of letters and digits.
                string password = Membership.GeneratePassword(128, 0);
                byte[] pfxBytes = NativeMethods.CreateSelfSignCertificatePfx(
                    string.Format(CultureInfo.InvariantCulture, "CN={0}", certificateName),
                    DateTime.Now,
                    DateTime.Now.AddYears(100),
                    password);

                // FileMode.Create truncates any existing file of the same name. Disposing the
                // stream flushes the bytes before certutil reads them.
                using (FileStream fs = File.Open(filename, FileMode.Create))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    bw.Write(pfxBytes);
                }

                ImportCertificateProcess(filename, password);
                // The pfx is removed only after certutil has exited, because certutil needs the
                // file to do the import.
                File.Delete(filename);
            }
            catch (Win32Exception ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.InvariantCulture, IISHelper_Resources.Error_Cannot_create_certificate, certificateName), ex);
            }
            return true;
        }

        /// <summary>
        /// Reads a certificate from the local machine store.
        /// </summary>
        /// <param name="certificateName">Name of the certificate.</param>
        private static X509Certificate2 ReadCertificateFromStore(string certificateName)
        {
            X509Store x509CertStore = null;
            X509Certificate2 retVal = null;

            try
            {
                string certNameFormat = string.Format(CultureInfo.InvariantCulture, "CN={0}", certificateName);
                x509CertStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                x509CertStore.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 cert in x509CertStore.Certificates)
                {
                    if (string.Equals(cert.SubjectName.Name, certNameFormat, StringComparison.OrdinalIgnoreCase))
                    {
                        retVal = cert;
                        break;
                    }
                }
            }
            catch (CryptographicException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            catch (SecurityException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            finally
            {
                if (x509CertStore != null)
                    x509CertStore.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Reads a certificate hash from the local machine store.
        /// </summary>
        /// <param name="certificateName">Name of the certificate.</param>
        private static string ReadCertificateHashFromStore(string certificateName)
        {
            X509Store x509CertStore = null;
            string retVal = null;

            try
            {
                string certNameFormat = string.Format(CultureInfo.InvariantCulture, "CN={0}", certificateName);
                x509CertStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                x509CertStore.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 cert in x509CertStore.Certificates)
                {
                    if (string.Equals(cert.SubjectName.Name, certNameFormat, StringComparison.OrdinalIgnoreCase))
                    {
                        retVal = cert.GetCertHashString();
                        break;
                    }
                }
            }
            catch (CryptographicException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            catch (SecurityException ex)
            {
                throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Error_Cannot_read_certificate_store), ex);
            }
            finally
            {
                if (x509CertStore != null)
                    x509CertStore.Close();
            }

            return retVal;
        }
    }
}
