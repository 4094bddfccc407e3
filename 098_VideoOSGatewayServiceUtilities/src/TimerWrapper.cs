/*
 * A System.Timers.Timer that also implements ITimerWrapper explicitly. Each interface member
 * forwards to the inherited Timer member of the same name, so handlers added through the interface
 * fire on this timer.
 */
using System.Timers;

namespace VideoOS.GatewayService.Utilities
{
    public class TimerWrapper : Timer , ITimerWrapper
    {
        event ElapsedEventHandler ITimerWrapper.Elapsed {
            add
            {
                base.Elapsed += value;
            }
            remove
            {
                base.Elapsed -= value;
            }
        }

        double ITimerWrapper.Interval {
            get
            {
               return base.Interval;
            } 
            set {
                base.Interval = value;
            }
        }

        void ITimerWrapper.Start()
        {
            base.Start();
        }

        void ITimerWrapper.Stop()
        {
            base.Stop();
        }
    }
}
