using System;
using VideoOS.Administration.AddIn;
using VideoOS.Common.Integration.Rule;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The delay of a plug-in's rule action (080): the rule engine runs the action that many seconds after the
	/// event, so its picker offers times after the event, as the delay pickers of the other actions do.
	/// </summary>
	public class AdminAddInPluginActionDelayTests
	{
		[Fact]
		public void TheDelayPickersOfBothPluginActionsOfferADelayAfterTheEvent()
		{
			var filters = new[] { new DRARIVELFilter(Guid.NewGuid()) };
			var parameters = new ActionDRARIVELParameters(Guid.NewGuid(), "Open door", "Open door", "Open door {0} after {1}", filters, "door", filters, "door");
			foreach (LinkParameter delay in new[] { new ActionDRARIVEL(parameters).DescriptionLink[1], new ActionDRARIVEL2(parameters).DescriptionLink[2] })
			{
				var range = Assert.IsType<PickerParameterRelativeTime>(delay.PickerParameters);
				Assert.InRange(30, range.MinTime, range.MaxTime);
			}
		}
	}
}
