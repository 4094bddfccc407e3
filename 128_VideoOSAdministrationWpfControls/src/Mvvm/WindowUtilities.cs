/*
 * Lets a view model close a Window, and approve or veto a close the user starts, through an
 * IWindowCloseHandler attached to the window. Attaching stores a CloseHandlerTag in the handler's
 * Tag, which holds the window weakly plus an IsClosing flag, and hooks both the handler's
 * CloseRequested event and the window's Closing event. A close the handler requests runs on the
 * window's thread with the flag raised, so the Closing handler lets it through. A close from
 * anywhere else must pass ConfirmClose first, and in both paths DialogResult is set from
 * ComputeDialogResult when the window allows it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    public static class WindowUtilities
    {
        public static readonly DependencyProperty CloseHandlerProperty =
            DependencyProperty.RegisterAttached(
                "CloseHandler",
                typeof(IWindowCloseHandler),
                typeof(WindowUtilities),
                new FrameworkPropertyMetadata(null, OnWinowCloseHandlerChanged));

        public static void SetCloseHandler(DependencyObject element, IWindowCloseHandler value)
        {
            if ((element as Window) == null)
            {
                throw new System.ArgumentException("Close handler can be set only on Window object", "element");
            }
            element.SetValue(CloseHandlerProperty, value);
        }

        public static IWindowCloseHandler GetCloseHandler(DependencyObject element)
        {
            if ((element as Window) == null)
            {
                throw new System.ArgumentException("Close handler can be set only on Window object", "element");
            }
            return (IWindowCloseHandler)element.GetValue(CloseHandlerProperty);
        }

        private static void OnWinowCloseHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as Window;

            if (window == null)
            {
                throw new System.ArgumentException("Close handler can be set only on Window object", "d");
            }
            // The previous handler is fully detached, including its Tag, so it can no longer reach
            // this window.
            if (e.OldValue != null)
            {
                var oldHandler = (IWindowCloseHandler)e.OldValue;
                oldHandler.Tag = null;
                oldHandler.CloseRequested -= OnHandlerCloseRequested;
                window.Closing -= OnWindowClosing;
            }

            if (e.NewValue == null)
            {
                return;
            }

            var newHandler = (IWindowCloseHandler)e.NewValue;
            newHandler.Tag = new CloseHandlerTag(window);
            newHandler.CloseRequested += OnHandlerCloseRequested;
            window.Closing += OnWindowClosing;
        }

        private static void OnWindowClosing(object sender, CancelEventArgs e)
        {
            var w = (Window)sender;
            var handler = GetCloseHandler(w);


            var tag = (CloseHandlerTag)handler.Tag;
            // IsClosing is set only while CloseWindow runs, which means the handler itself asked
            // for this close, so confirmation is skipped.
            if (tag.IsClosing)
            {
                return;
            }

            var interopHelper = new WindowInteropHelper(w);
            // ConfirmClose gets the window's native handle. A false result cancels the close and
            // leaves the window open.
            if (handler.ConfirmClose(interopHelper.Handle))
            {
                SafeSetDialogResult(w, handler.ComputeDialogResult());
            }
            else
            {
                e.Cancel = true;
            }
        }

        private static void OnHandlerCloseRequested(object sender, System.EventArgs e)
        {
            var handler = (IWindowCloseHandler)sender;
            // A missing tag means the handler is no longer attached, and a null Window means the
            // window has been collected.
            var tag = (CloseHandlerTag)handler.Tag;
            if (tag == null)
            {
                return;
            }

            var window = tag.Window;
            if (window == null)
            {
                return;
            }

            // The result is computed on the calling thread. When the call comes from another
            // thread, Dispatcher.Invoke then runs the close synchronously on the window's thread.
            var result = handler.ComputeDialogResult();
            if (window.Dispatcher.CheckAccess())
            {
                CloseWindow(window, result, tag);
            }
            else
            {
                window.Dispatcher.Invoke(() => CloseWindow(window, result, tag));
            }
        }

        private static void CloseWindow(Window w, bool? dialogResult, CloseHandlerTag tag)
        {
            // The flag is raised before Close so the Closing event that Close fires is recognized
            // as handler-initiated. The finally block lowers it even if setting the result or
            // closing throws.
            tag.IsClosing = true;
            try
            {
                SafeSetDialogResult(w, dialogResult);
                w.Close();
            }
            finally
            {
                tag.IsClosing = false;
            }
        }

        private static void SafeSetDialogResult(Window window, bool? result)
        {
            try
            {
                window.DialogResult = result;
            }
            catch (InvalidOperationException)
            {
                // Setting the dialog result should not break the calling code in the case the window is not modal.
            }
        }

        private class CloseHandlerTag
        {
            /// <summary>
            /// The reference is weak so the handler, which may outlive the window, does not keep it
            /// alive.
            /// </summary>
            private readonly WeakReference<Window> m_windowWeakReference;

            public CloseHandlerTag(Window window)
            {
                m_windowWeakReference = new WeakReference<Window>(window);
                IsClosing = false;
            }

            public Window Window
            {
                get
                {
                    Window w;
                    if (!m_windowWeakReference.TryGetTarget(out w))
                    {
                        return null;
                    }
                    return w;
                }
            }

            public bool IsClosing { get; set; }
        }
    }
}
