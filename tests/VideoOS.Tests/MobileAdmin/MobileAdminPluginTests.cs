/*
 * Tests the mobile plug-in of the management client and the helpers behind its settings. It covers
 * loading the plug-in through PluginManager, saving and reading a video push channel's parameters
 * in a property dictionary, parsing per-user 2-step verification settings, and the status texts of
 * investigations. The class belongs to the EnvironmentManager.Instance collection because the
 * first test replaces that static, and xUnit does not run tests of one collection in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Mobile.Administrator.Admin.Mobile.Investigations;
using VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Tests.AlarmPlugins;
using Xunit;

namespace VideoOS.Tests.MobileAdmin
{
    /// <summary>
    /// The mobile server's plug-in of the management client (237). Its definition reads the mobile OEM
    /// resources before anything else, which refuse the unsigned package beside the tests.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class MobileAdminPluginTests
    {
        [Fact]
        public void TheManagementClientsLoaderStopsTheMobilePluginAtTheUnsignedOemPackage()
        {
            // Making the host EnvironmentManager.Instance sends the plug-in loader's log lines
            // into host.LogLines.
            var host = new AlarmAdministrationHost();
            EnvironmentManager.Instance = host;
            // A fresh folder that holds only the plug-in dll, so InitializeMore finds nothing else
            // to load there.
            string folder = Path.Combine(Path.GetTempPath(), "MobileAdminPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.Mobile.Administrator.Admin.dll"), Path.Combine(folder, "VideoOS.Mobile.Administrator.Admin.dll"));

            PluginManager.InitializeMore(folder);

            Assert.Null(PluginManager.GetPluginDefinition(Definitions.MobilePluginId));
            // Exactly one log line reports creating the definition class. It records a
            // TypeInitializationException caused by the OEM resource exception, and the null above
            // shows that no definition was registered.
            string refusal = Assert.Single(host.LogLines, line => line.Contains("creating VideoOS.Mobile.Administrator.MobileDefinition"));
            Assert.Contains("TypeInitializationException", refusal);
            Assert.Contains("InvalidOemResourceException", refusal);
        }

        [Fact]
        public void AVideoPushChannelReadsBackAsSavedAndABrokenConfigurationIdIsReplacedAndSaved()
        {
            var saved = new UpstreamParams { Port = 5432, MAC = "00155D010203", UserName = "pusher" };
            var properties = new Dictionary<string, string>();
            // Saves under channel index 2, which becomes part of each property name.
            saved.SaveToItem(properties, 2);

            var read = new UpstreamParams();
            // False here means the settings were read without needing any repair.
            Assert.False(read.InitFromSettings(properties, 2));
            // Port reads back as a ushort, and ConfigurationId matches the saved one. CameraId was
            // never set and stays Guid.Empty.
            Assert.Equal(new object[] { (ushort)5432, "00155D010203", "pusher", saved.ConfigurationId, Guid.Empty },
                new object[] { read.Port, read.MAC, read.UserName, read.ConfigurationId, read.CameraId });

            // GetVideoUpParamPerChannelName builds the same per-channel key that SaveToItem used,
            // so this overwrites the stored configuration id with text that is not a GUID.
            properties[Definitions.GetVideoUpParamPerChannelName("VideoUploadConfigId", 2)] = "not a guid";
            var repaired = new UpstreamParams();
            // True reports the repair: the broken value was replaced with a new, non-empty id that
            // differs from the old one.
            Assert.True(repaired.InitFromSettings(properties, 2));
            Assert.NotEqual(Guid.Empty, repaired.ConfigurationId);
            Assert.NotEqual(saved.ConfigurationId, repaired.ConfigurationId);
        }

        [Fact]
        public void TheUsersTwoStepVerificationSettingsReadBackPerUserAndAUserNameWithDotsStaysWhole()
        {
            // As the 2-step verification tab writes them into the server item.
            var properties = new Dictionary<string, string>
            {
                ["TwoStepsVerificationUserConfig.corp.anna.ProviderName"] = "Email",
                ["TwoStepsVerificationUserConfig.corp.anna.ProviderData"] = "anna@example.com",
                ["TwoStepsVerificationUserConfig.corp.anna.Sid"] = "S-1-5-21-1",
                ["TwoStepsVerificationUserConfig.corp.anna.UserType"] = "DomainGroup",
                ["TwoStepsVerificationUserConfig.bo.UserType"] = "no such type",
                ["TwoStepsVerificationUserConfigWithoutField"] = "x",
                ["TwoStepsVerificationEnabled"] = "True"
            };

            // Keys follow the pattern prefix.user.field, and the user name is everything between
            // the prefix and the last dot, so "corp.anna" stays whole.
            var users = TwoStepsVerificationUserConfigHelper.ExtractUserData(properties);

            // The assertion expects users in the order their keys were added. The key with no
            // field part and the enabled flag yield no user.
            Assert.Equal(new[] { "corp.anna", "bo" }, users.Select(u => u.UserData.Name));
            var anna = users[0];
            Assert.Equal(new object[] { "Email", "anna@example.com", "S-1-5-21-1", TSVUserType.DomainGroup },
                new object[] { anna.ProviderName, anna.ProviderData, anna.UserData.Sid, anna.Type });
            // An unrecognised user type reads as Unknown instead of failing.
            Assert.Equal(TSVUserType.Unknown, users[1].Type);
        }

        [Fact]
        public void AnInvestigationBeingSavedShowsItsProgressAndAStatusWithoutTextShowsNothing()
        {
            // Saving adds the percentage in parentheses; Saved ignores it.
            Assert.Equal("Saving... (40%)", InvestigationStatusStrings.GetStringExt(InvestigationSatus.Saving, 40));
            Assert.Equal("Saved", InvestigationStatusStrings.GetStringExt(InvestigationSatus.Saved, 100));
            Assert.Equal("Not Saved", InvestigationStatusStrings.GetString(InvestigationSatus.Initial));
            // Locked has no text, so the empty string comes back.
            Assert.Equal("", InvestigationStatusStrings.GetString(InvestigationSatus.Locked));
        }
    }
}
