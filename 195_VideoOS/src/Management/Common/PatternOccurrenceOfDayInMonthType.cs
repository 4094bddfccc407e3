using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
	/// <summary>
	/// EnumMember serializes values by member name, so renaming one changes the contract; None (0)
	/// is the default value.
	/// </summary>
	[DataContract]
    	public enum PatternOccurrenceOfDayInMonthType
    	{
            [EnumMember]
            None = 0,
            [EnumMember]
            First = 1,
            [EnumMember]
            Second = 2,
            [EnumMember]
            Third = 3,
            [EnumMember]
            Fourth = 4,
            [EnumMember]
			Last = 5,
            // A value the management server's Configuration API (082) gives a new time profile; this build's own value.
            [EnumMember]
            OnDay = 6
    }
}
