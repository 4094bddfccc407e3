/*
 * Hosts one wizard page at a time inside a dialog window and turns the footer buttons into events
 * that an outside controller handles. SetControl swaps in a page that implements
 * ISelectDatabaseUserControl, shows its header and instruction, subscribes to its state updates
 * and then calls Load. The page's state updates enable or disable Restart, Previous, Next and
 * Close, while ShowWizardButtons separately decides which buttons are visible. Next and Cancel go
 * through the current page first, so SetControl must have been called before either button can be
 * clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// Interaction logic for AddSourceWizardWindow.xaml
    /// </summary>
    internal partial class AddSourceWizardWindow : Window
    {
        /// <summary>
        /// Each flag is a distinct power of two, so flags combine with | and can be tested one by
        /// one. For example, Next | Cancel is 0x18.
        /// </summary>
        internal enum WizardButtons
        {
            Help = 0x1,
            Restart = 0x2,
            Previous = 0x4,
            Next = 0x8,
            Cancel = 0x10,
            Close = 0x20
        }

        /// <summary>
        /// The page currently shown. SetControl replaces it and moves the state-update subscription
        /// from the old page to the new one.
        /// </summary>
        private ISelectDatabaseUserControl _currentControl;

        public AddSourceWizardWindow()
        {
            InitializeComponent();

            // Takes the flow direction from the selected language so the layout matches it.
            FlowDirection = LanguageControl.SelectedFlowDirection;

            Icon = OemResourceController.Instance.ApplicationIcon;
        }

        /// <summary>
        /// These events are raised only by the button handlers below. The window never changes
        /// pages by itself, so a subscriber must call SetControl to move the wizard on.
        /// </summary>
        public event EventHandler OnPrevious;

        public event EventHandler OnNext;

        public event EventHandler OnRestart;

        public event EventHandler OnCancel;

        public event EventHandler OnClose;

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Done on SourceInitialized, the point at which the window's native handle first
            // exists.
            VideoOS.UI.Common.WPF.Utils.WindowExtensions.NativeMethods.HideMinimizeAndMaximizeButtons(this);
        }

        /// <summary>
        /// On Processing, Previous stays usable but Next, Restart and Close are blocked. On
        /// Succeeded, all four are enabled and Restart is relabelled. On Failed, only Restart and
        /// Close remain usable. Help and Cancel are never touched here, and any other state leaves
        /// the buttons as they were.
        /// </summary>
        private void _wizardPage_WizardPageStateUpdate(object sender, WizardPageStateUpdateEventArgs e)
        {
            if (e.State == WizardPageStateUpdateEventArgs.PageState.Processing)
            {
                _restartButton.IsEnabled = false;
                _previousButton.IsEnabled = true;
                _nextButton.IsEnabled = false;
                _closeButton.IsEnabled = false;
            }
            else if (e.State == WizardPageStateUpdateEventArgs.PageState.Succeeded)
            {
                _restartButton.IsEnabled = true;
                _restartButton.Content = resources.Strings.WizardButtonRestartOnSuccess;
                _previousButton.IsEnabled = true;
                _nextButton.IsEnabled = true;
                _closeButton.IsEnabled = true;
            }
            else if (e.State == WizardPageStateUpdateEventArgs.PageState.Failed)
            {
                _restartButton.IsEnabled = true;
                _restartButton.Content = resources.Strings.WizardButtonRestartOnFailed;
                _previousButton.IsEnabled = false;
                _nextButton.IsEnabled = false;
                _closeButton.IsEnabled = true;
            }
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void _helpButton_Click(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Shared by the Help button and the Help command binding, so both open the same help
        /// topic.
        /// </summary>
        private void ShowHelp()
        {
            ApplicationController.ApplicationController.ShowHelp(25);
        }

        private void _restartButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnRestart != null)
            {
                OnRestart(this, new EventArgs());
            }
        }

        private void _previousButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnPrevious != null)
            {
                OnPrevious(this, new EventArgs());
            }
        }

        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            // The page can veto moving on. When it returns false, OnNext is not raised and the
            // wizard stays on this page.
            if (!_currentControl.ReadyForNextState())
            {
                return;
            }

            if (OnNext != null)
            {
                OnNext(this, new EventArgs());
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The page is told to cancel before OnCancel subscribers run, so its own work is
            // already flagged when they react.
            _currentControl.Cancel();
            if (OnCancel != null)
            {
                OnCancel(this, new EventArgs());
            }
        }

        private void _closeButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnClose != null)
            {
                OnClose(this, new EventArgs());
            }
        }

        public void SetControl(ISelectDatabaseUserControl control)
        {
            // Unsubscribing the old page keeps its late state updates from changing the buttons
            // while another page is shown.
            if (_currentControl != null)
            {
                _currentControl.WizardPageStateUpdate -= _wizardPage_WizardPageStateUpdate;
            }

            _wizardContent.Content = control;
            _currentControl = control;
            _wizardBarHeaderTextBlock.Text = control.WizardBarHeader;
            _wizardBarInstructionTextBlock.Text = control.WizardBarInstruction;
            // Subscribing before Load means a state update raised inside Load is not missed.
            control.WizardPageStateUpdate += _wizardPage_WizardPageStateUpdate;
            control.Load();
            // This runs after Load, so it overrides any enabling of Next done by a state update
            // raised synchronously during Load. Next then stays disabled until a later update
            // enables it.
            _nextButton.IsEnabled = false;
        }

        /// <summary>
        /// All six flags are checked independently. Set flags make their button Visible and the
        /// rest become Collapsed, so passing 0 hides every button. Visibility is separate from the
        /// IsEnabled values set by state updates.
        /// </summary>
        public void ShowWizardButtons(WizardButtons buttons)
        {
            if ((buttons & WizardButtons.Help) == WizardButtons.Help)
            {
                _helpButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _helpButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            if ((buttons & WizardButtons.Restart) == WizardButtons.Restart)
            {
                _restartButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _restartButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            if ((buttons & WizardButtons.Previous) == WizardButtons.Previous)
            {
                _previousButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _previousButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            if ((buttons & WizardButtons.Next) == WizardButtons.Next)
            {
                _nextButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _nextButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            if ((buttons & WizardButtons.Cancel) == WizardButtons.Cancel)
            {
                _cancelButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _cancelButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            if ((buttons & WizardButtons.Close) == WizardButtons.Close)
            {
                _closeButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _closeButton.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
