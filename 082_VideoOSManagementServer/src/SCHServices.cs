/*
 * Runs the service channel hub in memory: clients open sessions, watch message types with optional
 * match expressions and poll for the messages that producers post. All shared state lives in Hub,
 * and every method that touches it takes Hub.Lock. CreateMessages copies each message into the
 * queue of every matching session and then pulses the lock, which wakes CheckForMessages calls
 * waiting on it. ServiceContext holds one call's errors on its thread. BatchJob's cleanups drop
 * sessions whose clients stopped calling and messages left unread too long.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.SCH.Base;
using VideoOS.SCH.Services.Business.Definitions.Custom;

// The service channel hub's engine, as its services (ServiceChannelService*, SCHMessageWatchManager,
// SCHOperationInfoManager, SCHMessageCreatorManager, ServiceChannelTimers) call it: a context per call
// that collects the call's errors, and the sessions, message watches and queued messages of the
// connected clients, held in the web application's memory.
namespace VideoOS.SCH.Services
{
    /// <summary>
    /// Stored on the context; nothing here branches on it.
    /// </summary>
    public enum ClientAuthenticationType
    {
        Trusted,
        Untrusted,
        ManagementClientCert
    }

    public static class ErrorUtil
    {
        // The hub's own error numbers (-204000 and -204001 are the services' own; these are this
        // build's own values: no client tells them apart).
        public const int UnexpectedError = -200000;
        public const int SessionNotFound = -204002;
        public const int MatchOperatorNotFound = -204003;

        public static string GetErrorDescription(int errorNumber, string errorDescription)
        {
            // An empty or null description is replaced by a numbered one, so SessionNotFound with
            // no text reads "Service Channel error number: -204002".
            return string.IsNullOrEmpty(errorDescription) ? "Service Channel error number: " + errorNumber : errorDescription;
        }
    }

    /// <summary>
    /// The context of one service call on its thread: the errors the call adds, and the logger.
    /// </summary>
    public sealed class ServiceContext
    {
        /// <summary>
        /// ThreadStatic gives every thread its own context, so Create and Delete must run on the
        /// thread that serves the call. On a thread that never called Create, Current is null.
        /// </summary>
        [ThreadStatic]
        private static ServiceContext _current;

        private readonly Logger _logger;

        private ServiceContext(ClientAuthenticationType authenticationType, Logger logger, string messageLogFileName)
        {
            AuthenticationType = authenticationType;
            MessageLogFileName = messageLogFileName;
            _logger = logger;
            Errors = new List<ErrorItem>();
        }

        public static ServiceContext Current
        {
            get { return _current; }
        }

        public ClientAuthenticationType AuthenticationType { get; private set; }

        public List<ErrorItem> Errors { get; private set; }

        public bool MessageLogEnabled { get; set; }

        public string MessageLogFileName { get; private set; }

        /// <summary>
        /// The services pass constants for the flag, the two names and the last number (false, "", "", 1);
        /// nothing here reads them.
        /// </summary>
        public static void Create(bool debug, ClientAuthenticationType authenticationType, string userName, string clientName, Logger logger, string messageLogFileName, int version)
        {
            _current = new ServiceContext(authenticationType, logger, messageLogFileName);
        }

        public static void Delete()
        {
            _current = null;
        }

        /// <summary>
        /// Static: it builds an error with the description filled in but adds it to no list.
        /// </summary>
        public static ErrorItem CreateError(int errorNumber, string errorDescription)
        {
            return new ErrorItem(errorNumber, ErrorUtil.GetErrorDescription(errorNumber, errorDescription));
        }

        public void AddErrAndLog(int errorNumber, string errorDescription, LogType logType)
        {
            // The error list gets the filled-in description, while the logger gets the description
            // as passed, which may be empty.
            Errors.Add(CreateError(errorNumber, errorDescription));
            _logger.Log(errorNumber, errorDescription, logType);
        }

        public void AddErrAndLog(Exception ex, string additionalInfo, LogType logType)
        {
            // A ServiceChannelException that has errors adds each of them. Any other exception, or
            // one with no errors, adds a single UnexpectedError carrying the exception's message.
            // Logging is skipped only when the exception reports that it was already logged, so it
            // is not logged twice.
            ServiceChannelException sce = ex as ServiceChannelException;
            if (sce != null && sce.Errors.Count > 0)
            {
                Errors.AddRange(sce.Errors.Select(e => CreateError(e.ErrorNumber, e.ErrorDescription)));
            }
            else
            {
                Errors.Add(CreateError(ErrorUtil.UnexpectedError, ex.Message));
            }
            if (sce == null || !sce.Logged)
            {
                _logger.Log(ex, additionalInfo, logType);
            }
        }
    }
}

namespace VideoOS.SCH.Services.Business.Components
{
    public static class Application
    {
        /// <summary>Off unless the host turns it on: then every message handed to a session is logged.</summary>
        public static bool MessageLogEnabled { get; set; }

        public static string GetMessageLogFileName()
        {
            // The path is CommonApplicationData, then the company and server folders from
            // OemResources, then Logs. The %yyyyMMdd% token in the file name is passed on
            // unchanged to the text logger.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                VideoOS.Common.Integration.OemResources.Instance.App.CompanyName,
                VideoOS.Common.Integration.OemResources.Instance.Server.CommonApplicationDataFolder, "Logs", "ServiceChannelMessages_%yyyyMMdd%.log");
        }
    }

    /// <summary>
    /// The hub's sessions and their watches and queued messages, shared by all calls.
    /// </summary>
    internal static class Hub
    {
        internal const int RecommendedMsgChkIntervalInMs = 1000;
        /// <summary>
        /// SessionCleanup removes a session unseen for five minutes, and MessageCleanup removes a
        /// queued message older than five minutes.
        /// </summary>
        internal static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(5);
        internal static readonly TimeSpan MessageLifetime = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Guards Sessions, every HubSession in it and LastMessageId. It is also the monitor that
        /// CheckForMessages waits on and that the writers pulse.
        /// </summary>
        internal static readonly object Lock = new object();
        internal static readonly Dictionary<Guid, HubSession> Sessions = new Dictionary<Guid, HubSession>();
        internal static int LastMessageId;

        /// <summary>
        /// Callers must hold Hub.Lock. Every lookup refreshes LastSeen, so any call that names the
        /// session keeps it alive; an unknown or already removed id throws SessionNotFound.
        /// </summary>
        internal static HubSession GetSession(Guid sessionID)
        {
            HubSession session;
            if (!Sessions.TryGetValue(sessionID, out session))
            {
                throw new ServiceChannelException(ErrorUtil.SessionNotFound, "Session '" + sessionID + "' does not exist.");
            }
            session.LastSeen = DateTime.UtcNow;
            return session;
        }
    }

    internal class HubSession
    {
        public string ClientName;
        public DateTime LastSeen = DateTime.UtcNow;
        // Watched message type -> its match expressions (none: every message of the type).
        public readonly Dictionary<string, List<MatchExpression>> Watches = new Dictionary<string, List<MatchExpression>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Messages queued for this session and not yet collected. CheckForMessages empties the
        /// list, and MessageCleanup trims it by age.
        /// </summary>
        public readonly List<Definitions.Custom.Message> Messages = new List<Definitions.Custom.Message>();
    }

    public class Session
    {
        public bool BeginSession(string clientName, out Guid sessionID, out int recommendedMsgChkIntervalInMs)
        {
            // The id is a fresh Guid, so the Add below does not collide; the same client name may
            // hold several sessions.
            sessionID = Guid.NewGuid();
            recommendedMsgChkIntervalInMs = Hub.RecommendedMsgChkIntervalInMs;
            lock (Hub.Lock)
            {
                Hub.Sessions.Add(sessionID, new HubSession { ClientName = clientName });
            }
            return true;
        }

        public bool EndSession(Guid sessionID)
        {
            lock (Hub.Lock)
            {
                // Looked up first so that an unknown id throws SessionNotFound instead of silently
                // doing nothing.
                Hub.GetSession(sessionID);
                Hub.Sessions.Remove(sessionID);
                // Wakes a CheckForMessages call that is waiting on this session; its loop sees the
                // session gone and returns whatever had been queued.
                Monitor.PulseAll(Hub.Lock);
            }
            return true;
        }

        public IEnumerable<ServiceChannelClient> GetAllClients()
        {
            lock (Hub.Lock)
            {
                // The copy is taken under the lock, so the caller can enumerate it after the lock
                // is released; MemberGroups is not set.
                return Hub.Sessions.Values.Select(s => new ServiceChannelClient { Name = s.ClientName }).ToList();
            }
        }
    }

    public class MessageWatch
    {
        /// <summary>
        /// Names are compared case-sensitively, both when expressions are added and in Matches.
        /// Every stored expression's operator is one of these four.
        /// </summary>
        private static readonly MatchOperator[] _operators =
        {
            new MatchOperator { Name = "equals", Description = "The value equals the given value." },
            new MatchOperator { Name = "startsWith", Description = "The value starts with the given value." },
            new MatchOperator { Name = "endsWith", Description = "The value ends with the given value." },
            new MatchOperator { Name = "like", Description = "The value matches the given pattern (% any text, _ one character)." }
        };

        public IEnumerable<MatchOperator> GetMatchOperators()
        {
            return _operators;
        }

        public void AddMessageWatch(Guid sessionID, string messageTypeName)
        {
            lock (Hub.Lock)
            {
                HubSession session = Hub.GetSession(sessionID);
                // Adding a watch that already exists keeps its expressions. Type names ignore
                // case, so "Alarm" and "alarm" are one watch.
                if (!session.Watches.ContainsKey(messageTypeName))
                {
                    session.Watches.Add(messageTypeName, new List<MatchExpression>());
                }
            }
        }

        public void RemoveMessageWatch(Guid sessionID, string messageTypeName)
        {
            lock (Hub.Lock)
            {
                // Removing a type that is not watched does nothing, but the session must still
                // exist.
                Hub.GetSession(sessionID).Watches.Remove(messageTypeName);
            }
        }

        public void RemoveMessageWatchers(Guid sessionID)
        {
            lock (Hub.Lock)
            {
                Hub.GetSession(sessionID).Watches.Clear();
            }
        }

        /// <summary>Adds each item's expressions to its session's watch of the type (the watch is added too); returns how many.</summary>
        public int AddMatchExpressions(IEnumerable<Definitions.Custom.MessageWatch> watchItems)
        {
            int created = 0;
            lock (Hub.Lock)
            {
                foreach (Definitions.Custom.MessageWatch item in watchItems)
                {
                    // Each item is checked before it changes anything. Items earlier in the list
                    // stay applied when a later one fails on its operator or its session.
                    if (item.MatchExpressions.Any(e => !_operators.Any(o => o.Name == e.OperatorName)))
                    {
                        throw new ServiceChannelException(ErrorUtil.MatchOperatorNotFound, "Unknown match operator in the watch of '" + item.MessageTypeName + "'.");
                    }
                    HubSession session = Hub.GetSession(item.SessionID);
                    List<MatchExpression> expressions;
                    if (!session.Watches.TryGetValue(item.MessageTypeName, out expressions))
                    {
                        session.Watches.Add(item.MessageTypeName, expressions = new List<MatchExpression>());
                    }
                    // Duplicates are kept and counted: adding the same expression twice stores it
                    // twice and returns 2.
                    expressions.AddRange(item.MatchExpressions);
                    created += item.MatchExpressions.Count;
                }
            }
            return created;
        }

        public void RemoveMatchExpressions(IEnumerable<Definitions.Custom.MessageWatch> watchItems)
        {
            lock (Hub.Lock)
            {
                foreach (Definitions.Custom.MessageWatch item in watchItems)
                {
                    List<MatchExpression> expressions;
                    if (Hub.GetSession(item.SessionID).Watches.TryGetValue(item.MessageTypeName, out expressions))
                    {
                        // An expression is removed when its operator, key and value equal,
                        // case-sensitively, those of any given expression. The watch itself stays
                        // even when its last expression goes, and a watch with no expressions
                        // receives every message of its type.
                        expressions.RemoveAll(e => item.MatchExpressions.Any(r => r.OperatorName == e.OperatorName
                            && r.Data.Key == e.Data.Key && r.Data.Value == e.Data.Value));
                    }
                }
            }
        }

        internal static bool Matches(MatchExpression expression, Definitions.Custom.Message message)
        {
            MessageData data;
            // A message without the key, or a null value on either side, never matches.
            if (!message.Data.TryGetValue(expression.Data.Key, out data) || data.Value == null || expression.Data.Value == null)
            {
                return false;
            }
            switch (expression.OperatorName)
            {
                // The three named operators compare ignoring case. Every other name reaches the
                // default branch, which is like, because AddMatchExpressions admits only the four
                // names.
                case "equals": return string.Equals(data.Value, expression.Data.Value, StringComparison.OrdinalIgnoreCase);
                case "startsWith": return data.Value.StartsWith(expression.Data.Value, StringComparison.OrdinalIgnoreCase);
                case "endsWith": return data.Value.EndsWith(expression.Data.Value, StringComparison.OrdinalIgnoreCase);
                default:
                    // Regex.Escape leaves % and _ alone, so they can then become wildcards while
                    // everything else stays literal. For example, "cam%" becomes ^cam.*$ and "a_b"
                    // becomes ^a.b$, anchored to the whole value.
                    string pattern = "^" + Regex.Escape(expression.Data.Value).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(data.Value, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
        }
    }

    public class Message
    {
        /// <summary>
        /// Queues each message for every session that watches its type and whose expressions for the
        /// type are none or match it (any one); returns how many session messages were queued.
        /// </summary>
        public int CreateMessages(IEnumerable<Definitions.Custom.Message> messages)
        {
            int created = 0;
            lock (Hub.Lock)
            {
                foreach (Definitions.Custom.Message message in messages)
                {
                    foreach (HubSession session in Hub.Sessions.Values)
                    {
                        List<MatchExpression> expressions;
                        if (session.Watches.TryGetValue(message.MessageTypeName, out expressions)
                            && (expressions.Count == 0 || expressions.Any(e => MessageWatch.Matches(e, message))))
                        {
                            // Each session gets its own copy with a new id from LastMessageId,
                            // incremented under the lock so that ids rise across all sessions; the
                            // data dictionary is shared, not copied. A Created left at its default
                            // is replaced by the current UTC time, so MessageCleanup can age the
                            // message.
                            session.Messages.Add(new Definitions.Custom.Message(++Hub.LastMessageId, message.MessageTypeName,
                                message.Created == default(DateTime) ? DateTime.UtcNow : message.Created, message.Data));
                            created++;
                        }
                    }
                }
                // One pulse after the whole batch wakes every waiting CheckForMessages, even when
                // nothing was queued. Each call rechecks its own queue and waits again if the
                // queue is still empty.
                Monitor.PulseAll(Hub.Lock);
            }
            return created;
        }

        /// <summary>
        /// Hands the session its queued messages, waiting up to the given time for the first one.
        /// </summary>
        public IEnumerable<Definitions.Custom.Message> CheckForMessages(Guid sessionID, int millisecsToWaitForMsgs)
        {
            // Read before the lock because the context belongs to the thread. With no context, the
            // messages are returned without logging.
            ServiceContext context = ServiceContext.Current;
            lock (Hub.Lock)
            {
                HubSession session = Hub.GetSession(sessionID);
                // A negative wait counts as zero, so the call returns at once with whatever is
                // queued.
                DateTime end = DateTime.UtcNow.AddMilliseconds(Math.Max(0, millisecsToWaitForMsgs));
                TimeSpan left;
                // The loop ends when something is queued, the session is removed or the deadline
                // passes. Monitor.Wait releases the lock while waiting, so producers and other
                // callers carry on, and the remaining time is recomputed after each wake.
                while (session.Messages.Count == 0 && Hub.Sessions.ContainsKey(sessionID) && (left = end - DateTime.UtcNow) > TimeSpan.Zero)
                {
                    Monitor.Wait(Hub.Lock, left);
                }
                // Copying and then clearing hands each message out once, so a later check does not
                // see it again.
                List<Definitions.Custom.Message> messages = new List<Definitions.Custom.Message>(session.Messages);
                session.Messages.Clear();
                session.LastSeen = DateTime.UtcNow;
                if (context != null && context.MessageLogEnabled)
                {
                    foreach (Definitions.Custom.Message message in messages)
                    {
                        // Writes one line per message: the session id, the message id, the type,
                        // and the data as key=value pairs joined by commas.
                        TextLoggerBase.Current.WriteLine(context.MessageLogFileName, new[] { sessionID.ToString(), message.ID.ToString(), message.MessageTypeName,
                            string.Join(",", message.Data.Values.Select(d => d.Key + "=" + d.Value)) });
                    }
                }
                return messages;
            }
        }
    }
}

namespace VideoOS.SCH.Services.Interfaces.Native
{
    using VideoOS.SCH.Services.Business.Components;

    /// <summary>The hub's periodic work, which ServiceChannelTimers runs.</summary>
    public class BatchJob
    {
        public VideoOS.Management.Server.OperationStatus GetBatchJobDefinitions(out int sessionCleanupIntervalInSec, out int messageCleanupIntervalInSec,
            out int messageLifetimeInSec, out int sessionMsgIndicatorUpdateIntervalInMilSec, out bool isMessageWatchEnabled)
        {
            // Both cleanups are asked for every 60 seconds, and the message lifetime is given as
            // 300 seconds from Hub.MessageLifetime.
            sessionCleanupIntervalInSec = 60;
            messageCleanupIntervalInSec = 60;
            messageLifetimeInSec = (int)Hub.MessageLifetime.TotalSeconds;
            // Waiting calls are woken when a message is queued: no indicator timer is needed.
            sessionMsgIndicatorUpdateIntervalInMilSec = 0;
            isMessageWatchEnabled = true;
            return new VideoOS.Management.Server.OperationStatus { Status = VideoOS.Management.Server.OperationStatusEnum.Completed, Errors = new VideoOS.Management.Server.ErrorItem[0] };
        }

        /// <summary>Ends the sessions whose clients have not called for the session timeout.</summary>
        public void SessionCleanup()
        {
            lock (Hub.Lock)
            {
                // The ids are collected into a list first, because removing entries from a
                // dictionary while enumerating it would throw. A removed session's queued messages
                // go with it.
                foreach (Guid id in Hub.Sessions.Where(s => DateTime.UtcNow - s.Value.LastSeen > Hub.SessionTimeout).Select(s => s.Key).ToList())
                {
                    Hub.Sessions.Remove(id);
                }
            }
        }

        /// <summary>Drops the queued messages older than the message lifetime.</summary>
        public void MessageCleanup()
        {
            lock (Hub.Lock)
            {
                foreach (HubSession session in Hub.Sessions.Values)
                {
                    // Created values filled in by CreateMessages are UTC; ToUniversalTime takes a
                    // producer's value of unspecified kind as local time.
                    session.Messages.RemoveAll(m => DateTime.UtcNow - m.Created.ToUniversalTime() > Hub.MessageLifetime);
                }
            }
        }

        public void UpdateSessionMsgIndicator()
        {
            lock (Hub.Lock)
            {
                // Wakes every waiting CheckForMessages, so each rechecks its queue, its session
                // and its deadline; with no waiters it does nothing.
                Monitor.PulseAll(Hub.Lock);
            }
        }
    }
}
