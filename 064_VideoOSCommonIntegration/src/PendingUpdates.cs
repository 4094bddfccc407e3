using System;
using System.Collections;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Raised once for each resource when a response arrives for a request token.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        private Guid _token;
        private Guid _id;
        private Type _type;
        private ResponseBase _response;
        private bool _hasCommandsPending;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="token">Token</param>
        ///<param name="id">ID</param>
        ///<param name="type">Message type</param>
        ///<param name="response">Response</param>
        ///<param name="hasCommandsPending">Has pending command</param>
        public UpdateEventArgs(Guid token, Guid id, Type type, ResponseBase response, bool hasCommandsPending)
        {
            _token = token;
            _id = id;
            _type = type;
            _response = response;
            _hasCommandsPending = hasCommandsPending;
        }

        ///<summary>
        ///ID of the resource
        ///</summary>
        public Guid ID
        {
            get { return _id; }
        }

        ///<summary>
        ///Request token
        ///</summary>
        public Guid Token
        {
            get { return _token; }
        }

        ///<summary>
        ///Type
        ///</summary>
        public Type Type
        {
            get { return _type; }
        }

        ///<summary>
        ///Response of the request
        ///</summary>
        public ResponseBase Response
        {
            get { return _response; }
        }

        /// <summary>
        /// True when other tokens were still pending for the same resource when this event was
        /// created.
        /// </summary>
        public bool HasCommandsPending
        {
            get { return _hasCommandsPending; }
        }
    }

    /// <summary>
    /// Raised when a request for one resource is registered under a token.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        private Guid _token;
        private Guid _id;
        private Type _type;
        private bool _hasCommandsPending;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="token">Token</param>
        ///<param name="id">Resource ID</param>
        ///<param name="type">Message type</param>
        ///<param name="hasCommandsPending">Has pending command</param>
        public RequestEventArgs(Guid token, Guid id, Type type, bool hasCommandsPending)
        {
            _token = token;
            _id = id;
            _type = type;
            _hasCommandsPending = hasCommandsPending;
        }

        ///<summary>
        ///ID of the resource
        ///</summary>
        public Guid ID
        {
            get { return _id; }
        }

        ///<summary>
        ///Request token
        ///</summary>
        public Guid Token
        {
            get { return _token; }
        }

        ///<summary>
        ///Type
        ///</summary>
        public Type Type
        {
            get { return _type; }
        }

        /// <summary>
        /// True when more than one token, this one included, is pending for the resource.
        /// </summary>
        public bool HasCommandsPending
        {
            get { return _hasCommandsPending; }
        }

    }

    /// <summary>
    /// Tracks requests that are still in flight: each token maps to a table of resource ID and
    /// expected response type. A response completes every resource under its token at once.
    /// </summary>
    public class PendingUpdates
    {
        /// <summary>
        /// Custom accessors guard each event with its own lock object.
        /// </summary>
        event EventHandler<UpdateEventArgs> _updateCompleted;
        event EventHandler<RequestEventArgs> _requestSent;

        object _updateCompletedEventLock = new object();
        object _requestSentEventLock = new object();

        private Hashtable _commands = new Hashtable();
        /// <summary>
        /// This static counter is increased without a lock, so instances created at the same time
        /// on different threads can receive the same number.
        /// </summary>
        static int _instanceCounter;
        private int _instance;

        /// <summary>
        /// Constructor
        /// </summary>
        public PendingUpdates()
        {
            _instance = _instanceCounter = _instanceCounter + 1;
        }

        /// <summary>
        /// Wnhen an update has completed for all identifiers in the request group
        /// </summary>
        public event EventHandler<UpdateEventArgs> UpdateCompleted
        {
            add
            {

                lock (_updateCompletedEventLock)
                {
                    _updateCompleted += value;
                }
            }
            remove
            {
                lock (_updateCompletedEventLock)
                {
                    _updateCompleted -= value;
                }
            }
        }

        /// <summary>
        /// When an request with a specific identifier has been sent out (make sure to register the handler AFTER the team id has been generated)
        /// </summary>
        public event EventHandler<RequestEventArgs> RequestSent
        {
            add
            {
                lock (_requestSentEventLock)
                {
                    _requestSent += value;
                }
            }
            remove
            {
                lock (_requestSentEventLock)
                {
                    _requestSent -= value;
                }
            }
        }

        /// <summary>
        /// Callback
        /// </summary>
        /// <param name="args">Update information</param>
        protected virtual void OnUpdateCompleted(UpdateEventArgs args)
        {
            EventHandler<UpdateEventArgs> handler;
            lock (_updateCompletedEventLock)
            {
                // A copy of the delegate is taken under the lock and invoked outside it, so a
                // handler that adds or removes handlers cannot deadlock.
                handler = _updateCompleted;
            }

            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Callback
        /// </summary>
        /// <param name="args">Request information</param>
        protected virtual void OnRequestSent(RequestEventArgs args)
        {
            EventHandler<RequestEventArgs> handler;
            lock (_requestSentEventLock)
            {
                handler = _requestSent;
            }

            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Number of pending requests for the specified identifier
        /// </summary>
        /// <param name="id">Resource identifier</param>
        /// <returns>Number of pending requests</returns>
        public int NumberOfCommandsPending(Guid id)
        {
            int count = 0;
            lock (_commands)
            {
                // Counts how many tokens have a request for id. Each token counts at most once
                // because its inner table keys are unique.
                foreach (Hashtable teams in _commands.Values)
                {
                    if (teams.ContainsKey(id))
                        count++;
                }
            }
            return count;
        }


        /// <summary>
        /// Add/insert a new request for the specified identifier
        /// </summary>
        /// <param name="token">Request identifier</param>
        /// <param name="id">Indicates the id of the resource the request is for</param>
        /// <param name="t">Indicates the type of the response on the request so that callback receivers can cast the response object to the right type</param>
        public void Add(Guid token, Guid id, Type t)
        {
            Hashtable group;
            lock (_commands)
            {
                group = _commands[token] as Hashtable;
                if (group == null)
                {
                    group = new Hashtable();
                    // The first request for a token creates its group.
                    _commands.Add(token, group);
                }
                // Throws if the same token already has this resource ID.
                group.Add(id, t);
            }
            // Raised after the lock is released. The count includes the request just added, so ">
            // 1" means other requests are pending too.
            OnRequestSent(new RequestEventArgs(token, id, t, NumberOfCommandsPending(id) > 1));
        }

        /// <summary>
        /// Add/insert a new request response (the result)
        /// </summary>
        /// <param name="response">Response message (the result)</param>
        public void AddResponse(ResponseBase response)
        {
            ArrayList updateList = new ArrayList();
            lock (_commands)
            {
                Hashtable group = _commands[response.Token] as Hashtable;
                if (group != null)
                {
                    foreach (DictionaryEntry de in group)
                    {
                        // The pending count is computed while this token is still registered, so
                        // it includes this token itself.
                        updateList.Add(new UpdateEventArgs(response.Token, (Guid) de.Key, (Type) de.Value, response, NumberOfCommandsPending((Guid) de.Key) > 1));
                    }
                    group.Clear();
                }
                // The token is removed even when it was unknown, so a duplicate response has no
                // effect.
                _commands.Remove(response.Token);
            }
            // Handlers are called outside the lock so they can call Add or AddResponse without
            // deadlocking.
            foreach (UpdateEventArgs item in updateList)
            {
                OnUpdateCompleted(item);
            }
        }

    }
}
