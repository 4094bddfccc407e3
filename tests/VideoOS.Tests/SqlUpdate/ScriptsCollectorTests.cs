/*
 * Tests that ScriptsCollector picks the versioned SQL scripts newer than the database version and
 * returns them in version order. Five scripts are written to a fresh temporary folder, collected
 * against version 1.0, and then checked for their names, the post script on the newest one, and
 * how their bodies split into statements. The folder is deleted in finally.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.PostScripts;
using Xunit;

namespace VideoOS.Tests.SqlUpdate
{
    public class ScriptsCollectorTests
    {
        [Fact]
        public void VersionedScriptsNewerThanTheDatabaseComeInVersionOrder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // 0.9 is older than 1.0 and notes.sql has no version, so neither is collected. The
                // expected order 1.5, 9.0, 22.2.1 compares versions as numbers, whereas plain
                // string order would put 22.2.1 before 9.0. The 9.0 name shows that text may
                // follow the version.
                foreach (var name in new[] { "22.2.1.sql", "9.0.Add table.sql", "1.5.sql", "0.9.sql", "notes.sql" })
                {
                    // The single GO line splits every body into the two statements asserted below.
                    File.WriteAllText(Path.Combine(folder, name), "CREATE TABLE [T] ([Id] int)\r\nGO\r\n-- done\r\nSELECT 1\r\n");
                }
                var logger = new ConsoleLogger(LogLevel.None);
                var fileSystem = new FileSystemWrapper(logger);
                var collector = new ScriptsCollector(logger, new ScriptFactory(fileSystem, new PostScriptRegistration(null, null), null), fileSystem, new ScriptValidator());

                var scripts = collector.GetVersionedScripts(folder, new Version(1, 0), false);

                Assert.Equal(new[] { "1.5.sql", "9.0.Add table.sql", "22.2.1.sql" }, scripts.Select(s => s.Name));
                // The newest script, 22.2.1, is the one expected to carry the
                // EncryptMediaDbCertificatePostScript.
                Assert.IsType<EncryptMediaDbCertificatePostScript>(scripts.Last().PostScript);
                Assert.True(scripts.All(s => s.IsUpgradeScript && s.Statements.Count() == 2));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
