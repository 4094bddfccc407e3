using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using ToolCommandLine = VideoOS.Diagnostics.Tools.Core.Commandline.CommandLine;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.MVVM.HardwareInfo;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.Tests;
using VideoOS.Diagnostics.Tools.Core.Threading;
using Xunit;

namespace VideoOS.Tests.DiagnosticsTool
{
    [CollectionDefinition(nameof(DiagnosticsToolTests), DisableParallelization = true)]
    public class DiagnosticsToolCollection
    {
    }

    /// <summary>
    /// The diagnostics tool is WPF, which does not run here: its jobs run as its pages and its
    /// start hand them to its Core. The site list and the collection settings are process-wide, so
    /// the tests run alone.
    /// </summary>
    [Collection(nameof(DiagnosticsToolTests))]
    public class DiagnosticsToolTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DiagnosticsToolTests()
        {
            Directory.CreateDirectory(_folder);
            GlobalSystemData.Reset();
            ZipArchiveCreator.Instance.Reset();
        }

        public void Dispose()
        {
            GlobalSystemData.Reset();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void RunDiagnostics_GathersThePickedSiteAndReportsItsTestResults()
        {
            // The site picker adds each checked site; the result page's worker gathers them. The
            // site's disk with half a gigabyte free fails the free disk space test.
            var site = new Site { Name = "Site 1" };
            var configuration = new SystemConfiguration(site.Name);
            configuration.HardwareInformation.Disks.Add(new DiskViewModel { Name = "Z:\\", FreeSpace = 512L << 20 });
            GlobalSystemData.Instance.TryAdd(site, configuration);
            var reported = new List<string>();
            var threading = new SystemConfigurationThreading();
            threading.OnSiteInformationAvailable += (s, e) => reported.Add(e.SiteName);

            threading.Run();

            Assert.Equal(new[] { "Site 1" }, reported);
            var test = Assert.Single(GlobalSystemData.Instance[site].TestCollection);
            Assert.Equal(TestResult.Failed, test.Result);
            Assert.StartsWith("Low on space: Z:\\ (0.5 GB free)", test.Details);
        }

        [Fact]
        public void CommandLineCollection_ZipsTheHomeSitesConfigurationLogThatOpensAgain()
        {
            // As the start does: the home site first, then the /name:value options.
            GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(Environment.MachineName));

            var zipPath = ToolCommandLine.Instance.RunCollection(new Dictionary<string, string> { { "out", _folder }, { "msc", "CASE-1" } });

            Assert.Equal(_folder, Path.GetDirectoryName(zipPath));
            Assert.Contains("CASE-1", Path.GetFileName(zipPath));
            var extracted = Path.Combine(_folder, "extracted");
            ZipFile.ExtractToDirectory(zipPath, extracted);
            var log = Assert.Single(Directory.GetFiles(extracted, "*.mclog"));
            var opened = ConfigurationReader.OpenConfiguration(log);
            Assert.Equal(Environment.MachineName, opened.Key.Name);
            Assert.Equal(Environment.UserName, opened.Value.Domain.CurrentUser);
        }

        [Fact]
        public void CommandLineCollection_RefusesAnUnknownOptionOrABadDayCount()
        {
            GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(Environment.MachineName));

            Assert.Null(ToolCommandLine.Instance.RunCollection(new Dictionary<string, string> { { "out", _folder }, { "colour", "red" } }));
            Assert.Null(ToolCommandLine.Instance.RunCollection(new Dictionary<string, string> { { "out", _folder }, { "logdays", "0" } }));
            Assert.Empty(Directory.GetFiles(_folder));
        }
    }
}
