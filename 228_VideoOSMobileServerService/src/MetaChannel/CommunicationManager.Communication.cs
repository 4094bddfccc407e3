/*
 * Serves the HTTP communication endpoint. Each request body is split into XML command entries, and
 * each entry is run in its session and answered. The answers go back as one text/xml body, with CR
 * LF CR LF after each answer. Sessions live in a dictionary keyed by connection id and guarded by
 * locking that dictionary. Every entry first removes sessions that have been idle longer than
 * LiveMessageTimeOut. Connect creates a session, LogIn authenticates it and Disconnect removes it;
 * every other command needs a logged-in session and goes to a handler for its kind. GetToken lets
 * other handlers find a session's VMS token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.ReverseProxy.Authorization;
using VideoOS.Mobile.Server.Service.MetaChannel.CommChannel;
using ChannelTypes = VideoOS.Mobile.Portable.MetaChannel.ChannelTypes;
using Command = VideoOS.Mobile.Portable.MetaChannel.Command;
using CommunicationEntry = VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry;
using ByteBuffer = VideoOS.Mobile.Portable.MetaChannel.ByteBuffer;
using CommunicationCommands = VideoOS.Mobile.Portable.MetaChannel.CommunicationCommands;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// The /&lt;alias&gt;/Communication handler: each posted entry's command runs in the session its connection
    /// id names (Connect opens one, LogIn logs its user in to the VMS, Disconnect closes it; the other
    /// commands need a logged-in session: views and cameras, streams, carousels, PTZ, outputs and events,
    /// bookmarks, banners), and is answered with its result, error code and outputs, as XML
    /// entries each followed by CR LF CR LF. A body that is no command entry is answered ParserError.
    /// </summary>
    internal partial class CommunicationManager : ITokenProvider, IInputResponse
    {
        /// <summary>
        /// Written after every serialized response entry, as the separator between entries.
        /// </summary>
        private static readonly byte[] EndOfCommand = { 0x0D, 0x0A, 0x0D, 0x0A };
        /// <summary>
        /// Keyed by the text form of ConnectionId; every read and write locks the dictionary
        /// itself.
        /// </summary>
        private readonly Dictionary<string, CommunicationSession> _sessions = new Dictionary<string, CommunicationSession>();
        private readonly XmlMessageSerializer<CommunicationEntry> _serializer = new XmlMessageSerializer<CommunicationEntry>();

        ChannelTypes IInputResponse.ChannelType => ChannelTypes.Http;

        ComChannelDelegates.OnEntryResponse IInputResponse.OnResponse => null;

        /// <summary>
        /// The sessions whose user is logged in, the users that the tray's server status counts.
        /// </summary>
        public int LoggedInSessionsCount
        {
            get
            {
                lock (_sessions)
                {
                    // Sessions that have connected but not logged in are not counted.
                    return _sessions.Values.Count(s => s.State == Portable.MetaChannel.CommEntries.LoginState.LoggedIn);
                }
            }
        }

        public HttpStatuses Process(HttpListenerContext context)
        {
            // The whole body is copied into memory. GetBuffer can be longer than the data, so the
            // byte buffer is bounded by Length.
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            var buffer = new ByteBuffer(body.GetBuffer(), 0, (int)body.Length);

            var responses = new List<CommunicationEntry>();
            // The separator calls back once for each complete entry, so the answers keep the order
            // of the entries in the body. A parse failure adds one ParserError answer after any
            // entries already answered, and a body with no entries gets only that answer.
            var separator = new XmlCommandsSeparator(false) { MessageEvent = entry => responses.Add(ProcessEntry(entry)) };
            if (separator.ProcessBuffer(buffer, true) != ErrorCodes.Ok || responses.Count == 0)
            {
                var error = new Command();
                error.SetErrorCode(ErrorCodes.ParserError);
                // A blank entry carries no ConnectionId, so the error answer has none either.
                responses.Add(Respond(new CommunicationEntry(), error));
            }

            context.Response.ContentType = "text/xml";
            var output = new MemoryStream();
            foreach (var response in responses)
            {
                _serializer.Serialize(response, output);
                output.Write(EndOfCommand, 0, EndOfCommand.Length);
            }
            // The length is set before the body is written.
            context.Response.ContentLength64 = output.Length;
            context.Response.OutputStream.Write(output.GetBuffer(), 0, (int)output.Length);
            return HttpStatuses.OK;
        }

        private CommunicationEntry ProcessEntry(CommunicationEntry entry)
        {
            var command = entry.Command;
            CommunicationSession session;
            lock (_sessions)
            {
                // Idle sessions are swept on every entry, under the lock and before the lookup. If
                // the timeout were 30 s, a session last used 31 s ago would be closed here, and
                // its next entry would get WrongConnectionID.
                foreach (var expired in _sessions.Where(s => DateTime.UtcNow - s.Value.LastCommandUtc > LiveMessageTimeOut).ToList())
                {
                    _sessions.Remove(expired.Key);
                    expired.Value.Close();
                }
                // Connect always creates a new session, even when the entry carries a connection
                // id.
                if (command.GetCommandKind() == Command.CommandKinds.Connect)
                {
                    session = new CommunicationSession(new ConnectParams(command));
                    _sessions[session.ConnectionId.ToString()] = session;
                }
                else if (entry.ConnectionId == null || !_sessions.TryGetValue(entry.ConnectionId, out session))
                {
                    command.SetErrorCode(ErrorCodes.WrongConnectionID);
                    return Respond(entry, command);
                }
                // Every accepted command, LiveMessage included, resets the idle time.
                session.LastCommandUtc = DateTime.UtcNow;
            }

            // The command runs outside the lock, so other entries can reach the dictionary
            // meanwhile. An exception is logged with its message and answered with
            // ProcomErrorInternal.
            try
            {
                command.SetErrorCode(ProcessCommand(session, command, entry.ConnectionId));
            }
            catch (Exception ex)
            {
                Log.Error("CommunicationManager.ProcessEntry", ex.Message);
                command.SetErrorCode(ErrorCodes.ProcomErrorInternal);
            }
            return Respond(entry, command);
        }

        private ErrorCodes ProcessCommand(CommunicationSession session, Command command, string connectionId)
        {
            var output = command.GetDictionary(Command.ParamsType.Output);
            switch (command.GetCommandKind())
            {
                case Command.CommandKinds.Connect:
                    output["ConnectionId"] = session.ConnectionId.ToString();
                    // The timeout is sent in whole seconds, truncated: 90.7 s is sent as 90.
                    output["Timeout"] = ((int)LiveMessageTimeOut.TotalSeconds).ToString();
                    output["ProtocolVersion"] = CommunicationCommands.ProtocolVersionVersion;
                    // The public key is sent only for sessions that do not use plain
                    // authentication.
                    if (!session.PlainAuthentication)
                        output["PublicKey"] = session.Encryption.GetPublicKey();
                    return ErrorCodes.OK;
                case Command.CommandKinds.LiveMessage:
                    return ErrorCodes.OK;
                // Disconnect removes the session under the entry's connection id and then closes
                // it outside the lock.
                case Command.CommandKinds.Disconnect:
                    lock (_sessions)
                    {
                        _sessions.Remove(connectionId);
                    }
                    session.Close();
                    return ErrorCodes.OK;
                case Command.CommandKinds.LogIn:
                    return session.LogIn(command);
            }

            // The kinds below, and any unknown kind, are rejected here if the session is not
            // logged in. An unknown command from a session that is not logged in therefore gets
            // ProcomErrorLogInFailed, not BadCommandKind.
            if (session.State != Portable.MetaChannel.CommEntries.LoginState.LoggedIn)
                return ErrorCodes.ProcomErrorLogInFailed;
            switch (command.GetCommandKind())
            {
                case Command.CommandKinds.GetViews:
                    return session.ViewGroups.ProcessCommandGetViews(command, connectionId, this);
                case Command.CommandKinds.GetAllViewsAndCameras:
                    return session.ViewGroups.ProcessCommandGetAllViewsAndCameras(command, connectionId, this);
                case Command.CommandKinds.RequestStream:
                    return session.Video.ProcessCommandRequestStream(command, connectionId, this);
                case Command.CommandKinds.CloseStream:
                    // CloseStream reads only the VideoId from the command and always answers OK.
                    session.StreamChannels.DeleteDataChannel(new VideoParams(command).VideoId);
                    return ErrorCodes.OK;
                case Command.CommandKinds.GetBanners:
                    // Apart from views and streams, a new handler object is built for each command
                    // from the session or its stream channels.
                    return new CommChannelBanners(session).ProcessCommandGetBanners(command, connectionId, this);
                case Command.CommandKinds.ChangeStream:
                    return new CommChannelPauseResume(session.StreamChannels).ProcessCommandChangeStream(command, connectionId, this);
                case Command.CommandKinds.ControlCarousel:
                    return new CommChannelCarouselControl(session.StreamChannels).ProcessCommandControlCarousel(command, connectionId, this);
                case Command.CommandKinds.ControlPTZ:
                    return new CommChannelControlPTZ(session).ProcessCommandControlPTZ(command, connectionId, this);
                case Command.CommandKinds.RequestActivation:
                    return new CommChannelActivation(session).ProcessCommandRequestActivation(command, connectionId, this);
                case Command.CommandKinds.GetOutputsAndEvents:
                    return new CommChannelOutputsEvents(session).ProcessCommandGetOutputsAndEvents(command, connectionId, this);
                case Command.CommandKinds.CreateBookmark:
                    return new CommChannelBookmark(session.StreamChannels, session).ProcessCommandCreateBookmark(command, connectionId, this);
                case Command.CommandKinds.UpdateBookmark:
                    return new CommChannelBookmark(session.StreamChannels, session).ProcessCommandUpdateBookmark(command, connectionId, this);
                case Command.CommandKinds.DeleteBookmark:
                    return new CommChannelBookmark(session.StreamChannels, session).ProcessCommandDeleteBookmark(command, connectionId, this);
                case Command.CommandKinds.GetBookmarks:
                    return new CommChannelBookmark(session.StreamChannels, session).ProcessCommandGetBookmarks(command, connectionId, this);
                case Command.CommandKinds.RequestBookmarkCreation:
                    return new CommChannelBookmark(session.StreamChannels, session).ProcessCommandRequestBookmarkCreation(command, connectionId, this);
                default:
                    return ErrorCodes.BadCommandKind;
            }
        }

        private static CommunicationEntry Respond(CommunicationEntry entry, Command command)
        {
            // Turns the command into a response. A result that is not already an error becomes OK,
            // the input and output parameters are cleared, and the parameters are then filled
            // again from the output dictionary, so only what the handlers put there is sent.
            command.SetCommandType(Command.CommandTypes.Response);
            if (command.GetCommandResultType() != Command.CommandResultTypes.ResultError)
                command.SetCommandResult(Command.CommandResultTypes.ResultOk);
            command.InputParams.Clear();
            command.OutputParams.Clear();
            command.ConvertFromDictionary(Command.ParamsType.Output);
            return new CommunicationEntry { ConnectionId = entry.ConnectionId, Command = command };
        }

        /// <summary>
        /// The VMS token of the logged-in session the request's ConnectionId header names.
        /// </summary>
        public string GetToken(HttpListenerRequest request)
        {
            // With no ConnectionId header or an unknown id, the result is null. Otherwise the
            // token of the first valid login setting of the session's user context is returned.
            CommunicationSession session = null;
            var connectionId = request.Headers[HttpHeaders.ConnectionId];
            lock (_sessions)
            {
                if (connectionId != null)
                    _sessions.TryGetValue(connectionId, out session);
            }
            return session?.UserContext?.ValidLoginSettings().FirstOrDefault()?.Token;
        }
    }
}
