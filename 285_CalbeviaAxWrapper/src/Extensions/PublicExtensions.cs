/*
 * Extension helpers that send event raising, cross-thread calls and disposal through logging. Each
 * FireEvent overload skips a null handler and otherwise forwards to LoggedInvoke, which logs the
 * call through Log, runs the delegate with DynamicInvoke, and on any failure logs the error and
 * rethrows it. The BeginInvoke and SafeInvoke families wrap ISynchronizeInvoke the same way, and
 * SafeInvoke marshals only when InvokeRequired is true. SafeDispose turns a failing Dispose into a
 * false result handed to a handler, which by default writes the error to Trace.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Calbevia.AxWrapper.Extensions
{
    public static class PublicExtensions
    {
        /// <summary>
        /// Computed on each access, and used only to name this class in the swallowed-error trace
        /// message.
        /// </summary>
        private static string ClassFullName
        {
            get { return typeof (PublicExtensions).FullName; }
        }

        /// <summary>
        /// Passes EventArgs.Empty as the arguments and returns the same handler, so a null handler
        /// yields null and calls can be chained.
        /// </summary>
        public static EventHandler FireEvent(this EventHandler handler, object sender)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, EventArgs.Empty);
            return handler;
        }

        public static EventHandler FireEvent(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        /// <summary>
        /// Because LoggedInvoke uses DynamicInvoke, an exception from a subscriber is logged and
        /// then reaches the caller wrapped in TargetInvocationException, and subscribers after the
        /// failing one are not called.
        /// </summary>
        public static EventHandler<TEventArgs> FireEvent<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e) where TEventArgs : EventArgs
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        public static ProgressChangedEventHandler FireEvent(this ProgressChangedEventHandler handler, object sender, ProgressChangedEventArgs e)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        public static RunWorkerCompletedEventHandler FireEvent(this RunWorkerCompletedEventHandler handler, object sender, RunWorkerCompletedEventArgs e)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        public static System.Windows.Forms.KeyEventHandler FireEvent(this System.Windows.Forms.KeyEventHandler handler, object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        public static System.Windows.Forms.MouseEventHandler FireEvent(this System.Windows.Forms.MouseEventHandler handler, object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (handler != null)
                handler.LoggedInvoke(sender, e);
            return handler;
        }

        /// <summary>
        /// Passes an empty argument array because Action takes no parameters, and returns at once
        /// with the IAsyncResult from the target.
        /// </summary>
        public static IAsyncResult BeginInvoke(this ISynchronizeInvoke invokable, Action action)
        {
            return invokable.LoggedBeginInvoke(action, new object[0]);
        }
        /// <summary>
        /// The argument travels through the params array, so a null arg becomes a one-element array
        /// holding null.
        /// </summary>
        public static IAsyncResult BeginInvoke<T>(this ISynchronizeInvoke invokable, Action<T> action, T arg)
        {
            return invokable.LoggedBeginInvoke(action, arg);
        }

        /// <summary>
        /// A null method is rejected inside the try, so it is logged like any other failure before
        /// it is rethrown. Only the queueing step is covered: errors thrown when the queued
        /// delegate later runs are not caught here.
        /// </summary>
        public static IAsyncResult LoggedBeginInvoke(this ISynchronizeInvoke invokable, Delegate method, params object[] args)
        {
            try
            {
                if(method == null)
                    throw new ArgumentNullException("method");
                Log.WriteHandlerInvoke(method, args);
                return invokable.BeginInvoke(method, args);
            }
            catch(Exception ex)
            {
                Log.WriteHandlerInvokeError(ex, method, args);
                // The bare throw keeps the original stack trace after the error is logged.
                throw;
            }
        }

        /// <summary>
        /// Runs the delegate synchronously on the calling thread. The result is the delegate's
        /// return value, or null for a void delegate.
        /// </summary>
        public static object LoggedInvoke(this Delegate method, params object[] args)
        {
            try
            {
                if(method == null)
                    throw new ArgumentNullException("method");
                Log.WriteHandlerInvoke(method, args);
                return method.DynamicInvoke(args);
            }
            catch(Exception ex)
            {
                Log.WriteHandlerInvokeError(ex, method, args);
                throw;
            }
        }

        /// <summary>
        /// Uses TraceSwallowedException, so a failure only reaches Trace and the call returns
        /// false.
        /// </summary>
        public static bool SafeDispose(this IDisposable self)
        {
            return self.SafeDispose(TraceSwallowedException, null);
        }

        public static bool SafeDispose(this IDisposable self, DisposeExceptionHandler exceptionHandler)
        {
            return self.SafeDispose(exceptionHandler, null);
        }

        /// <summary>
        /// The handler is checked before the target, so a null handler throws even when self is
        /// null. A null self returns false without calling anything, and true means Dispose
        /// returned normally.
        /// </summary>
        public static bool SafeDispose(this IDisposable self, DisposeExceptionHandler exceptionHandler, object userObject)
        {
            if(exceptionHandler == null)
                throw new ArgumentNullException("exceptionHandler");
            if(self == null)
                return false;
            try
            {
                // The Log.Verbose check skips the WriteLine call when verbose logging is off.
                if(Log.Verbose) Log.WriteLine("Disposing object: {0}", self);
                self.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                // An exception thrown by the handler itself is not caught and propagates to the
                // caller.
                exceptionHandler(self, ex, userObject);
                return false;
            }
        }

        public static void SafeInvoke(this ISynchronizeInvoke invokable, Action action)
        {
            invokable.SafeInvoke((Delegate)action, new object[0]);
        }

        /// <summary>
        /// The cast to Delegate is needed: without it, the call with (action, arg) would bind to
        /// this same generic overload and recurse forever. The same holds for the overloads below.
        /// </summary>
        public static void SafeInvoke<T>(this ISynchronizeInvoke invokable, Action<T> action, T arg)
        {
            invokable.SafeInvoke((Delegate)action, arg);
        }

        public static void SafeInvoke<T1, T2>(this ISynchronizeInvoke invokable, Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            invokable.SafeInvoke((Delegate)action, arg1, arg2);
        }

        public static void SafeInvoke<T1, T2, T3>(this ISynchronizeInvoke invokable, Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            invokable.SafeInvoke((Delegate)action, arg1, arg2, arg3);
        }

        /// <summary>
        /// The untyped result from the general overload is cast back to TResult. A null result with
        /// a value-type TResult throws here.
        /// </summary>
        public static TResult SafeInvoke<TResult>(this ISynchronizeInvoke invokable, Func<TResult> func)
        {
            return (TResult)invokable.SafeInvoke((Delegate)func, new object[0]);
        }

        public static TResult SafeInvoke<T1, TResult>(this ISynchronizeInvoke invokable, Func<T1, TResult> func, T1 arg1)
        {
            return (TResult)invokable.SafeInvoke((Delegate)func, arg1);
        }

        public static TResult SafeInvoke<T1, T2, TResult>(this ISynchronizeInvoke invokable, Func<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            return (TResult)invokable.SafeInvoke((Delegate)func, arg1, arg2);
        }

        public static TResult SafeInvoke<T1, T2, T3, TResult>(this ISynchronizeInvoke invokable, Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3)
        {
            return (TResult)invokable.SafeInvoke((Delegate)func, arg1, arg2, arg3);
        }

        /// <summary>
        /// Uses a blocking Invoke only when InvokeRequired is true; otherwise the delegate is
        /// called directly on the current thread. For example, a call from a worker thread on a
        /// Control created on the UI thread waits until the UI thread has run the delegate, then
        /// returns its result.
        /// </summary>
        public static object SafeInvoke(this ISynchronizeInvoke invokable, Delegate method, params object[] args)
        {
            try
            {
                if(method == null)
                    throw new ArgumentNullException("method");
                Log.WriteHandlerInvoke(method, args);
                if(invokable.InvokeRequired)
                    return invokable.Invoke(method, args);
                else
                    return method.DynamicInvoke(args);
            }
            catch(Exception ex)
            {
                Log.WriteHandlerInvokeError(ex, method, args);
                throw;
            }
        }

        /// <summary>
        /// Matches the DisposeExceptionHandler signature so it can serve as the default handler;
        /// sender and userObject are ignored.
        /// </summary>
        private static void TraceSwallowedException(IDisposable sender, Exception exception, object userObject)
        {
            Trace.TraceError("Error swallowed in {0}.SafeDispose: {1}", ClassFullName, exception);
        }
    }
}
