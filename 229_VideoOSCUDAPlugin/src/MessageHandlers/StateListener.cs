/*
 * Builds a StateHandler for the master site and exposes its added or replaced states as an
 * observable of IState. The handler and observable are created only on the first Start; later
 * calls just restart the same handler. Stop and Close both stop it but keep it for reuse.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using VideoOS.Common.State;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class StateListener
    {
        public StateListener(ILogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Null until the first Start call, so read it only after Start.
        /// </summary>
        public IObservable<IState> StateObservable { get; private set; }

        private StateHandler StateHandler { get; set; }

        private ILogger Logger { get; set; }

        public void Start()
        {
            if (StateHandler == null)
            {
                LoginSettings serverLoginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite.ObjectId);
                StateHandler = new StateHandler(serverLoginSettings.UriCorporate, 1, EnvironmentManager.Instance.LoginNetworkCredential, Logger);


                // Rx attaches the CollectionChanged handler when something subscribes, not at this
                // point.
                var eventObservable = Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    ev => new NotifyCollectionChangedEventHandler(ev.Invoke),
                    ev => StateHandler.ObservableStatesCollection.CollectionChanged += ev,
                    ev => StateHandler.ObservableStatesCollection.CollectionChanged -= ev);

                // Remove, Move and Reset notifications are dropped, and each new item is emitted
                // as its own IState.
                StateObservable =
                    eventObservable.Where<EventPattern<NotifyCollectionChangedEventArgs>>(sc => sc.EventArgs.Action == NotifyCollectionChangedAction.Add || sc.EventArgs.Action == NotifyCollectionChangedAction.Replace).SelectMany<EventPattern<NotifyCollectionChangedEventArgs>, IState>((Func<EventPattern<NotifyCollectionChangedEventArgs>, IEnumerable<IState>>)
                        (sc => Enumerable.Cast<IState>(sc.EventArgs.NewItems)));
            }

            // Runs on every call, so Start after Stop resumes with the same handler and
            // observable.
            StateHandler.Start();
        }

        public void Stop()
        {
            if (StateHandler != null)
            {
                StateHandler.Stop();
            }
        }

        public void Close()
        {
            if (StateHandler != null)
            {
                StateHandler.Stop();
            }
        }
    }
}
