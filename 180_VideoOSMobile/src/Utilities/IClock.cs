using System;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Raised on each tick of a clock with the clock's current time.
    /// </summary>
    public delegate void Tick(DateTime time);

    /// <summary>
    /// A clock that ticks a given number of times a second, forward or backward from a start time.
    /// </summary>
    public interface IClock
    {
        event Tick Tick;

        bool ClockIsTicking { get; }

        DateTime StartTime { get; set; }

        ClockDirection ClockDirection { get; set; }

        int TicksPerSecond { get; set; }

        void RestartFromTime(DateTime time, ClockDirection direction, int ticksPerSecond);

        void JumpToTime(DateTime time);

        void Start();

        void Stop();
    }
}
