using System;
using System.ComponentModel;
using System.Reactive.Linq;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Extensions on property change notifiers
    /// </summary>
    public static class NotificationExtensions
    {
        /// <summary>
        /// Emit any change for the given notifier
        /// </summary>
        /// <typeparam name="T">Type defining the scope of the changes to intercept</typeparam>
        /// <param name="source">source to subscribe on notification</param>
        /// <returns>Standard observable with generic type T</returns>
        public static IObservable<T> OnAnyPropertyChanges<T>(this T source)
            where T : INotifyPropertyChanged
        {
            // Nothing is attached until subscription. Each subscriber adds its own handler, which
            // is removed on dispose. The source itself is emitted, so the changed property's name
            // is not passed on.
            var observable = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
            handler => new PropertyChangedEventHandler(handler.Invoke),
            h => source.PropertyChanged += h, h => source.PropertyChanged -= h).Select(a => source);
            return observable;
        }
    }
}
