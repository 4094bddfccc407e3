/*
 * Describes one plugin license (identity, type, counter, trial and expiry data) plus a collection
 * of configured LicenseItem entries keyed by string Id. The register and unregister methods edit
 * that collection and then pass the whole object to
 * EnvironmentManager.Instance.LicenseManager.SaveLicenseInformation, so each change is saved
 * immediately. ActivateTrialsConfiguredLicenseItems moves items between trial and regular state
 * until the number of regular items matches a given maximum. It calls
 * RegisterConfiguredLicenseItem for each change, and that method requires ServerSetup mode. Clone
 * produces an independent copy, including new LicenseItem objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.License
{
    public class LicenseInformation
    {
        ///<summary>Public constructor</summary>
        public LicenseInformation()
        {
            ItemIdentifications = new Collection<LicenseItem>();
            CounterMethod = CounterMethodEnum.Auto; // default
        }

        /// <summary>
        /// This id will identify which plugin supports this license
        /// </summary>
        public Guid PluginId { get; set; }

        public string Name { get; set; }

        public string LicenseType { get; set; }

        public int Counter { get; set; }

       [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The build server incorrectly gives an error")]
        public enum CounterMethodEnum
        {
            Auto,

            CountByItemIdentifications,

            CountByCounter,

            Declining
        }

        public CounterMethodEnum CounterMethod { get; set; }

        public bool TrialMode { get; set; }

        public DateTime Expire { get; set; }

        public string CustomData { get; set; }

        public bool IsSiteLicense { get; set; }

        /// <summary>
        /// The License is not for grabbing cameras
        /// but e.g. restricting a certain function or access to identify pre-configured tasks
        /// </summary>
        public Collection<LicenseItem> ItemIdentifications { get; set; }

        /// <summary>
        /// Defaults to DateTime.MaxValue; Clone copies it.
        /// </summary>
        public DateTime PuAc { get; set; } = DateTime.MaxValue;


        /// <summary>
        /// Linear search using ordinal string equality; returns the first item with the given Id,
        /// or null when no item matches or the collection is empty.
        /// </summary>
        public LicenseItem GetConfiguredLicenseItem(string itemId)
        {
            foreach (LicenseItem item in ItemIdentifications)
            {
                if (item.Id == itemId)
                    return item;
            }
            return null;
        }

        public void RegisterConfiguredLicenseItem(LicenseItem licenseItem)
        {
            // In any other mode this throws before anything changes, including when it is called
            // from ActivateTrialsConfiguredLicenseItems.
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
                throw new ImplementationDRARIVELException("Only supported in ServerSetup mode");

            // newItem is set to true when an existing item has the same Id; that item's trial
            // flag, trial end and name are then overwritten in place.
            bool newItem = false;
            foreach (LicenseItem item in ItemIdentifications)
            {
                if (item.Id == licenseItem.Id)
                {
                    item.ItemTrial = licenseItem.ItemTrial;
                    item.ItemTrialEnd = licenseItem.ItemTrialEnd;
                    item.Name = licenseItem.Name;
                    newItem = true;
                    break;
                }
            }
            // The passed object itself is added only when no Id matched, so the collection then
            // holds the caller's instance.
            if (!newItem)
            {
                ItemIdentifications.Add(licenseItem);
            }

            // Saves the whole LicenseInformation on every call, even when only one item changed.
            EnvironmentManager.Instance.LicenseManager.SaveLicenseInformation(this);
        }

        public void UnRegisterConfiguredLicenseItem(LicenseItem licenseItem)
        {
            foreach (LicenseItem item in ItemIdentifications)
            {
                if (item.Id == licenseItem.Id)
                {
                    // Breaking right after Remove is needed, because continuing a foreach over a
                    // collection that has just changed would throw InvalidOperationException.
                    ItemIdentifications.Remove(item);
                    break;
                }
            }
            // Saves even if no item matched; unlike registration, there is no ServerSetup check
            // here.
            EnvironmentManager.Instance.LicenseManager.SaveLicenseInformation(this);
        }

        /// <summary>
        /// Activate maxCount number of items - making sure the expired trials are the candidates for activation
        /// </summary>
        /// <param name="maxCount"></param>
        public void ActivateTrialsConfiguredLicenseItems(int maxCount)
        {
            try
            {
                // currentCount is the number of regular (non-trial) items.
                int currentCount = 0;
                foreach (LicenseItem item in ItemIdentifications)
                {
                    if (!item.ItemTrial)
                        currentCount++;
                }
                if (maxCount > currentCount)
                {
                    bool foundSomething = true;
                    // Each pass activates the trial item with the earliest ItemTrialEnd. For
                    // example, with one regular item, trial B ending in 2 days, trial C ending in
                    // 5 days and maxCount 3, B is activated, then C, and the loop stops at 3; with
                    // maxCount 4 it stops once no trial is left.
                    while (foundSomething && maxCount > currentCount) // candidates to activate!
                    {
                        foundSomething = false;
                        // collect relevant candidates to change from trial to normal
                        DateTime candidateExpire = DateTime.MaxValue;
                        LicenseItem trialItem = null;

                        foreach (LicenseItem item in ItemIdentifications)
                        {
                            if (item.ItemTrial)
                            {
                                // Strict less-than keeps the first of equal end times and never
                                // picks a trial whose end is DateTime.MaxValue.
                                if (item.ItemTrialEnd < candidateExpire)
                                {
                                    candidateExpire = item.ItemTrialEnd;
                                    trialItem = item;
                                }
                            }
                        }
                        if (trialItem != null)
                        {
                            // Activated items get DateTime.MaxValue as their end, and each one is
                            // saved through RegisterConfiguredLicenseItem.
                            trialItem.ItemTrial = false;
                            trialItem.ItemTrialEnd = DateTime.MaxValue;
                            RegisterConfiguredLicenseItem(trialItem);
                            foundSomething = true;
                            ++currentCount;
                        }
                    }
                }
                else if (maxCount < currentCount)
                {
                    // make as many as needed trial
                    while (maxCount < currentCount)
                    {
                        // Each pass takes the last regular item in collection order; with five
                        // regular items and maxCount 3, the fifth and then the fourth become
                        // trials ending 30 days after the current UTC time.
                        LicenseItem regularItem = null;

                        foreach (LicenseItem item in ItemIdentifications)
                        {
                            if (!item.ItemTrial)
                            {
                                regularItem = item;
                            }
                        }
                        if (regularItem != null)
                        {
                            regularItem.ItemTrial = true;
                            regularItem.ItemTrialEnd = DateTime.UtcNow + TimeSpan.FromDays(30);
                            RegisterConfiguredLicenseItem(regularItem);
                        }

                        // Decremented on every pass even when no regular item was found, so the
                        // loop always ends after currentCount minus maxCount passes.
                        currentCount--;
                    }

                }
            }
            catch (Exception exObj)
            {
                // Any failure, including the ServerSetup check, is shown in an exception dialog
                // and rethrown wrapped; items changed before the failure keep their new state.
                EnvironmentManager.Instance.ExceptionDialog("ActivateTrialsConfiguredLicense", exObj);
                throw new InternalDRARIVELException("ActivateTrialsConfiguredLicense", exObj);
            }
        }

        /// <summary>
        /// Clone Method
        /// </summary>
        /// <returns></returns>
        public virtual LicenseInformation Clone()
        {
            // A null ItemIdentifications gives an empty collection in the clone; the items are new
            // objects, so changing them leaves the original untouched.
            var items = new Collection<LicenseItem>();
            if (ItemIdentifications != null)
            {
                foreach (var licenseItem in ItemIdentifications)
                {
                    items.Add(new LicenseItem()
                    {
                        Id = licenseItem.Id,
                        ItemTrial = licenseItem.ItemTrial,
                        ItemTrialEnd = licenseItem.ItemTrialEnd,
                        Name = licenseItem.Name,
                    });
                }

            }
            var clone = new LicenseInformation()
            {
                PluginId = PluginId,
                Counter = Counter,
                LicenseType = LicenseType,
                Name = Name,
                Expire = Expire,
                TrialMode = TrialMode,
                CustomData = CustomData,
                CounterMethod = CounterMethod,
                ItemIdentifications = items,
                IsSiteLicense = IsSiteLicense,
                PuAc = PuAc
            };
            return clone;
        }
    }
}
