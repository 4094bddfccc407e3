using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.OAuth;
using VideoOS.Tests.PlatformCommon;
using Xunit;

namespace VideoOS.Tests.EventStatusClient
{
	// Named here: a VideoOS.Event namespace in the test project (108's) hides the type.
	using Event = VideoOS.Platform.EventsAndState.Event;
	// The desktop client's session of this part (030 holds another of that name).
	using EventsAndStateSession = VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.EventsAndStateSession;

	public class EventsAndStateSessionTests
	{
		private class TokenCache : IDrarivelTokenCache
		{
			public string Token => "the-token";
			public bool IsTokenExpired() => false;
			public string GetClaimValue(string key) => null;
			public void Dispose() { }
		}

		private class Receiver : IEventReceiver
		{
			public readonly BlockingCollection<ConnectionState> States = new BlockingCollection<ConnectionState>();
			public readonly TaskCompletionSource<Event[]> Events = new TaskCompletionSource<Event[]>();
			public Task OnEventsReceivedAsync(IEnumerable<Event> events) { Events.TrySetResult(events.ToArray()); return Task.CompletedTask; }
			public Task OnConnectionStateChangedAsync(ConnectionState newState) { States.Add(newState); return Task.CompletedTask; }
			public ConnectionState Next() { Assert.True(States.TryTake(out var state, 10000)); return state; }
		}

		// The desktop client's session (as 240's environment manager creates it) against a small
		// events endpoint on this machine: it starts a session, subscribes and receives an event.
		[Fact]
		public async Task SessionStartsSubscribesAndReceivesThePushedEvent()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Guid sessionId = Guid.NewGuid(), subscriptionId = Guid.NewGuid(), eventType = Guid.NewGuid();
			var commands = new List<JObject>();
			string handshake = null;

			// Mono's HttpListener does not accept web sockets: the handshake and frames are written
			// here (the frame helpers are the platform common client's tests').
			Task server = Task.Run(async () =>
			{
				using (TcpClient tcp = await listener.AcceptTcpClientAsync())
				{
					Stream stream = tcp.GetStream();
					handshake = Accept(stream);
					commands.Add(JObject.Parse(EventsAndStateClientTests.ReadText(stream)));
					EventsAndStateClientTests.Send(stream, 0x81, "{\"commandId\":" + commands[0]["commandId"] + ",\"status\":201,\"sessionId\":\"" + sessionId + "\",\"inactiveTimeoutSeconds\":60}");
					commands.Add(JObject.Parse(EventsAndStateClientTests.ReadText(stream)));
					EventsAndStateClientTests.Send(stream, 0x81, "{\"commandId\":" + commands[1]["commandId"] + ",\"status\":201,\"subscriptionId\":\"" + subscriptionId + "\"}");
					EventsAndStateClientTests.Send(stream, 0x81, "{\"events\":[{\"specversion\":\"1.0\",\"type\":\"" + eventType + "\",\"source\":\"cameras/1\",\"id\":\"" + Guid.NewGuid() +
						"\",\"time\":\"2024-05-01T10:00:00Z\",\"data\":{\"text\":\"motion\"}}]}");
					// Until the session is disposed, which may close with or without a close handshake.
					try { EventsAndStateClientTests.ReadText(stream); } catch (IOException) { }
				}
			});

			var receiver = new Receiver();
			var session = new EventsAndStateSession(new GatewayProvider(new Uri("http://127.0.0.1:" + port + "/")), new TokenCache(), receiver, NullLogger.Instance);
			try
			{
				session.Connect();
				Assert.Equal(ConnectionState.Connecting, receiver.Next());
				Assert.Equal(ConnectionState.Connected, receiver.Next());
				Guid id = await session.AddSubscriptionAsync(new[] { new SubscriptionRule(Modifier.Include, new ResourceTypes(new[] { "cameras" }), SourceIds.Any, new EventTypes(new[] { eventType })) }, CancellationToken.None);
				Assert.Same(receiver.Events.Task, await Task.WhenAny(receiver.Events.Task, Task.Delay(10000)));

				Assert.StartsWith("GET /api/ws/events/v1 ", handshake);
				Assert.Contains("Authorization: Bearer the-token", handshake);
				Assert.Equal("startSession", (string)commands[0]["command"]);
				Assert.Equal(JTokenType.Null, commands[0]["sessionId"].Type);
				Assert.Equal("addSubscription", (string)commands[1]["command"]);
				Assert.Equal(new[] { eventType.ToString() }, commands[1]["filters"][0]["eventTypes"].Values<string>());
				Assert.Equal(subscriptionId, id);
				Event received = Assert.Single(await receiver.Events.Task);
				Assert.Equal(eventType, received.Type);
				Assert.Equal("cameras/1", received.Source);
			}
			finally
			{
				session.Dispose();
				listener.Stop();
			}
			Assert.Equal(ConnectionState.Closed, receiver.Next());
			await server;
		}

		// The web socket handshake of a small events endpoint; returns the client's request.
		private static string Accept(Stream stream)
		{
			string request = EventsAndStateClientTests.ReadHandshake(stream);
			string key = request.Split('\n').First(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase)).Substring(18).Trim();
			string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
			byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
			stream.Write(response, 0, response.Length);
			return request;
		}

		private static JObject Answer(Stream stream, List<JObject> commands, string answer)
		{
			JObject command = JObject.Parse(EventsAndStateClientTests.ReadText(stream));
			commands.Add(command);
			EventsAndStateClientTests.Send(stream, 0x81, "{\"commandId\":" + command["commandId"] + ",\"status\":201," + answer + "}");
			return command;
		}

		// When the server drops the connection, the session connects again and asks to resume its
		// session from the last event it received; when the server starts a new session instead,
		// the subscriptions are made again and the current states are asked for.
		[Fact]
		public async Task LostConnectionResumesTheSessionOrSubscribesAgain()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Guid firstSession = Guid.NewGuid(), eventId = Guid.NewGuid(), eventType = Guid.NewGuid();
			var commands = new List<JObject>();
			var receiver = new Receiver();
			var stateAsked = new TaskCompletionSource<bool>();

			Task server = Task.Run(async () =>
			{
				using (TcpClient tcp = await listener.AcceptTcpClientAsync())
				{
					Stream stream = tcp.GetStream();
					Accept(stream);
					Answer(stream, commands, "\"sessionId\":\"" + firstSession + "\"");
					Answer(stream, commands, "\"subscriptionId\":\"" + Guid.NewGuid() + "\"");
					EventsAndStateClientTests.Send(stream, 0x81, "{\"events\":[{\"specversion\":\"1.0\",\"type\":\"" + eventType + "\",\"source\":\"cameras/1\",\"id\":\"" + eventId +
						"\",\"time\":\"2024-05-01T10:00:00Z\",\"data\":{\"text\":\"motion\"}}]}");
					await receiver.Events.Task;
					// The connection is lost: closed with no close handshake.
				}
				using (TcpClient tcp = await listener.AcceptTcpClientAsync())
				{
					Stream stream = tcp.GetStream();
					Accept(stream);
					Answer(stream, commands, "\"sessionId\":\"" + Guid.NewGuid() + "\"");
					Answer(stream, commands, "\"subscriptionId\":\"" + Guid.NewGuid() + "\"");
					Answer(stream, commands, "\"states\":[]");
					stateAsked.SetResult(true);
					// Until the session is disposed, which may close with or without a close handshake.
					try { EventsAndStateClientTests.ReadText(stream); } catch (IOException) { }
				}
			});

			var session = new EventsAndStateSession(new GatewayProvider(new Uri("http://127.0.0.1:" + port + "/")), new TokenCache(), receiver, NullLogger.Instance);
			try
			{
				session.Connect();
				Assert.Equal(ConnectionState.Connecting, receiver.Next());
				Assert.Equal(ConnectionState.Connected, receiver.Next());
				await session.AddSubscriptionAsync(new[] { new SubscriptionRule(Modifier.Include, new ResourceTypes(new[] { "cameras" }), SourceIds.Any, new EventTypes(new[] { eventType })) }, CancellationToken.None);
				Assert.Equal(ConnectionState.Reconnecting, receiver.Next());
				// A new session instead of the old one: reported as the old one closed and a new one connected.
				Assert.Equal(ConnectionState.Closed, receiver.Next());
				Assert.Equal(ConnectionState.Connected, receiver.Next());
				Assert.Same(stateAsked.Task, await Task.WhenAny(stateAsked.Task, Task.Delay(10000)));
			}
			finally
			{
				session.Dispose();
				listener.Stop();
			}
			await server;

			Assert.Equal(new[] { "startSession", "addSubscription", "startSession", "addSubscription", "getState" }, commands.Select(c => (string)c["command"]));
			Assert.Equal(firstSession.ToString(), (string)commands[2]["sessionId"]);
			Assert.Equal(eventId.ToString(), (string)commands[2]["eventId"]);
			Assert.Equal(commands[1]["filters"].ToString(), commands[3]["filters"].ToString());
		}
	}
}
