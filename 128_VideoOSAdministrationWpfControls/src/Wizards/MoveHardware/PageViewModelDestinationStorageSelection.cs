/*
 * Single-selection wizard page listing the storages of the destination recorder chosen earlier,
 * each updated with its current usage. The recorder id comes from the shared wizard data; if none
 * is set, the list is empty. The initial selection is chosen in priority order: the storage id
 * stored in the wizard data, else the recorder's default storage, else the only storage when there
 * is exactly one. ProcessSelection writes the chosen storage id back into the wizard data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    [SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
    public sealed class PageViewModelDestinationStorageSelection : WizardPageBaseSingleSelection<StorageDetailsViewModel>
    {
        #region Notify Property Names / Fields

        /// <summary>
        /// Name of the 'SelectedStorage' property
        /// </summary>
        public const string PropertySelectedStorage = "SelectedItem";

        #endregion

        private readonly WizardData m_data;

        internal PageViewModelDestinationStorageSelection(WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            m_data = data;
        }

        protected override LoadResult LoadContents()
        {
            List<StorageDetailsViewModel> items = new List<StorageDetailsViewModel>();
            StorageDetailsViewModel selectedItem = null;
            StorageDetailsViewModel defaultStorage = null;

            try
            {
                lock (m_data.SynchronizationObject)
                {
                    // Without a destination recorder, no handler call is made and the page loads
                    // an empty list with nothing selected.
                    if (m_data.DestinationRecorderId.HasValue)
                    {
                        foreach (StorageDetails details in m_data.Handler.FindDestinationStorages(m_data.DestinationRecorderId.Value))
                        {
                            StorageDetailsViewModel newItem = new StorageDetailsViewModel(details);
                            items.Add(newItem);

                            // Usage is fetched with one extra handler call per storage, made while
                            // the shared lock is held.
                            newItem.UpdateStorageUsage(m_data.Handler.FindStorageUsage(details.Id));

                            if (details.IsDefaultStorage)
                            {
                                // If several storages report IsDefaultStorage, the last one listed
                                // becomes the default.
                                defaultStorage = newItem;
                            }

                            if (m_data.DestinationStorageId.HasValue && newItem.Id == m_data.DestinationStorageId.Value)
                            {
                                selectedItem = newItem;
                            }
                        }
                    }
                }

                // Example: if the stored id matches B while A is the default, B is selected. With
                // no match and A as the default, A is selected. With neither and a single storage
                // C, C is selected. Otherwise the selection is null.
                selectedItem = selectedItem ?? defaultStorage;
                if (selectedItem == null)
                {
                    if (items.Count == 1)
                    {
                        selectedItem = items[0];
                    }
                }
            }
            catch (MoveHardwareException exception)
            {
                // A handler failure becomes a page-load exception tagged SelectDestinationStorage.
                throw new MoveHardwarePageLoadException(MoveHardwareWizardPage.SelectDestinationStorage, m_data, exception.Message, exception);
            }

            return new LoadResult { Items = items, SelectedItem = selectedItem };
        }

        protected override void ProcessSelection(StorageDetailsViewModel selectedItem)
        {
            lock (m_data.SynchronizationObject)
            {
                // A cleared selection stores null rather than leaving the previous storage id.
                m_data.DestinationStorageId = (selectedItem != null) ? selectedItem.Id : (Guid?) null;
            }
        }
    }
}
