/*
 * A background task raises Tick at a fixed rate with a simulated time that starts at StartTime and
 * moves forward or backward by one tick interval per event. Start launches the loop, and Stop only
 * clears the running flag, so the loop ends at its next check. JumpToTime sets a flag that the
 * loop reads before its next wait. Each loop runs only while its task is the current _tickTask, so
 * a restart retires the older loop without it raising further events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Utilities
{
    public class Clock : IClock
    {
        private DateTime _startTime;
        private DateTime _currentTime;
        private ClockDirection _clockDirection;
        private int _ticksPerSecond;
        private bool _isRunning;
        private bool _jumpNeeded;
        private Task _tickTask;
        private CancellationTokenSource tokenSource;

        public Clock()
        {
        }

        public Clock(DateTime startTime, ClockDirection direction, int ticksPerSecond)
        {
            _startTime = startTime.ToUniversalTime();
            _clockDirection = direction;
            _ticksPerSecond = ticksPerSecond;
            tokenSource = new CancellationTokenSource();
            // The first task is created only by this constructor; with the parameterless one Start
            // just sets the flag and nothing ticks.
            _tickTask = new Task(Run, tokenSource.Token, TaskCreationOptions.LongRunning);
        }

        public event Tick Tick;

        public bool ClockIsTicking => _isRunning;

        public DateTime StartTime
        {
            get => _startTime;
            set => _startTime = value;
        }

        public ClockDirection ClockDirection
        {
            get => _clockDirection;
            set => _clockDirection = value;
        }

        public int TicksPerSecond
        {
            get => _ticksPerSecond;
            set => _ticksPerSecond = value;
        }

        public void RestartFromTime(DateTime time, ClockDirection direction, int ticksPerSecond)
        {
            _startTime = time.ToUniversalTime();
            _clockDirection = direction;
            _ticksPerSecond = ticksPerSecond;
            // Stop only clears the flag; Start creates a new tick loop when the previous task
            // has already been started.
            Stop();
            Start();
        }

        public void JumpToTime(DateTime time)
        {
            _startTime = time.ToUniversalTime();
            _jumpNeeded = true;
        }

        public void Start()
        {
            if (!_isRunning)
            {
                _isRunning = true;
                // A task that has already run or is still running cannot be started again, so a
                // fresh task and token source replace it.
                if (_tickTask != null && _tickTask.Status != TaskStatus.Created)
                {
                    tokenSource = new CancellationTokenSource();
                    _tickTask = new Task(Run, tokenSource.Token, TaskCreationOptions.LongRunning);
                }
                _tickTask?.Start();
            }
        }

        public void Stop()
        {
            _isRunning = false;
        }

        private void Run()
        {
            _currentTime = _startTime;
            DateTime checkTimer = DateTime.UtcNow;

            TimeSpan totalTicksInterval = new TimeSpan();
            while (_isRunning && Task.CurrentId == _tickTask.Id)
            {
                // Integer milliseconds per tick: for example, 3 ticks per second gives 333. Zero
                // ticks per second throws DivideByZeroException on the task.
                int timeout = 1000 / _ticksPerSecond;

                if (_jumpNeeded)
                {
                    _currentTime = _startTime;
                    _jumpNeeded = false;
                }

                // The target is cumulative from checkTimer, so sleep overshoot on one tick
                // shortens the next wait instead of adding up as drift.
                totalTicksInterval = totalTicksInterval.Add(TimeSpan.FromMilliseconds(timeout));
                while (DateTime.UtcNow - checkTimer <= totalTicksInterval)
                {
                    Thread.Sleep(10); //min precision allowed by win api
                }

                // Simulated time moves by the integer interval, not by measured wall time, so the
                // first Tick reports StartTime plus or minus one interval.
                _currentTime = _clockDirection == ClockDirection.Forward ? _currentTime.Add(TimeSpan.FromMilliseconds(timeout)) : _currentTime.Add(-TimeSpan.FromMilliseconds(timeout));
                if (_isRunning && Task.CurrentId == _tickTask.Id)
                {
                    Tick?.Invoke(_currentTime);
                }
            }
        }
    }
}
