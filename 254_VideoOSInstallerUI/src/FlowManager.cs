/*
 * Drives the installer wizard's navigation over named treks, where each trek maps a
 * "PageName.Event" key to a FlowPage whose NextStep names the page to show. AddFlowTreckPages must
 * register treks first, and ActiveTreckKey and ActivePage must be set before TriggerEvent, Next or
 * IsPagePostInstallation run. A flow event looks up its transition, and ActivateNewPage pushes the
 * leaving page onto a back stack and runs the sequencer checks and before-activate hooks. It then
 * either moves the Wizard to the target or reports failure, so TriggerEvent chains on to the
 * target's own NextPage entry. Back pops that stack.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.ErrorHandling;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// One transition in a trek: when Page raises Event, the flow moves to the page named NextStep;
    /// Name copies the page's PageName because lookup keys are built from it.
    /// </summary>
    public class FlowPage
    {
        public FlowPage(IWizardPage wizardPage, string control, string nextStep, string flowEvent)
        {
            Page = wizardPage;
            Name = wizardPage.PageName;
            Control = control;
            NextStep = nextStep;
            Event = flowEvent;
            // Starts false; IsPagePostInstallation reads it from the page's NextPage entry.
            PostInstall = false;
        }

        public bool PostInstall { get; set; }

        public IWizardPage Page { get; set; }
        public string Name { get; set; }
        public string Control { get; set; }
        public string NextStep { get; set; }
        public string Event { get; set; }
    }

    /// <summary>
    /// Holds the treks of wizard pages and moves between the pages of the active trek on flow events.
    /// </summary>
    public class FlowManager : IFlowManager
    {
        public IWizardPage ActivePage { get; set; }
        public string ActiveTreckKey { get; set; }
        public PageSequencerManager PageSequencer { get; set; }

        public Dictionary<string, IPageSetupActions> PageSetupActions { get; set; }

        /// <summary>
        /// Trek key to a map from "PageName.Event" to the transition taken, e.g. "A.NextPage" to
        /// the entry whose NextStep is the following page's name.
        /// </summary>
        private Dictionary<string, Dictionary<string, FlowPage>> _flowTreck = new Dictionary<string, Dictionary<string, FlowPage>>();
        /// <summary>
        /// Page name to page instance, shared by all treks; the first registration of a name wins.
        /// </summary>
        private Dictionary<string, IWizardPage> _pages = new Dictionary<string, IWizardPage>();

        /// <summary>
        /// Back history; ActivateNewPage pushes a page only when the sequencer reports it as shown,
        /// so Back does not return to a page the sequencer does not report as shown.
        /// </summary>
        private Stack<IWizardPage> _stack = new Stack<IWizardPage>();
        private Wizard _wizard;
        /// <summary>
        /// Parameters handed to the before-activate and before-leave hooks; set through
        /// SetParametersProp.
        /// </summary>
        private Dictionary<string, string> _parameters;

        public FlowManager(Wizard wizard, Dictionary<string, IPageSetupActions> pageSetupActions)
        {
            _wizard = wizard;
            PageSetupActions = pageSetupActions;
        }

        /// <summary>
        /// Requires a non-empty stack, since Stack.Pop throws when empty. If the popped page is
        /// InitializePage or refuses OnBeforeActivateOnPrevious, one more page is popped, so Back
        /// lands on the page before it.
        /// </summary>
        public void Back()
        {
            IWizardPage page = _stack.Pop();
            if (page != null)
            {
                if (page.PageName == "InitializePage" || !page.OnBeforeActivateOnPrevious())
                {
                    page = _stack.Pop();
                }
                WizardPageBase pageControl = page as WizardPageBase;
                _wizard.BackTo(pageControl.Page);
                ActivePage = page;
            }
        }

        public void Next()
        {
            TriggerEvent(null);
        }

        public bool IsPagePostInstallation(string pageName)
        {
            FlowPage flowpage;
            // Only the NextPage transition is consulted; a page with no such entry in the active
            // trek counts as not post-installation.
            bool found = _flowTreck[ActiveTreckKey].TryGetValue($"{pageName}.NextPage", out flowpage);
            if (!found)
                return false;
            return flowpage.PostInstall;
        }

        public void TriggerEvent(string flowEvent)
        {
            if (flowEvent == null)
                flowEvent = "NextPage";

            // Example: active page "A" with a null event gives key "A.NextPage"; an event with no
            // entry for the active page falls back to the NextPage transition.
            var key = ActivePage.PageName + "." + flowEvent;
            var currentTreck = _flowTreck[ActiveTreckKey];
            if (currentTreck.ContainsKey(key))
            {
                var nextPage = currentTreck[key];

                if (flowEvent == "NextPage")
                {
                    var currentPage = ActivePage as WizardPageBase;
                    // On a finish page the trek mapping is bypassed and the Wizard advances by
                    // itself.
                    if (currentPage.Page.FinishPage == false)
                    {
                        // On failure ActivePage has already become the target, so the recursive
                        // call follows the target's own NextPage entry; this is how declined pages
                        // are passed over.
                        if (!ActivateNewPage(nextPage))
                        {
                            // trigger next page event in case we can't move.
                            TriggerEvent(null);
                        }
                    }
                    else
                    {
                        // A page that has finish page == true lets the wizard move on.
                        _wizard.Next();
                    }
                }
                else
                {
                    if (!ActivateNewPage(nextPage))
                    {
                        // trigger next page event in case we can't move.
                        TriggerEvent(null);
                    }
                }
            }
            else
            {
                TriggerEvent(null);
            }
        }

        public void TriggerEventWithParameters(string flowEvent, Dictionary<string, string> parameters)
        {
            TriggerEvent(flowEvent);
            // Parameters go to the page that is active after the event, the new page, after its
            // OnBeforeActivate has already run.
            ActivePage.SetParameters(parameters);
        }

        public IPageSetupActions ActivePageSetupActions
        {
            get
            {
                // The null-conditional chain yields false when there is no active page, no owning
                // manager or no action table; otherwise the action registered under the page name
                // is returned.
                if (ActivePage?.FlowManager?.PageSetupActions?.ContainsKey(ActivePage.PageName) ?? false)
                {
                    return PageSetupActions[ActivePage.PageName];
                }

                return null;
            }
        }

        internal bool ActivateNewPage(FlowPage flowPage)
        {
            // A target not registered in any trek changes nothing and returns false.
            if (!_pages.ContainsKey(flowPage.NextStep))
                return false;

            // The leaving page is pushed before ActivePage changes so Back can return to it.
            if (PageSequencer.IsPageShown(ActiveTreckKey, ActivePage.PageName))
            {
                _stack.Push(ActivePage);
            }

            IWizardPage newPage = _pages[flowPage.NextStep];

            WizardPageBase uipage = newPage as WizardPageBase;
            // ActivePage switches before the checks below, so a false return leaves the target
            // active for the caller's NextPage chaining.
            ActivePage = newPage;

            if (!PageSequencer.CheckBeforeActivate(ActiveTreckKey, ActivePage.PageName))
            {
                return false;
            }

            bool runError;
            var ok = RunBeforeActivate(out runError);

            // An exception in the hooks, already logged and shown, returns true so the caller does
            // not chain onward, and the Wizard is not moved.
            if (runError)
            {
                return true;
            }

            if (!ok)
            {
                // set skip to page, if no error and page can't run
                if (PageSequencer.IsPageShown(ActiveTreckKey, ActivePage.PageName))
                    PageSequencer.AddSkipPage(ActiveTreckKey, ActivePage.PageName);
                return false;
            }

            // Only on this path is the Wizard actually moved to the target's UI page.
            _wizard.NextTo(uipage.Page);
            return true;
        }

        internal void AddFlowTreckPages(KeyValuePair<string, List<FlowPage>> treck)
        {
            // Keys are collected per trek, so the same page can have different transitions in
            // different treks.
            var pages = new Dictionary<string, FlowPage>();
            foreach (var flowpage in treck.Value)
            {
                // Ties each page to this manager; RunBeforeActivate and ActivePageSetupActions
                // reach the setup action table through it.
                flowpage.Page.FlowManager = this;
                if (flowpage.Event == null)
                {
                    // A missing event means the default NextPage transition.
                    flowpage.Event = "NextPage";
                }

                var nextKey = (flowpage.Name + "." + flowpage.Event);
                if (!_pages.ContainsKey(flowpage.Name))
                {
                    _pages.Add(flowpage.Name, flowpage.Page);
                }

                // Within a trek the first entry for a key wins and later duplicates are dropped.
                if (!pages.ContainsKey(nextKey))
                {
                    pages.Add(nextKey, flowpage);
                }
            }

            // Dictionary.Add throws if the same trek key is registered twice.
            _flowTreck.Add(treck.Key, pages);
        }

        internal void SetContinueFromPage(FlowPage page)
        {
            // The page must already be registered through AddFlowTreckPages, since the lookup is
            // by page name.
            var uipage = _pages[page.Name] as WizardPageBase;
            _wizard.SetContinueFromPage(uipage.Page);
        }

        internal void SetParametersProp(Dictionary<string, string> paramters)
        {
            _parameters = paramters;
        }

        private bool RunBeforeActivate(out bool errorOccured)
        {
            try
            {
                errorOccured = false;
                bool ok = ActivePage.OnBeforeActivate(_parameters);

                if (ActivePage.FlowManager.PageSetupActions != null && 
                    ActivePage.FlowManager.PageSetupActions.ContainsKey(ActivePage.PageName))
                {
                    // Both hooks run: the setup action is evaluated before "&& ok", so it still
                    // runs when the page's own OnBeforeActivate returned false.
                    return ActivePage.FlowManager.PageSetupActions[ActivePage.PageName].BeforeActivatePage(_parameters) && ok;
                }

                return ok;
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                ErrorHandler.ShowError(ex);
                errorOccured = true;
            }

            return false;
        }

        internal bool RunBeforeLeave(out bool errorOccured)
        {
            errorOccured = false;
            try
            {
                bool ok = ActivePage.OnBeforeContinue();
                IPageSetupActions setupAction = ActivePageSetupActions;
                if (setupAction != null)
                    return ok && setupAction.BeforeLeavePage(_parameters);
                return ok;
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                ErrorHandler.ShowError(ex);
                errorOccured = true;
            }

            return false;
        }
    }
}
