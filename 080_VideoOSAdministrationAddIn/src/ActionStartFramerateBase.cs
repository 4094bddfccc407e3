using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the base class for setting framerate.
	/// </summary>
	public class ActionStartFramerateBase : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the device control.
		/// </summary>
		public const int Devices = 0;
		/// <summary>
		/// Link index to the frama rate control.
		/// </summary>
		const int Framerate = 1;
		/// <summary>
		/// Link index to the delay duration control.
		/// </summary>
		const int Delay = 2;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="functionName">Function name of the action.</param>
		public ActionStartFramerateBase(string functionName)
		{
			// The subclass picks the function name; the stop base must be given the same one to be
			// found as its pair.
			FunctionName = functionName;
			// Always paired with a stop framerate action using the same function name.
			HasCounterAction = true;

			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				new LinkParameter(
					PickerType.Devices,
					new PickerParameterDevices("Camera", true, false, false, false, true, false, false),
					RuleActions.PickerDefaultDevices),
				new LinkParameter(
					PickerType.Framerate,
					PickerParameterFramerate.Positive,
					RuleActions.PickerDefaultFramesPerSecond),
				new LinkParameter(
					PickerType.RelativeTime,
					PickerParameterRelativeTime.Positive,
					RuleActions.PickerDefaultOnTime,
					"0")
			};
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="value">Boolean value, selected or not.</param>
		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				base.Selected = value;
				if (value)
				{
					// Update selection based on the event that has been selected (only first time)
					if (!DescriptionLink[Devices].IsSelected)
					{
						// Throws if SelectedEvent is not a valid GUID string; an unknown event
						// gives null.
						EventType evt = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes[new Guid(iSelection.SelectedEvent)];
						// The default applies only if every event source is a Camera, matching the
						// picker restriction.
						if (evt != null && evt.Definition.CheckAllSourcesInList(new string[] { "Camera" }))
						{
							//  Reset Devices link to source selection = 'Triggering devices'.
							DescriptionLink[Devices].SetSelection(RuleXmlHelper.TriggeringSourceListXml(), string.Empty);
						}
					}
				}
			}
		}

		/// <summary>
		/// <para>Create action specific XML containing the element 'ruleproc:ActionParameters'.</para>
		/// <para>Ex: all device ids for a device group should be expanded into a 'DeviceIds' element.</para>
		/// <para>See VmsRuleProcessingClient.dtd for action specific details.</para>
		/// </summary>
		/// <returns>Client XML describing the action.</returns>
		public override string GetXml()
		{
			string deviceIdList = string.Empty;
			string deviceGroupIdList = string.Empty;
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref deviceIdList, ref deviceGroupIdList);

			// Five names matched by position with five values; Framerate and Delay are written as
			// the raw picker strings.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[] { "State", "DeviceIds", "DeviceGroupIds", "Framerate", "Delay" },
				new string[] { "On", deviceIdList, deviceGroupIdList, DescriptionLink[Framerate].Selection, DescriptionLink[Delay].Selection });
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="xml">The xml that contains the definition.</param>
		public override bool SetXml(string xml)
		{
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			DescriptionLink[Devices].Selection =
				RuleXmlHelper.SourceCommaListsToSourceXml(
					parameters["DeviceIds"],
					parameters["DeviceGroupIds"]);
			// Framerate and delay are restored as the strings GetXml wrote.
			DescriptionLink[Framerate].Selection = parameters["Framerate"];
			DescriptionLink[Delay].Selection = parameters["Delay"];
			return true;
		}
	}
}
