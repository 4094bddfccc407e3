using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Toast.UI
{
    /// <summary>
    /// Base class for ViewModels for messages
    /// </summary>
    public abstract class MessageViewModel : ViewModelBase, IMessageViewModel
    {
        private double _toastHeight;
        /// <summary>
        /// Default width 300; the height follows the window's ActualHeight once Window is set.
        /// </summary>
        private double _toastWidth = 300;
        private double _toastTop;
        private double _toastLeft;
        private IToastWindow _window;

        /// <summary>
        /// Used to tell when the toast has mouse over or not
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsMouseOverChanged;

        /// <inheritdoc />
        public Guid Id => ToastData.Id;

        /// <inheritdoc />
        public IToast ToastData { get; }

        /// <inheritdoc />
        public double ToastHeight
        {
            get => _toastHeight;
            set => SetProperty(ref _toastHeight, value);
        }

        /// <inheritdoc />
        public double ToastWidth
        {
            get => _toastWidth;
            set => SetProperty(ref _toastWidth, value);
        }

        /// <inheritdoc />
        public double ToastTop
        {
            get => _toastTop;
            set => SetProperty(ref _toastTop, value);
        }

        /// <inheritdoc />
        public double ToastLeft
        {
            get => _toastLeft;
            set => SetProperty(ref _toastLeft, value);
        }

        /// <summary>
        /// The View this ViewModel provides content to
        /// </summary>
        public IToastWindow Window
        {
            get => _window;
            // Each assignment adds handlers without removing those on the previous window, so set
            // this once per toast. Close detaches only from the current window.
            set
            {
                SetProperty(ref _window, value);

                // Plain CLR events do not exist for these dependency properties, so the descriptor
                // hook is used; it keeps a strong reference to this view model until Close removes
                // it.
                DependencyPropertyDescriptor
                    .FromProperty(UIElement.IsMouseOverProperty, typeof(UIElement))
                    .AddValueChanged(_window, OnIsMouseOverChanged);

                DependencyPropertyDescriptor
                    .FromProperty(FrameworkElement.ActualHeightProperty, typeof(FrameworkElement))
                    .AddValueChanged(_window, OnActualHeightChanged);
            }
        }

        /// <summary>
        /// Close command for the toast
        /// </summary>
        public ICommand ToastDismissedCommand { get; }

        /// <summary>
        /// Activated command for the toast
        /// </summary>
        public ICommand ToastActivatedCommand { get; }

        /// <summary>
        /// Constructor for MessageViewModel base class
        /// </summary>
        /// <param name="toastData">The toast data associated with this message</param>
        protected MessageViewModel(IToast toastData)
        {
            // The toast data must not be null; Id and both commands read it.
            toastData.NullCheck();

            ToastData = toastData;
            ToastDismissedCommand = new DelegateCommand(_ => ToastData.Dismiss());
            ToastActivatedCommand = new DelegateCommand(_ => ToastData.Activate());
        }

        private void OnIsMouseOverChanged(object sender, EventArgs e)
        {
            IsMouseOverChanged?.Invoke(this, new EventArgs<bool>(_window.IsMouseOver));
        }

        private void OnActualHeightChanged(object sender, EventArgs e)
        {
            ToastHeight = _window.ActualHeight;
        }

        /// <summary>
        /// Use to perform any necessary cleanup when a Toast is removed
        /// </summary>
        public void Close()
        {
            DependencyPropertyDescriptor
                .FromProperty(UIElement.IsMouseOverProperty, typeof(UIElement))
                .RemoveValueChanged(_window, OnIsMouseOverChanged);

            DependencyPropertyDescriptor
                .FromProperty(FrameworkElement.ActualHeightProperty, typeof(FrameworkElement))
                .RemoveValueChanged(_window, OnActualHeightChanged);
        }
    }
}
