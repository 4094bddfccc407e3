/*
 * Stores gateway settings as string values under two LocalMachine keys, each value named after a
 * RegistryKeys member. ServiceUrl goes under SOFTWARE\VideoOS\GatewayService, and the rest under a
 * path built from the OEM company name and install directory. The registry service and both open
 * keys are static, so all instances share them, and every constructor reopens them.
 * CleanUpRegistry removes the values, subkeys and both keys and marks the state cleaned. After
 * that, ReadKey returns null until WriteKey or a new instance reopens the keys. The three public
 * methods serialize on one static lock.
 */
using System;
using System.Linq;
using VideoOS.Common.EnvironmentServices;
using System.IO;
using VideoOS.GatewayService.Utilities.Oem;

namespace VideoOS.GatewayService.Utilities
{
    public enum RegistryKeys
    {
        DestinationFolder,
        WebsiteId,
        RegisteredServiceId,
        ServiceInstance,
        ServiceUrl,
    }

    public class RegistryHelper : IRegistryHelper
    {
        /// <summary>
        /// Created lazily by InitClassVariables and set back to null by CleanUpRegistry.
        /// </summary>
        static IRegistryService _registryTools;
        private IGatewayServiceOemResource _oemResource;
        private static IRegistryKey _oemGatewayBaseKey;
        private static IRegistryKey _nonOemGatewayBaseKey;

        private string OemRegistryPath {
            get
            {
                // Path.Combine joins the parts with backslashes: SOFTWARE, then the OEM company
                // name, then the install directory, all read from resources.xml.
                return Path.Combine("SOFTWARE", _oemResource.CompanyNameShort, _oemResource.ApiGatewayInstallDir);
            }
        }

        private static string NonOemRegistryPath {
            get
            {
                return Path.Combine("SOFTWARE", "VideoOS", "GatewayService");
            }
        }

        private static object _threadLock = new object();

        /// <summary>
        /// Starts true, but every constructor call sets it to false; CleanUpRegistry sets it to
        /// true again.
        /// </summary>
        private static bool _isCleaned = true;

        /// <summary>
        /// Only ServiceUrl lives under the non-OEM key; GetBaseKey sends every other key to the OEM
        /// key.
        /// </summary>
        private static RegistryKeys[] NonOemKeys = new RegistryKeys[] { RegistryKeys.ServiceUrl };

        public RegistryHelper(IGatewayServiceOemResource oemResource)
        {
            _oemResource = oemResource;
            InitClassVariables();
        }

        private void InitClassVariables()
        {
            if (_registryTools == null)
            {
                _registryTools = new RegistryService();
            }
            // Both keys are opened with read-write access to their subtrees. They replace whatever
            // the static fields held before, for every instance.
            _oemGatewayBaseKey = _registryTools.LocalMachine.CreateSubKey(OemRegistryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            _nonOemGatewayBaseKey = _registryTools.LocalMachine.CreateSubKey(NonOemRegistryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            _isCleaned = false;
            if (_oemGatewayBaseKey == null)
            {
                throw new Exception("Could not create or open registry key on path " + OemRegistryPath);
            }
            if (_nonOemGatewayBaseKey == null)
            {
                throw new Exception("Could not create or open registry key on path " + NonOemRegistryPath);
            }
        }

        public string ReadKey(RegistryKeys key)
        {
            lock (_threadLock)
            {
                if (_isCleaned)
                {
                    return null;
                }

                // The value name is the enum name, such as WebsiteId. A missing or non-string
                // value yields null.
                return GetBaseKey(key).GetValue(key.ToString()) as string;
            }
        }

        public void WriteKey(RegistryKeys key, string value)
        {
            lock (_threadLock)
            {
                if (_isCleaned)
                {
                    // Reopens the registry service and both keys that CleanUpRegistry closed.
                    InitClassVariables();
                }

                IRegistryKey baseKey = GetBaseKey(key);
                baseKey.SetValue(key.ToString(), value);
                baseKey.Flush();
            }
        }

        public void CleanUpRegistry()
        {
            lock (_threadLock)
            {
                foreach (string keyName in Enum.GetNames(typeof(RegistryKeys)))
                {
                    // Enum.GetNames yields every RegistryKeys name, so each known value is removed
                    // from the base key that GetBaseKey picks for it.
                    GetBaseKey((RegistryKeys) Enum.Parse(typeof(RegistryKeys),keyName)).DeleteValue(keyName, false);
                }

                string[] subKeyNames = _oemGatewayBaseKey.GetSubKeyNames();
                foreach (string subKeyName in subKeyNames)
                {
                    _registryTools.LocalMachine.DeleteSubKeyTree(Path.Combine(OemRegistryPath, subKeyName), false);
                }

                subKeyNames = _nonOemGatewayBaseKey.GetSubKeyNames();
                foreach (string subKeyName in subKeyNames)
                {
                    _registryTools.LocalMachine.DeleteSubKeyTree(Path.Combine(NonOemRegistryPath, subKeyName), false);
                }

                // The keys are closed and nulled before their paths are deleted, and LocalMachine
                // is closed last.
                _oemGatewayBaseKey.Close();
                _oemGatewayBaseKey = null;
                _nonOemGatewayBaseKey.Close();
                _nonOemGatewayBaseKey = null;
                _isCleaned = true;
                _registryTools.LocalMachine.DeleteSubKey(OemRegistryPath, false);
                _registryTools.LocalMachine.DeleteSubKey(NonOemRegistryPath, false);
                _registryTools.LocalMachine.Close();
                // Setting this to null makes the next InitClassVariables create a fresh
                // RegistryService.
                _registryTools = null;
            }
        }

        private static IRegistryKey GetBaseKey(RegistryKeys key)
        {
            if (NonOemKeys.Contains(key))
            {
                return _nonOemGatewayBaseKey;
            }

            return _oemGatewayBaseKey;
        }
    }
}
