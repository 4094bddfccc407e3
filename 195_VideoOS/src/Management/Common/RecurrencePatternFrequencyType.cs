/*
 * Data-contract enum for how often a recurrence pattern repeats: daily, weekly, monthly or yearly.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public enum RecurrencePatternFrequencyType
    {
		[EnumMember]
		Daily = 0,
		[EnumMember]
		Weekly = 1,
		[EnumMember]
		Monthly = 2,
		[EnumMember]
		Yearly = 3
    }
}
