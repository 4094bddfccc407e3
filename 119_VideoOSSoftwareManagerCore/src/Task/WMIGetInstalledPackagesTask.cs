/*
 * Enumerates the subkeys of the host's uninstall key over WMI, reads each one's DisplayName,
 * Publisher and DisplayVersion, and keeps those that match a valid name as ProductInfo entries.
 * Each match is added to the list and observers are notified at once, so they can follow progress
 * while the scan runs. InstalledPackages returns a copy of what has been found so far. A set
 * Terminate flag ends the scan early and leaves the partial list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Lists the programs installed on the host (the Uninstall key of the registry, read through
    /// WMI) whose publisher or display name starts with one of the valid names.
    /// </summary>
    public class WMIGetInstalledPackagesTask : GetInstalledPackagesTask
    {
        protected ReadOnlyCollection<string> _validNames;
        protected List<ProductInfo> _installedPackages = new List<ProductInfo>();

        public WMIGetInstalledPackagesTask(HostInfo hostInfo, ReadOnlyCollection<string> validNames)
            : base(hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIGetInstalledPackagesTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
            _validNames = validNames;
        }

        public ProductInfo[] InstalledPackages
        {
            get { return _installedPackages.ToArray(); }
        }

        protected override void DoRun()
        {
            var registry = WMIUtils.GetRegistry(_hostInfo);
            string[] keys;
            // A nonzero registry error aborts the whole task before any entry is examined.
            uint error = WMIUtils.EnumLocalMachineKey(registry, WMIGetProductInfoTask.UninstallKey, out keys);
            if (error != 0)
            {
                throw new SoftwareManagerException(string.Format("Could not list the installed programs of {0}: registry error {1}", _hostInfo.HostName, error));
            }

            foreach (string key in keys)
            {
                if (Terminate)
                    return;
                string keyPath = WMIGetProductInfoTask.UninstallKey + "\\" + key;
                string displayName = WMIUtils.GetLocalMachineString(registry, keyPath, "DisplayName");
                string publisher = WMIUtils.GetLocalMachineString(registry, keyPath, "Publisher");
                // Entries without a DisplayName are skipped even when their publisher would match.
                if (displayName == null || !IsValid(displayName, publisher))
                    continue;

                Guid id;
                // A subkey name that does not parse as a GUID leaves id at its default value, and
                // the entry is still added.
                Guid.TryParse(key, out id);
                _installedPackages.Add(new ProductInfo(id, displayName, false, WMIUtils.GetLocalMachineString(registry, keyPath, "DisplayVersion")));
                NotifyObservers();
            }
        }

        /// <summary>
        /// Matches are case-insensitive prefixes of either string: the name "View" accepts a
        /// display name "Viewer 2" or a publisher "viewer tools". With no valid names, nothing
        /// matches.
        /// </summary>
        private bool IsValid(string displayName, string publisher)
        {
            foreach (string name in _validNames)
            {
                if (displayName.StartsWith(name, StringComparison.OrdinalIgnoreCase) ||
                    (publisher != null && publisher.StartsWith(name, StringComparison.OrdinalIgnoreCase)))
                    return true;
            }
            return false;
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
