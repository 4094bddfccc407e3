using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Toast.UI
{
    /// <summary>
    /// Controls and places all toast windows
    /// </summary>
    public class ToastsViewModel
    {
        /// <summary>
        /// The maximum number of toasts that can be display
        /// </summary>
        private const int MaxNumberOfToasts = 5;

        /// <summary>
        /// The margin between the right border and the toast window
        /// </summary>
        private const double _marginRight = 20;

        /// <summary>
        /// The margin between the left border and the toast window
        /// </summary>
        private const double _marginLeft = 10;

        /// <summary>
        /// The margin between the bottom border and the toast window
        /// </summary>
        private const double _marginBottom = 10;

        /// <summary>
        /// The margin in between two toast window
        /// </summary>
        private const double _marginInBetween = 4;

        /// <summary>
        /// The toast manager that is controlled by this view model
        /// </summary>
        private readonly IToastManager _toastManager;

        /// <summary>
        /// The factory that is used to create new view models
        /// </summary>
        private readonly IMessageViewModelFactory _messageViewModelFactory;

        /// <summary>
        /// A timer to discard expired toasts
        /// </summary>
        private readonly DispatcherTimer _expirationTimer;

        /// <summary>
        /// The list of active toasts
        /// </summary>
        public List<IMessageViewModel> Toasts { get; set; } = new List<IMessageViewModel>();

        /// <summary>
        /// The list of toast that could not be displayed because the main list is full
        /// </summary>
        public List<IToast> QueueOfToasts { get; set; } = new List<IToast>();

        /// <summary>
        /// A boolean that tells if the current UI culture is right to left or left to right
        /// </summary>
        private bool? _isRightToLeft;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="toastManager">The manager of toasts</param>
        /// <param name="messageViewModelFactory">The toast view model factory</param>
        public ToastsViewModel(IToastManager toastManager, IMessageViewModelFactory messageViewModelFactory)
        {
            toastManager.NullCheck(nameof(toastManager));
            messageViewModelFactory.NullCheck(nameof(messageViewModelFactory));
            _toastManager = toastManager;
            _messageViewModelFactory = messageViewModelFactory;
            _toastManager.ToastAdded += _toastManager_ToastAdded;
            _toastManager.ToastRemoved += _toastManager_ToastRemoved;
            _toastManager.ToastUpdated += _toastManager_ToastUpdated;
            // The timer runs on the application dispatcher at background priority, so ticks and
            // toast list changes happen on the UI thread; one tick counts down one second of every
            // shown toast.
            _expirationTimer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher)
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            _expirationTimer.Tick += ExpirationTimerOnTick;
            _expirationTimer.Start();
        }

        /// <summary>
        /// Gets whether or not the language used is right to left
        /// </summary>
        private bool IsRightToLeft
        {
            get
            {
                // The culture is read once from the registry and cached; later changes to the
                // preferred UI language are not picked up.
                if (_isRightToLeft == null)
                {
                    RegistryKey registrykey = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", false);
                    // PreferredUILanguages is a multi-string value; only its first entry decides
                    // the direction.
                    string[] array = registrykey?.GetValue("PreferredUILanguages") as string[];
                    if (array != null && array.Length != 0)
                    {
                        try
                        {
                            CultureInfo cultureInfo = new CultureInfo(array[0]);
                            _isRightToLeft = cultureInfo.TextInfo.IsRightToLeft;
                            return _isRightToLeft.Value;
                        }
                        catch (CultureNotFoundException) { }
                    }
                    // A missing key, an empty list or an unknown culture name all fall back to
                    // left to right.
                    _isRightToLeft = false;
                }

                return _isRightToLeft.Value;
            }
        }

        /// <summary>
        /// Called when an existing toast is updated
        /// </summary>
        /// <param name="sender">The ToastManager</param>
        /// <param name="e">The event argument</param>
        private void _toastManager_ToastUpdated(object sender, EventArgs<IToast> e)
        {
            UpdateToast(e.Value);
        }

        /// <summary>
        /// Called when an existing toast is removed
        /// </summary>
        /// <param name="sender">The ToastManager</param>
        /// <param name="e">The event argument</param>
        private void _toastManager_ToastRemoved(object sender, EventArgs<IToast> e)
        {
            CloseToast(e.Value);
        }

        /// <summary>
        /// Called when a new toast is added
        /// </summary>
        /// <param name="sender">The ToastManager</param>
        /// <param name="e">The event argument</param>
        private void _toastManager_ToastAdded(object sender, EventArgs<IToast> e)
        {
            ShowToast((e.Value));
        }

        /// <summary>
        /// Called when the mouse hover a toast or not
        /// </summary>
        /// <param name="sender">The toast view model</param>
        /// <param name="e">The event argument</param>
        private void MessageViewModel_IsMouseOverChanged(object sender, EventArgs<bool> e)
        {
            if (e.Value)
            {
                SuspendExpiration();
            }
            else
            {
                ResumeExpiration();
            }
        }

        #region METHODS ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Shows a new toast
        /// </summary>
        /// <param name="toastData">The toast data</param>
        private void ShowToast(IToast toastData)
        {
            // With five toasts shown, new ones wait in the queue and are shown, oldest first, as
            // shown toasts close.
            if (Toasts.Count < MaxNumberOfToasts)
            {
                // Create toast view model
                IMessageViewModel messageViewModel = _messageViewModelFactory.Create(toastData);

                // A factory result of null drops the toast without queueing it.
                if (messageViewModel != null)
                {
                    AddToastEvents(messageViewModel);

                    // Create toast window
                    IToastWindow newToast = CreateToastWindow(messageViewModel);
                    // The previous last toast is taken before registering so the new one is
                    // stacked above it, not above itself.
                    messageViewModel.Window = newToast;

                    // Store the last display toast
                    var lastMessage = Toasts.LastOrDefault();

                    // Register toast
                    RegisterToast(messageViewModel);

                    // Show toast
                    newToast.Show();

                    // Put the new toast at the right position
                    SetNextToastPosition(lastMessage, messageViewModel);

                    // The window is created at opacity 0 and only made visible after it is shown
                    // and positioned, so it does not flash at a default location.
                    newToast.Opacity = 1;
                }
            }
            else
            {
                QueueOfToasts.Add(toastData);
            }
        }

        /// <summary>
        /// Updates an existing toast
        /// </summary>
        /// <param name="toastData">The toast data</param>
        private void UpdateToast(IToast toastData)
        {
            // Only shown toasts are updated; a queued toast is left as it was in the queue.
            IMessageViewModel messageViewModel = Toasts.Find(x => x.Id == toastData.Id);
            if (messageViewModel != null)
            {
                // Create a new toast view model based on toast data
                IMessageViewModel newMessageViewModel = _messageViewModelFactory.Create(toastData);
                if (newMessageViewModel == null)
                {
                    return;
                }

                // Stop listening to events
                RemoveToastEvents(messageViewModel);

                // Get the index of the old message on the toast list
                int index = Toasts.IndexOf(messageViewModel);

                // Get a reference to the previous window
                newMessageViewModel.Window = messageViewModel.Window;

                // Assign current position to the new message
                newMessageViewModel.ToastLeft = messageViewModel.ToastLeft;
                newMessageViewModel.ToastTop = messageViewModel.ToastTop;
                newMessageViewModel.ToastHeight = messageViewModel.ToastHeight;

                // Set the current toast as closed
                messageViewModel.Close();
                // The old view model is closed but keeps its list slot until replaced below, so
                // the index stays valid.
                messageViewModel = null;

                // Replace the old toast view model by the new one
                Toasts[index] = newMessageViewModel;

                // Replace the toast data context
                newMessageViewModel.Window.DataContext = newMessageViewModel;
                // Listen to toast events
                AddToastEvents(newMessageViewModel);

                // Animate new toast content
                newMessageViewModel.Window.AnimateWindowUpdate();

                // Binding can lead to a different height, so the position must be updated
                // The call is done on the next loop to be sure to have the new height
                newMessageViewModel.Window.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() =>
                    {
                        // Fake a toast close / re-order to update the position of the other toasts
                        RemoveToastReorderWindows(null);
                    }));
            }
        }

        /// <summary>
        /// Closes a toast
        /// </summary>
        /// <param name="toastData">The toast data</param>
        private void CloseToast(IToast toastData)
        {
            // A shown toast is matched by id; if none matches, the same instance is removed from
            // the queue.
            IMessageViewModel messageViewModel = Toasts.Find(x => x.Id == toastData.Id);
            if (messageViewModel != null)
            {
                // Close the toast window
                messageViewModel.Window.Close();

                // Remove all toast events
                RemoveToastEvents(messageViewModel);

                // Remove the current toast from the list
                // and re-order all toasts after the closed one
                RemoveToastReorderWindows(messageViewModel);

                // Show the following toasts if any
                if (QueueOfToasts.Any())
                {
                    // Closing one shown toast frees exactly one slot, so at most one queued toast
                    // is promoted.
                    IToast toast = QueueOfToasts[0];
                    QueueOfToasts.RemoveAt(0);
                    ShowToast(toast);
                }
            }
            else
            {
                // The toast was not register so it must be in the queue
                QueueOfToasts.Remove(toastData);
            }
        }

        #endregion

        #region HELPERS ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Creates a new toast window
        /// </summary>
        /// <param name="messageViewModel">The toast view model</param>
        /// <returns>the new toast window</returns>
        private static IToastWindow CreateToastWindow(IMessageViewModel messageViewModel)
        {
            // Opacity starts at 0; ShowToast raises it once the position is set.
            return new ToastWindow
            {
                DataContext = messageViewModel,
                Opacity = 0
            };
        }

        /// <summary>
        /// Sets the next position of the toast
        /// </summary>
        /// <param name="previousMessage">The previous toast</param>
        /// <param name="currentMessage">The current toast</param>
        private void SetNextToastPosition(IMessageViewModel previousMessage, IMessageViewModel currentMessage)
        {
            double left;
            double top;

            // The first toast sits in the bottom corner; each later one sits above the previous,
            // e.g. previous top 900, height 80 gives top 900 - 80 - 4 = 816.
            if (previousMessage == null)
            {
                double width = currentMessage.ToastWidth;
                double height = currentMessage.ToastHeight;
                // Right-to-left places the stack on the left edge with a 10 margin; otherwise on
                // the right edge with a 20 margin, minus the toast width.
                left = IsRightToLeft ? SystemParameters.WorkArea.Left + _marginLeft : SystemParameters.WorkArea.Right - _marginRight - width;
                top = SystemParameters.WorkArea.Bottom - _marginBottom - height;
            }
            else
            {
                left = previousMessage.ToastLeft;
                top = previousMessage.ToastTop - currentMessage.ToastHeight - _marginInBetween;
            }

            currentMessage.ToastLeft = left;
            currentMessage.ToastTop = top;
        }

        /// <summary>
        /// Listen to toast events
        /// </summary>
        /// <param name="message">The toast view model</param>
        private void AddToastEvents(IMessageViewModel message)
        {
            message.IsMouseOverChanged += MessageViewModel_IsMouseOverChanged;
        }

        /// <summary>
        /// Stop listening to toast events
        /// </summary>
        /// <param name="message">The toast view model</param>
        private void RemoveToastEvents(IMessageViewModel message)
        {
            message.IsMouseOverChanged -= MessageViewModel_IsMouseOverChanged;
        }

        /// <summary>
        /// Adds the newly created toast to the collection of open toasts.
        /// </summary>
        /// <param name="newMessage"></param>
        private void RegisterToast(IMessageViewModel newMessage)
        {
            Toasts.Add(newMessage);
        }

        /// <summary>
        /// Removes the given toast from the collection of open toasts.
        /// </summary>
        /// <param name="oldMessage"></param>
        private void UnRegisterToast(IMessageViewModel oldMessage)
        {
            Toasts.Remove(oldMessage);
            // The view model is closed here; the window is closed separately by the callers.
            oldMessage.Close();
        }

        /// <summary>
        /// Removes the given toast window.
        /// </summary>
        /// <param name="removedMessageViewModel">
        /// The toast we are removing
        /// </param>
        private void RemoveToastReorderWindows([CanBeNull] IMessageViewModel removedMessageViewModel)
        {
            if (removedMessageViewModel != null)
            {
                UnRegisterToast(removedMessageViewModel);
            }

            // Toasts is kept in display order from the bottom up, so index 0 is the lowest and
            // each next one is placed above the one before.
            if (Toasts.Count > 0)
            {
                double bottom = SystemParameters.WorkArea.Bottom - _marginBottom;

                // Retrieve first window (lowest), 
                // since items are added to collection bottom up its the first in collection
                // lowestWindow = bottom margin of working area - toast height
                IMessageViewModel toastToReorder = Toasts[0];
                // A deviation of up to 5 units is tolerated before the lowest toast is moved back.
                if (Math.Abs(toastToReorder.ToastTop - toastToReorder.ToastHeight - bottom) > 5)
                {
                    toastToReorder.ToastTop = SystemParameters.WorkArea.Bottom - _marginBottom - toastToReorder.ToastHeight;
                }

                if (Toasts.Count > 1)
                {
                    for (int i = 1; i < Toasts.Count; i++)
                    {
                        IMessageViewModel messageViewModel = Toasts[i];
                        SetNextToastPosition(toastToReorder, messageViewModel);

                        //assign current message window as next
                        toastToReorder = messageViewModel;
                    }
                }
            }
        }

        #endregion

        #region TIMER

        /// <summary>
        /// Called periodically to check toast expiration
        /// </summary>
        /// <param name="sender">The timer</param>
        /// <param name="e">The event argument</param>
        private void ExpirationTimerOnTick(object sender, EventArgs e)
        {
            // A copy is iterated because an expiring toast can remove itself from Toasts during
            // its tick.
            Toasts.ToList().ForEach(t => { t.ToastData.ExpirationTimerTick(); });
        }

        /// <summary>
        /// Suspend the notification expiration poll
        /// </summary>
        private void SuspendExpiration()
        {
            // While the pointer rests on any toast the timer stops, so every toast's countdown
            // pauses, not just the hovered one.
            _expirationTimer.Stop();
        }

        /// <summary>
        /// Resume notification expiration poll
        /// </summary>
        private void ResumeExpiration()
        {
            _expirationTimer.Start();
        }

        #endregion

        /// <summary>
        /// Closes all currently open toast windows.
        /// </summary>
        public void Close()
        {
            // Stop polling for toast expiration
            _expirationTimer.Stop();

            // Empty the queue
            QueueOfToasts.Clear();

            // Stop subscribing to the toast manager events
            _toastManager.ToastAdded -= _toastManager_ToastAdded;
            // Handlers are detached before dismissing all toasts, so the resulting removals do not
            // reach CloseToast or promote queued toasts.
            _toastManager.ToastRemoved -= _toastManager_ToastRemoved;
            _toastManager.ToastUpdated -= _toastManager_ToastUpdated;

            // Dismiss all toasts of the manager
            _toastManager.DismissAllToasts();

            // Close open toasts
            foreach (IMessageViewModel oldToastMessage in Toasts.ToList())
            {
                // The list is copied because UnRegisterToast removes from Toasts while iterating.
                UnRegisterToast(oldToastMessage);
                oldToastMessage.Window.Close();
            }
        }
    }
}
