/*
 * Data-contract enum for whether a recurrence is open-ended, limited by an occurrence count, or
 * limited by a date.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public enum RangeLimit
	{
		[EnumMember]
		NoLimit = 0,
		[EnumMember]
		LimitByNumberOfOccurrences = 1,
		[EnumMember]
		LimitByDate = 2  
	}
}
