using System;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Looks up a package's product in the host's list of installed programs (the Uninstall key
    /// of the registry, read through WMI): whether it is installed, and its uninstall command. The
    /// product is found by its product code key, else by its display name.
    /// </summary>
    public class WMIGetProductInfoTask : Task
    {
        internal const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        protected Package.Package _package;
        protected HostInfo _hostInfo;

        public WMIGetProductInfoTask(Package.Package package, HostInfo hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIGetProductInfoTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, package.DisplayName, hostInfo.ToString());
            _package = package;
            _hostInfo = hostInfo;
        }

        public bool ProductInstalled { get; private set; }

        /// <summary>
        /// The product's uninstall command as the registry holds it; null when it has none.
        /// </summary>
        public string UninstallString { get; private set; }

        protected override void DoRun()
        {
            var productInfo = _package.ProductInfo;
            var registry = WMIUtils.GetRegistry(_hostInfo);
            string[] keys;
            uint error = WMIUtils.EnumLocalMachineKey(registry, UninstallKey, out keys);
            if (error != 0)
            {
                Utils.Utils.TaskLog.FindUninstallStringNoProducts("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, error.ToString());
                return;
            }

            string productKey = "{" + productInfo.Id.ToString().ToUpperInvariant() + "}";
            string found = null;
            foreach (string key in keys)
            {
                if (string.Equals(key, productKey, StringComparison.OrdinalIgnoreCase))
                {
                    found = key;
                    break;
                }
            }
            if (found == null)
            {
                foreach (string key in keys)
                {
                    if (WMIUtils.GetLocalMachineString(registry, UninstallKey + "\\" + key, "DisplayName") == productInfo.DisplayName)
                    {
                        found = key;
                        break;
                    }
                }
            }
            if (found == null)
            {
                Utils.Utils.TaskLog.FindUninstallStringProductNotFound("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, productInfo.DisplayName);
                return;
            }

            ProductInstalled = true;
            UninstallString = WMIUtils.GetLocalMachineString(registry, UninstallKey + "\\" + found, "UninstallString");
            if (UninstallString == null)
            {
                Utils.Utils.TaskLog.FindUninstallStringProductNoString("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, productInfo.DisplayName);
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
