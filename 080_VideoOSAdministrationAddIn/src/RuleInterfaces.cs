/*
 * Declares a tab callback keyed by tab id and a provider of action parameters.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
    public interface IDocCallback
    {
        /// <summary>
        /// Reports through noStopRuleSelected, on initialization and on each selection change,
        /// whether no stop rule is selected.
        /// </summary>
        void InitializeTab(string tabId, out bool noStopRuleSelected);
        void SelectionChanged(string tabId, UltraTreeNode node, out bool noStopRuleSelected);
        void LinkClicked(string linkId);
        bool ValidateTab(string tabId);
        bool ValidateAll();
        bool StopActionsSupported { get; }
    }

    internal interface IRuleDRARIVELActionProvider
    {
        IEnumerable<ActionDRARIVELParameters> FindActionDRARIVELParameters();
    }
}
