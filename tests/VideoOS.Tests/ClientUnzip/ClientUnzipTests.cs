using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Xunit;

namespace VideoOS.Tests.ClientUnzip
{
    [CollectionDefinition(nameof(ClientUnzipTests), DisableParallelization = true)]
    public class ClientUnzipCollection
    {
    }

    /// <summary>
    /// The unzipper's window unzips Client.zip from the current folder into the local application
    /// data's Temp\Client_Player folder on a worker thread and shuts the program down with its return
    /// code. WPF does not run here: the window is made without its XAML (its progress bar is never
    /// shown) and its unzip step runs as the worker runs it. Under Mono the local application data
    /// folder is XDG_DATA_HOME. The tests change the current folder, so they run alone.
    /// </summary>
    [Collection(nameof(ClientUnzipTests))]
    public class ClientUnzipTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _playerFolder;
        private readonly string _dataHome;

        public ClientUnzipTests()
        {
            _playerFolder = Path.Combine(_root, "player");
            _dataHome = Path.Combine(_root, "data");
            Directory.CreateDirectory(_playerFolder);
            Directory.CreateDirectory(_dataHome);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private string ExtractFolder => Path.Combine(_dataHome, "Temp\\Client_Player");

        private int UnZip()
        {
            var windowType = Type.GetType("SmartClientUnzip.MainWindow, ClientUnzip", true);
            var window = FormatterServices.GetUninitializedObject(windowType);
            windowType.BaseType.GetConstructor(Type.EmptyTypes).Invoke(window, null);
            var folder = Directory.GetCurrentDirectory();
            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            try
            {
                Directory.SetCurrentDirectory(_playerFolder);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
                windowType.GetMethod("UnZip", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
            return (int)windowType.GetField("_returnCode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
        }

        [Fact]
        public void ClientZipIsUnzippedIntoTheClientPlayerFolderInPlaceOfTheLastOne()
        {
            using (var zip = ZipFile.Open(Path.Combine(_playerFolder, "Client.zip"), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("Client.exe").Open()))
                    writer.Write("client");
                using (var writer = new StreamWriter(zip.CreateEntry("Plugins/Map/plugin.def").Open()))
                    writer.Write("<plugin />");
            }
            Directory.CreateDirectory(ExtractFolder);
            File.WriteAllText(Path.Combine(ExtractFolder, "stale.txt"), "from the last export");

            var returnCode = UnZip();

            Assert.NotEqual(500, returnCode);
            Assert.NotEqual(1000, returnCode);
            Assert.Equal("client", File.ReadAllText(Path.Combine(ExtractFolder, "Client.exe")));
            Assert.Equal("<plugin />", File.ReadAllText(Path.Combine(ExtractFolder, "Plugins", "Map", "plugin.def")));
            Assert.False(File.Exists(Path.Combine(ExtractFolder, "stale.txt")));
        }

        [Fact]
        public void AMissingZipEndsInZipFileNotFoundAndADamagedOneInUnzipFailed()
        {
            Assert.Equal(500, UnZip());
            Assert.False(Directory.Exists(ExtractFolder));

            File.WriteAllText(Path.Combine(_playerFolder, "Client.zip"), "not a zip archive", Encoding.ASCII);
            Assert.Equal(1000, UnZip());
            Assert.False(File.Exists(Path.Combine(ExtractFolder, "Client.exe")));
        }
    }
}
