using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI.FormsSupport
{
    /// <summary>
    /// Builds the wizard's tracks from the configuration: the pages that the tracks' steps name
    /// (the installer's standard pages and the plug-ins' pages) and the flow edges between them.
    /// A plug-in's own PageFlow edges come before the track's, so a plug-in can route through its
    /// pages.
    /// </summary>
    public class WizardFlowBuilder
    {
        private readonly Dictionary<string, IWizardPage> _pages = new Dictionary<string, IWizardPage>();
        private readonly Func<string, IWizardPage> _createStandardPage;

        /// <param name="createStandardPage">Creates the installer's own page of a name; null for a
        /// name that is not one of them.</param>
        public WizardFlowBuilder(Func<string, IWizardPage> createStandardPage)
        {
            _createStandardPage = createStandardPage;
        }

        /// <summary>
        /// The pages of the flow by page name, once Build has run.
        /// </summary>
        public IDictionary<string, IWizardPage> Pages
        {
            get { return _pages; }
        }

        /// <summary>
        /// The tracks of the configuration with their flow edges, in the configuration's order.
        /// </summary>
        public List<KeyValuePair<string, List<FlowPage>>> Build(InstallerConfig config, IEnumerable<Plugin> plugins, bool uninstall)
        {
            var pluginList = plugins.ToList();
            foreach (var plugin in pluginList)
            {
                var provided = (uninstall ? plugin.WizardProvider.GetWizardPagesUninstallation() : plugin.WizardProvider.GetWizardPages())
                    ?? new List<IWizardPage>();
                foreach (var page in provided)
                {
                    // Without a WizardPages list every page of the plug-in joins the flow.
                    if (plugin.WizardPages == null || plugin.WizardPages.Any(p => p.Name == page.PageName && p.Uninstall == uninstall))
                    {
                        _pages[page.PageName] = page;
                    }
                }
            }

            var pluginSteps = pluginList.Where(p => p.PageFlow != null).SelectMany(p => p.PageFlow).ToList();
            var tracks = new List<KeyValuePair<string, List<FlowPage>>>();
            foreach (var treck in config.InstallerSettings?.FlowSettings20?.AdvancePageSettings?.FlowTrecks ?? new TreckType[0])
            {
                var flowPages = new List<FlowPage>();
                foreach (var step in pluginSteps.Concat(treck.Steps ?? new FlowStepType[0]))
                {
                    var page = GetPage(step.Name);
                    // A step whose page does not exist here (a plug-in that is not installed, say)
                    // is left out, and so is a step to such a page.
                    if (page == null || GetPage(step.NextStep) == null)
                    {
                        continue;
                    }
                    flowPages.Add(new FlowPage(page, step.Control, step.NextStep, step.Event) { PostInstall = step.PostInstall });
                }
                tracks.Add(new KeyValuePair<string, List<FlowPage>>(treck.Id, flowPages));
            }
            return tracks;
        }

        private IWizardPage GetPage(string pageName)
        {
            IWizardPage page;
            if (pageName == null)
            {
                return null;
            }
            if (!_pages.TryGetValue(pageName, out page))
            {
                page = _createStandardPage(pageName);
                if (page != null)
                {
                    page.PageName = pageName;
                    _pages[pageName] = page;
                }
            }
            return page;
        }
    }
}
