/*
 * Hand-wires the object graph normally supplied by a container. One parser and one dispatcher are
 * shared. Each websocket client built by the factory feeds incoming text to the dispatcher, and
 * the command and event handlers register with it for their message types. The event handler is
 * exposed both as the handler and as the receiver.
 */
using System;
using System.Text;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.Platform.Common.EventsAndState.Protocol;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class IocReplacement
    {

        public ILog Logger { get; }
        public ICommandHandler CommandHandler { get; }
        public IEventHandler EventHandler { get; }
        public IEventReceiver EventReceiver { get; }
        public IFactory<IWebSocketClient<string>> WebSocketClientFactory { get; }

        public IocReplacement(VideoOS.Diagnostics.Logging.ILog logger)
        {
            // Commands time out after 30 seconds. Each command gets its own timer from the timer
            // factory.
            this.Logger = logger;

            // Message Parser
            var messageParser = new MessageParser();

            // Message Dispatcher
            var messageDispatcher = new MessageDispatcher(messageParser, this.Logger);

            // Websocket client factory
            WebSocketClientFactory = new Factory<IWebSocketClient<string>>(
                () => CreateWebSocketClient(messageDispatcher, logger));

            // CommandHandler
            CommandHandler = new CommandHandler(
                messageDispatcher,
                new Factory<ITimer>(() => new ThreadingTimerService()),
                TimeSpan.FromSeconds(30),
                messageParser,
                logger);

            // EventHandler
            var eventHandler = new EventHandler(
                        messageDispatcher);
            EventHandler = eventHandler;
            // The same instance serves both roles, so SendAllStatefulEventsAsync reaches the
            // receivers registered through AddEventReceiver.
            EventReceiver = eventHandler;
        }

        /// <summary>
        /// Called once per connect. Each call creates a new socket with UTF-8 text reader and
        /// writer and draws the next id from the shared counter.
        /// </summary>
        private static IWebSocketClient<string> CreateWebSocketClient(
            MessageDispatcher messageDispatcher,
            VideoOS.Diagnostics.Logging.ILog logger)
        {
            var websocket = new ClientWebSocket();
            return new WebSocketClient<string, string>(
                        messageProcessor: messageDispatcher,
                        webSocket: websocket,
                        reader: new WebSocketTextReader(websocket, Encoding.UTF8),
                        writer: new WebSocketTextWriter(websocket, Encoding.UTF8),
                        id: EventsAndStateClient.GetUpdateClientId(),
                        new WebSocketLoggerWrapper(logger));
        }
    }
}
