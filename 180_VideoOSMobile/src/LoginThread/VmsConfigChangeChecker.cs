/*
 * Keeps one change handler per pair of notification type and message id and drives them all
 * together. GetHandler creates a handler on first request and returns its event-handler list for
 * subscribers. Initialize and Denitialize register or unregister every handler. Process has to be
 * called repeatedly by the owner to deliver pending changes to subscribers. VmsConfigChangeChecker
 * is the singleton that exposes three change events.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.LoginThread
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class VmsChangeChecker
    {
        private bool _initialized;

        public enum NotificationType
        {
            Receiver,
            Communicatior
        }

        public IItemManagerAddRemove<object, EventHandler> GetHandler(NotificationType notificationType, string messageId)
        {
            lock (_handlerLocker)
            {
                // The lookup uses both type and message id, so asking twice for the same pair
                // returns the same subscriber list.
                var tupple = _handlers.Find(tuple => tuple.Item1 == notificationType && tuple.Item2.MessageId == messageId);
                if (tupple == null)
                {
                    tupple = new Tuple<NotificationType, IVmsChangeHandler>(notificationType, CreateHandler(notificationType, messageId));
                    _handlers.Add(tupple);
                    // A handler added after Initialize is registered at once, while one added
                    // earlier is registered when Initialize runs.
                    if (_initialized)
                    {
                        tupple.Item2.Initialize();
                    }
                }
                return tupple.Item2.EventHandlers;
            }
        }

        private IVmsChangeHandler CreateHandler(NotificationType notificationType, string messageId)
        {
            switch (notificationType)
            {
                case NotificationType.Receiver:
                    return new VmsChangeHandlerReceiver(messageId);
                case NotificationType.Communicatior:
                    return new VmsChangeHandlerCommunication(messageId);
            }
            // Reached only for a NotificationType value that has no case.
            throw new System.NotImplementedException();
        }

        private readonly List<Tuple<NotificationType, IVmsChangeHandler>> _handlers = new List<Tuple<NotificationType, IVmsChangeHandler>>();
        private readonly object _handlerLocker = new object();

        public void Initialize()
        {
            Log.TraceBegin();
            _initialized = true;
            Iterate(iVmsChangeHandler => iVmsChangeHandler.Initialize());
            Log.TraceEnd();
        }

        public void Denitialize()
        {
            Log.TraceBegin();
            _initialized = false;
            Iterate(iVmsChangeHandler => iVmsChangeHandler.Denitialize());
            Log.TraceEnd();
        }

        public void Process()
        {
            Iterate(iVmsChangeHandler => iVmsChangeHandler.Process());
        }

        private void Iterate(Action<IVmsChangeHandler> action)
        {
            // Uses the same lock as GetHandler, so the list cannot change while it is being
            // iterated.
            lock (_handlerLocker)
            {
                _handlers.ForEachCatched(tuple => action(tuple.Item2));
            }
        }
    }

    public class VmsConfigChangeChecker : VmsChangeChecker
    {
        public static VmsConfigChangeChecker Instance { get; } = new VmsConfigChangeChecker();

        private VmsConfigChangeChecker()
        {
        }

        /// <summary>
        /// Each property calls GetHandler, so the first read creates the handler and, if the
        /// checker is already initialized, registers it.
        /// </summary>
        public IItemManagerAddRemove<object, EventHandler> VmsConfigurationChanged => GetHandler(NotificationType.Communicatior, MessageId.System.SystemConfigurationChangedIndication);

        public IItemManagerAddRemove<object, EventHandler> MsConfigurationChanged => GetHandler(NotificationType.Receiver, "Server.ConfigurationChangedIndication");

        public IItemManagerAddRemove<object, EventHandler> VmsLicenseChanged => GetHandler(NotificationType.Receiver, MessageId.System.LicenseChangedIndication);
    }
}
