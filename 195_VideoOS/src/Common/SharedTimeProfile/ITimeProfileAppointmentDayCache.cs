/*
 * Declares an indexed, enumerable collection of appointment days, with a capacity reported by
 * MaxCacheEntries and operations to append, insert, remove by index and clear.
 */
using System.Collections.Generic;

namespace VideoOS.Common.SharedTimeProfile
{
	internal interface ITimeProfileAppointmentDayCache : IEnumerable<TimeProfileAppointmentDay>
	{
		int MaxCacheEntries
		{ get; }

		TimeProfileAppointmentDay this[int index]
		{ get; }

		void Add(TimeProfileAppointmentDay appointment);

		void Insert(int index, TimeProfileAppointmentDay appointment);

		void RemoveAt(int index);

		void Clear();
	}
}
