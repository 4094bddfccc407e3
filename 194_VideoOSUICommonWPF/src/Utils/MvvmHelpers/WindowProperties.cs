/*
 * Attached properties set on a Window so that window settings can be supplied from XAML or
 * bindings. Title, ResizeMode, ShowInTaskbar and Icon reuse Window's own dependency properties
 * through AddOwner, so on a Window they set the real values. MinHeight, MinWidth, MaxHeight,
 * MaxWidth, WindowStartupLocation and SizeToContent are separate attached properties with their
 * own defaults and no callbacks here. Three properties act on the window in change callbacks:
 * taskbar progress, the close button through the Win32 system menu, and cancelling Closing. Those
 * callbacks cast the target to Window and throw InvalidCastException for anything else.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shell;
using VideoOS.UI.Common.WPF;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    public class WindowProperties : DependencyObject
    {
        #region dependency properties

        /// <summary>
        /// AddOwner shares the identity of Window.TitleProperty, so on a Window, SetTitle is the
        /// same as setting Title.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = Window.TitleProperty.AddOwner(typeof(WindowProperties));

        public static string GetTitle(DependencyObject @object)
        {
            return (string)@object.GetValue(TitleProperty);
        }

        public static void SetTitle(DependencyObject @object, string value)
        {
            @object.SetValue(TitleProperty, value);
        }

        /// <summary>
        /// A new attached property, not FrameworkElement.MinHeight, with a default of 0.
        /// </summary>
        public static readonly DependencyProperty MinHeightProperty = DependencyProperty.RegisterAttached("MinHeight", typeof(double), typeof(WindowProperties), new PropertyMetadata(0D));
        public static double GetMinHeight(DependencyObject @object)
        {
            return (double)@object.GetValue(MinHeightProperty);
        }
        public static void SetMinHeight(DependencyObject @object, double value)
        {
            @object.SetValue(MinHeightProperty, value);
        }


        public static readonly DependencyProperty MinWidthProperty = DependencyProperty.RegisterAttached("MinWidth", typeof(double), typeof(WindowProperties), new PropertyMetadata(0D));

        public static double GetMinWidth(DependencyObject @object)
        {
            return (double)@object.GetValue(MinWidthProperty);
        }

        public static void SetMinWidth(DependencyObject @object, double value)
        {
            @object.SetValue(MinWidthProperty, value);
        }

        /// <summary>
        /// Positive infinity as the default means no upper limit.
        /// </summary>
        public static readonly DependencyProperty MaxHeightProperty = DependencyProperty.RegisterAttached("MaxHeight", typeof(double), typeof(WindowProperties), new PropertyMetadata(double.PositiveInfinity));



        public static double GetMaxHeight(DependencyObject @object)
        {
            return (double)@object.GetValue(MaxHeightProperty);
        }
        public static void SetMaxHeight(DependencyObject @object, double value)
        {
            @object.SetValue(MaxHeightProperty, value);
        }


        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.RegisterAttached("MaxWidth", typeof(double), typeof(WindowProperties), new PropertyMetadata(double.PositiveInfinity));

        public static double GetMaxWidth(DependencyObject @object)
        {
            return (double)@object.GetValue(MaxWidthProperty);
        }

        public static void SetMaxWidth(DependencyObject @object, double value)
        {
            @object.SetValue(MaxWidthProperty, value);
        }


        public static readonly DependencyProperty ResizeModeProperty = Window.ResizeModeProperty.AddOwner(typeof(WindowProperties));

        public static ResizeMode GetResizeMode(DependencyObject @object)
        {
            return (ResizeMode)@object.GetValue(ResizeModeProperty);
        }

        public static void SetResizeMode(DependencyObject @object, ResizeMode value)
        {
            @object.SetValue(ResizeModeProperty, value);
        }


        /// <summary>
        /// Default CenterOwner, unlike Window's own default of Manual.
        /// </summary>
        public static readonly DependencyProperty WindowStartupLocationProperty = DependencyProperty.RegisterAttached("WindowStartupLocation", typeof(WindowStartupLocation), typeof(WindowProperties), new PropertyMetadata(WindowStartupLocation.CenterOwner));

        public static WindowStartupLocation GetWindowStartupLocation(DependencyObject @object)
        {
            return (WindowStartupLocation)@object.GetValue(WindowStartupLocationProperty);
        }

        public static void SetWindowStartupLocation(DependencyObject @object, WindowStartupLocation value)
        {
            @object.SetValue(WindowStartupLocationProperty, value);
        }


        /// <summary>
        /// Default WidthAndHeight, unlike Window's own default of Manual.
        /// </summary>
        public static readonly DependencyProperty SizeToContentProperty = DependencyProperty.RegisterAttached("SizeToContent", typeof(SizeToContent), typeof(WindowProperties), new PropertyMetadata(SizeToContent.WidthAndHeight));

        public static SizeToContent GetSizeToContent(DependencyObject @object)
        {
            return (SizeToContent)@object.GetValue(SizeToContentProperty);
        }

        public static void SetSizeToContent(DependencyObject @object, SizeToContent value)
        {
            @object.SetValue(SizeToContentProperty, value);
        }

        public static readonly DependencyProperty ShowInTaskbarProperty = Window.ShowInTaskbarProperty.AddOwner(typeof(WindowProperties));

        public static bool GetShowInTaskbar(DependencyObject @object)
        {
            return (bool)@object.GetValue(ShowInTaskbarProperty);
        }

        public static void SetShowInTaskbar(DependencyObject @object, bool value)
        {
            @object.SetValue(ShowInTaskbarProperty, value);
        }


        /// <summary>
        /// Setting it assigns a new TaskbarItemInfo each time, which drops any overlay or progress
        /// value set on the old one.
        /// </summary>
        public static readonly DependencyProperty TaskbarIntermediateProgressStateProperty = DependencyProperty.RegisterAttached("TaskbarIntermediateProgressState", typeof(bool), typeof(WindowProperties), new UIPropertyMetadata(false, TaskbarIntermediateProgressStateChanged));

        private static void TaskbarIntermediateProgressStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var window = (Window)sender;
            // true shows the indeterminate progress animation, and false clears it to None.
            var progressState = ((bool)e.NewValue) ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.None;
            window.TaskbarItemInfo = new TaskbarItemInfo { ProgressState = progressState };
        }

        public static bool GetTaskbarIntermediateProgressState(DependencyObject obj)
        {
            // For a null obj the null-conditional yields null, and unboxing it to bool throws
            // NullReferenceException; the setter below does nothing for null.
            return (bool)obj?.GetValue(TaskbarIntermediateProgressStateProperty);
        }

        public static void SetTaskbarIntermediateProgressState(DependencyObject obj, bool value)
        {
            obj?.SetValue(TaskbarIntermediateProgressStateProperty, value);
        }

        public static readonly DependencyProperty DisableCloseButtonProperty = DependencyProperty.RegisterAttached("DisableCloseButton", typeof(bool), typeof(WindowProperties), new UIPropertyMetadata(false, DisableCloseButtonChanged));

        public static bool GetDisableCloseButton(DependencyObject obj)
        {
            return (bool)obj?.GetValue(DisableCloseButtonProperty);
        }

        public static void SetDisableCloseButton(DependencyObject obj, bool value)
        {
            obj?.SetValue(DisableCloseButtonProperty, value);
        }

        /// <summary>
        /// Change callbacks run only when the value really changes, so setting the same value again
        /// does not touch the menu.
        /// </summary>
        private static void DisableCloseButtonChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var window = (Window)sender;
            var isDisabled = (bool)e.NewValue;
            SetCloseButtonState(window, isDisabled);
        }

        /// <summary>
        /// Greys or re-enables the SC_CLOSE item, found by command ID, in the window's system menu.
        /// Before the window has an HWND the handle is zero and no menu is found, so the call
        /// repeats once SourceInitialized fires.
        /// </summary>
        private static void SetCloseButtonState(Window window, bool isDisabled)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            var menu = NativeMethods.GetSystemMenu(hwnd, false);

            if (menu != IntPtr.Zero)
            {
                var flags = isDisabled ? NativeMethods.Enable.MF_GRAYED : NativeMethods.Enable.MF_ENABLED;
                NativeMethods.EnableMenuItem(menu, NativeMethods.IdEnableItem.SC_CLOSE, NativeMethods.Enable.MF_BYCOMMAND | flags);
            }
            else
            {
                window.SourceInitialized += (s, e) =>
                {
                    SetCloseButtonState(window, isDisabled);
                };
            }
        }

        /// <summary>
        /// While true, every Closing event is cancelled, so nothing that raises Closing can close
        /// the window until the property is set back to false.
        /// </summary>
        public static readonly DependencyProperty CancelClosingProperty = DependencyProperty.RegisterAttached("CancelClosing", typeof(bool), typeof(WindowProperties), new UIPropertyMetadata(false, CancelClosingChanged));

        private static void CancelClosingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var window = (Window)sender;
            if ((bool)e.NewValue)
            {
                // The callback runs only on a real change, so the handler is never added twice to
                // the same window.
                window.Closing += Window_Closing;
            }
            else
            {
                window.Closing -= Window_Closing;
            }
        }

        /// <summary>
        /// One static handler is shared by all windows, which lets -= remove exactly the handler
        /// that += added.
        /// </summary>
        private static void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Shares Window.IconProperty in the same way as Title.
        /// </summary>
        public static readonly DependencyProperty IconProperty = Window.IconProperty.AddOwner(typeof(WindowProperties));

        public static ImageSource GetIcon(DependencyObject @object)
        {
            return (ImageSource)@object.GetValue(IconProperty);
        }

        public static void SetIcon(DependencyObject @object, ImageSource value)
        {
            @object.SetValue(IconProperty, value);
        }


        #region Can close window DependencyProperty



        /// <summary>
        /// Same null behavior as the other nullable accessors: a null obj throws on read and is
        /// ignored on write.
        /// </summary>
        public static bool GetCancelClosing(DependencyObject obj)
        {
            return (bool)obj?.GetValue(CancelClosingProperty);
        }

        public static void SetCancelClosing(DependencyObject obj, bool value)
        {
            obj?.SetValue(CancelClosingProperty, value);
        }

        #endregion
        #endregion
    }
}
