/*
 * Lets the user choose lists and keeps the choice across visits to the page. Show receives a copy
 * of Lists plus the saved state; PageHided copies the selection back into Lists and stores the
 * state returned by Hide. Next is enabled only while at least one list is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Plugin.Admin.Controls;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for SelectListsWizardPage
    /// </summary>
    internal partial class SelectListsWizardPage
    {
        /// <summary>
        /// Holds the state from the control's Hide and hands it back to Show on the next visit; it
        /// is null until the page is first hidden.
        /// </summary>
        private object _state;


        public SelectListsWizardPage()
        {
            InitializeComponent();

            EnableBackwardNavigation = true;
            EnableForwardNavigation = false;
            EnableWizardCancellation = true;
        }

        public Collection<Guid> Lists
        {
            get; 
            set;
        }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // Lists must be assigned before the page is shown; the control works on a copy of it.
            _selectListsUserControl.Show(new Collection<Guid>(Lists.ToList()), _state);
            
            UpdateWizardNavigationButtons();
        }

        public override void PageHided(NavigationType navigationType)
        {
            // Lists is refilled in place rather than replaced, so any holder of this reference
            // sees the selection.
            Lists.Clear();
            foreach (Guid listId in _selectListsUserControl.SelectedLists)
            {
                Lists.Add(listId);
            }

            _state = _selectListsUserControl.Hide();
        }

        private void _selectListsUserControl_OnSelectedListsChanged(object sender, EventArgs e)
        {
            UpdateWizardNavigationButtons();
        }

        private void UpdateWizardNavigationButtons()
        {
            if (_selectListsUserControl.SelectedLists.Any())
                EnableForwardNavigation = true;
            else
                EnableForwardNavigation = false;
        }
    }
}
