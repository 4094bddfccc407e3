/*
 * One configured license item: a string Id matched by LicenseInformation, a name, and a trial flag
 * with its end time.
 */
using System;

namespace VideoOS.Platform.License
{
    public class LicenseItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool ItemTrial { get; set; }

        public DateTime ItemTrialEnd { get; set; }
    }
}
