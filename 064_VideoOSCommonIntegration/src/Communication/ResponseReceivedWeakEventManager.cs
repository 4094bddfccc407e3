/*
 * Lets listeners subscribe to the ResponseReceived event of an IServerCommandResponse through
 * WPF's WeakEventManager, so the subscription alone does not keep the listener alive. AddHandler
 * and RemoveHandler reject null arguments, then go through CurrentManager, which creates and
 * registers this type's manager on first use. The base class calls StartListening when a source
 * gains its first handler and StopListening when it loses its last, so each source is hooked to
 * OnResponseReceived once. Each raised event is then passed by DeliverEvent to the handlers that
 * are still alive.
 */
using System;
using System.Windows;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Communication
{
    public class ResponseReceivedWeakEventManager : WeakEventManager
    {
        private ResponseReceivedWeakEventManager()
        {
        }

        /// <summary>
        /// Add ResponseReceived event handler to IServerCommandResponse instance
        /// </summary>
        public static void AddHandler(IServerCommandResponse source, EventHandler<ResponseReceivedEventArgs> handler)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            CurrentManager.ProtectedAddHandler(source, handler);
        }

        /// <summary>
        /// Remove ResponseReceived event handler from IServerCommandResponse instance
        /// </summary>
        public static void RemoveHandler(IServerCommandResponse source, EventHandler<ResponseReceivedEventArgs> handler)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            CurrentManager.ProtectedRemoveHandler(source, handler);
        }

        #region Private methods

        /// <summary>
        /// GetCurrentManager returns null before the first registration, so the instance is created
        /// here and stored with SetCurrentManager. The constructor is private, so this is the only
        /// place an instance is made.
        /// </summary>
        private static ResponseReceivedWeakEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(ResponseReceivedWeakEventManager);
                var manager = (ResponseReceivedWeakEventManager)GetCurrentManager(managerType);
                if (manager == null)
                {
                    manager = new ResponseReceivedWeakEventManager();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        #endregion

        #region Private and protected members

        ///<inheritdoc cref="WeakEventManager" />
        protected override ListenerList NewListenerList()
        {
            // A typed list lets the base class store the EventHandler<ResponseReceivedEventArgs>
            // delegates passed to ProtectedAddHandler.
            return new ListenerList<ResponseReceivedEventArgs>();
        }

        ///<inheritdoc cref="WeakEventManager" />
        protected override void StartListening(object source)
        {
            ((IServerCommandResponse)source).ResponseReceived += OnResponseReceived;
        }

        ///<inheritdoc cref="WeakEventManager" />
        protected override void StopListening(object source)
        {
            ((IServerCommandResponse)source).ResponseReceived -= OnResponseReceived;
        }

        #endregion

        private void OnResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
