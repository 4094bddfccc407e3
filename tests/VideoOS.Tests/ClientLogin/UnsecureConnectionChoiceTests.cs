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

                Assert.Contains("http://localhost:1/", File.ReadAllText(historyFile));
            }
            finally
            {
                File.Delete(historyFile);
            }
        }
    }
}
