using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Web.Administration;
using Microsoft.Win32;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// The IIS work of the setup tasks: the https binding and its certificate, IIS control, and the
    /// site settings that the tasks change. The IIS calls themselves go to an <see cref="IIisInternal"/>.
    /// </summary>
    public class IisHelper
    {
        private readonly IIisInternal _iis;

        public IServerAdminLog LogComponent { get; }

        public IisHelper(IServerAdminLog logComponent)
            : this(logComponent, new IisActual(logComponent))
        {
        }

        public IisHelper(ILogger logger)
            : this(new LoggerLogComponent(logger))
        {
        }

        internal IisHelper(IServerAdminLog logComponent, IIisInternal iis)
        {
            LogComponent = logComponent;
            _iis = iis;
        }

        public void Control(IisAction action)
        {
            _iis.Control(action);
        }

        public int GetHttpPort(string websiteId)
        {
            return _iis.GetHttpPort(websiteId).Port;
        }

        /// <summary>
        /// The port of the site's https binding, or 443 when it has none.
        /// </summary>
        public int GetHttpsPort(string websiteId)
        {
            return _iis.CheckSecureBindingsAndGetHttpsPort(websiteId).Port;
        }

        public bool CheckSecureBindings(string websiteId)
        {
            return _iis.CheckSecureBindingsAndGetHttpsPort(websiteId).HasBinding;
        }

        /// <summary>
        /// True when the site has an https binding whose port has a certificate bound to it.
        /// </summary>
        public bool CheckSecureBindingsAndAssociatedCertificate(string websiteId)
        {
            HttpsBindingInformation binding = _iis.CheckSecureBindingsAndGetHttpsPort(websiteId);
            return binding.HasBinding && _iis.GetCertificateBinding(binding.Port).HasCertificateBinding;
        }

        public void CreateCertificateAndHttpsBindingIfNeeded(string websiteId)
        {
            CreateCertificateAndHttpsBindingIfNeeded(websiteId, null, false);
        }

        /// <summary>
        /// Gives the site an https binding with a certificate bound to its port: the certificate of
        /// <paramref name="certificateHash"/>, or a self-signed one when no hash is given. A binding
        /// whose certificate is in the store is kept, unless <paramref name="ignoreExistingCertificate"/>
        /// is set and it holds another certificate than the one given.
        /// </summary>
        public void CreateCertificateAndHttpsBindingIfNeeded(string websiteId, string certificateHash, bool ignoreExistingCertificate)
        {
            LogComponent.WriteDebugLog(IISHelper_Resources.CertificateHttps_check_certificate_and_https_binding);
            HttpsBindingInformation binding = _iis.CheckSecureBindingsAndGetHttpsPort(websiteId);
            SslCertificateBindingInformation certificateBinding = _iis.GetCertificateBinding(binding.Port);

            if (binding.HasBinding && certificateBinding.HasCertificateBinding && certificateBinding.CertificateExistsInStore)
            {
                if (!ignoreExistingCertificate || string.IsNullOrEmpty(certificateHash) ||
                    string.Equals(certificateBinding.CertificateHash, certificateHash, StringComparison.OrdinalIgnoreCase))
                {
                    LogComponent.WriteDebugLog(IISHelper_Resources.CertificateHttps_certificate_and_https_binding_ok);
                    return;
                }
                LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_certificate_hashes_not_equal, certificateBinding.CertificateHash, certificateHash));
            }
            else
            {
                LogComponent.WriteDebugLog(IISHelper_Resources.CertificateHttps_certificate_or_https_binding_not_ok);
            }

            string hash = string.IsNullOrEmpty(certificateHash) ? _iis.CreateSelfSignedCertificateIfNeeded() : certificateHash;

            if (!binding.HasBinding)
            {
                LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_creating_https_binding, hash));
                _iis.SetSecureBindings(websiteId, binding.Port);
            }

            if (certificateBinding.HasCertificateBinding)
            {
                LogComponent.WriteDebugLog(IISHelper_Resources.CertificateHttps_deleting_ssl_certificate_binding);
                _iis.Iis7DeleteSslCertificateBindings(binding.Port);
            }

            LogComponent.WriteDebugLog(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_creating_ssl_certificate_binding, hash, binding.Port));
            _iis.AddSslCertificate(binding.Port, hash);
        }

        /// <summary>
        /// Grants the account access to the IIS metabase and the ASP.NET temporary folders, with
        /// aspnet_regiis -ga.
        /// </summary>
        public static void GrantAccessToIis(string userName)
        {
            string aspnetRegIis = Path.Combine(DotNetFrameworkHelper.GetFramework40Path, "aspnet_regiis.exe");
            using (Process process = Process.Start(new ProcessStartInfo(aspnetRegIis, "-ga \"" + userName + "\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new ServerAdminException(string.Format(CultureInfo.CurrentCulture, IISHelper_Resources.Failed_to_grant_access_for_user, userName, aspnetRegIis));
                }
            }
        }

        /// <summary>
        /// Turns off the request log of the site.
        /// </summary>
        public static void DisableIisLogging(string websiteId)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = Iis7ConfigHelpers.GetSite(websiteId, serverManager);
                serverManager.GetApplicationHostConfiguration().GetSection("system.webServer/httpLogging", site.Name)["dontLog"] = true;
                serverManager.CommitChanges();
            }
        }

        /// <summary>
        /// Sets preloadEnabled on the application at that path in every site that holds it.
        /// </summary>
        public static void SetPreloadEnabled(string applicationPath, bool enabled)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                var sites = serverManager.GetApplicationHostConfiguration().GetSection("system.applicationHost/sites").GetCollection();
                foreach (ConfigurationElement application in sites.SelectMany(site => Iis7ConfigHelpers.FindElements(site.GetCollection(), ElementTag.Application, AttributeName.Path, applicationPath)))
                {
                    application["preloadEnabled"] = enabled;
                }
                serverManager.CommitChanges();
            }
        }

        /// <summary>
        /// The major version of the installed IIS, from its registry key.
        /// </summary>
        public static int GetIisVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
            {
                object version = key?.GetValue("MajorVersion");
                if (version == null)
                {
                    throw new ServerAdminException(IISHelper_Resources.Could_not_find_the_IIS_registry);
                }
                return Convert.ToInt32(version, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The sites of IIS; a site with an https binding is Valid, one without is OtherSiteHttps
        /// when another site holds one, else HttpsNotConfiguredCorrectly.
        /// </summary>
        public static IisWebsite[] GetIisWebsites(ILogger logger)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                bool anyHttps = serverManager.Sites.Any(HasHttpsBinding);
                IisWebsite[] websites = serverManager.Sites.Select(site => new IisWebsite
                {
                    Id = site.Id,
                    Name = site.Name,
                    Status = HasHttpsBinding(site) ? IisWebsiteStatus.Valid
                        : anyHttps ? IisWebsiteStatus.OtherSiteHttps : IisWebsiteStatus.HttpsNotConfiguredCorrectly
                }).ToArray();
                logger?.LogDebug("Found {0} IIS web sites", websites.Length);
                return websites;
            }
        }

        private static bool HasHttpsBinding(Site site)
        {
            return site.Bindings.Any(b => string.Equals(b.Protocol, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase));
        }
    }
}
