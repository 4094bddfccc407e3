using System;
using VideoOS.RemoteClient.Application.Components.EvidenceLock;
using VideoOS.Shared.ServerAPI;
using Xunit;

namespace VideoOS.Tests.ApplicationComponents
{
	public class EvidenceLockRetentionTests
	{
		private static readonly DateTime TagTime = new DateTime(2024, 1, 31, 12, 0, 0, DateTimeKind.Utc);

		private static EvidenceLockViewModel NewLock()
		{
			return new EvidenceLockViewModel("Theft", "Entrance", new DeviceViewModel[0], TagTime.AddHours(-1), TagTime, TagTime);
		}

		// The evidence lock dialog's retention option sets the lock's expiry, counted from its tag time.
		[Fact]
		public void RetentionOptionSetsTheExpiryFromTheTagTime()
		{
			var entry = NewLock();
			entry.RetentionOption = new RetentionOptionViewModel(RetentionOptionType.Weeks, 2);
			Assert.Equal(TagTime.AddDays(14), entry.RetentionExpiry);
			Assert.False(entry.IsNever);

			entry.RetentionOption = new RetentionOptionViewModel(RetentionOptionType.Months, 1);
			Assert.Equal(new DateTime(2024, 2, 29, 12, 0, 0, DateTimeKind.Utc), entry.RetentionExpiry);

			entry.RetentionOption = new RetentionOptionViewModel(RetentionOptionType.Indefinite, 0);
			Assert.True(entry.IsNever);
		}

		// A user-defined expiry is taken only while the option is user defined; an unset one becomes a day from now.
		[Fact]
		public void ExpiryIsSetByHandOnlyForAUserDefinedOption()
		{
			var entry = NewLock();
			entry.RetentionOption = new RetentionOptionViewModel(RetentionOptionType.Days, 3);
			entry.RetentionExpiry = TagTime.AddDays(100);
			Assert.Equal(TagTime.AddDays(3), entry.RetentionExpiry);

			var before = DateTime.UtcNow;
			entry = NewLock();
			entry.RetentionOption = RetentionOptionViewModel.UserDefined;
			Assert.InRange(entry.RetentionExpiry, before.AddDays(1), DateTime.UtcNow.AddDays(1));
			entry.RetentionExpiry = TagTime.AddDays(100);
			Assert.Equal(TagTime.AddDays(100), entry.RetentionExpiry);
		}
	}
}
