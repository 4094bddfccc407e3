using System;
using System.Drawing;

namespace VideoOS.Platform.Toast
{
    /// <summary>
    /// A toast of an icon and texts. The host calls back when the user dismisses or activates the
    /// toast, or when it expires.
    /// </summary>
    public class SmartClientTextToastData : SmartClientToastData
    {
        public SmartClientTextToastData(Guid id, TimeSpan duration) : base(id, duration)
        {
        }

        public Icon Icon { get; set; }

        public string PrimaryText { get; set; }

        public string SecondaryText { get; set; }

        /// <summary>
        /// Tells how many more toasts of the kind there are; null for none.
        /// </summary>
        public string CountText { get; set; }

        public Action<SmartClientTextToastData> Dismissed { get; set; }

        public Action<SmartClientTextToastData> Activated { get; set; }

        public Action<SmartClientTextToastData> Expired { get; set; }
    }
}
