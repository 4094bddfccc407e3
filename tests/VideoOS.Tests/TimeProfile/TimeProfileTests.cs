using System;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Common;
using Xunit;

namespace VideoOS.Tests.TimeProfile
{
	public class TimeProfileTests
	{
		private const int MondayToFriday = 62, WednesdayAndFriday = 8 | 32;

		// A weekly profile from Monday 1 January 2024, on the given week days from 08:00 for 9 hours.
		private static AppointmentDefinitions Weekly(int daysOfWeek, int everyNthWeek)
		{
			var start = new DateTime(2024, 1, 1, 8, 0, 0);
			var definitions = new AppointmentDefinitions();
			definitions.Appointments.Add(new AppointmentDefinition(start, start.AddHours(9))
			{
				AppointmentRecurrence = new AppointmentRecurrenceDefinition
				{
					RecurrenceId = Guid.NewGuid(),
					OccurrenceStartTime = start,
					OccurrenceDuration = TimeSpan.FromHours(9),
					PatternFrequency = RecurrencePatternFrequencyType.Weekly,
					PatternInterval = everyNthWeek,
					PatternDaysOfWeek = daysOfWeek,
					PatternType = PatternType.Explicit,
					RangeLimit = RangeLimit.NoLimit,
					RangeStartDate = start.Date
				}
			});
			return definitions;
		}

		private static bool Evaluate(AppointmentDefinitions profile, int month, int day, int hour)
		{
			var manager = new TimeProfileManager();
			var id = Guid.NewGuid();
			manager.AddTimeProfile(id, AppointmentConversions.Serialize(profile), TimeProfileType.CalendarProfile);
			return manager.EvaluateTimeProfile(id, new DateTime(2024, month, day, hour, 0, 0, DateTimeKind.Local).ToUniversalTime());
		}

		[Fact]
		public void TimeInsideAndOutsideWeeklyProfileAreToldApart()
		{
			var workingHours = Weekly(MondayToFriday, 1);

			Assert.True(Evaluate(workingHours, 3, 6, 10));   // a Wednesday, 10:00
			Assert.False(Evaluate(workingHours, 3, 6, 18));  // the same Wednesday, 18:00
			Assert.False(Evaluate(workingHours, 3, 9, 10));  // a Saturday, 10:00
		}

		[Fact]
		public void EverySecondWeekProfileCoversAllItsDaysInItsWeeksOnly()
		{
			var everySecondWeek = Weekly(WednesdayAndFriday, 2);

			Assert.True(Evaluate(everySecondWeek, 1, 3, 10));   // Wednesday of the first week
			Assert.True(Evaluate(everySecondWeek, 1, 5, 10));   // Friday of the first week
			Assert.False(Evaluate(everySecondWeek, 1, 12, 10)); // Friday of the second week
			Assert.True(Evaluate(everySecondWeek, 1, 19, 10));  // Friday of the third week
		}

		[Fact]
		public void CalendarXmlConvertsBackToTheRecurrenceItWasMadeFrom()
		{
			AppointmentDefinitions converted = AppointmentConversions.ConvertToAppointments(AppointmentConversions.Serialize(Weekly(MondayToFriday, 1)));

			AppointmentRecurrenceDefinition recurrence = Assert.Single(converted.Appointments).AppointmentRecurrence;
			Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), recurrence.OccurrenceStartTime);
			Assert.Equal(TimeSpan.FromHours(9), recurrence.OccurrenceDuration);
			Assert.Equal(MondayToFriday, recurrence.PatternDaysOfWeek);
			Assert.Equal(RecurrencePatternFrequencyType.Weekly, recurrence.PatternFrequency);
		}
	}
}
