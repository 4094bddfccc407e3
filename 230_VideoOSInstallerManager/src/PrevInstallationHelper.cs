/*
 * Reads InstallInfo.xml and InstallerConfig.xml from an earlier installation's folder and exposes
 * the IDs, main package and group flag from that config. Loading happens once, in the constructor.
 * A missing file or a failed load only logs a warning and leaves the matching field null, which
 * IsValid reports. StillInstalledPackages lists, once and then cached, the visible recorded
 * packages that pass a product lookup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Manager
{
    internal class PrevInstallationHelper
    {
        #region Private Members
        private string _installationLocation;
        private readonly InstallInfo _installInfo;
        private readonly InstallerConfig _installConfig;
        private List<string> _stillInstPack;
        private readonly PlatformType _platform;

        #endregion

        #region Public Members

        public bool IsValid
        {
            get
            {
                return _installConfig != null && _installInfo != null;
            }
        }

        /// <summary>
        /// These properties dereference the config without checks, so callers need IsValid first.
        /// </summary>
        public string ID
        {
            get
            {
                return _installConfig.InstallerInfo.ID;
            }
        }

        public string MainPackageID
        {
            get
            {
                // The first package whose manifest is flagged MainPackage wins. If none is
                // flagged, the first package is used, and an empty package list throws on index 0.
                foreach (InstallerPackageType ip in _installConfig.InstallerPackages)
                {
                    if (ip.ProductManifest.MainPackage)
                        return ip.ID;
                }
                return _installConfig.InstallerPackages[0].ID;
            }
        }

        public string MainPackage
        {
            get
            {
                foreach (InstallerPackageType ip in _installConfig.InstallerPackages)
                {
                    if (ip.ProductManifest.MainPackage)
                        return ip.ProductManifest.Filename;
                }
                return _installConfig.InstallerPackages[0].ProductManifest.Filename;
            }
        }

        public ArpEntryDeleteByType DeleteBy => _installConfig.UninstallerInfo.ARPEntry.DeleteBy;

        public bool IsGroupInstaller
        {
            get
            {
                return _installConfig.InstallerInfo.GroupInstaller;
            }
        }

        public List<string> StillInstalledPackages
        {
            get
            {
                // Computed on first read and cached, so this instance never sees later changes.
                if (_stillInstPack == null)
                    _stillInstPack = InstalledPackages();
                return _stillInstPack;
            }
        }

        #endregion

        #region Public Methods

        public PrevInstallationHelper(string location, PlatformType platform)
        {
            _installationLocation = location;
            _platform = platform;

            try
            {
                string filename = Path.Combine(location, "InstallInfo.xml");
                if (File.Exists(filename))
                {
                    _installInfo = InstallerConfigManager.LoadInstallInfo(filename);
                }
                if (File.Exists(Path.Combine(location, "InstallerConfig.xml")))
                {
                    _installConfig = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", location, _platform == PlatformType.Current);
                }
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so a failed config load can leave _installInfo set and
                // _installConfig null.
                LogManager.Write(ex.TypeAndMessage(), TraceEventType.Warning);
            }
        }
        #endregion Public Methods

        #region Private methods
        private List<string> InstalledPackages()
        {
            var ret = new List<string>();
            List<string> files = _installInfo.InstalledPackages.Select(i => i.ID).ToList();
            // ToDictionary throws if InstallExecuteSequence repeats an ID.
            Dictionary<string, PackageRefType> exec = _installConfig.InstallExecuteSequence.ToDictionary(i => i.ID, i => i);
            foreach (InstallerPackageType ip in _installConfig.InstallerPackages)
            {
                // Example: packages A and B, with A visible and B hidden in the sequence and both
                // recorded as installed. Only A goes on to the product lookup.
                if (exec.ContainsKey(ip.ID) && exec[ip.ID].Visibility == VisibilityType.visible && files.Contains(ip.ID))
                {
                    int len = 512;
                    StringBuilder pvalue = new StringBuilder(len);
                    // Only a zero return keeps the package, and the list gets its manifest
                    // filename rather than its ID. The text read into pvalue is not used, and
                    // packages without PackageData are left out.
                    if (ip.ProductManifest.PackageData != null && PrevInstallationHelperInvoke.MsiGetProductInfo(ip.ProductManifest.PackageData.ProductInfo.ProductCode, "InstallSource", pvalue, ref len) == 0)
                    {
                        ret.Add(ip.ProductManifest.Filename);
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}
