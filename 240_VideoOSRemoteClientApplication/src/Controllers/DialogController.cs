using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.Common.MessageBoxWithList.ViewModels;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Shows modal dialogs and message boxes over a window chosen by an IWindowContext, and maps
    /// their results onto bool? values.
    /// </summary>
    class DialogController : IDialogController
    {
        /// <summary>
        /// A stateType of -1 or lower turns off remembering the dialog size. The call blocks until
        /// the dialog closes and returns its DialogResult.
        /// </summary>
        public bool? ShowDialog(IDialogViewModel content, string viewLocatorContext, int stateType, IWindowContext windowContext)
        {
            var window = new DialogWindow(this, content, viewLocatorContext, stateType, windowContext);
            Application.ControllerManager.ThemeController.AddWpfControl(window, true);
            window.FlowDirection = Common.LanguageControl.SelectedFlowDirection;
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows a message box with a given caption and text as error.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsError(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as warning.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsWarning(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as information.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsInfo(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as a yes/no question.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Yes) or false (No).</returns>
        public bool? ShowMessageAsYesNoQuestion(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as warning with OK and Cancel buttons.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (OK) or false (Cancel).</returns>
        public bool? ShowMessageAsOkCancel(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.OKCancel, WpfMessageBoxImage.Warning);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as a yes/no/cancel question.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Yes), null (Cancel) or false (No).</returns>
        public bool? ShowMessageAsYesNoCancelQuestion(string caption, string message, IWindowContext context)
        {
            var messageBoxResult = WpfMessageBox.Show(GetWindowFromWindowContext(context),
                message, caption, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Question);
            return TranslateResult(messageBoxResult);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as error with a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsError(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
            // List variants show a MessageBoxWithList view model as a normal dialog, so their
            // result is the dialog window's DialogResult, not a translated message box result.
            return ShowDialog(viewModel, null, -1, context);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as warning with a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsWarning(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
            return ShowDialog(viewModel, null, -1, context);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as information with a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Ok), null (Abort) or false (Cancel).</returns>
        public bool? ShowMessageAsInfo(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
            return ShowDialog(viewModel, null, -1, context);
        }
        /// <summary>
        /// Shows a message box with a given caption and text as a yes/no question with a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Yes) or false (No).</returns>
        public bool? ShowMessageAsYesNoQuestion(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
            return ShowDialog(viewModel, null, -1, context);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as warning with OK and Cancel buttons and a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (OK) or false (Cancel).</returns>
        public bool? ShowMessageAsOkCancel(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.OKCancel, WpfMessageBoxImage.Warning);
            return ShowDialog(viewModel, null, -1, context);
        }

        /// <summary>
        /// Shows a message box with a given caption and text as a yes/no/cancel question with a list of items.
        /// </summary>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="message">The text of the message.</param>
        /// <param name="items">The items to display under the message.</param>
        /// <param name="context"></param>
        /// <returns>Either true (Yes), null (Cancel) or false (No).</returns>
        public bool? ShowMessageAsYesNoCancelQuestion(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Question);
            return ShowDialog(viewModel, null, -1, context);
        }

        /// <summary>
        /// Uses the list dialog with the RemoveCancel buttons and a warning icon. The result comes
        /// from the dialog window rather than from TranslateResult.
        /// </summary>
        public bool? ShowMessageAsRemoveCancel(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context)
        {
            var viewModel = new MessageBoxWithListViewModel(caption, message, items, WpfMessageBoxButton.RemoveCancel, WpfMessageBoxImage.Warning);
            return ShowDialog(viewModel, null, -1, context);
        }

        public IWindowContext GetWindowContextFromMainWindow()
        {
            return WindowContext.FromMainWindow();
        }

        public IWindowContext GetWindowContextFromSelectedWindow()
        {
            return WindowContext.FromSelectedWindow();
        }

        public IWindowContext GetWindowContextFromActiveWindow()
        {
            return WindowContext.FromActiveWindow();
        }

        /// <summary>
        /// Gets the corresponding window object from the given window context.
        /// </summary>
        /// <param name="windowContext">The window context for determining the window object.</param>
        public Window GetWindowFromWindowContext(IWindowContext windowContext)
        {
            // Only contexts created by this controller carry a window; any other IWindowContext,
            // and null, give no owner.
            if (windowContext is WindowContext wc)
                return wc.OwnerWindow;

            return null;
        }

        private static bool? TranslateResult(WpfMessageBoxResult result)
        {
            // Only Cancel maps to null and only OK or Yes map to true; every other result,
            // including No, maps to false.
            switch (result)
            {
                case WpfMessageBoxResult.Cancel:
                    return null;
                case WpfMessageBoxResult.OK:
                case WpfMessageBoxResult.Yes:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Pairs the owner window with its native handle; the handle is kept as captured when the
        /// context was created.
        /// </summary>
        class WindowContext : IWindowContext
        {
            private readonly Window _ownerWindow;
            private readonly IntPtr _windowHandle;

            public WindowContext(Window ownerWindow, IntPtr windowHandle)
            {
                _ownerWindow = ownerWindow;
                _windowHandle = windowHandle;
            }

            /// <summary>
            /// The handle is read when this runs; a window whose handle has not been created yet
            /// yields IntPtr.Zero.
            /// </summary>
            public WindowContext(Window ownerWindow) : this(ownerWindow, new WindowInteropHelper(ownerWindow).Handle)
            {
            }

            public Window OwnerWindow => _ownerWindow;

            public static IWindowContext FromMainWindow()
            {
                var windowHelper =
                    new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                // Creating the handle first makes sure the context built from the main window gets
                // a non-zero handle even before that window is shown.
                windowHelper.EnsureHandle();
                return new WindowContext(System.Windows.Application.Current.MainWindow);
            }

            public static IWindowContext FromActiveWindow()
            {
                Window activeWindow = null;

                // NOTE: We can not use OpenClientHandle.Handle because it reflects the MainWindow.
                var activeWindowIntPrt = NativeMethods.GetActiveWindow();

                // The active native window may not belong to any WPF window of this application,
                // for example a native dialog; matching by handle then finds nothing and the main
                // window is used.
                if (activeWindowIntPrt != IntPtr.Zero)
                    activeWindow = System.Windows.Application.Current.Windows.OfType<Window>()
                        .SingleOrDefault(window => new WindowInteropHelper(window).Handle == activeWindowIntPrt);

                if (activeWindow != null)
                    return new WindowContext(activeWindow, activeWindowIntPrt);
                return FromMainWindow();
            }

            public static IWindowContext FromSelectedWindow()
            {
                IRegularWindowManager windowManager = Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
                // With no selected window manager, or one without a window id, the main window is
                // the fallback owner.
                if (windowManager == null)
                {
                    return FromMainWindow();
                }

                var windowId = windowManager.WindowId;
                if (windowId == Guid.Empty)
                {
                    return FromMainWindow();
                }

                DetachedViewWindow selectedWindow = Application.ControllerManager.MultiWindowController.GetWindow(windowId);

                return new WindowContext(selectedWindow);
            }

            public IntPtr WindowHandle => _windowHandle;
        }

        /// <summary>
        /// Modal host window for a dialog view model: it sizes itself from its content, can
        /// remember its size per state type, and lets the view model take part in closing.
        /// </summary>
        private class DialogWindow : Window
        {
            private readonly int _stateType;
            private readonly IDialogViewModel _content;
            private readonly IDialogController _dialogController;

            private System.Windows.Controls.ContentPresenter _presenter;
            private bool _firstMeasureDone;
            private bool _firstActivationDone;

            [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
            public DialogWindow(IDialogController dialogController, IDialogViewModel content, string viewLocatorContext, int stateType, IWindowContext windowContext)
            {
                _dialogController = dialogController;
                _stateType = stateType;
                _presenter = new System.Windows.Controls.ContentPresenter();
                _presenter.Content = _content = content;
                // The view comes from the "TheViewLocator" resource, picked by the content's type;
                // with a non-empty viewLocatorContext set below, the same view model can map to a
                // different view in this dialog.
                _presenter.SetResourceReference(System.Windows.Controls.ContentPresenter.ContentTemplateSelectorProperty, "TheViewLocator");

                Content = _presenter;

                if (!string.IsNullOrEmpty(viewLocatorContext))
                    ViewLocator.SetContext(this, viewLocatorContext);

                // A stateType of -1 or lower means the dialog keeps no remembered size: nothing is
                // loaded here, and nothing is saved on first activation or on close.
                if (_stateType > -1)
                {
                    var stateType1 = (StateTypes)_stateType;
                    // This must run before SizeToContent is chosen below, because a restored Width
                    // and Height are what switch the dialog to manual sizing.
                    LoadWindowStates(stateType1);
                }

                // Setup SizeToContent
                if (!double.IsNaN(Width) && !double.IsNaN(Height))
                    SizeToContent = SizeToContent.Manual;
                else
                    if (!double.IsNaN(Width))
                        SizeToContent = SizeToContent.Height;
                    else
                        if (!double.IsNaN(Height))
                            SizeToContent = SizeToContent.Width;
                        else
                            SizeToContent = SizeToContent.WidthAndHeight;

                // A context that is not this controller's own WindowContext, or a null one, yields
                // no owner, and the dialog is then centred on the screen instead of its owner.
                Owner = _dialogController.GetWindowFromWindowContext(windowContext);

                Icon = OemResourceController.Instance.ApplicationIcon;
                WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
                ShowInTaskbar = false;

                // Find is assigned to F3 FKey
                InputBindings.Add(new KeyBinding(ApplicationCommands.Find, new KeyGesture(Key.F3)));

                SourceInitialized += (x, y) =>
                {
                    VideoOS.UI.Common.WPF.Utils.WindowExtensions.NativeMethods.HideMinimizeAndMaximizeButtons(this);
                };
            }

            protected override Size MeasureOverride(Size availableSize)
            {
                var size = base.MeasureOverride(availableSize);

                // The window is set up from its content only once, on the first measure pass that
                // has a visual child; earlier passes return the plain measured size, and later
                // passes never redo this.
                if (!_firstMeasureDone)
                {
                    if (VisualChildrenCount > 0)
                    {
                        _firstMeasureDone = true;
                        // Only the first Control found under the presenter is used as the source
                        // of the window settings below; if no Control is found, the window keeps
                        // the values set in the constructor.
                        var content = _presenter.GetDescendants<System.Windows.Controls.Control>().FirstOrDefault();
                        if (content != null)
                        {
                            // The window's limits, title and taskbar flag follow the attached
                            // WindowProperties values on the content, so the view declares them
                            // and the window applies them.
                            SetBinding(MinWidthProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.MinWidthProperty)
                                });
                            SetBinding(MinHeightProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.MinHeightProperty)
                                });
                            SetBinding(MaxWidthProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.MaxWidthProperty)
                                });
                            SetBinding(MaxHeightProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.MaxHeightProperty)
                                });
                            SetBinding(TitleProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.TitleProperty)
                                });
                            SetBinding(ShowInTaskbarProperty,
                                new System.Windows.Data.Binding
                                {
                                    Source = content,
                                    Path = new PropertyPath(WindowProperties.ShowInTaskbarProperty)
                                });

                            // A non-resizable dialog takes its SizeToContent mode from the
                            // content. Any resizable mode overrides it with manual sizing, even
                            // when the constructor chose to size to content.
                            if (WindowProperties.GetResizeMode(content) == ResizeMode.NoResize)
                            {
                                SetBinding(SizeToContentProperty,
                                    new System.Windows.Data.Binding
                                    {
                                        Source = content,
                                        Path = new PropertyPath(WindowProperties.SizeToContentProperty)
                                    });
                            }
                            else
                            {
                                // For resizable windows use manual sizing and let the content follow the window size.
                                SizeToContent = SizeToContent.Manual;
                                // With manual sizing, a fixed Width or Height on the content would
                                // stop it from stretching with the window, so both are cleared.
                                content.ClearValue(WidthProperty);
                                content.ClearValue(HeightProperty);
                            }

                            // ResizeMode is posted to the current synchronization context, so it
                            // is applied after this measure pass instead of during it.
                            Task.Factory.RunOnCurrentSynchronizationContext(() => ResizeMode = WindowProperties.GetResizeMode(content));

                            // The limits are now bound on the window itself, so they are cleared
                            // on the content and do not restrict it a second time inside the
                            // window.
                            content.ClearValue(MinWidthProperty);
                            content.ClearValue(MinHeightProperty);
                            content.ClearValue(MaxWidthProperty);
                            content.ClearValue(MaxHeightProperty);

                            // If width/height are not set via constructor or XAML use the determined width/height.
                            bool useMeasuredHeight = double.IsNaN(Height) && SizeToContent != SizeToContent.Height && SizeToContent != SizeToContent.WidthAndHeight;
                            bool useMeasuredWidth = double.IsNaN(Width) && SizeToContent != SizeToContent.Width && SizeToContent != SizeToContent.WidthAndHeight;
                            if (useMeasuredHeight) Height = size.Height;
                            if (useMeasuredWidth) Width = size.Width;

                            // This replaces the CenterOwner or CenterScreen choice made in the
                            // constructor with whatever the content declares.
                            WindowStartupLocation = WindowProperties.GetWindowStartupLocation(content);

                            // The brush is applied only when the content sets no background of its
                            // own, so a background chosen by the view is kept.
                            if (content.Background == null)
                            {
                                // Default WPF binding
                                content.SetResourceReference(BackgroundProperty, "WindowBackgroundBrush");
                            }
                        }
                    }
                }

                return size;
            }

            protected override void OnActivated(EventArgs e)
            {
                base.OnActivated(e);

                // The first activation runs once per window, so later re-activations do not record
                // the size again or subscribe a second handler.
                if (!_firstActivationDone)
                {
                    _firstActivationDone = true;

                    if (_stateType > -1)
                    {
                        var stateType1 = (StateTypes)_stateType;
                        // The remembered size is updated with the current size but marked as not
                        // dirty, so opening a dialog alone does not count as a change that needs
                        // saving; only closing the dialog persists it.
                        SaveWindowStates(stateType1, false);
                    }

                    // The view model is told about activation after this handler returns. The
                    // context it gets wraps this dialog, so message boxes it shows are owned by
                    // the dialog rather than the main window.
                    Task.Factory.RunOnCurrentSynchronizationContext(() =>_content.OnActivated(new WindowContext(this)));

                    // Setting DialogResult on a modal WPF window closes it, so the view model can
                    // close the dialog by raising this event. It is removed again in OnClosed.
                    _content.ClosingRequested += _content_ClosingRequested;
                }
            }

            protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
            {
                base.OnClosing(e);
                // The view model sees the pending DialogResult and may cancel the close through e;
                // its returned value becomes the dialog result only when the close goes ahead.
                var result = _content.OnClosing(DialogResult, e);
                if (!e.Cancel)
                    DialogResult = result;
            }

            protected override void OnClosed(EventArgs e)
            {
                // The handler is removed first so that a closing request raised after the window
                // has closed does not try to set DialogResult on it.
                _content.ClosingRequested -= _content_ClosingRequested;

                base.OnClosed(e);

                if (_stateType > -1)
                {
                    var stateType1 = (StateTypes)_stateType;
                    // Unlike on activation, the size is stored as a real change here; this is the
                    // point where a resized dialog is remembered.
                    SaveWindowStates(stateType1, true);
                }

                // Focus goes back to the owner, because an owned modal dialog that closes would
                // otherwise leave focus wherever the system puts it.
                Owner?.Focus();
            }

            private void _content_ClosingRequested(object sender, ClosingDialogEventArgs e)
            {
                DialogResult = e.DialogResult;
            }

            private void LoadWindowStates(StateTypes stateType)
            {
                var state = Application.ControllerManager.ApplicationController.StateManager.GetState(stateType) as DialogState;
                if (state != null)
                {
                    // A stored size is used only when both sides are non-zero, so a state that was
                    // never saved leaves the dialog sized to its content.
                    if (state.WindowSize.Height != 0)
                    {
                        if (state.WindowSize.Width != 0)
                        {
                            // The cast drops the fraction, for example a stored 640.7 by 480.4
                            // becomes 640 by 480.
                            Width = (int)state.WindowSize.Width;
                            Height = (int)state.WindowSize.Height;
                        }
                    }
                }
            }

            private void SaveWindowStates(StateTypes stateType, bool allowSaving)
            {
                var stateManager = Application.ControllerManager.ApplicationController.StateManager;
                var state = stateManager.GetState(stateType) as DialogState;
                if (state != null)
                {
                    // ActualWidth and ActualHeight are the rendered size, so a size the user
                    // dragged to is what gets remembered.
                    state.WindowSize = new Size(ActualWidth, ActualHeight);

                    if (allowSaving)
                    {
                        stateManager.SetState(state);
                    }
                    else
                    {
                        stateManager.SetStateAsNonDirty(state);
                    }
                }
            }
        }
    }
}
