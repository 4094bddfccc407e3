/*
 * Holds everything a package needs during installation: the installer source folder, the installer
 * configuration, the install info and lists of package parameters stored by string key. The
 * constructor throws ArgumentNullException for any null argument. The first three values can only
 * be set inside the class, but PackageParameters has a public setter and can be swapped later
 * without that check.
 */
using System;
using System.Collections.Generic;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;


namespace VideoOS.Installer.Sequencer
{
    // parameters needed by package during installation
    public class InstallationParams
    {
        public InstallationParams(string installerSourceDir,
                                    InstallerConfig installerConfiguration,
                                    InstallInfo installInfo,
                                    Dictionary<string, List<IPackageParameter>> packageParameters)
        {
            if (installerSourceDir == null) throw new ArgumentNullException("installerSourceDir");
            if (installerConfiguration == null) throw new ArgumentNullException("installerConfiguration");
            if (installInfo == null) throw new ArgumentNullException("installInfo");
            if (packageParameters == null) throw new ArgumentNullException("packageParameters");

            InstallerSourceDir = installerSourceDir;
            InstallerConfiguration = installerConfiguration;
            InstallInfo = installInfo;
            PackageParameters = packageParameters;
        }

        public string InstallerSourceDir { get; private set; }

        public InstallerConfig InstallerConfiguration { get; private set; }

        public InstallInfo InstallInfo { get; private set; }

        public Dictionary<string, List<IPackageParameter>> PackageParameters { get; set; }
    }
}
