/*
 * Dialog that asks whether to restore the last opened views at log on, with an optional countdown
 * that answers yes on its own. The caller sets AutoCloseTimeout and the checkbox properties before
 * showing it. Loaded starts a one-second timer only for a positive timeout. Each tick counts down
 * and refreshes the text, and reaching zero sets DialogResult to true. Yes and No set DialogResult
 * directly, which closes a window shown as a dialog, and Closed stops the timer and detaches its
 * handler.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// This window confirm from user to allow restore last opened views in advanced mode or not.
    /// </summary>
    public partial class ConfirmRestoreViewsOnLogOnWindow : Window
    {
        /// <summary>
        /// Seconds left before the automatic yes; counted down in place, and zero or a negative
        /// value turns the countdown off.
        /// </summary>
        private int _autoCloseTimeOut;
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmRestoreViewsOnLogOnWindow"/> class.
        /// </summary>
        public ConfirmRestoreViewsOnLogOnWindow()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            _timer.Interval = new TimeSpan(0, 0, 0, 1);
            _timer.Tick += TimerOnTick;
        }

        /// <summary>
        /// Must be set before the window loads, because only Loaded decides whether the timer
        /// starts.
        /// </summary>
        internal int AutoCloseTimeout { set { _autoCloseTimeOut = value; } }
        internal bool DoNotShowThisAgainCheckBoxEnabled { set { _doNotShowThisAgain.IsEnabled = value; } }
        internal bool? DoNotShowThisAgainCheckBoxChecked => _doNotShowThisAgain.IsChecked;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_autoCloseTimeOut > 0)
            {
                _timeoutText.Text = string.Format(CultureInfo.CurrentCulture, resources.Strings.ConfirmRestoreViewsAutoCloseText, _autoCloseTimeOut);
                _timer.Start();
            }
        }
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            // With a timeout of 3, the text shows 3 on load, then 2 and 1 on the first two ticks,
            // and the third tick sets DialogResult to true.
            _autoCloseTimeOut--;
            if (_autoCloseTimeOut > 0)
            {
                _timeoutText.Text = string.Format(CultureInfo.CurrentCulture, resources.Strings.ConfirmRestoreViewsAutoCloseText, _autoCloseTimeOut);
            }
            else
            {
                DialogResult = true;
            }
        }
        private void ButtonYesClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        private void ButtonNoClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Stopping the timer here means no tick can set DialogResult after the window has
            // closed.
            _timer.Stop();
            _timer.Tick -= TimerOnTick;
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Controllers.ApplicationController.ApplicationController.ShowHelp(1);
        }
    }
}
