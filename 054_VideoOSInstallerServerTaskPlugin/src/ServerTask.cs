/*
 * Prepares the parameters for an MSI package install from the registry and the installer's global
 * settings. Initialize looks up a configuration path under the native registry key and then under
 * the Wow6432Node key, storing it in a field, so it must run before Install for that path to be
 * passed on. Install reads one global setting into an enabled flag and builds an XML fragment
 * holding that flag and any partner IDs. It then appends INSTALLSETTINGS and, when known,
 * CONFIGURATIONPATH to the caller's list and hands everything to the base Init. The prerequisite
 * check returns false, and Finalize and Uninstall do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Common;
using Microsoft.Win32;

namespace VideoOS.Installer.ServerTaskPlugin
{
    public class ServerTask : MSIInstallerTask, IInstallationAdapter
    {
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        private const string _systemPath = @"software\surveillancesystem";
        private const string _systemPathWow6432Node = @"software\Wow6432Node\surveillancesystem";
        /// <summary>
        /// This is set only by Initialize and stays null when neither registry key holds the value,
        /// in which case Install adds no CONFIGURATIONPATH parameter.
        /// </summary>
        private string _configurationPath;

        public void Initialize(List<IPackageParameter> installParameters)
        {
            using (RegistryKey oRegistryKey = Registry.LocalMachine.OpenSubKey(_systemPath))
            {
                if (oRegistryKey != null)
                {
                    _configurationPath = (string)oRegistryKey.GetValue("ConfigurationPath");
                    oRegistryKey.Close();
                }
            }
            // The Wow6432Node key is consulted only when the native key is missing or lacks the
            // value.
            if (_configurationPath == null)
            {
                using (RegistryKey oRegistryKeyx86 = Registry.LocalMachine.OpenSubKey(_systemPathWow6432Node))
                {
                    if (oRegistryKeyx86 != null)
                    {
                        _configurationPath = (string)oRegistryKeyx86.GetValue("ConfigurationPath");
                        oRegistryKeyx86.Close();
                    }
                }
            }
        }

        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// Because this is declared with new, it hides the base Install, so a caller holding a
        /// base-typed reference runs the base method instead.
        /// </summary>
        public new void Install(string fileName, List<IPackageParameter> installParameters)
        {
            FileName = fileName;

            string xml = "INSTALL:5F0DF842-CDD1-4382-8FE2-EF320E1C7D28";
            bool eventServerEnabled = false;

            Dictionary<string, string> partnerData = new Dictionary<string, string>();

            // Every global setting is logged up to the first exact match, and break stops there.
            // Only the value "yes" enables the flag, so "Yes" or "true" leave it false.
            foreach (IPackageParameter parameter in GlobalData.Settings)
            {
                LogManager.Write(string.Format("Global: {0} = {1}", parameter.Target, parameter.Value), TraceEventType.Information);
                if (parameter.Target == xml)
                {
                    eventServerEnabled = parameter.Value == "yes";
                    LogManager.Write("Event Server is enabled", TraceEventType.Information);
                    break;
                }
            }

            // Dictionary.Add throws on a repeated or null Target, so each parameter name must
            // appear once.
            foreach (IPackageParameter parameter in installParameters)
            {
                partnerData.Add(parameter.Target, parameter.Value);
            }


            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.CloseOutput = false;
            
            StringBuilder sb = new StringBuilder();
            XmlWriter w = XmlWriter.Create(sb, settings);
            w.WriteStartElement("settings");
            w.WriteStartElement("services");
            w.WriteStartElement("service");
            w.WriteAttributeString("name", "Event Server");
            w.WriteAttributeString("guid", "08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
            w.WriteElementString("enabled", eventServerEnabled?"yes":"no");
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("partners");
            // With only PARTNER_ID=7 this writes a partner element with id="7" and no idmid. With
            // neither key, the partners element is empty.
            if (partnerData.ContainsKey("PARTNER_ID") || partnerData.ContainsKey("IDM_ID"))
            {
                w.WriteStartElement("partner");
                if (partnerData.ContainsKey("PARTNER_ID"))
                    w.WriteAttributeString("id", partnerData["PARTNER_ID"]);
                if (partnerData.ContainsKey("IDM_ID"))
                    w.WriteAttributeString("idmid", partnerData["IDM_ID"]);
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();

            w.Flush();
            w.Close();

            string res = sb.ToString();
            // Each quote is doubled, so name="Event Server" becomes name=""Event Server"".
            res = res.Replace("\"", "\"\"");
            LogManager.Write(string.Format("INSTALLSETTINGS = {0}", res), TraceEventType.Information);
            // This appends to the caller's own list, so the added parameters remain in it after
            // Install returns.
            installParameters.Add(new PackageParameter("INSTALLSETTINGS", res));

            if (_configurationPath != null)
            {
                installParameters.Add(new PackageParameter("CONFIGURATIONPATH", _configurationPath));
            }

            Init(TargetDir, installParameters);
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// The explicit interface property reads and writes the base DisplayName.
        /// </summary>
        string IInstallationAdapter.DisplayName
        {
            get
            {
                return base.DisplayName;
            }

            set
            {
                base.DisplayName = value;
            }
        }
    }
}
