/*
 * Single-selection wizard page for choosing the recording server that the hardware moves to.
 * LoadContents lists every recorder the handler returns and restores the choice already stored in
 * the shared wizard data. ProcessSelection writes the chosen id back to that data, where the
 * storage page reads it as DestinationRecorderId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    [SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
    public sealed class PageViewModelDestinationRecorderSelection : WizardPageBaseSingleSelection<ObjectDetailsViewModel>
    {
        private readonly WizardData m_data;

        internal PageViewModelDestinationRecorderSelection(WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            m_data = data;
        }

        protected override void ProcessSelection(ObjectDetailsViewModel selectedItem)
        {
            lock (m_data.SynchronizationObject)
            {
                // A cleared selection stores null, so later pages see no destination rather than a
                // stale id.
                m_data.DestinationRecorderId = (selectedItem != null) ? selectedItem.Id : (Guid?) null;
            }
        }

        protected override LoadResult LoadContents()
        {
            List<ObjectDetailsViewModel> items = new List<ObjectDetailsViewModel>();
            ObjectDetailsViewModel selectedItem = null;

            try
            {
                lock (m_data.SynchronizationObject)
                {
                    foreach (ObjectDetails destination in m_data.Handler.FindDestinationRecorders())
                    {
                        ObjectDetailsViewModel newItem = new ObjectDetailsViewModel(destination, ObjectDetailsViewModel.ObjectType.Recorder);
                        items.Add(newItem);

                        // The stored id is matched against the fresh list. If that recorder is no
                        // longer returned, it is not preselected.
                        if (m_data.DestinationRecorderId.HasValue && (m_data.DestinationRecorderId.Value == newItem.Id))
                        {
                            selectedItem = newItem;
                        }
                    }
                }
            }
            catch (MoveHardwareException exception)
            {
                // A handler MoveHardwareException becomes a page-load exception that names this
                // page and carries the wizard data.
                throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.SelectDestinationRecorder, m_data, exception.Message, exception);
            }

            // Fallback: with no matching stored id and exactly one recorder, that recorder is
            // selected. With zero or several recorders, the selection stays null.
            if (selectedItem == null && items.Count == 1)
            {
                selectedItem = items[0];
            }

            return new LoadResult { Items = items, SelectedItem = selectedItem };
        }
    }
}
