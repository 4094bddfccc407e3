using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Sends message - AlarmManager
    /// </summary>
    public abstract class MessageSender
    {
        private Thread senderThread;

        /// <summary>
        /// The lock is static, so every MessageSender instance shares it, and queue operations from
        /// different senders serialize against each other.
        /// </summary>
        private static object _lock = new object();
        private volatile bool running;

        /// <summary>
        /// Null means nothing is queued. It is created on first add and handed off whole to the
        /// worker.
        /// </summary>
        List<SenderMessage> data;
        protected string _alarmManagementMessageRetrieverId;
        protected bool _updateScPlaybackTime;

        /// <summary>
        /// MessageSender - AlarmManager
        /// </summary>
        /// <param name="alarmManagementMessageRetrieverId">The alarm management message retriever id.</param>
        /// <param name="updateScPlaybackTime">if set to <c>true</c> [update sc playback time].</param>
        public MessageSender(string alarmManagementMessageRetrieverId, bool updateScPlaybackTime)
        {
            _alarmManagementMessageRetrieverId = alarmManagementMessageRetrieverId;
            _updateScPlaybackTime = updateScPlaybackTime;

            // The thread is created here but only started by Start. A Thread can be started once,
            // so a second Start fails and returns false.
            senderThread = new Thread(WorkerMethod);
            senderThread.Name = "MessageSender";
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            bool status = true;

            // The flag is set before the thread starts so WorkerMethod does not see false and exit
            // right away.
            running = true;
            try
            {
                senderThread.Start();
            }
            catch
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            // This only asks the worker to stop. It may still send one batch and sleep up to 100
            // ms, and the call does not wait for it.
            running = false;
        }

        /// <summary>
        /// Clears the messages.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        protected void ClearMessages(string messageType)
        {
            // Matches are gathered first and removed afterwards, because changing data while
            // enumerating it would throw. Messages the worker has already taken are not affected.
            List<SenderMessage> removeList;
            lock (_lock)
            {
                removeList = new List<SenderMessage>();
                if (data != null)
                {
                    foreach (SenderMessage mesg in data)
                    {
                        // A message with a null MessageType throws NullReferenceException here.
                        if (mesg.MessageType.Equals(messageType))
                            removeList.Add(mesg);
                    }
                    foreach (SenderMessage mesg in removeList)
                        data.Remove(mesg);
                }
            }
        }

        /// <summary>
        /// Adds the messages.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void AddMessages(SenderMessage message)
        {
            lock (_lock)
            {
                if (data == null)
                    data = new List<SenderMessage>();
                data.Add(message);
            }
        }

        private void WorkerMethod()
        {
            List<SenderMessage> privateData;
            while (running)
            {
                try
                {
                    privateData = null;
                    lock (_lock)
                    {
                        if (data != null)
                        {
                            // The whole queue is swapped out under the lock and sent outside it,
                            // so adders do not block while SendMessage runs.
                            privateData = data;
                            data = null;
                        }
                    }
                    if (privateData != null)
                    {
                        foreach (SenderMessage mesg in privateData)
                        {
                            if (mesg != null)
                            {
                                // A failure in SendMessage skips only that message.
                                try
                                {
                                    SendMessage(mesg);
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
                    // ThreadAbortException is rethrown automatically after its catch block. The
                    // break just ends the loop cleanly.
                    break;  // We give up if we try to abort...
                }
                // The queue is polled every 100 ms, so a new message can wait up to that long
                // before it is sent.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="data">The data.</param>
        public virtual void SendMessage(SenderMessage data)
        {
        }
    }

    /// <summary>
    /// Represents a message and associated data - AlarmManager.
    /// </summary>
    public class SenderMessage
    {
        List<SenderData> _data = new List<SenderData>();
        string _messageType = "";

        /// <summary>
        /// SenderMessage - AlarmManager.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="messageType">Type of the message.</param>
        public SenderMessage(List<SenderData> data, string messageType)
        {
            // The list reference is stored as given and can be null. This replaces the empty
            // default list.
            _data = data;
            _messageType = messageType;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public List<SenderData> Data
        {
            get { return _data; }
        }


        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        public string MessageType
        {
            get { return _messageType; }
        }
    }

    /// <summary>
    /// Represents data within a SenderMessage. An abstract class base. - AlarmManager
    /// </summary>
    public abstract class SenderData
    {
    }
}
