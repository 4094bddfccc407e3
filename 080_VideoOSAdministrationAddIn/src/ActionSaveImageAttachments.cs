using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Registered as an event-type definition, unlike the other actions; it takes no parameters and
	/// has no counter action.
	/// </summary>
	[RuleDefinition(RuleType.Event, DefinitionType.ActionStart)]
	public class ActionSaveImageAttachments : WizDefinitionTxtBase
	{
		//Constructor. This constructor initialises the wizard description with all the default values.
		public ActionSaveImageAttachments()
		{
			FunctionName = "VideoOS.SaveImageAttachments";
			HasCounterAction = false;
			SelectionText = RuleActions.ActionSaveImageAttachmentsSelection;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionSaveImageAttachmentsDescription
			};
			DescriptionLink = new LinkParameter[]
			{
			};
		}

		public override string GetXml()
		{
			return RuleXmlHelper.MakeActionXml(FunctionName, new string[0], new string[0]);
		}

		// Create wizard description from the xml (when the user wants to edit the rule).
		public override bool SetXml(string xml)
		{
			// Nothing to restore, as the action carries no parameters.
			return true;
		}
	}
}
