/*
 * Installer page hooks that pick, start and record the IIS website the product will use. The
 * constructor asks DISM whether the IIS Management Console feature is installed and stores the
 * answer in GlobalData. BeforeActivatePage uses that answer to list sites and picks the default or
 * only site, or builds one from the page parameters when none are listed; the choice then goes
 * through AfterWebSiteSelected. That method checks the ports, starts the site when needed, fills
 * in default ports and writes the site values to GlobalData. BeforeLeavePage makes sure W3SVC is
 * set up and running, fills in missing settings, rechecks ports and starts the site again if it is
 * not running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Dism;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework.IISSetup;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework
{
    public class IISSetupPageActions : PageSetupActionsBase
    {
        /// <summary>
        /// Set by BeforeActivatePage, and an empty list when the management console is absent.
        /// SelectWebsiteToUse and GetDefaultWebSite read it, so it must be set before either is
        /// called.
        /// </summary>
        protected IEnumerable<SiteInfo> Websites { get; private set; }

        public override string PageName
        {
            get { return "IISSetupPage"; }
        }

        public IISSetupPageActions()
        {
#pragma warning disable 618 // Obsolete warning

            // Runs at construction, so a DISM failure makes the constructor throw.
            // BeforeActivatePage and CheckPortsAvailable later read the stored string through
            // GetValueAsBoolean.
            GlobalData.SetValue("IISManagementConsoleInstalled", IsIISManagementConsoleInstalled() .ToString (), "IISSetupPageActions()");
#pragma warning restore 618 // Obsolete warning
        }

        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            // Only the id gets a default; the name, address and port must come from the caller,
            // and each missing one throws.
            if (!parameters.ContainsKey("WebSiteId"))
            {
                parameters["WebSiteId"] = "1";
            }

            if (!parameters.ContainsKey("WebSiteName"))
            {
                throw new ArgumentNullException("Params.IISValues.WebSiteName");
            }

            if (!parameters.ContainsKey("WebSiteAddress"))
            {
                throw new ArgumentNullException("Params.IISValues.WebSiteAddressName");
            }

            if (!parameters.ContainsKey("WebSitePort"))
            {
                throw new ArgumentNullException("Params.IISValues.WebSitePortName");
            }

            if (GlobalData.GetValueAsBoolean("IISManagementConsoleInstalled"))
            {
                Websites = WebSiteExplorer.GetWebSites();
            }
            else
            {
                Websites = new List<SiteInfo>();
                //The IIS Management Console is not installed, setting empty websites list
            }

            if (Websites.Any())
            {
                LogManager.Write("Some websites were found.");
                // When a default site exists, its values overwrite all four entries in the
                // caller's dictionary.
                var defaultWebsite = GetDefaultWebSite();
                if (defaultWebsite != null)
                {
                    LogManager.Write("Default website was found.");
                    parameters["WebSiteId"] = defaultWebsite.Id;
                    parameters["WebSiteName"] = defaultWebsite.Name;
                    parameters["WebSiteAddress"] = defaultWebsite.Address;
                    parameters["WebSitePort"] = defaultWebsite.HttpPort.ToString();
                }


            }
            else
            {
                // With no sites listed, the site described by the parameters is used directly and
                // the selection logic below is skipped. The result of AfterWebSiteSelected becomes
                // the page's result.
                SiteInfo fakeSiteInfo = CreateFakeSiteInfo(parameters);

                return AfterWebSiteSelected(ref fakeSiteInfo);
            }

            string installMode;
            // A missing INSTALLATION_MODE counts as custom mode. SelectWebsiteToUse reads
            // _isCustomMode, so it must be set before that call.
            if (GlobalData.TryGetValue("INSTALLATION_MODE", out installMode))
            {
                _isCustomMode = installMode == "CustomMode";
            }
            else
            {
                _isCustomMode = true;
            }

            SiteInfo websiteToUse = null;
            try
            {
                websiteToUse = SelectWebsiteToUse();
            }
            catch (Exception exSelectWebsiteToUse)
            {
                // A selection error stops the page only when IIS is installed; otherwise it is
                // only logged and websiteToUse stays null.
                LogManager.Write(exSelectWebsiteToUse);

                if (WebSiteExplorer.IisInstalled())
                {
                    throw new UIFrameworkErrorException(Resources.IISSetup_ErrorConfiguring, false);
                }
            }

            if (websiteToUse != null)
            {
                return AfterWebSiteSelected(ref websiteToUse);
            }

            // Reached only when no site was chosen, so this returns true.
            return (websiteToUse == null);
        }

        /// <summary>
        /// Builds a SiteInfo straight from the page parameters. All five keys, WebSiteSecurePort
        /// included, must be present and both ports must parse as invariant-culture integers, or
        /// the indexer or Convert throws. The last argument, 2, is the same state value that
        /// ValidateIISParameters uses as the ServerState fallback.
        /// </summary>
        protected static SiteInfo CreateFakeSiteInfo(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            return new SiteInfo(parameters["WebSiteId"], parameters["WebSiteName"], parameters["WebSiteAddress"], Convert.ToInt32(parameters["WebSitePort"], CultureInfo.InvariantCulture), Convert.ToInt32((parameters["WebSiteSecurePort"]), CultureInfo.InvariantCulture), 2);
        }

        private bool IsIISManagementConsoleInstalled()
        {
            // Declared outside the try so the finally block can reach it; it stays null if the
            // constructor throws.
            DismSession session = null;
            try
            {
                LogManager.Write("IsIISManagementConsoleInstalled(): Checking if IIS-ManagementConsole is installed...", System.Diagnostics.TraceEventType.Information);
#pragma warning disable 618 // Obsolete warning
                session = new DismSession(new LogWrapper());
                session.Initialize(null);
                session.Open(); //open the session

                FeatureInfo res = session.QueryFeatureInfo(Feature.IISManagementConsole);
                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "IsIISManagementConsoleInstalled(): IIS-ManagementConsole status is {0}", res.FeatureState), System.Diagnostics.TraceEventType.Information);
                // Any other reported feature state counts as not installed.
                return res.FeatureState == PackageFeatureState.Installed;
#pragma warning restore 618 // Obsolete warning
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "IsIISManagementConsoleInstalled(): Failed with exception {0}", ex), System.Diagnostics.TraceEventType.Error);
                // Logged and rethrown, so construction fails rather than going on with an assumed
                // value.
                throw;
            }
#pragma warning disable 618 // Obsolete warning
            finally
            {
                // Close runs before Shutdown, and both are skipped when the session was never
                // created.
                session?.Close();
                session?.Shutdown();
#pragma warning restore 618 // Obsolete warning
            }
        }


        /// <summary>
        /// Checks the site's HTTPS port first and then its HTTP port. Without the management
        /// console, the HTTPS port is taken as 443 and always checked; with it,
        /// GetWebsiteHttpsBinding supplies both the port and whether a check is needed. An HTTP
        /// port string that does not parse as an integer is skipped.
        /// </summary>
        private void CheckPortsAvailable(string id, string port)
        {
            int httpsPort = 443;
            bool needtocheck = true;

            if (GlobalData.GetValueAsBoolean("IISManagementConsoleInstalled"))
            {
                needtocheck = WebSiteExplorer.GetWebsiteHttpsBinding(id, out httpsPort);
            }

            LogManager.Write("Selected website httpsport: " + httpsPort.ToString() + " needToCheck= " + needtocheck.ToString());
            if (needtocheck)
            {
                CheckPort(httpsPort);
            }

            int portval;
            if (int.TryParse(port, out portval))
            {
                CheckPort(portval);
            }
        }

        /// <summary>
        /// A busy port held by the System process, compared case-insensitively, is accepted, and so
        /// is a busy port whose owner name comes back empty. A busy port held by any other named
        /// process throws with the port and the process name.
        /// </summary>
        private void CheckPort(int port)
        {
            string processname;
            if (!PortHelper.IsPortAvailable(port, out processname))
            {
                if (string.Compare(processname, _systemProcess, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    LogManager.Write(string.Format("'{0}' process is using port {1}. Proceed.", _systemProcess, port));
                    return;
                }
                if (!string.IsNullOrEmpty(processname))
                {
                    throw new UIFrameworkErrorException(string.Format( Resources.IISSetup_ErrorPortInUse, port, processname), true);
                }
            }
        }

        /// <summary>
        /// Returns the site to use, or null when the user must choose. The default site comes
        /// first; without one, the only site is taken, and with several none is. Custom mode then
        /// overrides this: several sites give null and one site gives that site. Example: three
        /// sites including Default Web Site yield that site normally but null in custom mode.
        /// First() needs a non-empty list, which BeforeActivatePage ensures by calling this only
        /// when sites exist.
        /// </summary>
        protected virtual SiteInfo SelectWebsiteToUse()
        {
            // Try to pick the default website
            SiteInfo websiteToUse = GetDefaultWebSite();
            if (websiteToUse == null)
            {
                LogManager.Write("IISPageSetupAction.BeforeActivatePage() Default web site was not found");
                // if not found and there is only one website, pick that website
                websiteToUse = Websites.Count() > 1 ? null : Websites.First();
            }

            // In custom mode, the user is allowed to select a website (if more than one site)
            if (_isCustomMode)
            {
                if (Websites.Count() > 1)
                {
                    LogManager.Write("IISPageSetupAction.BeforeActivatePage() More than one website was found");
                    websiteToUse = null;
                }
                else
                {
                    LogManager.Write("IISPageSetupAction.BeforeActivatePage() First website on the list was selected");
                    websiteToUse = Websites.First();
                }
            }

            return websiteToUse;
        }

        /// <summary>
        /// Returns true at once when the service is running or start-pending. Otherwise it waits up
        /// to 250 ms for Stopped, then requests a start and reports the status it reads back;
        /// WaitForStatus throws a timeout if Stopped is not reached in time. Every failure is
        /// logged and rethrown as UIFrameworkErrorException, with the resource text chosen by
        /// exception type.
        /// </summary>
        private bool StartServiceIfNotRunning(string serviceName)
        {
            try
            {
                var sc = new ServiceController(serviceName);
                if (sc.Status == ServiceControllerStatus.Running ||
                    sc.Status == ServiceControllerStatus.StartPending)
                {
                    LogManager.Write(string.Format("The service {0} is running.", serviceName), System.Diagnostics.TraceEventType.Information);
                    return true;
                }
                sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 0, 0, 250));
                sc.Start();
                LogManager.Write(string.Format("Start of the service {0} requested.", serviceName), System.Diagnostics.TraceEventType.Information);
                return sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending;

            }
            catch (InvalidOperationException ex)
            {
                string error = string.Format(Resources.IisService_CantStart, serviceName, ex.Message);
                LogManager.Write(string.Format("The service {0} cannot start. Details: {1}.", serviceName, ex.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw new UIFrameworkErrorException(error, false);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                string error = string.Format(Resources.IisService_CantStartTimeOut, serviceName);
                LogManager.Write(string.Format("The service {0} cannot start. Timed out.", serviceName), System.Diagnostics.TraceEventType.Error);
                throw new UIFrameworkErrorException(error, false);
            }
            catch (Exception ex)
            {
                string error = string.Format(Resources.IisService_ErrorOccured, ex.Message);
                LogManager.Write(string.Format("Could not start the service. Details: {0}.", ex.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw new UIFrameworkErrorException(error, false);
            }
        }

        /// <summary>
        /// Returns false without touching the service when the W3SVC registry key or its Start
        /// value is missing; otherwise it makes sure the service is running.
        /// </summary>
        private bool CheckIISServicesStartupSetup()
        {
            if (!IsIISServicesSet())
            {
                return false;
            }
            return StartServiceIfNotRunning(_WWWPUBLISHServiceName);
        }

        private bool IsIISServicesSet()
        {
            RegistryKey keyWWWPUBLISH = Registry.LocalMachine.OpenSubKey(_WWWPUBLISHRegKeyName, false);
            if (keyWWWPUBLISH == null)
            {
                return false;
            }

            var w3svcType = keyWWWPUBLISH.GetValue("Start");
            if (w3svcType == null)
            {
                return false;
            }

            // In the standard Windows service start types, 4 means disabled and 2 means automatic.
            // Any other value, such as manual start, throws here as well.
            if (w3svcType.ToString() == SERVICE_DISABLED)
            {
                throw new UIFrameworkErrorException(Resources.IisService_ErrorDisabled, true);
            }
            if (w3svcType.ToString() != SERVICE_AUTOSTART)
            {
                throw new UIFrameworkErrorException(Resources.IisService_ErrorNotAutoStart, true);
            }
            return true;
        }

        /// <summary>
        /// Returns the first site in list order that is named Default Web Site, compared
        /// case-insensitively, or that uses HTTP port 80. Returns null when no site matches.
        /// </summary>
        private SiteInfo GetDefaultWebSite()
        {
            SiteInfo site = null;
            foreach (var w in Websites)
            {
                if (w.Name.Equals("default web site", StringComparison.InvariantCultureIgnoreCase)
                    || w.HttpPort == 80)
                {
                    site = w;
                    break;
                }
            }
            return site;
        }

        /// <summary>
        /// Runs the helper executable next to this assembly with the quoted site name and waits up
        /// to 60 seconds. If it exits in time, success means an exit code of 0 or a started state;
        /// on timeout, only the site's state decides. A TargetInvocationException leads to a scan
        /// of TCP connections. If a process other than inetinfo holds the site's HTTP port locally,
        /// the error names that process and its file; otherwise a general start error is thrown.
        /// Any other exception also becomes UIFrameworkErrorException.
        /// </summary>
        private static bool StartWebSite(SiteInfo siteInfo)
        {
            try
            {
                // The wait cursor lasts only while the helper runs and is restored when the using
                // block ends, even on an exception.
                using (new ShowWaitCursor())
                {
                    var iis7StartProcess = System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ".\\VideoOS.Installer.StartIIS7.exe"), "\"" + siteInfo.Name + "\"");
                    if (iis7StartProcess.WaitForExit(60000))
                    {
                        LogManager.Write(string.Format("Start web site {0} exit code: {1}", siteInfo.Name, iis7StartProcess.ExitCode));
                        return iis7StartProcess.ExitCode == 0 || siteInfo.State.State == SiteInfo.SiteState.STATETYPE.started;
                    }

                }

                return siteInfo.State.State == SiteInfo.SiteState.STATETYPE.started;
            }
            catch (System.Reflection.TargetInvocationException siteRuntimeEx)
            {
                bool portInUseError = false;
                TCPUDPConnections connections = new TCPUDPConnections();
                connections.GetTcpConnections();
                for (int index = 0; index < connections.Count; index++)
                {
                    if (connections[index].Local != null && connections[index].Local.Port == siteInfo.HttpPort)
                    {
                        if (Utils.GetProcessNameByPID(connections[index].PID) != "inetinfo")
                        {
                            portInUseError = true;
                            throw new UIFrameworkErrorException(string.Format("{0}{1}{2}",
                                                                              Resources.IISSetup_ErrorUnableStartWebSite + Environment.NewLine,
                                                                              Resources.IISSetup_MessageUnableStartServiceSubLine + Environment.NewLine,
                                                                              string.Format(Resources.IISSetup_MessageProcessName, Utils.GetProcessNameByPID(connections[index].PID)) + Environment.NewLine
                                                                              + string.Format(Resources.IISSetup_MessageFilename, Utils.GetProcessMainModuleFileNameByPID(connections[index].PID)) + Environment.NewLine
                                                                              + Resources.IISSetup_MessageResolveStartProcess), true);
                        }
                    }
                }
                if (!portInUseError)
                {
                    throw new UIFrameworkErrorException(string.Format("{0}{1}{2}",
                                                                        Resources.IISSSetup_SetupErrorHeadLine + Environment.NewLine,
                                                                        Resources.IISSetup_ErrorUnableStartWebSite + Environment.NewLine,
                                                                        siteRuntimeEx.Message), true);
                }
            }
            catch (Exception ex)
            {
                throw new UIFrameworkErrorException(string.Format("{0}{1}{2}",
                                                                  Resources.IISSSetup_SetupErrorHeadLine +
                                                                  Environment.NewLine,
                                                                  Resources.IISSetup_ErrorUnableStartWebSite +
                                                                  Environment.NewLine, ex.Message), true);
            }
            return false;
        }

        /// <summary>
        /// Returns false on success. Returns true only when the site was stopped and could not be
        /// started, and then nothing is written to GlobalData. Ports are checked with the site's
        /// own values, before the zero defaults below are applied.
        /// </summary>
        public virtual bool AfterWebSiteSelected(ref SiteInfo websiteToUse)
        {
            CheckPortsAvailable(websiteToUse.Id, websiteToUse.HttpPort.ToString());

            if (websiteToUse.State.State != SiteInfo.SiteState.STATETYPE.started)
            {
                if (!StartWebSite(websiteToUse))
                {
                    LogManager.Write("IISPageSetupAction.AfterWebsiteSelected() Failed to start the website " + websiteToUse.Id);
                    return true;
                }
            }

            // A zero port means unset, so HTTPS falls back to 443 and HTTP to 80. SiteInfo is
            // rebuilt rather than changed, and the ref parameter hands the new object back to the
            // caller. Example: HTTP 8080 with HTTPS 0 becomes 8080 and 443.
            if (websiteToUse.HttpsPort == 0)
            {
                websiteToUse = new SiteInfo(websiteToUse.Id, websiteToUse.Name, websiteToUse.Address, websiteToUse.HttpPort, 443, (int)websiteToUse.State.State);
            }

            if (websiteToUse.HttpPort == 0)
            {
                websiteToUse = new SiteInfo(websiteToUse.Id, websiteToUse.Name, websiteToUse.Address, 80, websiteToUse.HttpsPort, (int)websiteToUse.State.State);
            }

            UpdateIisValues(websiteToUse, "IISPageSetup.AfterWebSiteSelected()");

            return false;
        }

        /// <summary>
        /// Writes the id, name, address and both ports as invariant-culture strings; the state is
        /// not written here.
        /// </summary>
        protected static void UpdateIisValues(SiteInfo websiteToUse, string caller)
        {
            if (websiteToUse == null)
            {
                throw new ArgumentNullException("websiteToUse");
            }

            GlobalData.SetValue("WebSiteId", websiteToUse.Id, caller);
            GlobalData.SetValue("WebSiteName", websiteToUse.Name, caller);
            GlobalData.SetValue("WebSiteAddress", websiteToUse.Address, caller);
            GlobalData.SetValue("WebSitePort", websiteToUse.HttpPort.ToString(CultureInfo.InvariantCulture), caller);
            GlobalData.SetValue("WebSiteSecurePort", websiteToUse.HttpsPort.ToString(CultureInfo.InvariantCulture), caller);
        }

        /// <summary>
        /// Returns false when the selected site is not started and cannot be started, and true
        /// otherwise. The W3SVC check runs first and may throw; its return value is not used.
        /// </summary>
        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            CheckIISServicesStartupSetup();
            // This is a snapshot, so it is taken again after ValidateIISParameters writes values,
            // letting the lookups below see them. That validation does not fill in
            // WebSiteSecurePort, so it must already be in GlobalData, for example from
            // UpdateIisValues.
            Dictionary<string, string> settings = GlobalData.ToDict();
            if (ValidateIISParameters(settings, parameters))
            {
                settings = GlobalData.ToDict();
            }

            CheckPortsAvailable(settings["WebSiteId"], settings["WebSitePort"]);

            SiteInfo websiteToUse = new SiteInfo(settings["WebSiteId"], settings["WebSiteName"], settings["WebSiteAddress"], int.Parse(settings["WebSitePort"]), int.Parse(settings["WebSiteSecurePort"]), int.Parse(settings["ServerState"]));

            if (websiteToUse.State.State != SiteInfo.SiteState.STATETYPE.started)
            {
                if (!StartWebSite(websiteToUse))
                {
                    return false;
                }
            }

            return true;
        }

        private bool ValidateIISParameters(Dictionary<string, string> settings, Dictionary<string, string> parameters)
        {
            bool updatedSettings = false;
            // Each validation call sits before the || so it always runs. Putting updatedSettings
            // first would skip the remaining keys once one call had returned true.
            updatedSettings = ValidateParameter(settings, parameters, "WebSiteId") || updatedSettings;
            updatedSettings = ValidateParameter(settings, parameters, "WebSiteName") || updatedSettings;
            updatedSettings = ValidateParameter(settings, parameters, "WebSiteAddress") || updatedSettings;
            updatedSettings = ValidateParameter(settings, parameters, "WebSitePort") || updatedSettings;
            // ServerState is the only key with a fallback: when neither GlobalData nor the
            // parameters hold it, the value 2 is written.
            updatedSettings = parameters.ContainsKey("ServerState") ? ValidateParameter(settings, parameters, "ServerState") || updatedSettings : ValidateParameter(settings, parameters, "ServerState", 2.ToString()) || updatedSettings;
            return updatedSettings;
        }

        private bool ValidateParameter(Dictionary<string, string> settings, Dictionary<string, string> parameters, string paramName)
        {
            return ValidateParameter(settings, parameters, paramName, null);
        }

        /// <summary>
        /// An existing GlobalData value always wins and is never overwritten. Otherwise the
        /// parameter value is written, or failing that the fallback; with neither, this throws and
        /// names the key. Returns true only when it wrote a value.
        /// </summary>
        private bool ValidateParameter(Dictionary<string, string> settings, Dictionary<string, string> parameters, string paramName, string paramValue)
        {
            if (!settings.ContainsKey(paramName))
            {
                if (parameters.ContainsKey(paramName))
                {
                    SetParameter(paramName, parameters[paramName]);
                    return true;
                }
                if (paramValue != null)
                {
                    SetParameter(paramName, paramValue);
                    return true;
                }
                throw new ArgumentNullException(paramName);
            }
            return false;
        }

        private bool SetParameter(string paramName, string paramValue)
        {
            GlobalData.SetValue(paramName, paramValue, "IISSetupPageAction.BeforeLeavePage()");
            return true;
        }

        /// <summary>
        /// Set in BeforeActivatePage and read by SelectWebsiteToUse; it stays false until then.
        /// </summary>
        private bool _isCustomMode;
        private const string _WWWPUBLISHRegKeyName = @"SYSTEM\CurrentControlSet\Services\W3SVC";
        private const string _WWWPUBLISHServiceName = "W3SVC";
        private const string SERVICE_DISABLED = "4";
        private const string SERVICE_AUTOSTART = "2";
        private const string _systemProcess = "System";
    }
}
