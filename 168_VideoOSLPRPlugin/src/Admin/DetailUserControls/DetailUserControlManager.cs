/*
 * Builds the fixed set of four detail tabs (info, recognition settings, lists, country modules),
 * each with a title, an embedded image, a WPF control type and a help id. Init hands every tab the
 * same item, license handler and command client, and subscribes to their change events on the
 * first Init only. A change in any tab marks every tab as having pending changes and raises the
 * manager's own event; ItemSaved clears the flag on every tab. Close unsubscribes, closes and
 * removes all tabs; since tabs are created only in the constructor, this instance then has none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls
{
    public class DetailUserControlManager
    {
        private readonly IList<DetailUserControl> _detailUserControls = new List<DetailUserControl>();

        private VideoSourceItem _videoSourceItem;
        public VideoSourceItem VideoSourceItem { 
            get
            {
                return _videoSourceItem;
            }
        }

        private LicenseHandler _licenseHandler;
        /// <summary>
        /// True after the first Init, so a later Init for another item does not subscribe the
        /// handler twice; Close sets it back to false.
        /// </summary>
        private bool _initialized;
        public EventHandler ConfigurationChangedByUser = (param0, param1) => { };

        public DetailUserControlManager()
        {
            // DetailedUserControls returns the tabs in the order they are added here.
            _detailUserControls.Add(new DetailUserControl(Strings.InfoDetailsTab_Title, LoadTabImage("TabInfo.png"), typeof(InfoTab.InfoTabUserControl), "LPRCamera_Info"));
            _detailUserControls.Add(new DetailUserControl(Strings.RecognitionSettingsDetailsTab_Title, LoadTabImage("TabRecognitionSettings.png"), typeof(RecognitionSettingsTab.RecognitionSettingsTabUserControl), "LPRCamera_RecognitionSettings"));
            _detailUserControls.Add(new DetailUserControl(Strings.ListsDetailsTab_Title, LoadTabImage("TabLists.png"), typeof(ListsTab.ListsTabUserControl), "LPRCamera_MatchLists"));
            _detailUserControls.Add(new DetailUserControl(Strings.CountryModulesDetailsTab_Title, LoadTabImage("TabCountryModules.png"), typeof(CountryModulesTab.CountryModulesTabUserControl), "LPRCamera_CountryModules"));
        }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler)
        {
            _videoSourceItem = videoSourceItem;
            _licenseHandler = licenseHandler;

            foreach (DetailUserControl detailUserControl in _detailUserControls)
            {
                detailUserControl.Init(pluginCommandClientWrapper, videoSourceItem, _licenseHandler);
                if (!_initialized)
                    detailUserControl.ConfigurationChangedByUser += DetailUserControl_ConfigurationChangedByUser;
            }
            _initialized = true;
        }

        public void Close()
        {
            foreach (DetailUserControl detailUserControl in _detailUserControls)
            {
                detailUserControl.ConfigurationChangedByUser -= DetailUserControl_ConfigurationChangedByUser;
                detailUserControl.Close();
            }
            // After this the list stays empty, so a later Init on this instance loops over
            // nothing.
            _detailUserControls.Clear();
            _initialized = false;
        }

        public IEnumerable<DetailUserControl> DetailedUserControls { get { return _detailUserControls; } }

        private void DetailUserControl_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Every tab is marked, not only the one that changed, so the whole item counts as
            // unsaved.
            foreach (DetailUserControl detailUserControl in _detailUserControls)
                detailUserControl.ConfigurationChangesPending = true;
            ConfigurationChangedByUser(this, EventArgs.Empty);
        }

        public void ItemSaved()
        {
            foreach (DetailUserControl detailUserControl in _detailUserControls)
                detailUserControl.ConfigurationChangesPending = false;
        }

        private static Image LoadTabImage(string imageResourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            string nameSpace = assembly.GetName().Name;
            // The resource name is the assembly name plus ".Resources." plus the file name, for
            // example "<assembly>.Resources.TabInfo.png".
            Stream stream = assembly.GetManifestResourceStream(nameSpace + ".Resources." + imageResourceName);

            if (stream != null)
                return Image.FromStream(stream);
            // A missing resource gives the tab a null image instead of throwing.
            return null;
        }
    }
}
