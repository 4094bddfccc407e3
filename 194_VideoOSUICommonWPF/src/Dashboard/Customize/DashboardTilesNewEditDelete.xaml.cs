/*
 * Merges the Click streams of the Up and Down buttons and throttles them, so a burst of reordering
 * clicks ends in one PersistTilesAsync call on the view model, half a second after the last click.
 * A nested scheduler runs the Rx work on the WPF dispatcher of the thread that builds the control.
 * Because of that, the throttle timer and the subscriber both run on that thread, where the
 * DataContext can be read. Selecting a tile enables or disables the Edit button from the tile's
 * ReadOnly flag.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    /// <summary>
    /// Interaction logic for DashboardTilesNewEditDelete.xaml
    /// </summary>
    public partial class DashboardTilesCustomize : UserControl, IDisposable
    {
        /// <summary>
        /// DispatcherScheduler creates an IScheduler that schedules work on a `System.Windows.Threading.Dispatcher` class.
        /// </summary>
        private class DispatcherScheduler : System.Reactive.Concurrency.LocalScheduler, System.Reactive.Concurrency.ISchedulerPeriodic
        {
            /// <summary>
            /// Each read builds a new scheduler bound to the calling thread's dispatcher. A thread
            /// with no dispatcher makes FromThread return null, so the read throws
            /// InvalidOperationException.
            /// </summary>
            public static DispatcherScheduler Current =>
                new DispatcherScheduler(Dispatcher.FromThread(Thread.CurrentThread)
                   ?? throw new InvalidOperationException("Strings_WindowsThreading.NO_DISPATCHER_CURRENT_THREAD"));

            public Dispatcher Dispatcher { get; }
            public DispatcherPriority Priority { get; }

            public DispatcherScheduler(Dispatcher dispatcher)
            {
                Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
                Priority = DispatcherPriority.Normal;
            }

            public DispatcherScheduler(Dispatcher dispatcher, DispatcherPriority priority)
            {
                Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
                Priority = priority;
            }

            public override IDisposable Schedule<TState>(TState state, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
            {
                if (action == null)
                {
                    throw new ArgumentNullException(nameof(action));
                }

                // The handle is returned at once so the caller can cancel before the dispatcher
                // gets to the queued work. The IsDisposed check then skips the action.
                var d = new System.Reactive.Disposables.SingleAssignmentDisposable();

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!d.IsDisposed)
                    {
                        d.Disposable = action(this, state);
                    }
                }), Priority);

                return d;
            }

            public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
            {
                if (action == null)
                {
                    throw new ArgumentNullException(nameof(action));
                }

                // Normalize clamps negative due times to zero. For example, -5 ms becomes 0 and
                // takes the immediate path through the first Schedule overload.
                var dt = System.Reactive.Concurrency.Scheduler.Normalize(dueTime);
                if (dt.Ticks == 0)
                {
                    return Schedule(state, action);
                }

                return ScheduleSlow(state, dt, action);
            }

            private IDisposable ScheduleSlow<TState>(TState state, TimeSpan dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
            {
                // A multiple-assignment disposable is needed because it is set twice: first to the
                // cancel handle, then to the action's result once the tick runs.
                var d = new System.Reactive.Disposables.MultipleAssignmentDisposable();

                var timer = new DispatcherTimer(Priority, Dispatcher);

                timer.Tick += (s, e) =>
                {
                    // A DispatcherTimer repeats every Interval. The tick and the cancel handler
                    // each swap the timer out with Interlocked.Exchange, so whichever runs first
                    // stops it and the other sees null. The action therefore runs at most once.
                    var t = Interlocked.Exchange(ref timer, null);
                    if (t != null)
                    {
                        try
                        {
                            d.Disposable = action(this, state);
                        }
                        finally
                        {
                            t.Stop();

                            // Replaces the captured delegate with a no-op, so the closures no
                            // longer reference the original action.
                            action = (_1, _2) => System.Reactive.Disposables.Disposable.Empty;
                        }
                    }
                };

                timer.Interval = dueTime;
                timer.Start();

                d.Disposable = System.Reactive.Disposables.Disposable.Create(() =>
                {
                    var t = Interlocked.Exchange(ref timer, null);
                    if (t != null)
                    {
                        t.Stop();

                        action = (_1, _2) => System.Reactive.Disposables.Disposable.Empty;
                    }
                });

                return d;
            }

            public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
            {
                // A negative period throws; a zero period is accepted.
                if (period < TimeSpan.Zero)
                {
                    throw new ArgumentOutOfRangeException(nameof(period));
                }

                if (action == null)
                {
                    throw new ArgumentNullException(nameof(action));
                }

                var timer = new DispatcherTimer(Priority, Dispatcher);

                // Each tick feeds the previous result back in. For example, state 0 with s => s +
                // 1 gives 1, 2, 3 on successive ticks.
                var state1 = state;

                timer.Tick += (s, e) =>
                {
                    state1 = action(state1);
                };

                timer.Interval = period;
                timer.Start();

                return System.Reactive.Disposables.Disposable.Create(() =>
                {
                    // The first dispose stops the timer; later disposes find null and do nothing.
                    var t = Interlocked.Exchange(ref timer, null);
                    if (t != null)
                    {
                        t.Stop();

                        action = (TState a) => a;
                    }
                });
            }
        }

        /// <summary>
        /// Validates both sources, merges them on the dispatcher scheduler and throttles for 500
        /// ms. For example, clicks at 0, 200 and 400 ms produce a single persist at about 900 ms.
        /// The subscription handle is discarded.
        /// </summary>
        internal void SetupObservablesAndSubscriptions(IObservable<System.Reactive.EventPattern<RoutedEventArgs>> upObservable,
            IObservable<System.Reactive.EventPattern<RoutedEventArgs>> downObservable)
        {
            upObservable.NullCheck("UpObservable", nameof(SetupObservablesAndSubscriptions));
            downObservable.NullCheck("DownObservable", nameof(SetupObservablesAndSubscriptions));

            // Must be read on the UI thread that constructs the control, or Current throws.
            var scheduler = DispatcherScheduler.Current;

            _ = upObservable.Merge(downObservable, scheduler).Throttle(TimeSpan.FromMilliseconds(500), scheduler)
                .SubscribeOn(scheduler)
                .Subscribe(async _ =>
                {
                    // The hard cast throws InvalidCastException for any other DataContext type. A
                    // null DataContext passes the cast and reaches NullCheck.
                    var vm = (IDashboardTilesNewEditDeleteViewModel) DataContext;
                    vm.NullCheck(nameof(vm), nameof(SetupObservablesAndSubscriptions));
                    await vm.PersistTilesAsync();
                });
        }

        /// <summary>
        /// Creates a DashboardTilesNewEditDelete which is an interface (so that it will be reused multiple times)
        /// having buttons with behavior, for creating new tiles, editing tiles and deleting tiles.
        /// </summary>
        public DashboardTilesCustomize()
        {
            InitializeComponent();

            // Subscribes to the buttons' Click events by name when the subscription is made in
            // SetupObservablesAndSubscriptions.
            var upObservable = System.Reactive.Linq.Observable.FromEventPattern<RoutedEventArgs>(UpButton, "Click");
            var downObservable = System.Reactive.Linq.Observable.FromEventPattern<RoutedEventArgs>(DownButton, "Click");

            SetupObservablesAndSubscriptions(upObservable, downObservable);
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void TileListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection or a non-DashboardTile item yields null, and the Edit button
            // then keeps its previous state.
            var selectedTile = TileListBox.SelectedItem as DashboardTile;
            if (selectedTile != null)
                EditButton.IsEnabled = !selectedTile.ReadOnly;
        }
    }
}
