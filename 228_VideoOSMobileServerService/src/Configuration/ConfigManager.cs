/*
 * Holds the configuration items read for the mobile plugin and picks out the one whose ServerId
 * property matches this service's own identification in InternalConfig. The constructor only
 * stores and logs the list. GetConfiguration then searches it and returns null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Log;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using Environment = VideoOS.Platform.SDK.Environment;

// ReSharper disable once CheckNamespace
namespace VideoOS.Mobile.Server.Service.Configuration
{
    internal class ConfigManager
    {
        internal ConfigManager(List<Item> settings)
        {
            try
            {
                Settings = settings;
                // A null list is logged as zero configurations rather than throwing.
                int nMobileSettingsfound = (Settings != null) ? Settings.Count : 0;
                Log.Info("ConfigManager()", "Number of read configurations: " + nMobileSettingsfound);
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("ConfigManager()", ex.Message);
            }
        }

        //list of the configuration items
        internal List<Item> Settings { get; private set; }

        //get parsed app's configuration item
        internal static Item GetConfiguration(ConfigManager instance)
        {
            Item serverItemSettings = null;
            try
            {
                // Find stops at the first match, so when several items carry this service's id,
                // the earliest in the list wins. If instance or its Settings is null the call
                // throws; the catch below logs it and the result stays null.
                serverItemSettings = instance.Settings.Find(
                    delegate(Item item)
                        {
                            var serverId = Guid.Empty;
                            try
                            {
                                // An item with no ServerId property, or with a value that is not a
                                // valid GUID, throws here; the empty catch treats it as not
                                // matching.
                                serverId = new Guid(item.Properties["ServerId"]);
                                if (serverId == InternalConfig.Config.ServerSettings.Identification.ServiceId)
                                {
                                    return (true);
                                }
                            }
                            catch
                            {
                            }
                            return (false);
                        });
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("ConfigManager.GetConfiguration()", ex.Message);
            }

            if (serverItemSettings == null)
            {
                VideoOS.Mobile.Log.Log.Error("ConfigManager.GetConfiguration()", "Settings NOT found.");
            }
            else
            {
                VideoOS.Mobile.Log.Log.Info("ConfigManager.GetConfiguration()", "Settings has been found.");
            }
            return serverItemSettings;
        }
    }
}
