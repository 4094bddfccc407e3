using System;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The result of one permission lookup for one role, one attribute and one target, ready for
    /// display in a report.
    /// </summary>
    public class ReportSecurityAttributeItem
    {
        public bool Allow { get; private set; }

        public ReportSecurityAttributeItemType ItemType { get; private set; }

        public string TimeProfileName { get; private set; }

        public string LimitPeriod { get; private set; }

        public string Definition { get; private set; }

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="allow"></param>
        /// <param name="secItemType"></param>
        /// <param name="timeProfileName">Can be null if always or default profile is not to be set</param>
        /// <param name="limitPeriod">Can be null if TimeBackward is not to be set</param>
        public ReportSecurityAttributeItem(bool allow, ReportSecurityAttributeItemType secItemType, string timeProfileName, string limitPeriod)
        {
            if (secItemType == null)
                throw new ArgumentNullException("secItemType");

            Allow = allow;
            ItemType = secItemType;
            TimeProfileName = timeProfileName;
            LimitPeriod = limitPeriod;
            // Definition is copied from the type at construction, so it is fixed at that moment.
            Definition = secItemType.Definition;
        }
    }
}
