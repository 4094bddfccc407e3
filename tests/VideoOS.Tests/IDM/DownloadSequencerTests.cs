/*
 * Runs the installer download sequence against a local HTTP server. DownloadSequencer asks the IDM
 * web service, through a SOAP POST, for the installer's URL, downloads the file with its first
 * task and hands the saved path to its second, installer task. DownloadServer answers the POST
 * with the file URL and serves the file on GET. It can also hold the file back after the first
 * kilobyte, which lets a test cancel a download that is still running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoOS.IDM;
using VideoOS.Installer.Core.Task;
using Xunit;

namespace VideoOS.Tests.IDM
{
    using IdmWebService = VideoOS.IDM.IDM2LocalService.WebService;

    /// <summary>
    /// A download server on this machine: its IDM web service names the installer file, which it
    /// then serves, optionally holding the rest of the file back until released.
    /// </summary>
    internal sealed class DownloadServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _fileName;
        private readonly byte[] _file;

        public DownloadServer(string fileName, byte[] file)
        {
            // A port the OS reports as free is taken and released, then used for the HTTP listener
            // prefix.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            _fileName = fileName;
            _file = file;
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            // A background thread, so a server left running does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        /// <summary>When set, the file's first kilobyte is sent and the rest waits for Release.</summary>
        public ManualResetEventSlim Hold { get; set; }

        /// <summary>
        /// Keeps the body of the latest POST so a test can check the parameters the sequencer sent.
        /// </summary>
        public string LastSoapRequest { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes GetContext throw, which ends the loop.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    // Every POST is treated as the IDM web service call, whatever its path; any
                    // other method is a file download.
                    if (context.Request.HttpMethod == "POST")
                    {
                        LastSoapRequest = new StreamReader(context.Request.InputStream).ReadToEnd();
                        // With no file name the returned URL is empty, so the sequencer has
                        // nothing to download.
                        var fileUrl = _fileName == null ? "" : BaseUrl + "files/" + _fileName;
                        var answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                     "<soap:Body><GetFileResponse xmlns=\"http://tempuri.org/\"><GetFileResult>" + fileUrl +
                                     "</GetFileResult></GetFileResponse></soap:Body></soap:Envelope>";
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        // The full length is declared up front, so a held response looks like a
                        // larger file that is still arriving.
                        context.Response.ContentLength64 = _file.Length;
                        if (Hold != null)
                        {
                            // A held response sends 1024 bytes, then waits up to 20 s for release
                            // before sending the rest. The file must therefore be at least 1024
                            // bytes long.
                            context.Response.OutputStream.Write(_file, 0, 1024);
                            context.Response.OutputStream.Flush();
                            Hold.Wait(TimeSpan.FromSeconds(20));
                            context.Response.OutputStream.Write(_file, 1024, _file.Length - 1024);
                        }
                        else
                        {
                            context.Response.OutputStream.Write(_file, 0, _file.Length);
                        }
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // A failed write, such as after the client has gone, aborts the response
                    // instead of closing it.
                    context.Response.Abort();
                }
            }
        }

        public void Dispose()
        {
            // Releasing Hold first means a serve thread waiting on it does not stay blocked after
            // the server is disposed.
            Hold?.Set();
            _listener.Close();
        }
    }

    public class DownloadSequencerTests
    {
        private static DownloadSequencer NewSequencer(DownloadServer server, List<string> messages)
        {
            // The service URL points at this server, which does not check the path.
            var webService = new IdmWebService { Url = server.BaseUrl + "IDM2LocalService/WebService.asmx" };
            var sequencer = new DownloadSequencer(webService) { LanguageId = "en-US", PartnerId = "P1", IDMId = Guid.NewGuid() };
            // Locked because MessageChanged can be raised while the test is reading the list.
            sequencer.MessageChanged += (sender, args) => { lock (messages) messages.Add(args.Message); };
            return sequencer;
        }

        [Fact]
        public void DownloadsTheNamedInstallerAndHandsItsPathToTheInstallerTask()
        {
            // 5000 bytes with values 0 to 255 repeating, since the cast keeps only the low byte.
            var file = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            var name = "idm-" + Guid.NewGuid().ToString("N") + ".bin";
            using (var server = new DownloadServer(name, file))
            {
                var messages = new List<string>();
                var sequencer = NewSequencer(server, messages);

                // EndDownload returns the result of the whole sequence started by BeginDownload.
                var result = sequencer.EndDownload(sequencer.BeginDownload(null, null));

                Assert.Equal(TaskResult.Success, result);
                // The SOAP request carries the sequencer's LanguageId.
                Assert.Contains("<languageId>en-US</languageId>", server.LastSoapRequest);
                var download = (DownloadTask)sequencer.TaskSuite.Tasks[0];
                var install = (ExecuteInstallerTask)sequencer.TaskSuite.Tasks[1];
                // The file is saved in the temp folder under the name the service returned.
                Assert.Equal(Path.Combine(Path.GetTempPath(), name), download.DownloadPath);
                Assert.Equal(file, File.ReadAllBytes(download.DownloadPath));
                Assert.Equal(download.DownloadPath, install.DownloadPath);
                // 5000 bytes / 1024 = 4.88 KB, so the final progress message covers the whole
                // file.
                Assert.Contains("Downloaded 4.88 KB of 4.88 KB", messages);
                Assert.Equal("Starting the installer...", messages.Last());
                File.Delete(download.DownloadPath);
            }
        }

        [Fact]
        public void NoFileNamedOrNoServerFailsTheDownloadAndStartsNoInstaller()
        {
            using (var server = new DownloadServer(null, new byte[0]))
            {
                var messages = new List<string>();
                var sequencer = NewSequencer(server, messages);

                // With no file name, the sequence ends in Error, the download task records no path
                // and the installer task never starts.
                Assert.Equal(TaskResult.Error, sequencer.Download());
                Assert.Null(((DownloadTask)sequencer.TaskSuite.Tasks[0]).DownloadPath);
                Assert.Equal(TaskStatus.NotStarted, sequencer.TaskSuite.Tasks[1].Status);
                Assert.Contains("The download failed.", messages);
            }

            // A disposed server leaves the service address unreachable, which also ends in Error
            // before the installer starts.
            var closed = new DownloadServer(null, new byte[0]);
            closed.Dispose();
            var unreachable = NewSequencer(closed, new List<string>());
            Assert.Equal(TaskResult.Error, unreachable.Download());
            Assert.Equal(TaskStatus.NotStarted, unreachable.TaskSuite.Tasks[1].Status);
        }

        [Fact]
        public void CancelStopsTheRunningDownloadAndTheInstallerIsNotStarted()
        {
            // 64 KB is far more than the 1 KB sent before the hold, so the download is still
            // running when it is cancelled.
            var file = new byte[64 * 1024];
            using (var server = new DownloadServer("idm-" + Guid.NewGuid().ToString("N") + ".bin", file))
            {
                server.Hold = new ManualResetEventSlim();
                var messages = new List<string>();
                var sequencer = NewSequencer(server, messages);

                var download = sequencer.BeginDownload(null, null);
                var deadline = DateTime.Now.AddSeconds(20);
                // Waits up to 20 s for the progress message of the first 1024 bytes (1024 / 1024 =
                // 1.00 KB). ToArray takes a copy to scan.
                while (!messages.ToArray().Any(m => m != null && m.StartsWith("Downloaded 1.00 KB")) && DateTime.Now < deadline)
                    Thread.Sleep(50);
                Assert.True(sequencer.IsRunning());

                sequencer.Cancel();
                // The hold is released after Cancel so the server thread finishes or aborts its
                // response.
                server.Hold.Set();

                // Cancelling gives TerminatedByUser, and the file at the download path is removed
                // afterwards.
                Assert.Equal(TaskResult.TerminatedByUser, sequencer.EndDownload(download));
                Assert.Equal(TaskStatus.NotStarted, sequencer.TaskSuite.Tasks[1].Status);
                File.Delete(((DownloadTask)sequencer.TaskSuite.Tasks[0]).DownloadPath);
            }
        }
    }
}
