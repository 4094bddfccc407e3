/*
 * Keeps a mobile connection alive from a task that ticks about once a second. Once the interval
 * has passed since the last check, it sends a live message while connected, disconnects if that
 * send fails, and otherwise reconnects.
 */
using System;
using VideoOS.Platform.Mobile.Utilities;

namespace VideoOS.Platform.Mobile
{
    class HeartbeatThread : CycleTask
    {
        public int TimeOut;

        private DateTime _lastCheckUtc;
        private int _interval;
        private MobileConnection _mobileConnection;
        public HeartbeatThread(MobileConnection mobileConnection, string timeOut)
        {
            _mobileConnection = mobileConnection;
            // The timeout arrives in seconds, and text that does not parse falls back to 29.
            if (!int.TryParse(timeOut, out TimeOut))
                TimeOut = 29;
            TimeOut *= 1000;

            _lastCheckUtc = DateTime.UtcNow;
            // For example, 29 s becomes 29000 ms, so the interval is (int)(20300.5) = 20300 ms.
            _interval = (int) (TimeOut*0.7 + 0.5);
            StartTask(1000);
        }

        internal void SetHeartBeat(string timeout)
        {
            if (!int.TryParse(timeout, out TimeOut))
                TimeOut = 29;
            TimeOut *= 1000;

            _lastCheckUtc = DateTime.UtcNow;
            _interval = (int)(TimeOut * 0.7 + 0.5);
        }

        public override void TaskFunc()
        {
            if ((DateTime.UtcNow - _lastCheckUtc).TotalMilliseconds >= _interval)
            {
                if (_mobileConnection.IsConnected())
				{
				    if(!_mobileConnection.SendLiveMessage(_mobileConnection.Token))
				    {
				        try
				        {
				            _mobileConnection.Disconnect(true);
                            // After a failed send, the next check comes 10 s later. Only
                            // SetHeartBeat recomputes the interval from the timeout.
                            _interval = 10000;
				        }
				        catch
				        {
				        }
				    }
				}
				else
				{
					_mobileConnection.ReConnect();
				}
                _lastCheckUtc = DateTime.UtcNow;
            }
        }
    }
}
