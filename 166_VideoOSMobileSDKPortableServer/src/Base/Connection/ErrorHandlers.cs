/*
 * Keeps a list of `EventHandler` subscribers for each error code and calls them when
 * `ProcessError` reports that code. Each handler gets an `ErrorHandlersArgs` that carries the code
 * together with the request and response entries involved. Subscribing the same handler twice adds
 * it twice, so it runs twice for each error. The class does no locking of its own.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    internal class ErrorHandlers : IErrorHandlers
    {
        /// <summary>
        /// A code has no key until its first subscription. Its list stays in the dictionary,
        /// possibly empty, after the last handler unsubscribes.
        /// </summary>
        private readonly Dictionary<ErrorCodes, List<EventHandler>> _eventHandlers =
            new Dictionary<ErrorCodes, List<EventHandler>>();

        #region IErrorHandlers implementation

        public void SubscribeToError(ErrorCodes errorCode, EventHandler errorHandler)
        {
            if (!_eventHandlers.ContainsKey(errorCode))
            {
                _eventHandlers.Add(errorCode, new List<EventHandler>());
            }
            // Duplicates are not checked, so the same handler can appear several times under one
            // code.
            _eventHandlers[errorCode].Add(errorHandler);
        }

        public void UnsubscribeFromError(ErrorCodes errorCode, EventHandler errorHandler)
        {
            var handlers = GetHandlers(errorCode);
            if (handlers != null && handlers.Contains(errorHandler))
            {
                // `List.Remove` removes only the first matching occurrence, so a handler
                // subscribed twice still runs once after a single unsubscribe.
                handlers.Remove(errorHandler);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when nothing was ever subscribed for the code. Both
        /// callers check for that.
        /// </summary>
        private List<EventHandler> GetHandlers(ErrorCodes errorCode)
        {
            List<EventHandler> handlers = null;
            if (_eventHandlers.ContainsKey(errorCode))
            {
                handlers = _eventHandlers[errorCode];
            }
            return handlers;
        }

        /// <summary>
        /// Codes without subscribers are ignored. An exception from one handler is logged with its
        /// message only, and the loop continues so that later handlers still run.
        /// </summary>
        public void ProcessError(ErrorCodes errorCode, CommunicationEntry request, CommunicationEntry response)
        {
            var handlers = GetHandlers(errorCode);
            if (handlers != null)
            {
                // A single args instance is shared by every handler called for this error.
                var args = new ErrorHandlersArgs(errorCode, request, response);
                foreach (var handler in handlers)
                {
                    try
                    {
                        handler.Invoke(this, args);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Log(LogContent.Error, "ErrorHandlers.ProcessError", ex.Message);
                    }
                }
            }
        }

        #endregion
    }

    public class ErrorHandlersArgs : EventArgs
    {
        public ErrorCodes ErrorCode { get; private set; }
        public CommunicationEntry Request { get; private set; }
        public CommunicationEntry Response { get; private set; }
        public ErrorHandlersArgs(ErrorCodes errorCode, CommunicationEntry request, CommunicationEntry response)
        {
            ErrorCode = errorCode;
            Request = request;
            Response = response;
        }
    }
}
