/*
 * Hosts the single application window: a navigation frame bound to NavigationService, MahApps
 * dialogs for every NotificationService message, and a guard against leaving the results page with
 * unsaved results. Pages and services raise messages through NotificationService. OnNewMessage
 * moves them onto the UI thread, and HandleNotificationMessage turns each message type into a
 * dialog, a title change or a progress controller. It returns a MessageResponce that
 * backToMainPage_Click and MetroWindow_Closing switch on. The _checkBeforeClose flag is shared
 * between the close prompt and the message handler, so a second Close call skips the prompt. A
 * WndProc hook lets a registered window message bring this window forward.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.Pages;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Starts true. It is set to false once the user has answered the unsaved-results prompt
        /// during a close, or by a CloseApplication message, so the Close call that follows passes
        /// through MetroWindow_Closing without prompting again.
        /// </summary>
        private bool _checkBeforeClose = true;

        /// <summary>
        /// MainWindow
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Runs before the window is shown, so a small screen gets a maximized window from the
            // start.
            SetWindowStateBasedOnResolution();

            // The frame binds to the navigation singleton, so NavigateTo calls elsewhere change
            // the displayed page.
            framePages.DataContext = NavigationService.Instance;
            NavigationService.Instance.BackToMainPage = backToMainPage;
            // From here on, every notification raised anywhere in the tool is answered by this
            // window.
            NotificationService.Instance.OnNewMessage += NotificationService_OnNewMessage;
        }

        private async Task<MessageResponce> NotificationService_OnNewMessage(object sender, MessageArgs e)
        {
            // Dispatcher.Invoke runs HandleNotificationMessage on the UI thread, since it shows
            // dialogs and sets Title. Invoke hands back the Task that method returns, and awaiting
            // it means the raiser receives the final response only after the user has closed any
            // dialog.
            return await Dispatcher.Invoke(() =>
            {
                return HandleNotificationMessage(e);
            });
        }
        /// <summary>
        /// Back to main page event
        /// </summary>
        private async void backToMainPage_Click(object sender, RoutedEventArgs e)
        {
            // This CheckIfDirty message carries no CancelArgs, so the handler only prompts when
            // the current page is a dirty DiagnosticsResultPage, and it never clears
            // _checkBeforeClose on this path.
            MessageResponce messageResponce =
                await NotificationService.Instance
                .NewMessage("Warning",
                "There are unsaved diagnostic results. " + Environment.NewLine + "Would you like to save them before exiting the diagnostics tool?",
                MessageType.CheckIfDirty);

            // Confirmation means the results were saved and Denail means they were discarded. Both
            // go to the main page and reset the collected system data, so the next run starts
            // empty.
            switch (messageResponce)
            {
                case MessageResponce.Confirmation:
                {
                    NavigationService.Instance.NavigateTo(new MainPage());
                    GlobalSystemData.Reset();
                    break;
                }
                case MessageResponce.Denail:
                {
                    NavigationService.Instance.NavigateTo(new MainPage());
                    GlobalSystemData.Reset();
                    break;
                }
                // Ignorable covers both nothing to save and Cancel. Navigation happens unless the
                // result page still holds unsaved results, so choosing Cancel there stays put.
                case MessageResponce.Ignorable:
                {
                    // The as cast yields null for any other page type, which counts as nothing to
                    // save.
                    DiagnosticsResultPage resultPage = NavigationService.Instance.Page as DiagnosticsResultPage;
                    if (resultPage == null || !resultPage.IsDirty)
                    {
                        NavigationService.Instance.NavigateTo(new MainPage());
                        GlobalSystemData.Reset();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Loaded event. Navigate to the main page
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The log must exist before the first LogInfo call below.
            Logger.CreateLog();

            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            Logger.LogInfo("Diagnostics tool version {0} starting...", version);

            OemManager.ApplyCopyrightText(copyrightTextBlock, version);
            NavigationService.Instance.NavigateTo(new MainPage());
        }

        /// <summary>
        /// Passing e lets the handler set e.Cancel, which keeps the window open while the user
        /// answers. A Yes or No answer calls Close again, and this handler then runs with
        /// _checkBeforeClose false, so the prompt is skipped.
        /// </summary>
        private async void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Show message only if the current page is DiagnosticsResultPage
            if (NavigationService.Instance.Page is DiagnosticsResultPage && _checkBeforeClose)
            {
                MessageResponce messageResponce =
                    await NotificationService.Instance
                    .NewMessage("Warning",
                    "There are unsaved diagnostic results. " + Environment.NewLine + "Would you like to save them before exiting the diagnostics tool?",
                    MessageType.CheckIfDirty,
                    e);

                // Yes (saved) and No (discarded) close the window again. Ignorable, from Cancel or
                // from a page with nothing unsaved, falls through, and the close then stops only
                // if the handler set e.Cancel.
                switch (messageResponce)
                {
                    case MessageResponce.Denail:
                    {
                        Close();
                        break;
                    }
                    case MessageResponce.Confirmation:
                    {
                        Close();
                        break;
                    }
                }
            }

            e.Cancel = false;

            // unhook the WndProc handler
            try
            {
                // Removes the hook added in OnSourceInitialized. Any exception here, such as a
                // source that no longer exists, is swallowed so closing continues.
                System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle).RemoveHook(WndProc);
            }
            catch { }
        }

        /// <summary>
        /// Only one MainWindow is allowed to run.
        /// When additionally DiagnosticsTool is started in some kind, take the existing MainWindow from the taskbar to front.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The HwndSource exists only once the native window handle has been created, which is
            // why the hook is added here rather than in the constructor.
            System.Windows.Interop.HwndSource source = System.Windows.PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The message id is registered at run time in NativeMethods, so it is compared against
            // that field rather than a constant.
            if (msg == NativeMethods.WM_BRINGDIAGNOSTICSTOOLTOFRONT)
            {
                BringToFront();
            }

            // handled is left false and zero is returned, so other hooks and default processing
            // still see every message, including this one.
            return IntPtr.Zero;
        }

        private void BringToFront()
        {
            // Restores a minimized window so that raising it below has a visible effect.
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }

            // according to http://stackoverflow.com/questions/257587/bring-a-window-to-the-front-in-wpf
            // setting Topmost to true and then back to false is the best way of bringing the WPF window to front
            bool originalTopMost = Topmost;
            Topmost = true;
            Topmost = originalTopMost;

            // The MutexWindow is owned by this window, so it stays above it. ShowDialog blocks
            // here until its button closes it.
            MutexWindow mutexWindow = new MutexWindow
            {
                Owner = this
            };
            mutexWindow.ShowDialog();
        }

        /// <summary>
        /// When the resolution is lower then the width of the application window's minimum size
        /// set the window state to maximized
        /// </summary>
        private void SetWindowStateBasedOnResolution()
        {
            try
            {
                var screen = System.Windows.Forms.Screen.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                // Example: a screen 800 pixels wide is below the 1024 threshold, so the window
                // starts maximized; on a 1920-pixel screen the state defined in XAML is kept. Any
                // failure reading the screen is swallowed and leaves the state unchanged.
                if (screen.Bounds.Width < 1024)
                {
                    WindowState = WindowState.Maximized;
                }
            }
            catch { }
        }

        private async Task<MessageResponce> HandleNotificationMessage(MessageArgs e)
        {
            // In command-line mode no dialog is shown and every message yields Ignorable.
            if (UIConsoleManagerService.Instance.IsCommandLine == false)
            {
                switch (e.Type)
                {
                    // These types only inform the user: a single-button dialog is awaited and the
                    // caller always gets Ignorable.
                    case MessageType.NoSitesSelected:
                    case MessageType.ErrorMessage:
                    case MessageType.ErrorProcessingSites:
                    case MessageType.InvalidDataSelected:
                    case MessageType.InformationMessage:
                    case MessageType.CompressionFailed:
                    case MessageType.SaveSucceeded:
                        {
                            await this.ShowMessageAsync(e.Title, e.Message);
                            return MessageResponce.Ignorable;
                        }
                    case MessageType.WindowTitleChanged:
                        {
                            Title = e.Title;
                            return MessageResponce.Ignorable;
                        }
                    case MessageType.CheckIfDirty:
                        {
                            // The direct cast throws for any other page type, and the empty catch
                            // turns that into null, which means nothing to save.
                            Pages.DiagnosticsResultPage diagnosticsResultPage = null;
                            try
                            {
                                diagnosticsResultPage = (Pages.DiagnosticsResultPage)NavigationService.Instance.Page;
                            }
                            catch { }

                            if (diagnosticsResultPage == null)
                            {
                                return MessageResponce.Ignorable;
                            }

                            if (diagnosticsResultPage != null && diagnosticsResultPage.IsDirty)
                            {
                                // CancelArgs is supplied only by MetroWindow_Closing. Cancelling
                                // here halts the pending close while the three-button dialog
                                // waits.
                                if (e.CancelArgs != null)
                                {
                                    e.CancelArgs.Cancel = true;
                                }

                                // Yes saves, No discards and Cancel aborts; Yes has the default
                                // focus.
                                MessageDialogResult messageResult = await this.ShowMessageAsync(e.Title, e.Message, MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary, new MetroDialogSettings()
                                {
                                    AffirmativeButtonText = "Yes",
                                    NegativeButtonText = "No",
                                    FirstAuxiliaryButtonText = "Cancel",
                                    DefaultButtonFocus = MessageDialogResult.Affirmative
                                });
                                if (messageResult == MessageDialogResult.Affirmative)
                                {
                                    // The results are saved before Confirmation is reported.
                                    // During a close the flag is then cleared, so the follow-up
                                    // Close does not prompt again.
                                    diagnosticsResultPage.PerformSave(false);

                                    if (e.CancelArgs != null)
                                    {
                                        this._checkBeforeClose = false;
                                    }

                                    return MessageResponce.Confirmation;
                                }
                                else if (messageResult == MessageDialogResult.FirstAuxiliary)
                                {
                                    // Cancel keeps the results dirty. During a close it leaves
                                    // e.Cancel set, so the window stays open.
                                    return MessageResponce.Ignorable;
                                }
                            }
                            else
                            {
                                return MessageResponce.Ignorable;
                            }

                            // Only No reaches this point. The results are marked clean so later
                            // dirty checks pass, and during a close the prompt is disabled before
                            // Denail is returned.
                            diagnosticsResultPage.IsDirty = false;

                            if (e.CancelArgs != null)
                            {
                                this._checkBeforeClose = false;
                            }

                            return MessageResponce.Denail;
                        }
                    case MessageType.CompressionStarted:
                        {
                            // The progress dialog can be cancelled. Its controller is stored on
                            // UIConsoleManagerService so that other code and the cancel handlers
                            // can reach it.
                            UIConsoleManagerService.Instance.SetProgressController(
                                await this.ShowProgressAsync(e.Title, e.Message, true));

                            // Cancelling the compression runs ProgressWindowCanceled.
                            UIConsoleManagerService.Instance.GetProgressController().Canceled += ProgressWindowCanceled;

                            break;
                        }
                    case MessageType.CloseApplication:
                        {
                            // Clears any pending cancel and disables the close prompt, so the
                            // window can close without asking about unsaved results.
                            e.CancelArgs.Cancel = false;
                            this._checkBeforeClose = false;

                            break;
                        }
                    case MessageType.CompretionSucceeded:
                        {
                            // Four choices: OK just dismisses, COPY LOCATION puts the archive
                            // folder on the clipboard, OPEN FOLDER opens that folder with the
                            // archive selected, and UPLOAD TO FTP asks for credentials.
                            MessageDialogResult messageResult = await this.ShowMessageAsync(e.Title, e.Message,
                                MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary,
                                new MetroDialogSettings()
                                {
                                    AffirmativeButtonText = "OK",
                                    NegativeButtonText = "COPY LOCATION",
                                    FirstAuxiliaryButtonText = "OPEN FOLDER",
                                    SecondAuxiliaryButtonText = "UPLOAD TO FTP"
                                });

                            if (messageResult == MessageDialogResult.Negative)
                            {
                                Clipboard.SetText(ZipArchiveCreator.Instance.ZipFileFolder.ToString(), TextDataFormat.Text);
                            }
                            else if (messageResult == MessageDialogResult.FirstAuxiliary)
                            {
                                IOManager.Instance.OpenFolderWithSelectedFile(
                                    System.IO.Path.Combine(ZipArchiveCreator.Instance.ZipFileFolder.ToString(),
                                                           ZipArchiveCreator.Instance.ZipFileName));
                            }
                            else if (messageResult == MessageDialogResult.SecondAuxiliary)
                            {
                                // Get FTP credentials...
                                FTPCredentialsWindow ftpWindow = new FTPCredentialsWindow(this);
                                var ftpWindowResult = ftpWindow.ShowDialog();
                                // A false dialog result raises the completion message again
                                // without awaiting it, so the four-button dialog reappears. A true
                                // or null result goes on without it.
                                if (ftpWindowResult.HasValue && false.Equals(ftpWindowResult.Value))
                                {
                                    NotificationService.Instance.NewMessage("Collection completed", string.Format("The collected information can be found in: {0}{1}", Environment.NewLine, ZipArchiveCreator.Instance.ZipSavePath), MessageType.CompretionSucceeded);
                                }
                                ftpWindow.Close();
                            }
                            break;
                        }
                    case MessageType.UploadStarted:
                        {
                            // As with compression, a progress dialog that can be cancelled is
                            // shown and its controller stored; cancelling it runs
                            // FTPProgressWindowCanceled.
                            UIConsoleManagerService.Instance.SetProgressController(
                                await this.ShowProgressAsync(e.Title, e.Message, true));

                            UIConsoleManagerService.Instance.GetProgressController().Canceled += FTPProgressWindowCanceled;

                            // The cast fails on any page other than LogCollectorPage. That failure
                            // and any upload error are logged rather than shown to the user.
                            try
                            {
                                ((LogCollectorPage)NavigationService.Instance.Page).UploadToFtp();
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(string.Format("Error Uploading to ftp. Exception: {0}", ex));
                            }
                            break;
                        }
                    case MessageType.UploadSucceeded:
                    case MessageType.UploadFailed:
                        {
                            // The upload progress dialog is closed before the result is shown.
                            await UIConsoleManagerService.Instance.GetProgressController()?.CloseAsync();
                            await this.ShowMessageAsync(e.Title, e.Message);
                            // After either outcome the completion dialog is raised again, without
                            // awaiting it, so the user can retry the upload or pick another
                            // action.
                            NotificationService.Instance.NewMessage("Collection completed", string.Format("The collected information can be found in: {0}{1}", Environment.NewLine, ZipArchiveCreator.Instance.ZipSavePath), MessageType.CompretionSucceeded);
                            break;
                        }
                    case MessageType.UploadFailedWrongCredentials:
                        {
                            // Wrong credentials close the progress dialog, show the message, then
                            // reopen the credentials window. A false result brings the completion
                            // dialog back.
                            await UIConsoleManagerService.Instance.GetProgressController()?.CloseAsync();
                            await this.ShowMessageAsync(e.Title, e.Message);
                            // Get FTP credentials...
                            FTPCredentialsWindow ftpWindow = new FTPCredentialsWindow(this);
                            var ftpWindowResult = ftpWindow.ShowDialog();
                            if (ftpWindowResult.HasValue && false.Equals(ftpWindowResult.Value))
                            {
                                NotificationService.Instance.NewMessage("Collection completed", string.Format("The collected information can be found in: {0}{1}", Environment.NewLine, ZipArchiveCreator.Instance.ZipSavePath), MessageType.CompretionSucceeded);
                            }
                            ftpWindow.Close();
                            break;
                        }
                }
            }

            // Also reached by the message types that break out of the switch and by any type not
            // listed.
            return MessageResponce.Ignorable;
        }

        private async void ProgressWindowCanceled(object sender, EventArgs e)
        {
            // The progress dialog is closed first. The collection worker is then stopped and the
            // partly written archive at ZipSavePath is deleted. The cast fails on other pages, and
            // any failure is only logged.
            await UIConsoleManagerService.Instance.GetProgressController()?.CloseAsync();
            try
            {
                ((LogCollectorPage)NavigationService.Instance.Page).AbortBackgroundWorker();
                IOManager.Instance.CleanUncompleteFile(ZipArchiveCreator.Instance.ZipSavePath);
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("Error aboting background worker. Exception: {0}", ex));
            }
        }

        private async void FTPProgressWindowCanceled(object sender, EventArgs e)
        {
            // Works like ProgressWindowCanceled but stops only the FTP worker and deletes no
            // archive.
            await UIConsoleManagerService.Instance.GetProgressController()?.CloseAsync();
            try
            {
                ((LogCollectorPage)NavigationService.Instance.Page).AbortFTPBackgroundWorker();
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("Error aboting ftp background worker. Exception: {0}", ex));
            }
        }
    }
}
