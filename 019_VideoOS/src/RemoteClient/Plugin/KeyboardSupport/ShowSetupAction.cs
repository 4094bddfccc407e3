/*
 * Defines a button action, in the "Keyboard" group, that opens the Setup dialog from a shortcut.
 * MethodInfo points the action system at ShowSetup. ShowSetup checks two access options first,
 * then finds the keyboard plugin and shows the settings dialog with it.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.CommonUtility.Plugin;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
	/// <summary>
	/// Opens the keyboard shortcut tab in Setup.
	/// </summary>
	public class ShowSetupAction : ActionBase, IButtonAction
	{
		public ShowSetupAction()
		{
			// Resource name is built from the executing assembly's name plus ".resources.Strings",
			// so it resolves within this assembly.
			_stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());
		}

		#region IAction members
		public override Guid Id
		{
			get { return new Guid("7EDAD11C-3B69-4db2-AC2E-38491D386E8E"); }
		}

		public override bool PluginLicenseOk
		{
			get { return true; }
		}

		public override IActionGroup Group
		{
			get { return ActionGroupManager.GetGroup("Keyboard"); }
		}

		#endregion

		public override MethodInfo MethodInfo
		{
			// Looked up by name, so renaming ShowSetup makes GetMethod return null.
			get { return GetType().GetMethod("ShowSetup"); }
		}

		/// <summary>
		/// Command Action. Called when defined keyboard key(s) is pressed.
		/// </summary>
		public void ShowSetup()
		{
			#region Restrict shortcut from opening Setup when access is denied

			// Do not launch Setup if menu access is denied.
			var menuAccess = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.KeyboardDenyMenuAccess) as EnumOption;
			// Setup is skipped only when the option exists and its value equals Available; a
			// missing option or any other value lets it continue.
			if (menuAccess != null && (OptionAvailable)menuAccess.Value == OptionAvailable.Available)
			{
				return;
			}

			// Do not launch Setup if access is denied.
			var accessDenied = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.AccessDenied) as EnumOption;
			if (accessDenied != null && (OptionAvailable)accessDenied.Value == OptionAvailable.Available)
			{
				return;
			}
			#endregion

			// Locate keyboard extension plugin.
			IOptionsPanelWPFComponent extension = null;
			// The first KeyboardPlugin found is used; if none is found, extension stays null and
			// is passed to SettingsDialog as null.
			foreach (IExtensionPlugin extensionPlugin in PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false))
			{
				if (extensionPlugin is KeyboardPlugin)
				{
					extension = extensionPlugin as IOptionsPanelWPFComponent;
					break;
				}
			}

			var settingDialog = new SettingsDialog(ControllerManager, extension);
			settingDialog.ShowDialog();
		}

		public bool IncludeInExport
		{
			get { return true; }
		}
	}
}
