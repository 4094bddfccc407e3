/*
 * Defines the rule wizard contracts. A picker turns a selection string into a choice or display
 * text. A selection holds the start and stop rule types, sources and events. Each definition is
 * initialized from a selection, validated, and saved or restored as XML.
 */
using System;
using System.Xml;

namespace VideoOS.Shared.Rule
{
	public interface IPicker
	{
		string GetChoice(string selection);
		string GetDisplayString(string selection);
		bool ValidateSelectionExists(string selection);
	}

	/// <summary>
	/// Event, TimeInterval and Timer are 1, 2 and 4, but All is 0xFF, which also sets five unused
	/// bits, so All is not equal to Event|TimeInterval|Timer.
	/// </summary>
	[Flags]
	public enum RuleType
	{
		None = 0x00,
		Event = 0x01,
		TimeInterval = 0x02,
		Timer = 0x04,
		All = 0xFF
	}

	public interface ISelection
	{
		VideoOS.Shared.Configuration.ConfigurationManager ConfigurationManager {get;}

		RuleType SelectedRuleType {get;set;}
		string SelectedSources {get;set;}
		string SelectedEvent {get;set;}
		RuleType SelectedStopRuleType {get;set;}
		string SelectedStopSources {get;set;}
		string SelectedStopEvent { get; set; }

		IWizDefinition GetDefinition(string functionName);
	}

	public interface IWizDefinition
	{
		string UniqueId { get; }
		string FunctionName { get; }
		string SelectionText { get; }
		string[] DescriptionText { get; }
		LinkParam[] DescriptionLink { get; }

		bool Selected { get; set; }
		bool ReadOnly { get; set; }

		bool HasCounterAction { get; }

		void Init(ISelection iSelection);
		void SelectionChanged(string linkId);

		bool Validate(out string errorString);

		string GetXML();
		bool SetXML(string xml);
	}
}
