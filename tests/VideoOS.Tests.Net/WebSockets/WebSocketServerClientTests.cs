/*
 * Starts a WebSocketServer on a free loopback port, connects a WebSocketClient to it, sends one
 * Note and expects the doubled reply. DoublingProcessor plays two roles: it is the factory the
 * server is given, and also the per-connection processor that factory creates. The server hands
 * each created processor a response processor through SetResponseMessageProcessor, and replies
 * travel back through it. Receiver completes a task with the first note the client receives. The
 * 30-second token bounds the whole exchange.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using Xunit;

namespace VideoOS.Tests.WebSockets
{
	public class WebSocketServerClientTests
	{
		public class Note
		{
			public string Text { get; set; }
			public int Number { get; set; }
		}

		// The server side that the program hands in: answers each note with the number doubled.
		private class DoublingProcessor : IIncomingServerMessageProcessor<Note, Note>, IIncomingMessageProcessorFactory<Note, Note>
		{
			private IMessageProcessor<Note> _response;

			public Task<IIncomingServerMessageProcessor<Note, Note>> CreateAsync(int connectionId, CancellationToken cancellationToken)
			{
				// Returns a new processor for every connection, whatever its id.
				return Task.FromResult<IIncomingServerMessageProcessor<Note, Note>>(new DoublingProcessor());
			}

			public Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
			{
				// Accepts every client, whatever its headers.
				return Task.FromResult(HttpStatus.Success);
			}

			public void SetResponseMessageProcessor(IMessageProcessor<Note> responseMessageProcessor) { _response = responseMessageProcessor; }
			public void SetServerDisconnect(Func<CloseStatus, Task> requestDisconnect) { }
			public Task ClientDisconnectedAsync() { return Task.CompletedTask; }
			public void Dispose() { }

			public Task ProcessMessageAsync(Note message, CancellationToken cancellationToken)
			{
				// The reply goes out through the response processor: Number 21 becomes 42 and
				// "hello" becomes "hello back".
				return _response.ProcessMessageAsync(new Note { Text = message.Text + " back", Number = message.Number * 2 }, cancellationToken);
			}
		}

		private class Receiver : IMessageProcessor<Note>
		{
			public readonly TaskCompletionSource<Note> Received = new TaskCompletionSource<Note>();
			/// <summary>
			/// TrySetResult keeps only the first note, and any later ones are ignored.
			/// </summary>
			public Task ProcessMessageAsync(Note message, CancellationToken cancellationToken) { Received.TrySetResult(message); return Task.CompletedTask; }
			public void Dispose() { }
		}

		[Fact]
		public async Task ServerAndClientExchangeJsonBothWays()
		{
			// The port is picked as in the other tests: bind to 0, read the port, release it.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
			using (var server = new WebSocketServer<Note, Note>(new VideoOS.Common.EnvironmentServices.Web.HttpListener(),
				new WebSocketConnectionFactory<Note, Note>(NullLogger.Instance), new DoublingProcessor(), NullLogger.Instance))
			{
				// Not awaited: the server runs until cancelled while the test goes on to connect.
				_ = server.RunAsync(new[] { "http://127.0.0.1:" + port + "/" }, cancel.Token);

				var socket = new ClientWebSocket();
				var receiver = new Receiver();
				var client = new WebSocketClient<Note, Note>(receiver, socket, WebSocketReader<Note>.Create(socket),
					WebSocketWriter<Note>.Create(socket), 1, NullLogger.Instance);
				await client.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/"), cancel.Token);
				// The client's receive loop runs in the background. It ends after the disconnect,
				// which the later await relies on.
				Task clientTask = client.RunAsync(cancel.Token);

				await client.SendAsync(new Note { Text = "hello", Number = 21 }, cancel.Token);
				// Waits at most 10 s for the reply, so the test fails instead of hanging if none
				// comes.
				Assert.Same(receiver.Received.Task, await Task.WhenAny(receiver.Received.Task, Task.Delay(10000)));
				Note answer = await receiver.Received.Task;

				Assert.Equal("hello back", answer.Text);
				Assert.Equal(42, answer.Number);

				// Disconnects with 5000 as the wait, then waits for the receive loop to finish
				// before CloseStatus is read.
				await client.DisconnectAsync(5000);
				await clientTask;
				Assert.Equal(System.Net.WebSockets.WebSocketCloseStatus.NormalClosure, client.CloseStatus.CloseStatusCode);
				// Stopping the server (cancel, then the listener is disposed) is not part of this job.
				cancel.Cancel();
			}
		}
	}
}
