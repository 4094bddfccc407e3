using System;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace SmartClientUnzip
{
    public class App : System.Windows.Application
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        [STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }

    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = "Client Component";
    }
}

namespace VideoOS.Common
{
    internal abstract class AssemblyInfo
    {
        internal static string RevisionLetter
        {
            get { return new string(Convert.ToChar(int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture) + 96), 1); }
        }

        internal const string Major = "13";
        internal const string Minor = "1";
        internal const string Build = "141";
        internal const string Revision = "1";
        internal const string BuildDate = "17-01-2019 14:09:45";
        internal const string Version = "13.1.141.1";
        internal const string FileVersion = "13.1.141.1";
    }
}

namespace SmartClientUnzip
{
    public partial class MainWindow : Window
    {
        private const int _expectedNumberOfFiles = 177;
        private int _currentNumberOfFiles = 0;

        private enum ReturnCode
        {
            None = 0,
            ZipFileNotFound = 500,
            UnzipFailed = 1000,
            ApplicationNotFound = 1500,
            StartApplicationFailed = 2000
        }

        private ReturnCode _returnCode = ReturnCode.None;
        private volatile bool _cancelled = false;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void UnZip()
        {
            string folderPath = "";
            try
            {
                // Stop unzipping if the zip-file is missing
                if (!File.Exists("Client.zip"))
                {
                    _returnCode = ReturnCode.ZipFileNotFound;
                    return;
                }

                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                folderPath = Path.Combine(folderPath, "Temp\\Client_Player");

                // Delete directory if it exist
                try
                {
                    if (Directory.Exists(folderPath))
                        Directory.Delete(folderPath, true);
                }
                catch
                {
                    _returnCode = ReturnCode.UnzipFailed;
                    return;
                }

                var events = new FastZipEvents();
                events.ProcessFile  += new ProcessFileHandler(ProcessFile);
                events.FileFailure += new ICSharpCode.SharpZipLib.Core.FileFailureHandler(FileFailureDelegate);
                events.DirectoryFailure += new ICSharpCode.SharpZipLib.Core.DirectoryFailureHandler(DirectoryFailureDelegate);

                var fastZip = new FastZip(events);
                string fileFilter = "";
                fastZip.ExtractZip("Client.zip", folderPath, fileFilter);

                UpdateProgressBar(100);
            }
            catch
            {
                _returnCode = ReturnCode.UnzipFailed;
            }

            // Don't start the application if unzipping failed
            if (_returnCode != ReturnCode.None || _cancelled)
            {
                return;
            }

            // Start the Client application
            try
            {
                var startupFile = GetStartupFile(Directory.GetCurrentDirectory() + "\\..");

                string executable_Path = Path.Combine(folderPath, "Client.exe");
                
                // Do not start application if not found!
                if (!File.Exists(executable_Path))
                {
                    _returnCode = ReturnCode.ApplicationNotFound;
                    return;
                }

                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = executable_Path;
                processInfo.Arguments = "-ProjectFile";
                if(!string.IsNullOrWhiteSpace(startupFile))
                    processInfo.Arguments += "=\"" + startupFile + "\"";
                processInfo.WindowStyle = ProcessWindowStyle.Normal;
                processInfo.ErrorDialog = true;

                Process proc = Process.Start(processInfo);
                proc.WaitForInputIdle(10000);
            }
            catch
            {
                _returnCode = ReturnCode.StartApplicationFailed;
            }
        }

        private static string GetStartupFile(string path)
        {
            var files = Directory.GetFiles(path, "*.scp");
            if (files != null && files.Length > 0)
                return files[0];

            files = Directory.GetFiles(path, "*.ini");
            if (files != null && files.Length > 0)
                return files[0];

            foreach (var dir in Directory.GetDirectories(path))
            {
                var result = GetStartupFile(dir);
                if(!string.IsNullOrWhiteSpace(result))
                    return result;
            }
            return "";
        }

        private void ProcessFile(object sender, ScanEventArgs e)
        {
            _currentNumberOfFiles++;

            double progress = (100 * _currentNumberOfFiles / _expectedNumberOfFiles);
            if (progress > 95)
                progress = 95;

            UpdateProgressBar(progress);
            if(_cancelled)
            {
                e.ContinueRunning = false;
            }
        }

        private void FileFailureDelegate(object sender, ICSharpCode.SharpZipLib.Core.ScanFailureEventArgs e)
        {
            _returnCode = ReturnCode.UnzipFailed;
            e.ContinueRunning = false;
        }

        private void DirectoryFailureDelegate(object sender, ICSharpCode.SharpZipLib.Core.ScanFailureEventArgs e)
        {
            _returnCode = ReturnCode.UnzipFailed;
            e.ContinueRunning = false;
        }

        private void UpdateProgressBar(double progress)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate()
            {
                this._progressBar.Value = progress;
            }));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _cancelled = true;
            e.Cancel = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Close program
            System.Windows.Application.Current.Shutdown((int)(_returnCode));
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            UnZip();
        }
	}
}
