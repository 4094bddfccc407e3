/*
 * Lists the two notification checkboxes as single mappings. Their labels come from the
 * NotificationsUserControl designer resources, and their stored "True"/other values become
 * Enabled/Disabled text through CheckboxMapper. No array mappings are exposed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    public class NotificationsSettings : IPropertiesSchema
    {
        public IEnumerable<IdGroupMapping> IdGroupProperties { get; }

        public IEnumerable<ArrayMapping> ArrayProperties => Enumerable.Empty<ArrayMapping>();

        public IEnumerable<Mapping> SingleProperties { get; }

        public NotificationsSettings()
        {
            // Keys are control names on NotificationsUserControl, resolved through GetTrimmedText.
            var rm = new ComponentResourceManager(typeof(NotificationsUserControl));

            SingleProperties = new List<Mapping>()
            {
                new Mapping(
                    label: rm.GetTrimmedText("checkBoxNotifications"),
                    optionName: "NotificationsEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("checkBoxMaintainDeviceRegistration"),
                    optionName: "MaintainDeviceRegistration",
                    valueTransform: MobileParamMappers.CheckboxMapper)
            };
        }
    }
}
