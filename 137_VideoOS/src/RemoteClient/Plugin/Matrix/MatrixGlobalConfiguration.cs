/*
 * Keeps plugin-wide string settings in one lazily created shared dictionary and decides from them
 * whether the plugin is active in the current application mode. Lookups give null for absent keys
 * or errors, and IsActiveMode joins the "activateallowedalways" setting with the application
 * controller's mode.
 */
using System;
using VideoOS.RemoteClient.Application;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    internal static class MatrixGlobalConfiguration
    {
        private static Dictionary<string, string> _pluginConfigurationAttributes;

        internal static Dictionary<string, string> PluginConfigurationAttributes
        {
            get
            {
                // Assigning null through the setter is undone here, because the next read creates
                // a fresh empty dictionary.
                if (_pluginConfigurationAttributes == null)
                {
                    _pluginConfigurationAttributes = new Dictionary<string, string>();
                }
                return _pluginConfigurationAttributes;
            }
            set { _pluginConfigurationAttributes = value; }
        }

        internal static string GetConfigAttribute(string key)
        {
            string s = null;
            // A null key makes ContainsKey throw; the catch traces it and returns null, the same
            // result as a missing key.
            try
            {
                if (PluginConfigurationAttributes.ContainsKey(key))
                {
                    s = PluginConfigurationAttributes[key];
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                s = null;
            }
            return s;
        }

        private static bool ActiveInBrowseMode
        {
            get
            {
                int intFromString;
                string str = GetConfigAttribute("activateallowedalways");
                // Missing or non-numeric values fail parsing and count as 0, so "1" turns the flag
                // on while "0", "yes" or no entry leave it off.
                bool canBeConvertedToInt = Int32.TryParse(str, out intFromString);
                if (!canBeConvertedToInt)
                {
                    intFromString = 0;
                }
                return intFromString > 0;
            }
        }

        internal static bool IsActiveMode
        {
            get
            {
                ApplicationController.ApplicationModeType applicationModeType =
                Application.Application.ControllerManager.ApplicationController.ApplicationMode;
                // Live mode is active regardless of the flag; with the flag on, every mode except
                // setup mode is active too.
                return (ActiveInBrowseMode && applicationModeType != ApplicationController.ApplicationModeType.SetupMode) ||
                applicationModeType == ApplicationController.ApplicationModeType.LiveMode;
            }
        }
    }
}
