/*
 * A splash-screen sub-view-model that does nothing: its events never keep handlers, its flags are
 * fixed, and Connect returns at once. Reading View builds a fresh SplashView bound to this
 * instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    public class SplashViewModel : ISubViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The empty accessors discard subscribers, so none of these events can ever be raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public event EventHandler<StatusEventArgs> StatusChanged { add { } remove { } }

        public event EventHandler CancelRequested { add { } remove { } }

        public event EventHandler CloseRequested { add { } remove { } }

        public event EventHandler Completed { add { } remove { } }

        public string CopyrightText { get; set; }
        public int HelpTagId => -1;
        public bool IsCanceling => false;
        public bool ProgressBarVisible => false;
        public bool CloseXButtonVisible => false;
        public bool PoweredByCalbeviaVisible => false;
        /// <summary>
        /// Each read creates a new view, so callers should hold on to the result.
        /// </summary>
        public UserControl View => new SplashView { DataContext = this, };

        public void Connect()
        {
            return;
        }
    }
}
