/*
 * Exercises three shared Central types. ConfigurationManager saves user and server settings to one
 * XML file and loads them back. BaseItem derives its StatusView text from its flags. ConfigFolders
 * renames a dotted folder path together with its children. The configuration test writes to a
 * random temporary file and deletes it in finally, so a failed assertion leaves no file behind.
 */
using System;
using System.IO;
using System.Xml;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.Shared.Info;
using Xunit;

namespace VideoOS.Tests.Central
{
    public class CentralSharedTests
    {
        [Fact]
        public void SavedUserAndServerSettingsAreLoadedBackAndSavedAgainInPlace()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var server = new Uri("http://central.local:8080/");
                var manager = new ConfigurationManager(file);
                var first = manager.LoadConfiguration("operator", "secret", server);
                var layout = new XmlDocument();
                layout.LoadXml("<layout columns='3' />");
                first.User.SetCustomSetting("layout", layout);
                first.Server.SetProperty("alarmSound", "bell");
                Assert.True(manager.SaveConfiguration(first));
                first.Server.SetProperty("alarmSound", "chime");
                // The second save follows a changed property and must overwrite the existing user
                // and server entries. The count checks below expect exactly one of each, so a save
                // that appended new entries would fail them.
                Assert.True(manager.SaveConfiguration(first));

                // A fresh manager on the same file proves the values come from disk, not from the
                // first manager's memory. The same user name, password and server must find the
                // saved entries and keep their ids.
                var loaded = new ConfigurationManager(file).LoadConfiguration("operator", "secret", server);

                Assert.Equal(first.User.Id, loaded.User.Id);
                Assert.Equal(first.Server.Id, loaded.Server.Id);
                Assert.Equal("chime", loaded.Server.GetProperty("alarmSound"));
                Assert.Equal("3", loaded.User.GetCustomSetting("layout").DocumentElement.GetAttribute("columns"));
                var saved = new XmlDocument();
                saved.Load(file);
                Assert.Equal(1, saved.SelectNodes("/configuration/users/user").Count);
                Assert.Equal(1, saved.SelectNodes("/configuration/servers/server").Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ItemStatusShowsDisabledBeforeSnoozingAndRespondingOnlyWhenAvailable()
        {
            var camera = new BaseItem(Guid.NewGuid(), "server1", ItemType.camera, "cam1", "Door camera", Guid.NewGuid());
            // A new item with no flags set gives "2A", and so does an item that is enabled and
            // operative but not available on the server. Only setting AvailableOnServer turns it
            // into "1A".
            Assert.Equal("2A", camera.StatusView);

            camera.Enabled = true;
            camera.Operativ = true;
            Assert.Equal("2A", camera.StatusView);
            camera.AvailableOnServer = true;
            Assert.Equal("1A", camera.StatusView);

            camera.Operativ = false;
            camera.SnoozeUntil = DateTime.UtcNow.AddHours(1).Ticks;
            camera.ManagementAction = ManagementStates.InProgress;
            Assert.Equal("3D", camera.StatusView);

            camera.Enabled = false;
            camera.SnoozeUntil = 0;
            Assert.Equal("4D", camera.StatusView);
            camera.DisableNewAlarmsUntil = DateTime.UtcNow.AddHours(1).Ticks;
            Assert.Equal("6D", camera.StatusView);
        }

        [Fact]
        public void RenamingAFolderRenamesItsChildrenAndLeavesASiblingWithTheSamePrefix()
        {
            var folders = new ConfigFolders();
            foreach (var path in new[] { "a", "a.x", "ab" })
                folders.AddFolder("node", path);

            folders.RenameFolder("node", "a", "b");

            // Only children after a dot follow the rename, so "a.x" becomes "b.x". "ab" only
            // shares the prefix, so it must stay as it is.
            Assert.Equal(new[] { "ab", "b", "b.x" }, folders.FolderNodes("node").ToArray(typeof(string)));
        }
    }
}
