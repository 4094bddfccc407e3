/*
 * Registers concurrent license uses through LicenseServiceProxy and keeps them alive from a
 * background thread. Each registration guid the service returns is stored in a shared collection,
 * and the thread re-registers every stored guid every four minutes. Registering starts that thread
 * when none is running. Unregistering removes the guid, and the thread ends once the collection is
 * empty or the application is no longer logged on. Saving and reading license information go to
 * the environment's license manager, and saving is allowed only in ServerSetup mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// ConcurrentLicenseManager manages licenses for plugins that do not store their licenses i VMS.Components.Plugin.License.
    /// This provide the same licensing functionality for these plugins without use of the transparent license endpoint.
    /// </summary>
    public class ConcurrentLicenseManager
    {
        /// <summary>
        /// SaveLicenseInformation saves license information for the specified client.
        /// Note: This API is only supported in a Server Setup client context.
        /// </summary>
        /// <param name="licenseInformation"></param>
        public void SaveLicenseInformation(LicenseInformation licenseInformation)
        {
            // Checked before delegating, so no save reaches the license manager outside
            // ServerSetup mode.
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
                throw new ImplementationDRARIVELException("Only supported in ServerSetup mode");

            EnvironmentManager.Instance.LicenseManager.SaveLicenseInformation(licenseInformation);
        }

        /// <summary>
        /// GetLicenseInformation gets the license information for the specified plugin and the specified license type.
        /// Accept no/zero time (DateTime.MinValue) as expired license because the demo period is over.
        /// </summary>
        /// <param name="pluginId">The ID of the plugin requesting the license.</param>
        /// <param name="licenseType">A string describing the license type.</param>
        /// <returns></returns>
        public LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
        {
            // Delegates straight to the environment's license manager; no checks or changes are
            // made to the result here.
            return EnvironmentManager.Instance.LicenseManager.GetLicenseInformation(pluginId, licenseType);
        }

        /// <summary>
        /// Get a list of all outstanding concurrent license registrations.
        /// </summary>
        /// <param name="pluginId">The ID of the plugin requesting the license.</param>
        /// <param name="licenseType">A string describing the license type.</param>
        /// <returns></returns>
        public ConcurrentLicenseUsed[] GetConcurrentUseList(Guid pluginId, string licenseType)
        {
            // Reads from the license service, not from the guids this instance holds, so the
            // result does not depend on the local collection.
            return LicenseServiceProxy.GetConcurrentLicenses(pluginId, licenseType);
        }

        /// <summary>
        /// Register a concurrent use of a license.
        /// This will consume one license.
        /// Register and re-register are equal in this implementation.
        /// </summary>
        /// <param name="pluginId">The ID of the plugin requesting the license.</param>
        /// <param name="licenseType">A string describing the license type.</param>
        /// <returns>A registration guid.</returns>
        public Guid RegisterConcurrentLicense(Guid pluginId, string licenseType)
        {
            // Builds the record that tells the service who uses the license: plugin, license type,
            // machine, user and IPv4 address.
            ConcurrentLicenseUsed cl = new ConcurrentLicenseUsed();
            cl.PluginId = pluginId;
            cl.LicenseType = licenseType;
            cl.MachineName = Environment.MachineName;

            // Get the current windows user if not DotNetLogin.
            var loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite.ServerId);
            // A non-empty login user name wins; an empty one falls back to the user the process
            // runs as.
            if (loginSettings.UserName != "")
                cl.WindowsUser = loginSettings.UserName;
            else
                cl.WindowsUser = Environment.UserName;

            // Get the IP address of the local machine - only works for single network card machines.
            cl.IPAddress = "";
            // Takes the first IPv4 address the machine name resolves to; with none, IPAddress
            // stays empty, and a failing lookup throws before the service is called.
            foreach (IPAddress i in Dns.GetHostEntry(Environment.MachineName).AddressList)
            {
                if (i.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    cl.IPAddress = i.ToString();
                    break;
                }
            }

            // The service call comes before the guid is stored, so if it throws, the local
            // collection is unchanged and no thread is started.
            var guid = LicenseServiceProxy.RegisterConcurrentUse(cl);

            lock (_registeredGuids)
            {
                _registeredGuids.Add(guid);
            }
            // Only one refresh thread runs at a time; a thread that has already exited, for
            // example after the collection became empty, is replaced by a new one.
            if (_refreshThread == null || !_refreshThread.IsAlive)
            {
                _refreshThread = new Thread(RunRefresh);
                // Background, so the refresh loop does not keep the process alive at exit.
                _refreshThread.IsBackground = true;
                _refreshThread.Start();
            }

            return guid;
        }

        /// <summary>
        /// Unregister the concurrent license use.
        /// This will free up one license for the entire system.
        /// </summary>
        /// <param name="registerGuid">The Guid that was returned from the RegisterConcurrentLicense method call.</param>
        public void UnRegisterConcurrentLicense(Guid registerGuid)
        {
            // The service is called first; if it throws, the guid stays in the collection and
            // keeps being re-registered by the refresh thread.
            LicenseServiceProxy.UnRegisterConcurrentUse(registerGuid);

            lock (_registeredGuids)
            {
                if (_registeredGuids.Contains(registerGuid))
                    _registeredGuids.Remove(registerGuid);
            }
        }
        /// <summary>
        /// Shared by callers and the refresh thread; it is locked whenever it is changed or
        /// enumerated.
        /// </summary>
        private ICollection<Guid> _registeredGuids = new Collection<Guid>();
        private Thread _refreshThread = null;

        /// <summary>
        /// Polls every 2 seconds and re-registers all held guids once the 4-minute deadline has
        /// passed. For example, a guid registered at time zero is first re-registered on the first
        /// poll after four minutes, so up to about 2 seconds late.
        /// </summary>
        private void RunRefresh()
        {
            try
            {
                // Refresh every 4 minutes
                DateTime nextReregister = DateTime.Now.Add(TimeSpan.FromMinutes(4));

                while (EnvironmentManager.Instance.ApplicationLoggedOn && _registeredGuids.Count > 0)
                {
                    Thread.Sleep(2000);
                    if (DateTime.Now > nextReregister)
                    {
                        // Holding the lock across the service calls keeps the collection from
                        // changing during enumeration, which would throw; Register and UnRegister
                        // wait meanwhile.
                        lock (_registeredGuids)
                        {
                            foreach (Guid g in _registeredGuids)
                            {
                                LicenseServiceProxy.ReRegisterConcurrentUse(g);
                            }
                        }
                        // The next deadline is measured from after the calls finish, so slow
                        // service calls push the schedule later.
                        nextReregister = DateTime.Now.Add(TimeSpan.FromMinutes(4));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a single re-register, ends the thread; the
                // next RegisterConcurrentLicense starts a new one because IsAlive is then false.
                EnvironmentManager.Instance.Log(true, "ConcurrentLicenseManager", "LicenseRefresh stopped" + ex.Message, ex);
            }
        }
    }
}
