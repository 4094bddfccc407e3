using System;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// StatisticsReceived Event for listeners.
    /// </summary>
    public class StatisticsReceivedArgs : EventArgs
    {
        /// <summary>
        /// These values are stored by reference as given; the array is not copied. A change the
        /// sender makes to it after raising the event is visible to listeners.
        /// </summary>
        private VideoOS.Platform.ServerId _serverId;
        private Statistic[] _statistic;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsReceivedArgs"/> class.
        /// </summary>
        /// <param name="serverId">The ID of the Management Server on which the alarms are stored.</param>
        /// <param name="statistic">Contains statistic information depending on the newly received alarm 
        /// (which type of machine/camera the alarm came from, how many new alarms has been received etc.</param>
        public StatisticsReceivedArgs(VideoOS.Platform.ServerId serverId, Statistic[] statistic)
        {
            _serverId = serverId;
            _statistic = statistic;
        }

        /// <summary>
        /// Gets the received statistic information.
        /// </summary>
        /// <value>The statistic information.</value>
        public Statistic[] Statistic
        {
            get { return _statistic; }
        }

        /// <summary>
        /// Gets Management Server Id
        /// </summary>
        /// <value>The Management Server Id.</value>
        public VideoOS.Platform.ServerId Server
        {
            get { return _serverId; }
        }
    }
}
