/*
 * Holds one help entry's display text and its topic id.
 */
namespace VideoOS.Administration.WpfControls.Wizards
{
	public class HelpTopicDefinition
	{
		public string Text
		{
			get;
			set;
		}

		public string TopicId
		{
			get;
			set;
		}
	}
}
