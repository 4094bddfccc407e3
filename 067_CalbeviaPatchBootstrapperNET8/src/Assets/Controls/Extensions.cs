/*
 * Runs an action on the thread that owns a WPF object, calling it directly when already there and
 * otherwise blocking on Dispatcher.Invoke until it finishes.
 */
using System;
using System.Windows.Threading;

namespace Calbevia.Patch.Bootstrapper.NET8.Assets.Controls;

internal static class Extensions
{
    public static void Invoke(this DispatcherObject dispatcherObject, Action invokeAction)
    {
        if (dispatcherObject is null)
            throw new ArgumentNullException(nameof(dispatcherObject));

        if (invokeAction is null)
            throw new ArgumentNullException(nameof(invokeAction));

        if (dispatcherObject.Dispatcher.CheckAccess())
            invokeAction();
        else
            dispatcherObject.Dispatcher.Invoke(invokeAction);
    }
}
