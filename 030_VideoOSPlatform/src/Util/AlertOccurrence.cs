using System;
#pragma warning disable CA1716
namespace VideoOS.Platform.Util
{
    /// <summary>
    /// </summary>
    public class AlertOccurrence
    {
        /// <summary>
        /// </summary>
        public Guid AlertId;
        
        /// <summary>
        /// </summary>
        public DateTime DateTime;
    }
}
#pragma warning restore CA1716
