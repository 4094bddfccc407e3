/*
 * Checks calendar time profiles: a weekly recurrence is serialized to XML, loaded into a fresh
 * TimeProfileManager and evaluated at chosen local times converted to UTC. A second check rewrites
 * the serialized time-zone offsets to confirm that the profile's hours stay put. A last test feeds
 * coordinate text to two validators.
 */
using System;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Common;
using Xunit;

namespace VideoOS.Tests.TimeProfile
{
	public class TimeProfileTests
	{
		/// <summary>
		/// Passed as PatternDaysOfWeek; the assertions below show that it includes Wednesday and
		/// excludes Saturday.
		/// </summary>
		private const int MondayToFriday = 62;

		// A weekly profile from Monday 1 January 2024, on the given week days from 08:00 for 9 hours.
		private static AppointmentDefinitions Weekly(int daysOfWeek)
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
					PatternInterval = 1,
					PatternDaysOfWeek = daysOfWeek,
					PatternType = PatternType.Explicit,
					RangeLimit = RangeLimit.NoLimit,
					RangeStartDate = start.Date
				}
			});
			return definitions;
		}

		/// <summary>
		/// Serializes the profile with AppointmentConversions, so evaluation goes through the same
		/// XML path as a stored profile.
		/// </summary>
		private static bool Evaluate(AppointmentDefinitions profile, int month, int day, int hour)
		{
			return Evaluate(AppointmentConversions.Serialize(profile), month, day, hour);
		}

		private static bool Evaluate(string definitionXml, int month, int day, int hour)
		{
			var manager = new TimeProfileManager();
			var id = Guid.NewGuid();
			manager.AddTimeProfile(id, definitionXml, TimeProfileType.CalendarProfile);
			// The moment is built as local time and converted to UTC, so the checks are in the
			// machine's wall-clock hours; for example the Wednesday at 10:00 local falls inside
			// 08:00–17:00.
			return manager.EvaluateTimeProfile(id, new DateTime(2024, month, day, hour, 0, 0, DateTimeKind.Local).ToUniversalTime());
		}

		[Fact]
		public void TimeInsideAndOutsideWeeklyProfileAreToldApart()
		{
			var workingHours = Weekly(MondayToFriday);

			Assert.True(Evaluate(workingHours, 3, 6, 10));   // a Wednesday, 10:00
			Assert.False(Evaluate(workingHours, 3, 6, 18));  // the same Wednesday, 18:00
			Assert.False(Evaluate(workingHours, 3, 9, 10));  // a Saturday, 10:00

			// Saved in a time zone half an hour off the hour, the profile keeps its wall-clock times.
			string savedAt0530 = System.Text.RegularExpressions.Regex.Replace(
				AppointmentConversions.Serialize(workingHours), @"0000000[+-]\d\d:\d\d", "0000000+05:30");
			// The rewrite above sets every offset that follows a seven-zero fractional part to
			// +05:30 and leaves dates and hours alone. 16:00 lies inside 08:00–17:00 and 07:00
			// lies before it, so these checks hold only if that offset does not shift the
			// profile's hours.
			Assert.True(Evaluate(savedAt0530, 3, 6, 16));
			Assert.False(Evaluate(savedAt0530, 3, 6, 7));
		}

		[Fact]
		public void APositionWithTextThatNoValueCoversIsRefused()
		{
			// A doubled decimal point makes the text unreadable as a number, and both validator
			// types refuse it.
			Assert.True(GPSCoordinate.Validate("55.5, 12.25"));
			Assert.False(GPSCoordinate.Validate("55..5, 12.25"));
			Assert.False(GpsCoordinate.Validate("55..5, 12.25"));
		}
	}
}
