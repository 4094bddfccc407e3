using VideoOS.Administration.AddIn;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// A rule's "variable equals value" condition (080), saved and loaded as the rule wizard does: GetXml, then SetXml on a new condition.
	/// </summary>
	public class RuleVariableConditionTests
	{
		[Fact]
		public void AVariableConditionIsSavedAndLoadedBackWithItsVariableAndValue()
		{
			var condition = new ConditionVariableEqualToValue();
			condition.DescriptionLink[0].Selection = "6F9619FF-8B86-D011-B42D-00C04FC964FF";
			condition.DescriptionLink[1].Selection = "open";

			var loaded = new ConditionVariableEqualToValue();
			Assert.True(loaded.SetXml(condition.GetXml()));

			Assert.Equal("6F9619FF-8B86-D011-B42D-00C04FC964FF", loaded.DescriptionLink[0].Selection);
			Assert.Equal("open", loaded.DescriptionLink[1].Selection);
		}
	}
}
