using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Managers
{
	/// <summary>
	/// This class manages the transient state settings of Smart map GIS objects whilst interacting with the option manager
	/// </summary>
	public static class SmartMapTransientStateSettingsManager
	{
		/// <summary>
		/// Keeps the SmartMapKeepState option and the application setting in step: on load the
		/// application setting wins, on later changes the option wins.
		/// </summary>
		private static IOptionManager _optionManager;

		internal static void SubscribeToOptionManager(IOptionManager optionManager)
		{
			_optionManager = optionManager;
			_optionManager.OptionsLoaded += OptionManager_OptionsLoaded;
			_optionManager.OptionChanged += OptionManager_OptionChanged;
		}

		private static void OptionManager_OptionsLoaded(object sender, EventArgs e)
		{
			// Save the Gis map state option if it differs from the application setting
			var option = _optionManager.GetOption(OptionId.SmartMapKeepState) as EnumOption;
			if ((option != null) && ((OptionGisMapKeepState)option.Value != ApplicationSettings.SmartMapKeepState))
			{
				// The stored option is overwritten with the application setting and saved at once.
				option.SetValue(ApplicationSettings.SmartMapKeepState);
				var optionCollection = new List<OptionBase>
				{
					option
				};

				((OptionManager)_optionManager).Save(optionCollection, true);
			}
		}

		private static void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
		{
			// Ignores changes to any other option.
			if (!e.HasOptionChanged(OptionId.SmartMapKeepState))
			{
				return;
			}

			var option = _optionManager.GetOption(OptionId.SmartMapKeepState) as EnumOption;
			if (option != null)
			{
				ApplicationSettings.SmartMapKeepState = (OptionGisMapKeepState)option.Value;
			}
		}
	}
}
