using VideoOS.Administration.AddIn;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// A rule's day-of-week link (080), shown as RuleController shows it: through the picker that CreatePicker creates
	/// for PickerType.DayOfWeek, whose text is the day dialog's captions of the chosen node keys.
	/// </summary>
	public class RuleDaysOfWeekTests
	{
		[Fact]
		public void ARulesDaysAreShownByTheDayDialogsCaptions()
		{
			Assert.Equal("Monday, Friday", new PickerDaysOfWeek().GetDisplayString("Monday,Friday"));
		}
	}
}
