/*
 * Feeds single HTTP requests to the recorder's image server request handler. Both the request
 * reader and the connection are interface proxies built by Double. The reader serves a request
 * line, headers and body, and the connection records every call so the test can find the status
 * written back. One test checks that an initialize call with no connected token gets 403. The
 * other checks that a malformed connect body throws a 400 WebHttpException.
 */
extern alias RecordingServer;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using RecordingServer::VideoOS.Recorder.WebServer;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    public class ImageServerHttpTests
    {
        /// <summary>
        /// An interface answered by a function of the member name and arguments; calls are recorded.
        /// </summary>
        private sealed class Double<T> : RealProxy
        {
            private readonly Func<string, object[], object> _answer;
            public readonly List<object[]> Calls = new List<object[]>();
            private Double(Func<string, object[], object> answer) : base(typeof(T)) { _answer = answer; }
            /// <summary>
            /// Returns the transparent proxy typed as T, and gives back the proxy object through
            /// the out parameter so the caller can read Calls.
            /// </summary>
            public static T Create(Func<string, object[], object> answer, out Double<T> calls)
            {
                calls = new Double<T>(answer);
                return (T)calls.GetTransparentProxy();
            }
            /// <summary>
            /// Every interface call arrives here, with property getters named like
            /// "get_RequestLine". The call is recorded, then answered with the function's result
            /// and no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(new object[] { call.MethodName, call.Args });
                return new ReturnMessage(_answer(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        private static Double<IWebConnection> Handle(string requestLine, string contentType, string body)
        {
            byte[] content = Encoding.ASCII.GetBytes(body);
            var headers = new StringDictionary { { "Content-Length", content.Length.ToString() }, { "Content-Type", contentType } };
            // Captured by the ReadBytes answer, and keeps the read position across calls.
            int read = 0;
            IWebRequestReader reader = Double<IWebRequestReader>.Create((name, args) =>
            {
                switch (name)
                {
                    case "get_RequestLine": return requestLine;
                    case "get_MessageHeaders": return headers;
                    case "ReadBytes":
                        // Copies at most the bytes still unread into the caller's buffer at its
                        // offset. With a 45-byte body and a count of 1024, the first call returns
                        // 45 and the next returns 0.
                        int count = Math.Min((int)args[2], content.Length - read);
                        Array.Copy(content, read, (byte[])args[0], (int)args[1], count);
                        read += count;
                        return count;
                    default: return null;
                }
            }, out _);
            // Every "get_Is..." property of the connection answers false, and every other call
            // answers null.
            IWebConnection connection = Double<IWebConnection>.Create((name, args) => name.StartsWith("get_Is", StringComparison.Ordinal) ? (object)false : null, out Double<IWebConnection> calls);
            new ImageServerHTTPRequestHandler(connection, null).HandleRequest(reader);
            return calls;
        }

        [Fact]
        public void RequestWithoutAConnectedTokenIsRefused()
        {
            Double<IWebConnection> written = Handle("POST /imageserver?methodname=initialize HTTP/1.1", "text/xml", "<methodcall><action>live</action></methodcall>");
            // The first WriteHttpResult call on the connection; its first argument is the status
            // code.
            object[] result = written.Calls.Find(call => (string)call[0] == "WriteHttpResult");
            Assert.Equal(403, ((object[])result[1])[0]);
        }

        [Fact]
        public void MalformedRequestIsABadRequest()
        {
            // The handler throws instead of writing a result, and the status travels in HttpCode.
            var error = Assert.Throws<WebHttpException>(() => Handle("POST /imageserver?methodname=connect HTTP/1.1", "text/plain", "connect"));
            Assert.Equal(400, error.HttpCode);
        }
    }
}
