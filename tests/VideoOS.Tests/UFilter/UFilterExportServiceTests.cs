/*
 * Tests the export service's path from a camera's frames to its analytics endpoint. The first test
 * uses reflection to take the service's private camera manager and frame handler. It starts a
 * camera run, feeds one small JPEG frame and catches the request on a local HTTP listener: a
 * multipart POST that carries the camera's converted config as a query parameter. The other tests
 * drive a camera manager on its own. They send frames timed against a start moment and check which
 * frames are analysed, which are dropped and which stop the camera, and how a second start sets
 * where the run span is counted from.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UFilterCommon;
using UFilterExportService;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using Xunit;

namespace VideoOS.Tests.UFilter
{
    public class UFilterExportServiceTests
    {
        [Fact]
        public void FrameOfAStartedCameraIsPostedToTheAnalyticsEndpointWithTheConfigItsCameraManagerBuilds()
        {
            // HttpListener prefixes need a concrete port, so a TcpListener on port 0 finds a free
            // one and is stopped to hand it over.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();

                // As a U-Filter start message does: the camera is started in the service's camera
                // manager, and the frames of its JPEG source reach the service's frame handler.
                var service = new UFilterExportService.UFilterExportService();
                // The private field is read by its name, so renaming _cameraManager breaks this
                // test at run time, not at compile time.
                var cameraManager = (CameraManager)typeof(UFilterExportService.UFilterExportService)
                    .GetField("_cameraManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
                var cameraId = Guid.NewGuid();
                // HostName is the listener's base address, so the service posts its request here.
                var config = new UFilterConfig { HostName = "http://127.0.0.1:" + port, ForwardType = ForwardType.UNTIL_STOPPED };
                var eventTime = DateTime.UtcNow;
                // The run starts at eventTime; the frame below is dated one second later, so it
                // falls inside the run.
                Assert.True(cameraManager.StartUntilEndEvent(cameraId, config, eventTime));
                var camera = new Item(new FQID { ObjectId = cameraId, Kind = Kind.Camera }, "Gate");
                // The private frame handler is created for the camera item, with null as its
                // second argument.
                var handler = (JpegLiveSourceWrapper.JpegFrameHandler)typeof(UFilterExportService.UFilterExportService)
                    .GetMethod("GetFrameHandlerMethod", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(service, new object[] { camera, null });

                var jpeg = new byte[] { 0xFF, 0xD8, 0x4A, 0x50, 0x47, 0xFF, 0xD9 };
                // The handler runs on a pool task, because this thread must go on to serve the
                // listener that the handler posts to.
                var frame = Task.Run(() => handler(new LiveContentEventArgs
                {
                    LiveContent = new LiveSourceContent { BeginTime = eventTime.AddSeconds(1), Content = jpeg }
                }));
                var received = listener.GetContextAsync();
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
                var request = received.Result.Request;
                string body;
                // The body is read with the same code page that turns the JPEG bytes into text in
                // the assertion below, so raw bytes compare as characters.
                using (var reader = new StreamReader(request.InputStream, Encoding.GetEncoding(28591)))
                    body = reader.ReadToEnd();
                // The stub answers "null" and closes the response; only after that is the frame
                // task expected to finish.
                var answer = Encoding.ASCII.GetBytes("null");
                received.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                received.Result.Response.Close();
                Assert.True(frame.Wait(TimeSpan.FromSeconds(30)));

                Assert.Equal("POST", request.HttpMethod);
                Assert.Equal("/v3/jpeg_sequence", request.Url.AbsolutePath);
                // The config parameter must be the JSON array of exactly one config, as
                // EventWasherUtil.Convert builds it for this camera.
                Assert.Equal(JsonConvert.SerializeObject(new[] { EventWasherUtil.Convert(cameraId, config) }),
                    request.QueryString["config"]);
                Assert.StartsWith("multipart/form-data", request.ContentType);
                // The image travels as the form field img0.
                Assert.Contains("name=img0", body);
                Assert.Contains(Encoding.GetEncoding(28591).GetString(jpeg), body);
            }
        }

        [Fact]
        public void CameraManagerAnalysesOnlyFramesInsideTheRunAndOneBatchAtATime()
        {
            var cameraManager = new CameraManager();
            var cameraId = Guid.NewGuid();
            var start = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc);
            // frameAt builds a one-byte frame dated the given number of seconds after start and
            // hands it to the manager.
            Func<double, ResponseAction> frameAt = seconds => cameraManager.AddFrame(cameraId,
                new LiveSourceContent { BeginTime = start.AddSeconds(seconds), Content = new byte[] { 1 } });

            // A camera that no start message named is stopped at its first frame.
            Assert.Equal(UFilterExportService.Action.Stop, frameAt(0).Action);

            // Once mode: the run lasts its span from the event's time.
            Assert.True(cameraManager.StartUntilDateTime(cameraId, new UFilterConfig(), start));
            // With a 2 second span, the run covers the frames from start to start plus 2 seconds.
            cameraManager.SetRunTimeSpan(cameraId, TimeSpan.FromSeconds(2));
            // A frame dated before the run gives NoAction, not Stop.
            Assert.Equal(UFilterExportService.Action.NoAction, frameAt(-1).Action);
            // A frame inside the run opens a batch that holds just this frame.
            var batch = frameAt(0.5);
            Assert.Equal(UFilterExportService.Action.Analyze, batch.Action);
            Assert.Equal(start.AddSeconds(0.5), Assert.Single(batch.Images).BeginTime);
            // While a batch is analysed the next frames are dropped.
            Assert.Equal(UFilterExportService.Action.NoAction, frameAt(1).Action);
            // UnsetUnderAnalysis closes the batch, so the frame at 1.5 seconds opens a new one.
            cameraManager.UnsetUnderAnalysis(cameraId);
            Assert.Equal(UFilterExportService.Action.Analyze, frameAt(1.5).Action);
            cameraManager.UnsetUnderAnalysis(cameraId);
            // After an alert the camera cools down, then the run ends at its span.
            cameraManager.CoolDownAlertUntil(cameraId, start.AddSeconds(1.8));
            // The cooldown is set to end at 1.8 seconds, and a frame dated exactly then is still
            // dropped.
            Assert.Equal(UFilterExportService.Action.NoAction, frameAt(1.8).Action);
            // At 2.5 seconds the frame lies past the 2 second span, so the camera is stopped.
            Assert.Equal(UFilterExportService.Action.Stop, frameAt(2.5).Action);

            // A later start message revives the stopped camera and asks for its stream again.
            Assert.True(cameraManager.StartUntilEndEvent(cameraId, new UFilterConfig(), start.AddSeconds(10)));
            // The revived run starts at 10 seconds, so the frame at 11 seconds is analysed again.
            Assert.Equal(UFilterExportService.Action.Analyze, frameAt(11).Action);
        }

        [Fact]
        public void ASecondOnceStartWhileTheCameraRunsCountsItsSpanFromThatStart()
        {
            var cameraManager = new CameraManager();
            var cameraId = Guid.NewGuid();
            var start = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc);

            // Two Once starts with a 2 second span: if the span still counted from the first
            // start, the run would end at 2 seconds and the frame at 11 seconds could not be
            // analysed.
            cameraManager.StartUntilDateTime(cameraId, new UFilterConfig(), start);
            cameraManager.SetRunTimeSpan(cameraId, TimeSpan.FromSeconds(2));
            cameraManager.StartUntilDateTime(cameraId, new UFilterConfig(), start.AddSeconds(10));
            cameraManager.SetRunTimeSpan(cameraId, TimeSpan.FromSeconds(2));

            var frame = new LiveSourceContent { BeginTime = start.AddSeconds(11), Content = new byte[] { 1 } };
            // Analyze shows that the span now runs from the second start, at 10 to 12 seconds.
            Assert.Equal(UFilterExportService.Action.Analyze, cameraManager.AddFrame(cameraId, frame).Action);
        }
    }
}
