using System;
using System.Threading;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.Utils.Threading
{
    /// <summary>
    /// Runs work on a dispatcher's thread: at once when the caller is already on it, else through the
    /// dispatcher; and starts dispatchers of their own on background threads.
    /// </summary>
    public static class DispatcherExtension
    {
        /// <summary>
        /// Calls <paramref name="action"/> now when on the dispatcher's thread, else invokes it there and waits.
        /// </summary>
        public static void InvokeOrCall(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// Calls <paramref name="method"/> now when on the dispatcher's thread, else invokes it there at
        /// <paramref name="priority"/> and waits.
        /// </summary>
        public static void InvokeOrCall(this Dispatcher dispatcher, Delegate method, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (dispatcher.CheckAccess())
                method.DynamicInvoke();
            else
                dispatcher.Invoke(method, priority);
        }

        /// <summary>
        /// Calls <paramref name="method"/> with <paramref name="args"/> now when on the dispatcher's thread, else invokes
        /// it there and waits; gives its result.
        /// </summary>
        public static object InvokeOrCall(this Dispatcher dispatcher, Delegate method, params object[] args)
        {
            if (dispatcher.CheckAccess())
                return method.DynamicInvoke(args);
            return dispatcher.Invoke(method, args);
        }

        /// <summary>
        /// Calls <paramref name="method"/> with <paramref name="args"/> now when on the dispatcher's thread, else invokes
        /// it there at <paramref name="priority"/> and waits; gives its result.
        /// </summary>
        public static object InvokeOrCall(this Dispatcher dispatcher, Delegate method, DispatcherPriority priority, params object[] args)
        {
            if (dispatcher.CheckAccess())
                return method.DynamicInvoke(args);
            return dispatcher.Invoke(method, priority, args);
        }

        /// <summary>
        /// Calls <paramref name="action"/> now when on the dispatcher's thread, else queues it there without waiting.
        /// </summary>
        public static void BeginInvokeOrCall(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Queues <paramref name="action"/> on the dispatcher.
        /// </summary>
        public static DispatcherOperation BeginInvoke(Dispatcher dispatcher, Action action)
        {
            return dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Queues <paramref name="action"/> with its argument on the dispatcher.
        /// </summary>
        /// <summary>
        /// Runs the action now when on the dispatcher's thread, else at the given priority, waiting for it (the form that
        /// names the priority first, as 223's map calls it).
        /// </summary>
        public static void InvokeOrCall(this Dispatcher dispatcher, DispatcherPriority priority, Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action, priority);
        }

        /// <summary>
        /// Queues the action on the dispatcher at the given priority.
        /// </summary>
        public static DispatcherOperation BeginInvoke(Dispatcher dispatcher, DispatcherPriority priority, Action action)
        {
            return dispatcher.BeginInvoke(action, priority);
        }

        public static DispatcherOperation BeginInvoke<T>(this Dispatcher dispatcher, Action<T> action, T argument)
        {
            return dispatcher.BeginInvoke(action, argument);
        }

        /// <summary>
        /// Starts a background thread named <paramref name="name"/> that runs a dispatcher of its own, and
        /// returns that dispatcher once it runs. It ends with the process or when the dispatcher is shut down.
        /// </summary>
        public static Dispatcher Create(string name)
        {
            Dispatcher dispatcher = null;
            using (var started = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    dispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                })
                {
                    Name = name,
                    IsBackground = true
                };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                started.Wait();
            }

            return dispatcher;
        }
    }
}
