/*
 * Multi-selection wizard page that lists all hardware the handler finds and marks which entries
 * start checked. The initial checks come from the hardware already in the shared wizard data or,
 * when that is empty, from the handler's preselected hardware ids. ProcessSelection replaces the
 * wizard data's selection with the details of the checked items. The edge-job and pre-validation
 * pages read that selection later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    [SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
    public sealed class PageViewModelHardwareSelection : WizardPageBaseMultipleSelection<ObjectDetailsViewModel>
    {
        private readonly WizardData m_data;

        internal PageViewModelHardwareSelection(WizardData data) : base(WizardPageBaseMultipleSelection.Behaviors.None)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            m_data = data;
        }

        protected override void ProcessSelection(ObjectDetailsViewModel[] selectedItems)
        {
            lock (m_data.SynchronizationObject)
            {
                // Cleared before the empty check, so unchecking everything leaves the wizard data
                // with no hardware selected.
                m_data.SelectedHardware.Clear();

                if (selectedItems == null || selectedItems.Length == 0)
                {
                    return;
                }

                foreach (ObjectDetailsViewModel selectedItem in selectedItems)
                {
                    m_data.SelectedHardware.Add(selectedItem.Details);
                }
            }
        }

        protected override IDictionary<ObjectDetailsViewModel, bool> InitializeContents()
        {
            Dictionary<ObjectDetailsViewModel, bool> allItems = new Dictionary<ObjectDetailsViewModel, bool>();

            try
            {
                lock (m_data.SynchronizationObject)
                {
                    HashSet<Guid> preselectedHardwareIds = null;
                    // An existing selection in the wizard data takes priority over the handler's
                    // preselection, so coming back to this page keeps the user's earlier choices.
                    if (m_data.SelectedHardware != null && m_data.SelectedHardware.Count > 0)
                    {
                        preselectedHardwareIds = new HashSet<Guid>(m_data.SelectedHardware.Select(i => i.Id));
                    }
                    else
                    {
                        HashSet<Guid> preselected = new HashSet<Guid>(m_data.Handler.PreselectedHardware);
                        // An empty preselection leaves the id set null, and then every item starts
                        // unchecked.
                        if (preselected.Count > 0)
                        {
                            preselectedHardwareIds = preselected;
                        }
                    }

                    foreach (ObjectDetails details in m_data.Handler.FindHardware())
                    {
                        ObjectDetailsViewModel entry = new ObjectDetailsViewModel(details, ObjectDetailsViewModel.ObjectType.Hardware);
                        // Keys compare by Id and the Hardware type. If the handler returns two
                        // hardware with the same Id, Dictionary.Add throws ArgumentException.
                        allItems.Add(entry, preselectedHardwareIds != null && preselectedHardwareIds.Contains(entry.Id));
                    }
                }
            }
            catch (MoveHardwareException exception)
            {
                // A handler failure becomes a page-load exception tagged SelectHardware.
                throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.SelectHardware, m_data, exception.Message, exception);
            }

            return allItems;
        }
    }
}
