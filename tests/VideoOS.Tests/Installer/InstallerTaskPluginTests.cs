using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Sequencer;
using VideoOS.Installer.Sequencer.ErrorHandling;
using WindowsInstaller;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerTaskPluginTests
    {
        /// <summary>
        /// A configuration in a folder of its own whose packages name the plug-in task, loaded as
        /// the manager loads it, and the sequence manager over Windows Installer's test double.
        /// </summary>
        private static ISequenceManager Sequence(string dir, MsiHandler windowsInstaller, string taskPlugin, params string[] ids)
        {
            foreach (var id in ids)
            {
                File.WriteAllText(Path.Combine(dir, id + ".xml"),
                    "<Package xmlns='urn:calbevia-systems' DisplayName='Package " + id + "'>" +
                    "<ProductInfo ProductCode='" + id + "' TargetPlatform='ANY'><DisplayName>Package " + id + "</DisplayName></ProductInfo>" +
                    "<PrimaryFile>" + id + ".msi</PrimaryFile></Package>");
            }
            File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                string.Concat(ids.Select(id => "<InstallerPackage ID='" + id + "' Name='" + id + "'><ProductManifest Filename='" + id + ".xml' Format='Ms_Build' />" + taskPlugin + "</InstallerPackage>")) +
                "</InstallerPackages><InstallExecuteSequence>" + string.Concat(ids.Select(id => "<Package ID='" + id + "' />")) + "</InstallExecuteSequence>" +
                "<InstallerSettings /><UninstallerInfo><UninstallerSequencer /></UninstallerInfo></InstallerConfig>");
            var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
            new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory)).LoadInstallationTaskPlugins();
            var parameters = config.InstallerPackages.ToDictionary(p => p.ID, p => new List<IPackageParameter> { new PackageParameter("PARTNER_ID", "partner7") });
            return new SequenceManagerWrapper(windowsInstaller, new InstallationParams(dir, config, new InstallInfo(), parameters),
                null, NullLogger.Instance, PlatformType.X64, 0, false).SequenceManager;
        }

        [Fact]
        public void ServerTaskPluginInstallsItsPackageAndAMissingMsiEndsTheSequenceWith1603()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                GlobalData.Settings = new List<IPackageParameter> { new PackageParameter("INSTALL:5F0DF842-CDD1-4382-8FE2-EF320E1C7D28", "yes") };
                File.WriteAllText(Path.Combine(dir, "A.msi"), "");
                var windowsInstaller = new MsiHandler();
                var sequencer = Sequence(dir, windowsInstaller,
                    "<InstallationTaskPlugin InstallationTask='VideoOS.Installer.ServerTaskPlugin.ServerTask'><PluginAssembly Filename='VideoOS.Installer.ServerTaskPlugin.dll' /></InstallationTaskPlugin>",
                    "A", "B");

                var error = Assert.Throws<InstallerSequencerException>(() => sequencer.Install());

                // A is installed with the settings that the server task hands the product.
                Assert.Equal(new[] { "A" }, sequencer.InstalledPackages);
                var installA = windowsInstaller.Calls[0];
                Assert.StartsWith("install " + Path.Combine(dir, "A.msi") + " PARTNER_ID=\"partner7\" INSTALLSETTINGS=", installA);
                Assert.Contains("<enabled>yes</enabled>", installA);
                Assert.Matches("<partners><partner id=\"+partner7\"+ /></partners>", installA);
                // B's MSI is missing: Windows Installer ends it with 1603 and its message.
                Assert.StartsWith("install " + Path.Combine(dir, "B.msi"), windowsInstaller.Calls[1]);
                Assert.Contains("The installation package '" + Path.Combine(dir, "B.msi") + "' could not be opened.", error.Message);
            }
            finally
            {
                GlobalData.Settings = new List<IPackageParameter>();
                Directory.Delete(dir, true);
            }
        }
    }
}
