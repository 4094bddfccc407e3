/*
 * Runs a LoopComplete callback repeatedly on a dedicated named background loop thread. startTask
 * creates the thread only when none is registered. The loop sleeps for the interval, then fires
 * the event unless a previous call is still marked busy. A busy mark is cleared when the callback
 * throws or when the watchdog deadline has passed. The loop ends when close is called, when no
 * handler is subscribed, when the registered thread changes, or when the shared environment
 * signals exit or logout.
 */
using System;
using System.Threading;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.ClientControl.Util
{
	public class TimerTask
	{
        private volatile Thread timerThread = null;

        private volatile int interval = 1000;

        /// <summary>
        /// 300,000 × 1,000 = 300,000,000 ticks of 100 ns, i.e. 30 seconds.
        /// </summary>
        private long witchDogTime = 300000 * 1000 ;
        private long watchDogTimeout = 0;
        private bool exit = false;
        private bool busy = false;

        public TimerTask(int interval)
        { 
            this.interval = interval;
        }
        
        public int Interval
        {
            set
            {
                this.interval = value;
            }
        }

        public void timerTaskSleep()
        {

            // Checking that timerThread is still this thread lets close, or a later startTask,
            // retire an old loop after its current sleep.
            while (!exit && timerThread == Thread.CurrentThread && !EnvContainer.Instance.ExitApplication && !EnvContainer.Instance.LogoutApplication)
            {
                try
                {
                    Thread.Sleep(interval);
                    if (this.LoopComplete == null)
                    {
                        exit = true;
                    }

                    // A successful callback leaves busy set, so with a 1000 ms interval the next
                    // call happens on the first wake-up more than 30 s after the previous call
                    // began.
                    if (this.watchDogTimeout < DateTime.Now.Ticks)
                    {
                        busy = false;
                    }

                    if (busy == false && !exit && timerThread == Thread.CurrentThread)
                    {
                        try
                        {
                            busy = true;
                            watchDogTimeout = DateTime.Now.Ticks + witchDogTime;
                            LoopComplete(this, "parm2");
                        }
                        catch
                        {
                            // A throwing callback clears busy, so it is retried after the next
                            // interval.
                            busy = false;
                            if (this.LoopComplete == null)
                            {
                                exit = true;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // No action
                }
            }
            // Clears the field only if it still refers to this thread, so a thread started by a
            // later startTask is not forgotten.
            Interlocked.CompareExchange(ref timerThread, null, Thread.CurrentThread);
        }

        /// <summary>
        /// Resets the flags but starts a thread only when none is registered; calling it again
        /// while a loop runs just renames nothing and leaves that loop running.
        /// </summary>
        public void startTask(string name)
        {
            exit = false;
            busy = false;
            if (timerThread == null)
            {
                timerThread = new Thread(timerTaskSleep);
                timerThread.Name = name;
                timerThread.Start();
            }
        }

        /// <summary>
        /// Nulling the field makes the loop's thread check fail as well, so the loop ends after its
        /// current sleep without being interrupted.
        /// </summary>
        public void close()
        {
            exit = true;
            timerThread = null;
        }

        public delegate void LoopCompleteHandler(object p1, string p2);

        public event LoopCompleteHandler LoopComplete;
    }
}
