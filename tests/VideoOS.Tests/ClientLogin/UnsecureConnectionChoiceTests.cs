/*
 * Tests how UIConnectionInfo writes its login history file: the static per-user flag that allows
 * an unsecure connection, the first save that creates the file, and which passwords stay in the
 * user history. Each test uses a new temporary file name and deletes the file in finally. The
 * constructor's delegate always answers Connect, so no dialog takes part.
 */
using System;
using System.IO;
using VideoOS.Common;
using Xunit;

namespace VideoOS.Tests.ClientLogin
{
    /// <summary>
    /// The login history file remembers, per user, the choice to allow an unsecure connection.
    /// </summary>
    public class UnsecureConnectionChoiceTests
    {
        [Fact]
        public void ChoiceIsPerUserSurvivesTheLoginSaveAndCanBeCleared()
        {
            string historyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                UIConnectionInfo.SetUnsecureConnectionAllowedForUser(historyFile, "alice");
                Assert.True(UIConnectionInfo.IsUnsecureConnectionAllowedForUser(historyFile, "alice"));
                Assert.False(UIConnectionInfo.IsUnsecureConnectionAllowedForUser(historyFile, "bob"));

                // Saving a login afterwards rewrites the history file, and the next assertion
                // checks that the per-user flag survives that rewrite.
                var login = new UIConnectionInfo(connectionInfo => DialogLoginResult.Connect) { HistoryFile = historyFile, ServerAddress = new Uri("http://127.0.0.1:1") };
                login.SaveToFile();
                Assert.True(UIConnectionInfo.IsUnsecureConnectionAllowedForUser(historyFile, "alice"));

                UIConnectionInfo.ClearUnsecureConnectionAllowedForUser(historyFile, "alice");
                Assert.False(UIConnectionInfo.IsUnsecureConnectionAllowedForUser(historyFile, "alice"));
            }
            finally
            {
                File.Delete(historyFile);
            }
        }

        [Fact]
        public void FirstLoginSaveWritesTheHistoryFile()
        {
            string historyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var login = new UIConnectionInfo(connectionInfo => DialogLoginResult.Connect) { HistoryFile = historyFile, ServerAddress = new Uri("http://localhost:1") };
                login.SaveToFile();

                // The address is written in Uri's normalized form, which adds the trailing slash.
                Assert.Contains("http://localhost:1/", File.ReadAllText(historyFile));
            }
            finally
            {
                File.Delete(historyFile);
            }
        }

        [Fact]
        public void APasswordNotToBeRememberedIsNotSavedWhenAnotherUserLogsInLater()
        {
            string historyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var login = new UIConnectionInfo(connectionInfo => DialogLoginResult.Connect) { HistoryFile = historyFile, ServerAddress = new Uri("http://localhost:1"), AuthenticationType = AuthenticationType.Simple };
                login.UserName = "ann";
                login.Password = "secret";
                login.SaveToFile();
                login.UserName = "bob";
                login.Password = "other";
                // PersistPassword is set only for the second user, after the first save. The first
                // user's entry must still hold no password, even though the same object saves
                // again.
                login.PersistPassword = true;
                login.SaveToFile();

                // A new object with only the history file set reads the saved users back, which
                // proves the result comes from the file.
                var saved = new UIConnectionInfo(connectionInfo => DialogLoginResult.Connect) { HistoryFile = historyFile };
                Assert.True(saved.UserNameHistory.ContainsKey("ann"));
                Assert.True(string.IsNullOrEmpty(saved.UserNameHistory["ann"]));
            }
            finally
            {
                File.Delete(historyFile);
            }
        }
    }
}
