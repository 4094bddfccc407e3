/*
 * Subscribes a layer's map items to an observable stream of alarm lists, and unsubscribes them
 * again. The items are either device items or access-control unit items, depending on the
 * constructor used. Enable, EnableAcUnit, Disable and DisableAcUnit each hand a background task to
 * ModifyAlarmsNotification. It first cancels and awaits any unfinished earlier task, then runs the
 * new one with a fresh cancellation token. The handles returned by Subscribe are kept in sets so
 * that a later disable can dispose them. The token source and task fields are shared by
 * consecutive actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Annotations = VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    internal sealed class LayerAlarmNotification
    {
        /// <summary>
        /// Subscription handles for device items; like _items, it is created only by the device
        /// constructor.
        /// </summary>
        private readonly HashSet<IDisposable> _unSubscribers;
        /// <summary>
        /// Subscription handles for access-control items; like _acItems, it is created only by the
        /// access-control constructor.
        /// </summary>
        private readonly HashSet<IDisposable> _acUnSubscribers;
        private readonly IEnumerable<DeviceMapItem> _items;
        private readonly IEnumerable<AccessControlUnitMapItem> _acItems;
        private CancellationTokenSource _cancellationTokenSource;
        private Task _enableAlarmNotificationTask;

        [Annotations.NotNull]
        private IObservable<IEnumerable<AlarmViewModel>> AlarmsNotificationSubscriber { get; }

        public bool AlarmsEnabled { get; private set; }

        public LayerAlarmNotification(
            IEnumerable<DeviceMapItem> items,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
        {
            alarmsNotificationSubscriber.NullCheck();

            AlarmsNotificationSubscriber = alarmsNotificationSubscriber;
            _items = items;
            _unSubscribers = new HashSet<IDisposable>();
        }

        public LayerAlarmNotification(
            IEnumerable<AccessControlUnitMapItem> items,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
        {
            alarmsNotificationSubscriber.NullCheck();

            AlarmsNotificationSubscriber = alarmsNotificationSubscriber;
            _acItems = items;
            _acUnSubscribers = new HashSet<IDisposable>();
        }

        public void Enable()
        {
            ModifyAlarmsNotification(token =>
                Task.Factory.StartNew(() =>
                {
                    // Works on a snapshot of the items. Cancellation stops subscribing partway,
                    // and the items already subscribed keep their handles in the set.
                    IterateOverDeviceMapItem(_items.ToList(), SubscribeDevice, token);
                }, token), true);
        }

        public void EnableAcUnit()
        {
            ModifyAlarmsNotification(token =>
                Task.Factory.StartNew(() =>
                {
                    IterateOverAcMapItem(_acItems.ToList(), SubscribeAcUnit, token);
                }, token), true);
        }

        public void Disable(bool cleanupExistingAlarms)
        {
            ModifyAlarmsNotification(token =>
                Task.Factory.StartNew(() =>
                {
                    UnsubscribeDevices(CancellationToken.None);
                    // With cleanup, each item that still has alarms is sent an empty alarm list
                    // through OnNext; only this loop stops early on cancellation.
                    if (cleanupExistingAlarms)
                    {
                        IterateOverDeviceMapItem(
                            _items.Where(i => i.HasAlarms).ToList(),
                            x => x.OnNext(Enumerable.Empty<AlarmViewModel>()),
                            token);
                    }
                }, token), false);
        }

        public void DisableAcUnit(bool cleanupExistingAlarms)
        {
            ModifyAlarmsNotification(token =>
                Task.Factory.StartNew(() =>
                {
                    UnsubscribeAcUnits(CancellationToken.None);
                    if (cleanupExistingAlarms)
                    {
                        IterateOverAcMapItem(
                            _acItems.Where(i => i.HasAlarms).ToList(),
                            x => x.OnNext(Enumerable.Empty<AlarmViewModel>()),
                            token);
                    }
                }, token), false);
        }

        private void SubscribeDevice(DeviceMapItem item)
        {
            IDisposable unsubscriber = AlarmsNotificationSubscriber.Subscribe(item);
            // A null handle from Subscribe is not stored, so nothing is disposed for it later.
            if (unsubscriber != null)
            {
                _unSubscribers.Add(unsubscriber);
            }
        }

        private void SubscribeAcUnit(AccessControlUnitMapItem item)
        {
            IDisposable unsubscriber = AlarmsNotificationSubscriber.Subscribe(item);
            if (unsubscriber != null)
            {
                _acUnSubscribers.Add(unsubscriber);
            }
        }

        private void UnsubscribeDevices(CancellationToken token)
        {
            foreach (IDisposable unSubscriber in _unSubscribers)
            {
                // Disable passes CancellationToken.None, so a Disable cancelled by Enable still
                // disposes every unsubscriber before the set is cleared.
                if (token != default && token.IsCancellationRequested)
                {
                    break;
                }
                unSubscriber.Dispose();
            }
            // The set is emptied even when a cancelled token ended the loop early.
            _unSubscribers.Clear();
        }

        private void UnsubscribeAcUnits(CancellationToken token)
        {
            foreach (IDisposable unSubscriber in _acUnSubscribers)
            {
                if (token != default && token.IsCancellationRequested)
                {
                    break;
                }
                unSubscriber.Dispose();
            }
            _acUnSubscribers.Clear();
        }

        /// <summary>
        /// Because this is async void, callers of Enable and Disable return at the first await that
        /// yields and cannot await the outcome. Cancellation exceptions are swallowed here; other
        /// exceptions are not caught.
        /// </summary>
        private async void ModifyAlarmsNotification(
            Func<CancellationToken, Task> executionFunction,
            bool alarmsEnabled)
        {
            // If any other alarms actions is in progress, we should cancel it and wait for completion
            if (_enableAlarmNotificationTask != null && !_enableAlarmNotificationTask.IsCompleted)
            {
                await CancelPreviousActionAsync();
            }

            try
            {
                // Set new cancellation token, and invoke action
                await ExecuteCurrentActionAsync(executionFunction, alarmsEnabled);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task ExecuteCurrentActionAsync(
            Func<CancellationToken, Task> executionFunction,
            bool alarmsEnabled)
        {
            // The token source and the task are both disposed when the action ends, so a later
            // CancelPreviousActionAsync may meet a disposed source, which it tolerates.
            // AlarmsEnabled is set only if the awaited task does not throw; a task cancelled
            // before it starts throws OperationCanceledException and leaves the flag unchanged.
            using (_cancellationTokenSource = new CancellationTokenSource())
            using (_enableAlarmNotificationTask = executionFunction.Invoke(_cancellationTokenSource.Token))
            {
                await _enableAlarmNotificationTask;
                AlarmsEnabled = alarmsEnabled;
            }
        }

        private async Task CancelPreviousActionAsync()
        {
            try
            {
                // Cancelling only signals the running loop. Awaiting the task makes the new action
                // start only after the old one has stopped using the unsubscriber sets.
                _cancellationTokenSource.Cancel();
                await _enableAlarmNotificationTask;
            }
            catch (OperationCanceledException) { }
            catch (ObjectDisposedException) { }
        }

        private void IterateOverDeviceMapItem(
            IEnumerable<DeviceMapItem> items,
            Action<DeviceMapItem> iterationAction,
            CancellationToken token)
        {
            foreach (DeviceMapItem item in items)
            {
                // Checked before each item, so after cancellation at most the current item's
                // action completes.
                if (token.IsCancellationRequested)
                {
                    break;
                }

                iterationAction(item);
            }
        }

        /// <summary>
        /// Static, unlike the device version, because it uses only its arguments.
        /// </summary>
        private static void IterateOverAcMapItem(
            IEnumerable<AccessControlUnitMapItem> items,
            Action<AccessControlUnitMapItem> iterationAction,
            CancellationToken token)
        {
            foreach (AccessControlUnitMapItem item in items)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                iterationAction(item);
            }
        }
    }
}
