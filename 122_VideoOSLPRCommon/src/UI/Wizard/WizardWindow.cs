/*
 * Runs a modal wizard that shows one page at a time, from the handler's ordered page list, in a
 * single grid slot. Button clicks and navigation requests raised by pages go through the same
 * click handlers. Each first asks the current page to approve the move, then navigates or closes.
 * ShowPage swaps pages, moves event subscriptions, calls the hide and show hooks, informs the
 * handler and refreshes the buttons. WizardResult on the handler records the outcome: InProgress
 * while open, Completed after Finish, Canceled for any other close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Application = System.Windows.Forms.Application;

namespace VideoOS.LPR.Common.UI.Wizard
{
    internal partial class WizardWindow
    {
        /// <summary>
        /// Assigned in ShowWizard. Every event handler dereferences it, so the window must be
        /// opened through ShowWizard.
        /// </summary>
        private WizardHandler _wizardHandler;
        /// <summary>
        /// True only while the Close call inside the cancel handler runs. The finally block resets
        /// it, so a later title-bar close asks the page again.
        /// </summary>
        private bool _cancellationApproved;

        #region Constructors and Public Methods

        internal WizardWindow()
        {
            Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(this);
            InitializeComponent();
        }

        internal bool ShowWizard(WizardHandler wizardHandler)
        {
            _wizardHandler = wizardHandler;
            _wizardHandler.WizardResult = WizardResult.InProgress;
            // The owner has to be set before ShowDialog, which blocks until the window closes. The
            // return value is true in every case; callers read the outcome from WizardResult.
            AddOwnerToModalWindow(this);
            ShowDialog();
            return true;
        }

        #endregion Constructors and Public Methods

        #region Event Handlers

        private void WizardWindow_OnLoaded(Object sender, RoutedEventArgs e)
        {
            // The grid is still empty here, so this shows the first page. An empty page list would
            // fail at index 0.
            NavigateForward();
        }

        private void WizardWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // A Completed wizard closes without asking. Otherwise a page that disables
            // cancellation always blocks the close, and a page that allows it is asked unless the
            // cancel button already approved. With no page shown, nothing blocks.
            if (_wizardHandler.WizardResult != WizardResult.Completed)
            {
                if (_wizardPageGrid.Children.Count > 0)
                {
                    var wizardPage = (WizardPage)_wizardPageGrid.Children[0];
                    if (!wizardPage.EnableWizardCancellation ||
                        (!_cancellationApproved && !wizardPage.ApproveNavigation(NavigationType.WizardCancellation)))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void WizardWindow_OnClosed(object sender, EventArgs e)
        {
            // Still InProgress means the window was closed by Cancel or the title bar, so the
            // outcome becomes Canceled. ShowPage(null) then hides the last page with the matching
            // navigation type and reports the change to the handler.
            if (_wizardHandler.WizardResult == WizardResult.InProgress)
            {
                _wizardHandler.WizardResult = WizardResult.Canceled;
                ShowPage(null, NavigationType.WizardCancellation);
            }
            else
            {
                ShowPage(null, NavigationType.ForwardNavigation);
            }
        }

        private void _finishButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var wizardPage = (WizardPage)_wizardPageGrid.Children[0];
                if (!wizardPage.ApproveNavigation(NavigationType.ForwardNavigation))
                {
                    return;
                }
            }
            // The result is set before Close, so the closing handler lets the window go without
            // asking the page a second time.
            _wizardHandler.WizardResult = WizardResult.Completed;
            Close();
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var wizardPage = (WizardPage)_wizardPageGrid.Children[0];
                if (!wizardPage.ApproveNavigation(NavigationType.WizardCancellation))
                {
                    return;
                }
            }
            // Cancel asks the page once here, so the closing handler does not ask it again.
            _cancellationApproved = true;
            try
            {
                Close();
            }
            finally
            {
                _cancellationApproved = false;
            }
        }

        private void _nextButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var wizardPage = (WizardPage)_wizardPageGrid.Children[0];
                if (!wizardPage.ApproveNavigation(NavigationType.ForwardNavigation))
                {
                    return;
                }
            }
            NavigateForward();
        }

        private void _previousButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var wizardPage = (WizardPage)_wizardPageGrid.Children[0];
                if (!wizardPage.ApproveNavigation(NavigationType.BackwardNavigation))
                {
                    return;
                }
            }
            NavigateBackward();
        }

        private void wizardPage_ShowOrEnableNavigationChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void wizardPage_NavigationRequested(object sender, NavigationEventArgs e)
        {
            // Requests from a page follow the same approval path as the buttons. The event args
            // are passed as null because the click handlers never read them. Navigation types not
            // listed here do nothing.
            switch (e.NavigationType)
            {
                case NavigationType.ForwardNavigation:
                    _nextButton_OnClick(this, null);
                    break;
                case NavigationType.BackwardNavigation:
                    _previousButton_OnClick(this, null);
                    break;
                case NavigationType.WizardCancellation:
                    _cancelButton_OnClick(this, null);
                    break;
                case NavigationType.ForwardExit:
                    _finishButton_OnClick(this, null);
                    break;
            }
        }

        #endregion Event Handlers

        #region Private Methods

        private void NavigateBackward()
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var currPage = (WizardPage)_wizardPageGrid.Children[0];
                var indx = _wizardHandler.WizardPages.IndexOf(currPage);
                // IndexOf returns -1 for a page missing from the list, so neither that nor the
                // first page navigates back.
                if (indx > 0)
                {
                    var prevPage = _wizardHandler.WizardPages[indx - 1];
                    // Skippable pages are stepped over, but the walk stops at index 0, so the
                    // first page is shown even if skippable. Example: pages A,B,C,D on D, with B
                    // and C skippable, goes C, B, then A.
                    while (_wizardHandler.SkipPageInBackwardNavigation(prevPage) &&
                           _wizardHandler.WizardPages.IndexOf(prevPage) > 0)
                    {
                        prevPage = _wizardHandler.WizardPages[_wizardHandler.WizardPages.IndexOf(prevPage) - 1];
                    }
                    ShowPage(prevPage, NavigationType.BackwardNavigation);
                }
            }
            else
            {
                ShowPage(_wizardHandler.WizardPages[0], NavigationType.BackwardNavigation);
            }
        }

        private void NavigateForward()
        {
            if (_wizardPageGrid.Children.Count > 0)
            {
                var currPage = (WizardPage)_wizardPageGrid.Children[0];
                var indx = _wizardHandler.WizardPages.IndexOf(currPage);
                // On the last page nothing happens, and forward navigation has no skip logic. A
                // current page missing from the list gives -1, which shows the first page.
                if (indx < _wizardHandler.WizardPages.Count - 1)
                {
                    ShowPage(_wizardHandler.WizardPages[indx + 1], NavigationType.ForwardNavigation);
                }
            }
            else
            {
                ShowPage(_wizardHandler.WizardPages[0], NavigationType.ForwardNavigation);
            }
        }

        private void ShowPage(WizardPage wizardPage, NavigationType navigationType)
        {
            WizardPage oldPage = null;
            // The old page's handlers are detached before it leaves, so its later events cannot
            // drive this window. PageHided runs before removal, and PageChanged runs before the
            // new page is added.
            if (_wizardPageGrid.Children.Count > 0)
            {
                oldPage = (WizardPage)_wizardPageGrid.Children[0];
                oldPage.ShowOrEnableNavigationChanged -= wizardPage_ShowOrEnableNavigationChanged;
                oldPage.NavigationRequested -= wizardPage_NavigationRequested;
                oldPage.PageHided(navigationType);
                _wizardPageGrid.Children.Clear();
            }
            _wizardHandler.PageChanged(oldPage, wizardPage);
            if (wizardPage != null)
            {
                _wizardPageGrid.Children.Add(wizardPage);
                wizardPage.PageShown(navigationType);
                wizardPage.ShowOrEnableNavigationChanged += wizardPage_ShowOrEnableNavigationChanged;
                wizardPage.NavigationRequested += wizardPage_NavigationRequested;
            }
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Reached after the final ShowPage(null) on close: Next and Previous stay visible but
            // disabled, while Finish and Cancel stay enabled.
            if (_wizardPageGrid.Children.Count == 0)
            {
                UpdateButtonState(_nextButton, true, false);
                UpdateButtonState(_previousButton, true, false);
                UpdateButtonState(_finishButton, true, true);
                UpdateButtonState(_cancelButton, true, true);
            }
            else
            {
                var currPage = (WizardPage)_wizardPageGrid.Children[0];

                // Button captions come from the handler per page, so they are refreshed on every
                // page change and every page flag change.
                _nextButton.Content = _wizardHandler.ForwardNavigationName(currPage);
                _finishButton.Content = _wizardHandler.FinishButtonName(currPage);
                //Transition Previous Button
                if (_wizardHandler.WizardPages.IndexOf(currPage) > 0)
                {
                    UpdateButtonState(_previousButton, currPage.ShowBackwardNavigation,
                        currPage.EnableBackwardNavigation);
                }
                else
                {
                    UpdateButtonState(_previousButton, false, false);
                }
                // Transition Next Button State
                if (_wizardHandler.WizardPages.IndexOf(currPage) < _wizardHandler.WizardPages.Count - 1)
                {
                    UpdateButtonState(_nextButton, currPage.ShowForwardNavigation, currPage.EnableForwardNavigation);
                }
                else
                {
                    UpdateButtonState(_nextButton, false, false);
                }
                // Transition Finish Button State
                if (currPage.ShowWizardFinish)
                {
                    UpdateButtonState(_finishButton, currPage.ShowWizardFinish, currPage.EnableWizardFinish);
                }
                else
                {
                    //Last WizardPage shows finish button
                    if (_wizardHandler.WizardPages.IndexOf(currPage) == _wizardHandler.WizardPages.Count - 1)
                    {
                        UpdateButtonState(_finishButton, currPage.ShowForwardNavigation,
                            currPage.EnableForwardNavigation);
                    }
                    else
                    {
                        UpdateButtonState(_finishButton, false, false);
                    }
                }
                // Transition Cancel Button State
                UpdateButtonState(_cancelButton, currPage.ShowWizardCancellation, currPage.EnableWizardCancellation);
            }
        }

        private static void UpdateButtonState(Button button, bool visible, bool enabled)
        {
            button.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            button.IsEnabled = enabled;
        }

        /// <summary>
        /// Adds the core as the owner of a modal form
        /// </summary>
        /// <param name="window">The window to alter</param>
        private static void AddOwnerToModalWindow(Window window)
        {
            // The first open Windows Forms form becomes the owner. With no open forms, the WPF
            // window gets no owner.
            if (Application.OpenForms != null && Application.OpenForms.Count > 0)
            {
                // We need to set the Parent of Wpf window to
                // the underlying Windows.Handle not as the last window the Windows.Forms.Application has focused
                // but as the actual main windows..
                var interopHelper = new WindowInteropHelper(window);
                interopHelper.Owner = Application.OpenForms[0].Handle;
            }
        }

        #endregion Private Methods
    }
}
