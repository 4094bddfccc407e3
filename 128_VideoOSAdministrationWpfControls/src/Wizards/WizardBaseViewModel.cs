using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Administration.WpfControls.Mvvm;

namespace VideoOS.Administration.WpfControls.Wizards
{
    /// <summary>
    /// Serves as a base viewmodel for editorials wizards.
    /// </summary>
    public abstract class WizardBaseViewModel : NotifyPropertyChangedBase, IDisposable, IWindowCloseHandler
    {
        /// <summary>
        /// Provides changes notification for changes to <see cref="State"/>
        /// </summary>
        public const string PropertyState = "State";
        /// <summary>
        /// Provides changes notification for changes to <see cref="CurrentPage"/>
        /// </summary>
        public const string PropertyCurrentPage = "CurrentPage";
        /// <summary>
        /// Provides changes notification for changes to <see cref="NextCommand"/>
        /// </summary>
        public const string PropertyNextCommand = "NextCommand";
        /// <summary>
        /// Provides changes notification for changes to <see cref="PreviousCommand"/>
        /// </summary>
        public const string PropertyPreviousCommand = "PreviousCommand";

        private readonly CommandDetails m_closeCommand;
        private readonly CommandDetails m_nextCommand;
        private readonly CommandDetails m_previousCommand;
        private const int InvalidPageIndex = -1;
        /// <summary>
        /// The event starts signaled, so waiting before any navigation returns at once.
        /// </summary>
        private readonly ManualResetEventSlim m_navigationCompleteEvent = new ManualResetEventSlim(true);

        private int m_currentPageIndex = -1;
        private CloseActionType m_closeAction;
        private WizardPageBaseViewModel m_currentPage;
        private int m_navigationLock = 0;
        private PageSpecialAction m_nextPageAction;
        private PageSpecialAction m_previousPageAction;
        private WizardPageMetadata[] m_pages;
        private WizardState m_state;
        private WizardPageLoadException m_error;

        /// <summary>
        /// Provides changes notification for changes to <see cref="CloseAction"/>
        /// </summary>
        public const string PropertyCloseAction = "CloseAction";
        /// <summary>
        /// Provides changes notification for changes to <see cref="NextPageAction"/>
        /// </summary>
        public const string PropertyNextPageAction = "NextPageAction";
        /// <summary>
        /// Provides changes notification for changes to <see cref="PreviousPageAction"/>
        /// </summary>
        public const string PropertyPreviousPageAction = "PreviousPageAction";
        /// <summary>
        /// Provides changes notification for changes to <see cref="Error"/>
        /// </summary>
        public const string PropertyError = "Error";

        private readonly Dispatcher m_dispatcher;

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        protected WizardBaseViewModel()
        {
            // Later command updates are marshalled to this dispatcher, so the wizard has to be
            // constructed on the UI thread.
            m_dispatcher = Dispatcher.CurrentDispatcher;
            m_nextCommand = new CommandDetails(new DelegateCommand(MoveNext, CanMoveNext));
            m_previousCommand = new CommandDetails(new DelegateCommand(MovePrevious, CanMovePrevious));
            m_closeCommand = new CommandDetails(new DelegateCommand(ExecuteClose, CanClose));
            m_helpCommand = new DelegateCommand(ExecuteHelp, CanHelpExecute);
        }

        /// <summary>
        /// Called by derived classes to initialize pages metadata.
        /// </summary>
        /// <returns></returns>
        protected abstract IEnumerable<WizardPageMetadata> InitializePages();

        /// <summary>
        /// Called by derived classes to initialize a new viewmodel for a specified page.
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns></returns>
        protected abstract WizardPageBaseViewModel FindPageViewModel(WizardPageMetadata metadata);

        /// <summary>
        /// Gets the current page viewmodel
        /// </summary>
        public WizardPageBaseViewModel CurrentPage
        {
            get { return m_currentPage; }
            private set
            {
                if (m_currentPage == value)
                    return;

                m_currentPage = value;
                OnPropertyChanged(PropertyCurrentPage);
            }
        }

        /// <summary>
        /// Gets the command that moves the wizard to the next page.
        /// </summary>
        public CommandDetails NextCommand => m_nextCommand;

        /// <summary>
        /// Gets the command that moves the wizard to the previous page.
        /// </summary>
        public CommandDetails PreviousCommand => m_previousCommand;

        /// <summary>
        /// Gets a command that should close the wizard witout applying any changes.
        /// </summary>
        public CommandDetails CloseCommand => m_closeCommand;

        /// <inheritdoc />
        public WizardState State
        {
            get { return m_state; }
            private set
            {
                if (m_state == value)
                    return;

                m_state = value;
                OnPropertyChanged(PropertyState);
            }
        }

        private bool CanNavigateToNextPage
        {
            get
            {
                // True whenever a later page exists, even if every later page is skipped in
                // forward navigation.
                return HasPages && m_currentPageIndex != InvalidPageIndex &&
                       m_currentPageIndex < m_pages.Length - 1;
            }
        }

        /// <summary>
        /// This is valid only after Initialize has set m_pages.
        /// </summary>
        private bool HasPages => m_pages.Length > 0;

        private bool CanNavigateToPreviousPage
        {
            get
            {
                // The first page and any NoReturnPoint page never allow going back.
                return HasPages && m_currentPageIndex > 0 && !m_pages[m_currentPageIndex].HasAny(PageSpecialFunctions.NoReturnPoint);
            }
        }

        /// <summary>
        /// Gets the action that will be performed when the wizard closes.
        /// </summary>
        public CloseActionType CloseAction
        {
            get { return m_closeAction; }
            private set
            {
                if (m_closeAction == value) return;

                m_closeAction = value;
                OnPropertyChanged(PropertyCloseAction);
            }
        }

        /// <summary>
        /// Gets the action that will be pe4rformed when the navigation to the next
        /// page takes place.
        /// </summary>
        public PageSpecialAction NextPageAction
        {
            get { return m_nextPageAction; }
            private set
            {
                if (m_nextPageAction == value) return;

                m_nextPageAction = value;
                OnPropertyChanged(PropertyNextPageAction);
            }
        }

        /// <summary>
        /// Gets the action that will be pe4rformed when the navigation to the previous
        /// page takes place.
        /// </summary>
        public PageSpecialAction PreviousPageAction
        {
            get { return m_previousPageAction; }
            private set
            {
                if (m_previousPageAction == value) return;

                m_previousPageAction = value;
                OnPropertyChanged(PropertyPreviousPageAction);
            }
        }

        /// <summary>
        /// Gets the command that should help button.
        /// </summary>
        public ICommand HelpCommand => m_helpCommand;

        /// <summary>
        /// Returns whether wizard was interrupted with an error.
        /// </summary>
        public WizardPageLoadException Error
        {
            get { return m_error; }
            private set
            {
                if (m_error == value)
                    return;

                m_error = value;
                OnPropertyChanged(PropertyError);
            }
        }

        private bool CurrentPagePreventsClose
        {
            get
            {
                // A busy page blocks closing only if its metadata carries NoCloseWhenBusy. Without
                // that flag, a busy page can still be closed.
                return m_currentPageIndex != InvalidPageIndex && m_currentPage != null &&
                       m_pages[m_currentPageIndex].HasAny(PageSpecialFunctions.NoCloseWhenBusy) &&
                       m_currentPage.CurrentStatus == WizardPageBaseViewModel.PageStatus.Busy;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Blocks until the current navigation releases its lock. It returns immediately when none
        /// is in progress. Cancelling the token throws OperationCanceledException.
        /// </summary>
        internal void WaitNavigationComplete(CancellationToken cancellationToken)
        {
            m_navigationCompleteEvent.Wait(cancellationToken);
        }

        /// <summary>
        /// Returns false when the timeout elapses before navigation completes.
        /// </summary>
        internal bool WaitNavigationComplete(TimeSpan timeout, CancellationToken cancellationToken)
        {
            return m_navigationCompleteEvent.Wait(timeout, cancellationToken);
        }

        /// <summary>
        /// Initializes the wizard viewmodel. The method must be called from within the UI thread.
        /// </summary>
        public void Initialize()
        {
            // Pages are enumerated once into a snapshot. An empty list goes straight to Error with
            // a Close action and never navigates.
            m_pages = InitializePages().ToArray();
            if (m_pages.Length == 0)
            {
                State = WizardState.Error;
                CloseAction = CloseActionType.Close;
                CurrentPage = null;
                return;
            }
            PerformNavigation(NavigationDirection.Next);
        }

        /// <summary>
        /// Going back is allowed while the page is invalid, but not while it is busy. Going forward
        /// requires Valid.
        /// </summary>
        private bool CanMovePrevious(object param)
        {
            if (m_state != WizardState.Ready)
                return false;

            if (m_currentPage == null || m_currentPage.CurrentStatus == WizardPageBaseViewModel.PageStatus.Busy)
                return false;

            if (m_pages[m_currentPageIndex].HasAny(PageSpecialFunctions.NoReturnPoint))
                return false;

            return m_currentPageIndex > 0;
        }

        private void MovePrevious(object param)
        {
            PerformNavigation(NavigationDirection.Previous);
        }

        private void MoveNext(object param)
        {
            PerformNavigation(NavigationDirection.Next);
        }

        private bool GetNavigationLock()
        {
            // Exchange returns the previous value, so only the caller that saw 0 owns the lock.
            // Only that caller resets the event.
            bool needLock = Interlocked.Exchange(ref m_navigationLock, 1) == 0;
            if (needLock)
                m_navigationCompleteEvent.Reset();

            return needLock;
        }

        private class WizardNavigationResult
        {
            /// <summary>
            /// PerformNavigation checks Exception before CancelNavigation, so an error wins over a
            /// cancel.
            /// </summary>
            public WizardNavigationResult(bool cancelNavigation, WizardPageLoadException exception)
            {
                CancelNavigation = cancelNavigation;
                Exception = exception;
            }

            public bool CancelNavigation { get; }

            public WizardPageLoadException Exception { get; }
        }

        private void ReleaseNavigationLock()
        {
            // The lock is cleared before the event is set, so a woken waiter sees the lock free.
            Interlocked.Exchange(ref m_navigationLock, 0);
            m_navigationCompleteEvent.Set();
        }

        private void OnCurrentPagePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only CurrentStatus changes affect command availability.
            if (args.PropertyName != WizardPageBaseViewModel.PropertyCurrentStatus)
                return;

            InvalidateCommands();
        }

        private void InvalidateCommands()
        {
            // Always update in UI thread to avoid combobox reading issues.
            if (m_dispatcher == null || m_dispatcher.CheckAccess())
            {
                m_closeCommand.InvalidateCommand();
                m_nextCommand.InvalidateCommand();
                m_previousCommand.InvalidateCommand();
            }
            else
            {
                // Background priority runs the update after pending input and rendering work on
                // the UI thread.
                m_dispatcher.BeginInvoke(DispatcherPriority.Background, (Action) InvalidateCommands);
            }
        }

        private void UpdateCommands()
        {
            switch (State)
            {
                case WizardState.Ready:
                    // Ready and Loading give the same availability. Error disables both.
                    // NotInitialized leaves IsAvailable unchanged.
                    m_previousCommand.IsAvailable = CanNavigateToPreviousPage;
                    m_nextCommand.IsAvailable = CanNavigateToNextPage;
                    break;
                case WizardState.Loading:
                    m_previousCommand.IsAvailable = CanNavigateToPreviousPage;
                    m_nextCommand.IsAvailable = CanNavigateToNextPage;
                    break;
                case WizardState.Error:
                    m_previousCommand.IsAvailable = false;
                    m_nextCommand.IsAvailable = false;
                    break;
            }
            // Actions come from the adjacent page's metadata regardless of skip flags. For
            // example, at index 1 NextPageAction is page 2's action even if page 2 is skipped
            // forward. An index of -1 gives None.
            NextPageAction = CanNavigateToNextPage ? m_pages[m_currentPageIndex + 1].PageAction : PageSpecialAction.None;
            PreviousPageAction = CanNavigateToPreviousPage ? m_pages[m_currentPageIndex - 1].PageAction : PageSpecialAction.None;
            CloseAction = GetCloseActionType(m_currentPageIndex);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string propertyName)
        {
            // Only State and CurrentPage changes recompute availability and the close action.
            // Other property names pass straight through.
            if (propertyName == PropertyState || propertyName == PropertyCurrentPage)
            {
                // Always update in UI thread to avoid combobox reading issues.
                if (m_dispatcher == null || m_dispatcher.CheckAccess())
                {
                    UpdateCommands();
                }
                else
                {
                    m_dispatcher.BeginInvoke(DispatcherPriority.Background, (Action) UpdateCommands);
                }
            }
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Determines the close action on the provided page.
        /// </summary>
        /// <param name="page">The wizard page metadata.</param>
        /// <returns>Close action to perform on the wizard page.</returns>
        protected virtual CloseActionType? GetCloseActionTypeOverwrite(WizardPageMetadata page)
        {
            // Returning null means no override, so the last-page rule applies.
            return default;
        }

        /// <summary>
        /// For example, with four pages, index 3 gives Close and index 2 gives Cancel, unless an
        /// override returns a value.
        /// </summary>
        private CloseActionType GetCloseActionType(int currentPageIndex)
        {
            if (currentPageIndex == InvalidPageIndex)
                return CloseActionType.Cancel;

            var result = GetCloseActionTypeOverwrite(m_pages[currentPageIndex]);
            if (result != null)
                return result.Value;

            var isLast = currentPageIndex == m_pages.Length - 1;
            return isLast ? CloseActionType.Close : CloseActionType.Cancel;
        }

        /// <summary>
        /// Determines the close action being performed when the wizard
        /// was closed, either by a page, or when the Close command was executed.
        /// </summary>
        public enum CloseActionType
        {
            /// <summary>
            /// Executes when the close occurred when the current or last being viewed page was a close page.
            /// </summary>
            Close,
            /// <summary>
            /// Executes when the wizard was canceled by the user gesture, such as pressing a Cancel buttom. 
            /// </summary>
            Cancel,
            /// <summary>
            /// Synonim of the <see cref="Cancel"/> member.
            /// </summary>
            Default = Cancel
        }

        /// <summary>
        /// Determines the navigation direction.
        /// </summary>
        public enum NavigationDirection
        {
            /// <summary>
            /// Perform navigation to a previous page.
            /// </summary>
            Previous,
            /// <summary>
            /// Perform navigation to a next page.
            /// </summary>
            Next
        }

        /// <summary>
        /// Determines the state of the wizard.
        /// </summary>
        public enum WizardState
        {
            /// <summary>
            /// The wizard was not initialized yet.
            /// </summary>
            NotInitialized,
            /// <summary>
            /// The wizard was interrupted with an error.
            /// </summary>
            Error,
            /// <summary>
            /// The wizard is navigating between pages.
            /// </summary>
            Loading,
            /// <summary>
            /// The wizard is ready for user interaction.
            /// </summary>
            Ready
        }

        /// <summary>
        /// Only WizardPageLoadException is turned into a result. Other exceptions propagate out of
        /// the awaited task. The cancel flag is read even when the handler threw.
        /// </summary>
        private static WizardNavigationResult SafeRunPageNotifications(Action<WizardNavigatingArgs> notification)
        {
            var args = new WizardNavigatingArgs();
            try
            {
                notification.Invoke(args);
                return new WizardNavigationResult(args.CancelNavigation, null);
            }
            catch (WizardPageLoadException e)
            {
                return new WizardNavigationResult(args.CancelNavigation, e);
            }
        }

        /// <summary>
        /// Navigated notifications cannot cancel, so the cancel flag is always false.
        /// </summary>
        private static WizardNavigationResult SafeRunPageNotifications(Action<WizardNavigatedArgs> notification)
        {
            var args = new WizardNavigatedArgs();
            try
            {
                notification.Invoke(args);
                return new WizardNavigationResult(false, null);
            }
            catch (WizardPageLoadException e)
            {
                return new WizardNavigationResult(false, e);
            }
        }

        /// <summary>
        /// Navigation runs in fixed steps: validate (forward only), leave the old page, then try
        /// candidate pages in the chosen direction until one accepts. The target index is computed
        /// from the current index. For example, from -1 during Initialize the target is 0.
        /// </summary>
        private async void PerformNavigation(NavigationDirection navigationDirection)
        {
            var pageindex = m_currentPageIndex;
            switch (navigationDirection)
            {
                case NavigationDirection.Previous:
                    pageindex--;
                    break;
                case NavigationDirection.Next:
                    pageindex++;
                    break;
            }
            
            // A second call made while a navigation is in progress returns here. It is dropped,
            // not queued.
            if (!GetNavigationLock())
                return;

            var result = default(WizardNavigationResult);
            try
            {
                if (m_currentPageIndex == pageindex)
                    return;

                if (m_currentPageIndex != InvalidPageIndex && 
                    navigationDirection == NavigationDirection.Previous &&
                    m_pages[m_currentPageIndex].HasAny(PageSpecialFunctions.NoReturnPoint))
                    return;

                if (navigationDirection == NavigationDirection.Next)
                {
                    // A null CurrentPage makes the whole expression false, so only a page whose
                    // Validate returns false blocks forward navigation. Backward navigation never
                    // validates.
                    if (!CurrentPage?.Validate() == true)
                    {
                        result = new WizardNavigationResult(true, null);
                        return;
                    }
                }

                State = WizardState.Loading;

                // Once the old page has been left, the index is invalid and CurrentPage is null,
                // unless the old page cancelled.
                result = await PerformNavigateAway();
                if (result.Exception != null)
                    return;

                // On cancel the old page is still current and its handler is attached again. The
                // index was not reset, so the wizard simply returns to Ready.
                if (result.CancelNavigation)
                {
                    State = WizardState.Ready;
                    return;
                }

                var direction = navigationDirection == NavigationDirection.Next ? 1 : -1;
                // Pages flagged to skip in the current direction are passed over. For example,
                // with five pages, current page 1 and page 2 marked SkipInForwardNavigation, Next
                // tries page 3.
                for (var nextPage = pageindex; nextPage >= 0 && nextPage < m_pages.Length; nextPage += direction)
                {
                    var metadata = m_pages[nextPage];
                    
                    if (navigationDirection == NavigationDirection.Next &&
                        metadata.HasAny(PageSpecialFunctions.SkipInForwardNavigation))
                        continue;

                    if (navigationDirection == NavigationDirection.Previous &&
                        metadata.HasAny(PageSpecialFunctions.SkipInBackNavigation))
                        continue;

                    
                    // With no viewmodel, the index moves but CurrentPage stays null. CanMoveNext
                    // and CanMovePrevious both return false for a null page.
                    var newPage = FindPageViewModel(m_pages[nextPage]);
                    if (newPage == null)
                    {
                        m_currentPageIndex = nextPage;
                        State = WizardState.Ready;
                        return;
                    }

                    result = await PerformNavigateTo(newPage, nextPage);
                    if (result.Exception != null)
                        return;

                    // A candidate that cancels NavigatingTo is passed over for the next candidate
                    // in the same direction. The wizard does not go back to the old page.
                    if (result.CancelNavigation)
                        continue;

                    // The handler is attached only after the page accepted. PerformNavigateAway
                    // detaches it again.
                    newPage.PropertyChanged += OnCurrentPagePropertyChanged;
                    State = WizardState.Ready;
                    break;
                }

                // Still Loading means every candidate was skipped or cancelled. The old page has
                // already been left at this point. The finally block still releases the lock.
                if (State == WizardState.Loading)
                    throw new InvalidOperationException("No page to navigate to.");
            }
            finally
            {
                // Any page load exception puts the wizard into Error with a Close action. Error
                // keeps the exception for the view.
                if (result.Exception != null)
                {
                    Error = result.Exception;
                    State = WizardState.Error;
                    CloseAction = CloseActionType.Close;
                }

                ReleaseNavigationLock();
            }
            InvalidateCommands();
        }

        private async Task<WizardNavigationResult> PerformNavigateTo(WizardPageBaseViewModel newPage, int pageindex)
        {
            // Activated runs on the calling thread. The NavigatingTo and NavigatedTo notifications
            // run on thread-pool threads through Task.Run, not on the UI thread.
            newPage.Activated();
            var result = await Task.Run(() =>
            {
                return SafeRunPageNotifications(newPage.NavigatingTo);
            });

            if (result.Exception != null)
                return result;

            if (result.CancelNavigation)
            {
                if (CurrentPage != null)
                    CurrentPage.PropertyChanged += OnCurrentPagePropertyChanged;

                return result;
            }

            // The index and CurrentPage are committed before NavigatedTo, so the page is already
            // current while it runs. A failure rolls both back to invalid and null.
            m_currentPageIndex = pageindex;
            CurrentPage = newPage;
            result = await Task.Run(() =>
            {
                return SafeRunPageNotifications(newPage.NavigatedTo);
            });
            if (result.Exception != null)
            {
                m_currentPageIndex = InvalidPageIndex;
                CurrentPage = null;
                return result;
            }

            return new WizardNavigationResult(false, null);
        }

        private async Task<WizardNavigationResult> PerformNavigateAway()
        {
            var oldPage = CurrentPage;
            if (oldPage != null)
            {
                // The handler is detached first, so status changes during leaving do not re-query
                // the commands. Deactivated runs before NavigatingAway.
                oldPage.PropertyChanged -= OnCurrentPagePropertyChanged;
                oldPage.Deactivated();
                var result = await Task.Run(() =>
                {
                    return SafeRunPageNotifications(oldPage.NavigatingAway);
                });
                // A cancel flag set before a throw still counts as cancel. The old page stays
                // current, and the caller still sees the exception and enters Error.
                if (result.CancelNavigation)
                {
                    oldPage.PropertyChanged += OnCurrentPagePropertyChanged;
                    return result;
                }

                // The index and page are cleared even when NavigatingAway threw, as long as it did
                // not cancel.
                m_currentPageIndex = InvalidPageIndex;
                CurrentPage = null;
                if (result.Exception != null)
                    return result;

                result = await Task.Run(() =>
                {
                    return SafeRunPageNotifications(oldPage.NavigatedAway);
                });

                if (result.Exception != null)
                    return result;
            }
            else
            {
                // There is no page yet on the first navigation, so only the index is reset.
                m_currentPageIndex = InvalidPageIndex;
            }

            return new WizardNavigationResult(false, null);
        }

        private bool CanMoveNext(object param)
        {
            
            if (m_state != WizardState.Ready)
                return false;

            if (m_currentPage == null || m_currentPage.CurrentStatus != WizardPageBaseViewModel.PageStatus.Valid)
                return false;

            // The skip flags are not considered here either. Any page beyond the current one
            // enables Next.
            if (m_pages == null || (m_pages.Length <= (m_currentPageIndex + 1)))
                return false;

            return true;
        }

        private bool CanClose(object param)
        {
            if (CurrentPagePreventsClose)
                return false;

            return true;
        }

        private void ExecuteClose(object param)
        {
            CloseRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Provides navigation and close event notification.
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Gets or sets an object that can be used by the container owning the
        /// wizard view (such as a window) to store the compute action to perform
        /// once the container was closed.
        /// </summary>
        object IWindowCloseHandler.Tag { get; set; }

        /// <summary>
        /// Computes the owner window dialog result value based on the
        /// status of the wizard. If the method returns null then the dialog
        /// result value should not be set.
        /// </summary>
        /// <returns></returns>
        public virtual bool? ComputeDialogResult()
        {
            // If we are not at the last page then report
            // dialog result only if one of the buttons
            // was clicked.
            if (m_currentPageIndex != m_pages.Length - 1)
                return null;

            // We are at wizard result page display.
            var currentPage = CurrentPage;
            // This is reached only on the last page. A missing page leaves the dialog result
            // unset.
            if (currentPage == null)
                return null;

            // Valid gives true. Any other status, including Busy, gives false.
            return currentPage.CurrentStatus == WizardPageBaseViewModel.PageStatus.Valid;
        }

        /// <summary>
        /// Called to confirm that the wizard can be closed.
        /// </summary>
        /// <param name="windowHandle"></param>
        protected virtual bool ConfirmClose(IntPtr windowHandle)
        {
            return true;
        }

        bool IWindowCloseHandler.ConfirmClose(IntPtr windowHandle)
        {
            // ConfirmClose is consulted only when the current page does not block closing.
            return CanClose(null) && ConfirmClose(windowHandle);
        }

        private readonly ICommand m_helpCommand;

        /// <summary>
        /// Determines whether the help ui gesture can execute.
        /// </summary>
        /// <param name="pageMetadata"></param>
        /// <param name="topicId"></param>
        protected virtual bool CanHelpExecute(WizardPageMetadata pageMetadata, string topicId)
        {
            // Returning false keeps the help command disabled, so the base ExecuteHelp is never
            // reached through the command.
            return false;
        }

        /// <summary>
        /// Executes the help gesture.
        /// </summary>
        /// <param name="pageMetadata"></param>
        /// <param name="topicId"></param>
        protected virtual void ExecuteHelp(WizardPageMetadata pageMetadata, string topicId)
        {
            // Derived classes that make CanHelpExecute return true must override this too, or the
            // help command throws.
            throw new InvalidOperationException();
        }

        private bool CanHelpExecute(object param)
        {
            var pageIndex = m_currentPageIndex;
            WizardPageMetadata pageMetadata = null;
            // pageMetadata stays null when there is no current page. A non-string parameter gives
            // a null topic id.
            if (pageIndex != InvalidPageIndex)
                pageMetadata = m_pages[pageIndex];

            return CanHelpExecute(pageMetadata, param as string);
        }

        private void ExecuteHelp(object param)
        {
            var pageIndex = m_currentPageIndex;
            WizardPageMetadata pageMetadata = null;
            if (pageIndex != InvalidPageIndex)
                pageMetadata = m_pages[pageIndex];

            ExecuteHelp(pageMetadata, param as string);
        }

        /// <summary>
        /// Called to dispose resources.
        /// </summary>
        /// <param name="disposing">Whether the method was called from <see cref="Dispose()"/></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After Dispose, WaitNavigationComplete throws ObjectDisposedException.
                m_navigationCompleteEvent.Dispose();
            }
        }
    }
}
