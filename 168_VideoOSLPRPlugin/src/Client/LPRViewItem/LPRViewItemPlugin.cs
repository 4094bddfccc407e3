/*
 * Registers the LPR view item with the client and ties the start and stop of the shared static
 * LPRManager to the plugin's Init and Close.
 */
using System;
using System.Linq;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    public class LPRViewItemPlugin : ViewItemPlugin
    {
        internal static LPRManager LPRManager = new LPRManager();

        public override Guid Id => Constants.LPRViewItemId;

        public override string Name => ClientStrings.LPRViewItemTitle;

        /// <summary>
        /// Each read sends a get-all-sites request. Inclusion is prevented when any site is
        /// reported, and the setup item is hidden when none is.
        /// </summary>
        internal override bool PreventInclusion => LPRManager.GetAllSites().Any();

        public override bool HideSetupItem => !LPRManager.GetAllSites().Any();
        #region IPlugin members
        public override VideoOSIconSourceBase IconSource { get; protected set; } = new VideoOSIconUriSource() { Uri = new Uri("pack://application:,,,/VideoOS.LPR.Plugin;component/Client/LPRViewItem/Resources/icn16x16_single_lprVideoSource.png") };

        public override void Init()
        {
            LPRManager.Init();
        }

        public override void Close()
        {
            LPRManager.Close();
        }

        public override ViewItemManager GenerateViewItemManager()
        {
            return new LPRViewItemPluginManager();
        }
        #endregion

    }
}
