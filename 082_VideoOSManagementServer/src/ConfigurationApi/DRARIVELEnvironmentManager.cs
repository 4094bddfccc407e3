using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// This SDK environment sends log and exception output to the server trace; it always reports
    /// itself as logged on, and all messaging calls throw NotImplementedException.
    /// </summary>
    public class DRARIVELEnvironmentManager : EnvironmentManager
    {
        internal void Initialize()
        {
            Init();
        }

        internal DRARIVELEnvironmentManager()
        {
            // The constructor only logs; the caller must call Initialize before the instance is
            // used.
            GeminiTrace.Info(TraceType.General, "DRARIVEL Environment Initialized");
        }

        #region Abstract functions properties
        /// <summary>
        /// Get the environment type
        /// </summary>
        public override EnvironmentType EnvironmentType
        {
            get { return VideoOS.Platform.EnvironmentType.ManagementServer; }
        }

        /// <summary>
        /// Is the application logged in
        /// </summary>
        public override bool ApplicationLoggedOn
        {
            get { return true; }
        }

        /// <summary>
        /// List of MessageIds
        /// </summary>
        public override List<string> MessageIdList
        {
            // A new empty list is returned on each call, so changes to it are lost.
            get { return new List<string>(); }
        }

        /// <summary>
        /// Set to true to trace DRARIVEL function calls
        /// </summary>
        public override bool TraceFunctionCalls
        {
            // not supported
            get { return false; }
            // Setting this has no effect; the getter always returns false.
            set { }
        }

        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="nameOfClass">Name of calling class</param>
        /// <param name="error">Log as error</param>
        /// <param name="where">Function name</param>
        /// <param name="text">Log text</param>
        /// <param name="args">Message arguments (placeholders {0} {1}... in the log text)</param>
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args)
        {
            // The args array is not applied, so {0} placeholders in the text stay as they are in
            // the log.
            string mesg = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, nameOfClass);
            if (error)
                GeminiTrace.Error(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0} : {1}", mesg, text));
            else
                GeminiTrace.Info(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0} : {1}", mesg, text));
        }

        /// <summary>
        /// Log an exception
        /// </summary>
        /// <param name="where">Function name</param>
        /// <param name="exception">The exception</param>
        public override void ExceptionDialog(string where, Exception exception)
        {
            // The dialog overloads never show UI; they only log as errors through
            // ExceptionHandler.
            ExceptionHandler(where, exception);
        }

        /// <summary>
        /// Log an exception
        /// </summary>
        /// <param name="nameOfClass">Name of calling class</param>
        /// <param name="where">Function name</param>
        /// <param name="exception">The exception</param>
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception)
        {
            ExceptionHandler(nameOfClass + ":" + where, exception);
        }

        /// <summary>
        /// Log an exception
        /// </summary>
        /// <param name="where">Function name</param>
        /// <param name="exception">The exception</param>
        public override void ExceptionHandler(string where, Exception exception)
        {
            // Only the message is logged, not the stack trace or inner exception; a null exception
            // is logged as N/A.
            if (exception != null)
                GeminiTrace.Error(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0} Exception:{1}", where, exception.Message));
            else
                GeminiTrace.Error(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0} Exception (N/A)", where));
        }

        /// <summary>
        /// Log an exception
        /// </summary>
        /// <param name="nameOfClass">Name of calling class</param>
        /// <param name="where">Function name</param>
        /// <param name="exception">The exception</param>
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception)
        {
            if (exception != null)
                GeminiTrace.Error(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0}:{1} Exception:{2}", nameOfClass, where, exception.Message));
            else
                GeminiTrace.Error(TraceType.General, string.Format(CultureInfo.InvariantCulture, "{0}:{1} Exception (N/A)", nameOfClass, where));
        }
        /// <summary>
        /// Post a message to a FQID (the message will not wait for the replys)
        /// </summary>
        /// <param name="message">The message to be sent</param>
        /// <param name="destination">Destination FQID</param>
        /// <param name="sender" >The sender should be supplied - but can be null</param >
        public override void PostMessage(Message message, FQID destination, FQID sender)
        {
            // Messaging is not available in this environment; every messaging call throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Register a receiver for schema messages and event indications and event results. Messages and events are sent and received on a
        /// background thread, so the target thread will actually be the background thread (i.e. not the GUI Thread).
        /// </summary>
        /// <param name="messageReceiver">The messege receiver function</param>
        /// <param name="messageFilter">The messege filter</param>
        /// <returns>Registration token for unregistering</returns>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Send a message to a FQID and wait for the reply/replyies (default timeout for response 5 seconds)
        /// </summary>
        /// <param name="message">The message to be sent</param>
        /// <param name="destination">Destination FQID</param>
        /// <param name="sender" >The sender should be supplied - but can be null</param >
        /// <returns>The reply is returned in a collection (empty collection means no reply)</returns>
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unregister a registered receiver to avoid receiving schema messages and event notifications
        /// </summary>
        /// <param name="registeredReceiver">The registered receiver object obtained during registration</param>
        public override void UnRegisterReceiver(object registeredReceiver)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
