using System;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Reactive
{
    /// <summary>
    /// A utility class to let subscribers unsubscribe by disposing this class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class Unsubscriber<T> : IDisposable
    {
        private readonly Action<IObserver<T>> _unsubscribeAction;
        private readonly IObserver<T> _observer;

        /// <summary>
        /// Both arguments are required; the action is normally the owning observable's remove
        /// method.
        /// </summary>
        public Unsubscriber([NotNull] Action<IObserver<T>> unsubscribeAction, [NotNull] IObserver<T> observer)
        {
            unsubscribeAction.NullCheck(nameof(unsubscribeAction));
            observer.NullCheck(nameof(observer));

            _unsubscribeAction = unsubscribeAction;
            _observer = observer;
        }

        /// <summary>
        /// Disposing this class will remove the observer from the observable to which it subsribes
        /// </summary>
        public void Dispose()
        {
            // Calls the remove action each time, so disposing twice tries to remove the same
            // observer twice.
            _unsubscribeAction(_observer);
        }
    }
}
