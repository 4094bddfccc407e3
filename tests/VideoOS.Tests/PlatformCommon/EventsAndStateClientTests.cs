/*
 * Runs the events-and-state client against a small WebSocket server on a loopback TCP port. The
 * server task answers the handshake and reads the client's addSubscription command. It replies
 * with a subscription id and one stateful event, then closes the socket. The test collects the
 * handshake text and the command JSON in local variables. Only after awaiting the server task does
 * it assert on them and on the event the subscriber received. The frame helpers at the end read
 * masked client frames and write unmasked server frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Common.EventsAndState;
using VideoOS.Platform.EventsAndState;
using Xunit;

namespace VideoOS.Tests.PlatformCommon
{
	// Named here: a VideoOS.Event namespace in the test project (108's) hides the type.
	using Event = VideoOS.Platform.EventsAndState.Event;

	public class EventsAndStateClientTests
	{
		/// <summary>
		/// TrySetResult keeps only the first batch of events; later batches are ignored, and
		/// connection-state changes are not recorded.
		/// </summary>
		private class Subscriber : IEventReceiver
		{
			public readonly TaskCompletionSource<Event[]> Received = new TaskCompletionSource<Event[]>();
			public Task OnEventsReceivedAsync(IEnumerable<Event> events) { Received.TrySetResult(events.ToArray()); return Task.CompletedTask; }
			public Task OnConnectionStateChangedAsync(ConnectionState newState) { return Task.CompletedTask; }
		}

		[Fact]
		public async Task SubscriptionIsSentInTheProtocolFormAndAStateComingBackReachesTheSubscriber()
		{
			// Port 0 lets the OS choose a free port, which is read back from the bound endpoint.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Guid eventType = Guid.NewGuid(), stateGroup = Guid.NewGuid(), subscriptionId = Guid.NewGuid();
			// Set by the server task and read only after the task has been awaited.
			JObject received = null;
			string handshake = null;

			// A small events-and-state endpoint: the web socket handshake, then one addSubscription
			// answered with its subscription id and followed by a stateful event.
			Task server = Task.Run(async () =>
			{
				using (TcpClient tcp = await listener.AcceptTcpClientAsync())
				{
					Stream stream = tcp.GetStream();
					handshake = ReadHandshake(stream);
					// Substring(18) skips the 18 characters of "Sec-WebSocket-Key:", and Trim
					// drops the space and the trailing carriage return.
					string key = handshake.Split('\n').First(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase)).Substring(18).Trim();
					// The WebSocket accept value: base64 of the SHA-1 of the client key joined to
					// the fixed handshake GUID. The client rejects the upgrade if it does not
					// match.
					string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
					byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
					await stream.WriteAsync(response, 0, response.Length);

					received = JObject.Parse(ReadText(stream));
					// 0x81 is a final text frame. The reply echoes the client's commandId, so the
					// client can match it to its addSubscription call.
					Send(stream, 0x81, "{\"commandId\":" + received["commandId"] + ",\"status\":201,\"subscriptionId\":\"" + subscriptionId + "\"}");
					Send(stream, 0x81, "{\"events\":[{\"specversion\":\"1.0\",\"type\":\"" + eventType + "\",\"source\":\"cameras/1\",\"id\":\"" + Guid.NewGuid() +
						"\",\"time\":\"2024-05-01T10:00:00Z\",\"stategroupid\":\"" + stateGroup + "\",\"data\":{\"state\":\"Responding\"}}]}");
					// Waits for one more client message before sending an empty close frame (0x88,
					// final close).
					ReadText(stream);
					Send(stream, 0x88, "");
				}
			});

			var client = new EventsAndStateClient();
			var subscriber = new Subscriber();
			client.AddEventReceiver(subscriber);
			using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
			{
				// The client is given an http URI. The handshake assertions show it connects to
				// /api/ws/events/v1 with the token as a bearer authorization header.
				await client.ConnectAsync(new Uri("http://127.0.0.1:" + port + "/"), "the-token", cancel.Token);
				Guid id = await client.AddSubscriptionAsync(new[] { new SubscriptionRule(Modifier.Include, new ResourceTypes(new[] { "cameras" }), SourceIds.Any, new EventTypes(new[] { eventType })) }, cancel.Token);
				// The ten-second delay bounds the wait for the event, so a missing event fails the
				// test instead of hanging it.
				Assert.Same(subscriber.Received.Task, await Task.WhenAny(subscriber.Received.Task, Task.Delay(10000)));
				Event state = Assert.Single(await subscriber.Received.Task);
				await client.DisconnectAsync();
				listener.Stop();
				// Awaiting the server makes sure handshake and received are fully set before they
				// are asserted.
				await server;

				Assert.StartsWith("GET /api/ws/events/v1 ", handshake);
				Assert.Contains("Authorization: Bearer the-token", handshake);
				Assert.Equal("addSubscription", (string)received["command"]);
				// The subscription is the client's first command, so its id is 1.
				Assert.Equal(1, (int)received["commandId"]);
				JToken filter = Assert.Single(received["filters"]);
				Assert.Equal((int)Modifier.Include, (int)filter["modifier"]);
				Assert.Equal(new[] { "cameras" }, filter["resourceTypes"].Values<string>());
				// SourceIds.Any is sent as a single "*".
				Assert.Equal(new[] { "*" }, filter["sourceIds"].Values<string>());
				Assert.Equal(new[] { eventType.ToString() }, filter["eventTypes"].Values<string>());
				Assert.Equal(subscriptionId, id);
				Assert.Equal(eventType, state.Type);
				Assert.Equal(stateGroup, state.StateGroupId);
				Assert.Equal("cameras/1", state.Source);
			}
		}

		internal static string ReadHandshake(Stream stream)
		{
			var text = new StringBuilder();
			// Reads one byte at a time, so nothing after the blank line that ends the headers is
			// consumed from the stream.
			while (!text.ToString().EndsWith("\r\n\r\n"))
			{
				text.Append((char)stream.ReadByte());
			}
			return text.ToString();
		}

		// One text message from the client: frames are masked and may be split up. These helpers also
		// serve the event status client's session tests (Mono's HttpListener does not accept web sockets).
		internal static string ReadText(Stream stream)
		{
			var payload = new List<byte>();
			bool fin;
			do
			{
				byte[] header = ReadExact(stream, 2);
				// The top bit of the first byte is FIN. Frames are read and their payloads joined
				// until a frame has it set.
				fin = (header[0] & 0x80) != 0;
				// The low 7 bits hold the length. A value of 126 means a 16-bit length follows,
				// and 127 means a 64-bit length follows, both big-endian. For example, 0xFE then
				// 0x01 0x2C gives 300.
				long length = header[1] & 0x7F;
				if (length >= 126)
				{
					length = ReadExact(stream, length == 126 ? 2 : 8).Aggregate(0L, (l, b) => (l << 8) | b);
				}
				// The mask bit is not checked: a client frame is always taken to carry a 4-byte
				// mask.
				byte[] mask = ReadExact(stream, 4);
				// Each payload byte is XORed with mask byte i % 4 to unmask it.
				payload.AddRange(ReadExact(stream, (int)length).Select((b, i) => (byte)(b ^ mask[i % 4])));
			}
			while (!fin);
			return Encoding.UTF8.GetString(payload.ToArray());
		}

		private static byte[] ReadExact(Stream stream, int count)
		{
			var buffer = new byte[count];
			// Read may return fewer bytes than asked for, so the loop keeps reading until count
			// bytes are in. A return of 0 means the peer closed, and this throws
			// EndOfStreamException.
			for (int read = 0, n; read < count; read += n)
			{
				if ((n = stream.Read(buffer, read, count - read)) == 0) throw new EndOfStreamException();
			}
			return buffer;
		}

		internal static void Send(Stream stream, byte opcode, string text)
		{
			byte[] payload = Encoding.UTF8.GetBytes(text);
			var frame = new List<byte> { opcode };
			// Server frames are sent unmasked, as one frame. A length under 126 is one byte;
			// otherwise it is 126 followed by a 16-bit big-endian length, so 300 bytes become 126,
			// 0x01, 0x2C.
			frame.AddRange(payload.Length < 126 ? new[] { (byte)payload.Length } : new byte[] { 126, (byte)(payload.Length >> 8), (byte)payload.Length });
			frame.AddRange(payload);
			stream.Write(frame.ToArray(), 0, frame.Count);
		}
	}
}
