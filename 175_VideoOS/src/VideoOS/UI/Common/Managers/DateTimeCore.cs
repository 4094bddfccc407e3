using System;

namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// The system clock as <see cref="IDateTime"/> (the client registers it for its components).
    /// </summary>
    public class DateTimeCore : IDateTime
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
