/*
 * Checks interval lookup over sequences held in a C5 SortedArray and compares it with the
 * list-based lookup for the same interval. It also covers intervals that only touch a sequence's
 * ends and an empty array.
 */
using System;
using System.Linq;
using C5;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using Xunit;

namespace VideoOS.Tests.Timeline
{
	public class TimelineSortedLookupTests
	{
		private static readonly DateTime T0 = new DateTime(2024, 1, 31, 12, 0, 0, DateTimeKind.Utc);

		private static Sequence Minutes(int from, int to)
		{
			return new Sequence { BeginTime = T0.AddMinutes(from), EndTime = T0.AddMinutes(to) };
		}

		// A sorted array is searched from the weak predecessor of the interval's begin; the result is the list search's.
		[Fact]
		public void SortedLookupFindsTheIntersectingSequences()
		{
			var sequences = new[] { Minutes(0, 10), Minutes(20, 30), Minutes(50, 60) };
			var sorted = new SortedArray<Sequence>();
			sorted.AddSorted(sequences);

			// 28–50 overlaps 20–30 but only touches 50–60 at its begin, so by default just one
			// sequence is returned.
			Assert.Equal(new[] { sequences[1] }, sorted.GetAllIntersecting(T0.AddMinutes(28), T0.AddMinutes(50)).ToArray());
			Assert.Equal(new[] { sequences[1] }, sequences.ToList().GetAllIntersecting(T0.AddMinutes(28), T0.AddMinutes(50)).ToArray());
			Assert.Equal(new[] { sequences[0] }, sorted.GetAllIntersecting(T0.AddMinutes(-5), T0.AddMinutes(5)).ToArray());
			Assert.Empty(sorted.GetAllIntersecting(T0.AddMinutes(10), T0.AddMinutes(20)));
			// With both flags true, sequences that only touch the interval's ends count: 0–10 ends
			// at 10 and 20–30 begins at 20.
			Assert.Equal(sequences.Take(2), sorted.GetAllIntersecting(T0.AddMinutes(10), T0.AddMinutes(20), true, true));
			Assert.Empty(new SortedArray<Sequence>().GetAllIntersecting(T0, T0.AddHours(1)));
		}
	}
}
