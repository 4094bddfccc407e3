using System.Threading;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface defines the method signature for a method
    /// that encapsulates a <see cref="Timer"/> to the factory pattern.
    /// 
    /// Mainly used for unit testing reasons.
    /// </summary>
    internal interface ITimerFactory
    {
        /// <summary>
        /// Does not start the timer automatically.
        /// </summary>
        Timer CreateScheduleTimer(TimerCallback callback, object state, long dueTime, long period);
    }
}
