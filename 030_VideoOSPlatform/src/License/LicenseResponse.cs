using System.Collections.ObjectModel;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// Class <c>LicenseResponse</c> this class is used in the register response of the DRARIVEL Plugin. The DRARIVEL plugin contains a method <c>GetRegistrationInformation()</c> in this this class is used for response
    /// </summary>
    public class LicenseResponse : LicenseInformation
    {
        /// <summary>
        /// SLC value from the registration
        /// </summary>
        public string Slc { get; set; }

        /// <summary>
        /// Number of times this registration has been activated
        /// </summary>
        public int Activated { get; set; }

        /// <summary>
        /// Increment every time registration has been activated
        /// </summary>
        public int TotalActivated { get; set; }

        /// <summary>
        /// Create an instance of the <c>LicenseResponse</c> based on the instance
        /// </summary>
        /// <returns>returns an instance of the type <c>LicenseInformation</c></returns>
        public override LicenseInformation Clone()
        {
            // Item identifications are copied into fresh LicenseItem objects, so changes to the
            // clone's list or items leave the stored license alone.
            var newLi = new LicenseResponse
            {
                PluginId = PluginId,
                Counter = Counter,
                LicenseType = LicenseType,
                Name = Name,
                Expire = Expire,
                TrialMode = TrialMode,
                CustomData = CustomData,
                CounterMethod = CounterMethod,
                ItemIdentifications = new Collection<LicenseItem>(),
                Activated = Activated,
                Slc = Slc,
                TotalActivated = TotalActivated,
                PuAc = PuAc
            };

            // A null source list yields an empty list in the clone, never null.
            if (ItemIdentifications != null)
            {
                foreach (var li in ItemIdentifications)
                {
                    newLi.ItemIdentifications.Add(new LicenseItem
                    {
                        Id = li.Id,
                        ItemTrial = li.ItemTrial,
                        ItemTrialEnd = li.ItemTrialEnd,
                        Name = li.Name
                    });
                }
            }
            return newLi;
        }
    }
}
