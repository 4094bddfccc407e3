/*
 * Queues messages from any thread and hands them in batches to SendMessage, which subclasses
 * override to deliver them, on one background thread. AddMessages and ClearMessages edit a pending
 * list under a lock. Every 100 ms the worker takes the whole list and sends each message outside
 * the lock. Start must be called for anything to be sent, and Stop ends the loop after its current
 * pass.
 */
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Participates in updating the time on the SC
    /// </summary>
    public abstract class MessageSender
    {
        /// <summary>
        /// This lock is static, so every instance of every subclass shares it.
        /// </summary>
        private static readonly object _lock = new object();

        private Thread _senderThread;
        private volatile bool _running;

        private List<SenderMessage> _data;

        /// <summary>
        /// Kept for subclasses; nothing in this class reads these two fields.
        /// </summary>
        protected string _alarmManagementMessageRetrieverId;
        protected bool _updateScPlaybackTime;

        public MessageSender(string alarmManagementMessageRetrieverId, bool updateScPlaybackTime)
        {
            _alarmManagementMessageRetrieverId = alarmManagementMessageRetrieverId;
            _updateScPlaybackTime = updateScPlaybackTime;
            _senderThread = new Thread(this.WorkerMethod);
            _senderThread.IsBackground = true;
            _senderThread.Name = "MessageSender";
        }

        public bool Start()
        {
            bool retVal = true;
            // Set before the thread starts so the loop does not read false and exit at once.
            _running = true;

            try
            {
                _senderThread.Start();
            }
            catch
            {
                // Thread.Start throws if the thread was already started, so a second call to Start
                // returns false.
                retVal = false;
            }

            return retVal;
        }

        public void Stop()
        {
            // The worker checks this flag only between passes, so it may finish a batch and sleep
            // up to 100 ms before it ends; messages still queued then are not sent.
            _running = false;
        }

        protected void ClearMessages(string messageType)
        {
            lock (_lock)
            {
                // Matches are gathered first because a List cannot be changed while it is
                // enumerated; only messages the worker has not yet taken can be cleared.
                List<SenderMessage> dataToBeRemoved = new List<SenderMessage>();

                if (_data != null)
                {
                    foreach (SenderMessage dat in _data)
                    {
                        if (dat.MessageType.Equals(messageType))
                        {
                            dataToBeRemoved.Add(dat);
                        }
                    }

                    foreach (SenderMessage dat in dataToBeRemoved)
                    {
                        _data.Remove(dat);
                    }
                }
            }
        }

        protected void AddMessages(SenderMessage message)
        {
            lock (_lock)
            {
                // A null list means nothing is pending; a new list is created after each swap.
                if (_data == null)
                {
                    _data = new List<SenderMessage>();
                }

                _data.Add(message);
            }
        }

        private void WorkerMethod()
        {
            while (_running)
            {
                try
                {
                    List<SenderMessage> data = null;

                    lock (_lock)
                    {
                        if (_data != null)
                        {
                            // Taking the list and nulling the field lets producers start a fresh
                            // list while this batch is sent without the lock held.
                            data = _data;
                            _data = null;
                        }
                    }

                    // check if there is any data to be sent to the client
                    if (data != null)
                    {
                        // A failure in SendMessage skips only that message; the worker keeps
                        // running.
                        foreach (SenderMessage dat in data)
                        {
                            if (dat != null)
                            {
                                try
                                {
                                    SendMessage(dat);
                                }
                                catch (ThreadAbortException)
                                {
                                    // Rethrown so that the outer handler below leaves the loop.
                                    throw;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    break;
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Used to send the messages to Smart Client.
        /// </summary>
        /// <param name="data">The data which will be sent to Smart Client.</param>
        public virtual void SendMessage(SenderMessage data)
        {

        }
    }
}
