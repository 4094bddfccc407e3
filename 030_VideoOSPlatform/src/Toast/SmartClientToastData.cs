using System;

namespace VideoOS.Platform.Toast
{
    /// <summary>
    /// A toast that a plug-in asks the Smart Client to show, sent as the data of
    /// MessageId.SmartClient.ToastShowCommand; MessageId.SmartClient.ToastHideCommand with its Id
    /// removes it again.
    /// </summary>
    public abstract class SmartClientToastData
    {
        protected SmartClientToastData(Guid id, TimeSpan duration)
        {
            Id = id;
            Duration = duration;
        }

        public Guid Id { get; }

        /// <summary>
        /// How long the toast is shown before it expires.
        /// </summary>
        public TimeSpan Duration { get; }
    }
}
