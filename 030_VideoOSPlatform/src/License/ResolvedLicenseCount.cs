using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// Splits the requested licence items into activated, temporary (unexpired trial), expired
    /// trial and missing counts against what the server has activated.
    /// </summary>
    public class ResolvedLicenseCount
    {
        /// <summary>
        /// The number of remaining or leftover available license items that has been loaded or acquired by the system for use if all activated items are replaced.
        /// </summary>
        public int? Available { get; set; }

        /// <summary>
        /// The number of license items required within the system. Use this number to determine the number of license items you need to acquire for it to have enough.
        /// </summary>
        public int Used { get; set; }

        /// <summary>
        /// The number of actual non-trial activated items that are currently within the system. It is the same as retrieving what extra license items have been loaded out of the total license cap for non-trial items;  if it exceeds Used then these items are left over to supply other items that become necessary or are loaded into the system.
        /// </summary>
        public int Activated { get; set; }

        /// <summary>
        /// The number of total activated items in the system. This is also the same as the total loaded license cap for non-trial items - larger than Activated if any extra leftover items are loaded or lost.
        /// </summary>
        public int TotalActivated { get; set; }

        /// <summary>
        /// Number of missing items. Used in excess of Available activated non-expired fulfill items.
        /// </summary>
        public int Temporary { get; set; }

        /// <summary>
        /// Number of missing items. Used in excess of Available activated fulfill items.
        /// </summary>
        public int Expired { get; set; }

        /// <summary>
        /// Number of missing items. Used in excess of Available activated non-expired and expired fulfill items.
        /// </summary>
        public int Missing { get; set; }

        /// <summary>
        /// Resolved license count
        /// </summary>
        /// <param name="pluginId">The plugin id to activate the license for, or Guid.Empty for the system license.</param>
        /// <param name="licenseRequest">The request object initialized with the requested license details. To determine the current resolution, include the same product types as you include or have included in the activation request.</param>
        /// <exception cref="ArgumentNullException">If the <paramref name="licenseRequest"/> is null.</exception>
        /// <exception cref="KeyNotFoundException">If the requested license type is not found - plugin id or license type.</exception>
        /// <exception cref="InternalDrarivelException">This exception is thrown if various invalid conditions are detected while interfacing with the management server, indicating a problem either with the request or the server usage.</exception>
        public ResolvedLicenseCount(Guid pluginId, LicenseInformation licenseRequest)
        {
            // Only this overload checks for null; the other constructor fails with
            // NullReferenceException on a null request.
            if (licenseRequest == null)
                throw new ArgumentNullException(nameof(licenseRequest));

            // Get the current activated license
            var activatedLicense = EnvironmentManager.Instance != null
                ? EnvironmentManager.Instance.LicenseManager.GetLicense(pluginId, licenseRequest.LicenseType) as LicenseResponse 
                : null;

            // Without an EnvironmentManager the counts are computed as if nothing were activated.
            ResolvedLicenseCountLoad(activatedLicense, licenseRequest);
        }

        public ResolvedLicenseCount(LicenseResponse activatedLicense, LicenseInformation licenseRequest)
        {
            ResolvedLicenseCountLoad(activatedLicense, licenseRequest);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void ResolvedLicenseCountLoad(LicenseResponse activatedLicense, LicenseInformation licenseRequest)
        {
            Activated = activatedLicense?.Activated ?? 0;
            TotalActivated = activatedLicense?.TotalActivated ?? 0;
            var licenseItemIds = licenseRequest.ItemIdentifications ?? new Collection<LicenseItem>();
            // Auto falls back to counting by Counter when the request lists no items.
            var countByCounter = licenseRequest.CounterMethod == LicenseInformation.CounterMethodEnum.CountByCounter || (licenseRequest.CounterMethod == LicenseInformation.CounterMethodEnum.Auto && licenseItemIds.Count == 0);
            // A response with an empty, non-null item list means the server knows how many are
            // activated but not which ones.
            var unknownActivatedItems = activatedLicense != null && activatedLicense.ItemIdentifications != null && activatedLicense.ItemIdentifications.Count == 0;

            Used = countByCounter ? licenseRequest.Counter : licenseItemIds.Count;
            // Without a server response, counter mode has no known capacity (null) while item mode
            // uses the request's own Counter.
            Available = activatedLicense != null ? activatedLicense.Counter : (countByCounter ? (int?)null : licenseRequest.Counter);

            var now = DateTime.UtcNow;
            if (countByCounter)
            {
                Temporary = 0;
                Expired = 0;

                // Items loaded beyond those activated cannot cover usage until activated, so they
                // are deducted from Available. Example: Available 10, TotalActivated 8, Activated
                // 6, Used 9 gives 9 - (10 - 2) = 1 missing.
                var additionalTotalLoaded = Math.Max(TotalActivated - Activated, 0);

                Missing = Available == null ? 0 : Math.Max(0, Used - (Available.Value - additionalTotalLoaded));

                if (Available != null)
                {
                    var additionalThatIsUsed = Math.Max(0, Used - Activated);

                    var additionalTotalAvailable = Math.Max(0, Available.Value - TotalActivated);

                    // Usage beyond Activated counts as temporary only as far as capacity above
                    // TotalActivated allows; same example gives min(2, 3) = 2.
                    Temporary = Math.Min(additionalTotalAvailable, additionalThatIsUsed);
                }
                else
                {
                    Temporary = Used;
                }
                return;
            }
            else
            {
                HashSet<string> activatedItemIds;
                var expiredActivatedItemIds = new HashSet<string>();
                var temporaryActivatedItemIds = new HashSet<string>();

                if (activatedLicense != null)
                {
                    if (!unknownActivatedItems)
                    {
                        activatedItemIds = new HashSet<string>(activatedLicense.ItemIdentifications
                            .Where(i => !i.ItemTrial)
                            .Select(i => i.Id)
                        );

                        expiredActivatedItemIds = new HashSet<string>(activatedLicense.ItemIdentifications
                            .Where(i => i.ItemTrial && i.ItemTrialEnd < now)
                            .Select(i => i.Id));
                        temporaryActivatedItemIds = new HashSet<string>(activatedLicense.ItemIdentifications
                            .Where(i => i.ItemTrial && i.ItemTrialEnd >= now)
                            .Select(i => i.Id));
                    }
                    else
                    {
                        // When the server lists no ids, the first Activated non-trial requested
                        // items are assumed to be the activated ones.
                        activatedItemIds = new HashSet<string>(licenseItemIds
                            .Where(i => !i.ItemTrial).Take(Activated)
                            .Select(i => i.Id)
                        );
                    }
                }
                else
                {
                    activatedItemIds = new HashSet<string>();
                }

                var missingItemIdentifications = licenseItemIds
                    .Where(i => !activatedItemIds.Contains(i.Id))
                    .ToList();
                Missing = missingItemIdentifications.Count(i => !i.ItemTrial);
                Temporary = missingItemIdentifications.Count(i => i.ItemTrial && i.ItemTrialEnd >= now);
                Expired = missingItemIdentifications.Count(i => i.ItemTrial && i.ItemTrialEnd < now);

                // Trial items activated on the server are only counted when the request itself
                // reports no trial items, so they are not counted twice.
                if (Temporary == 0 && Expired == 0)
                {
                    if (expiredActivatedItemIds.Any() || temporaryActivatedItemIds.Any())
                    {
                        Expired += expiredActivatedItemIds.Count;
                        Temporary += temporaryActivatedItemIds.Count;
                        Missing -= missingItemIdentifications.Count(i =>
                            !i.ItemTrial &&
                            (expiredActivatedItemIds.Contains(i.Id) || temporaryActivatedItemIds.Contains(i.Id)));
                        // Adjust activated to what it should have been if replaced
                        Activated -= (Expired + Temporary);
                    }
                }
            }

            // Move missing items to temporary items if we have loaded more licenses in SLC than available, or trial infrastructure licenses
            if (Temporary == 0 && Expired == 0)
            {
                // Only item mode reaches here; spare capacity above TotalActivated turns missing
                // items into temporary ones, never more than Missing.
                if (Available != null && Available.Value > TotalActivated)
                {
                    var additionalTotalLoaded = Math.Min(Available.Value - TotalActivated, Missing);
                    Temporary += additionalTotalLoaded;
                    Missing -= additionalTotalLoaded;
                }
            }
        }
    }
}
