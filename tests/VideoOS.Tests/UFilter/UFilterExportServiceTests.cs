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
                var cameraManager = (CameraManager)typeof(UFilterExportService.UFilterExportService)
                    .GetField("_cameraManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
                var cameraId = Guid.NewGuid();
                var config = new UFilterConfig { HostName = "http://127.0.0.1:" + port, ForwardType = ForwardType.UNTIL_STOPPED };
                var eventTime = DateTime.UtcNow;
                Assert.True(cameraManager.StartUntilEndEvent(cameraId, config, eventTime));
                var camera = new Item(new FQID { ObjectId = cameraId, Kind = Kind.Camera }, "Gate");
                var handler = (JpegLiveSourceWrapper.JpegFrameHandler)typeof(UFilterExportService.UFilterExportService)
                    .GetMethod("GetFrameHandlerMethod", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(service, new object[] { camera, null });

                var jpeg = new byte[] { 0xFF, 0xD8, 0x4A, 0x50, 0x47, 0xFF, 0xD9 };
                var frame = Task.Run(() => handler(new LiveContentEventArgs
                {
                    LiveContent = new LiveSourceContent { BeginTime = eventTime.AddSeconds(1), Content = jpeg }
                }));
                var received = listener.GetContextAsync();
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
                var request = received.Result.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.GetEncoding(28591)))
                    body = reader.ReadToEnd();
                var answer = Encoding.ASCII.GetBytes("null");
                received.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                received.Result.Response.Close();
                Assert.True(frame.Wait(TimeSpan.FromSeconds(30)));

                Assert.Equal("POST", request.HttpMethod);
                Assert.Equal("/v3/jpeg_sequence", request.Url.AbsolutePath);
                Assert.Equal(JsonConvert.SerializeObject(new[] { EventWasherUtil.Convert(cameraId, config) }),
                    request.QueryString["config"]);
                Assert.StartsWith("multipart/form-data", request.ContentType);
                Assert.Contains("name=img0", body);
                Assert.Contains(Encoding.GetEncoding(28591).GetString(jpeg), body);
            }
        }
    }
}
