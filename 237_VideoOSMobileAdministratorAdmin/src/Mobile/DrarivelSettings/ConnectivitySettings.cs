/*
 * Builds a fixed list of labelled connectivity options for display, with each label read from the
 * AccessUserControl designer resources and stripped of trailing colons and spaces by
 * GetTrimmedText. Each Mapping pairs a label with a stored option name, and most entries pass the
 * stored value through CheckboxMapper so that "True" shows as the Enabled text and anything else
 * as Disabled. Only SingleProperties carries content; the id-group and array sequences are always
 * empty. The list is built once, in the constructor.
 */
using System.Collections.Generic;

using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    internal class ConnectivitySettings : IPropertiesSchema
    {
        /// <summary>
        /// Connectivity has no grouped or repeated settings, so this and ArrayProperties always
        /// yield nothing.
        /// </summary>
        public IEnumerable<IdGroupMapping> IdGroupProperties => System.Linq.Enumerable.Empty<IdGroupMapping>();

        public IEnumerable<ArrayMapping> ArrayProperties => System.Linq.Enumerable.Empty<ArrayMapping>();

        /// <summary>
        /// Assigned only in the constructor, so the same list is returned for the object's
        /// lifetime.
        /// </summary>
        public IEnumerable<Mapping> SingleProperties { get; }

        public ConnectivitySettings()
        {
            // The resource keys used below are control names on AccessUserControl; GetTrimmedText
            // appends ".Text" to each one before the lookup.
            var rm = new System.ComponentModel.ComponentResourceManager(typeof(AccessUserControl));
            // The watchdog entry appends a space and the trimmed seconds label, so a stored "30"
            // with a resource text of "seconds:" displays as "30 seconds". The HTTP and HTTPS
            // radio-button options also go through CheckboxMapper. The IP address and port entries
            // are given no transform.
            SingleProperties = new List<Mapping>()
            {
                new Mapping(
                    label: rm.GetTrimmedText("labelWatchDogTimeout"),
                    optionName: "WatchDogTimeOut",
                    valueTransform: (c, __, val) => val + " " + rm.GetTrimmedText("labelWatchDogSeconds")),

                new Mapping(
                    label: rm.GetTrimmedText("cbUpnpDiscoverability"),
                    optionName: Management.Definitions.UpnpDiscoverabilityEnabled,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("cbStaticPortMappingEnabled"),
                    optionName: Management.Definitions.StaticPortMappingEnabled,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("cbSmartConnect"),
                    optionName: Management.Definitions.SmartConnectEnabledName,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("cbAccessConfig"),
                    optionName: Management.Definitions.AccessCustomConfigEnabled,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("rb_HTTP"),
                    optionName: Management.Definitions.AccessServerHttp,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("rb_HTTPS"),
                    optionName: Management.Definitions.AccessServerHttps,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("lcIPAddress"),
                    optionName: Management.Definitions.AccessServerIpName),

                new Mapping(
                    label: rm.GetTrimmedText("lb_Port"),
                    optionName: Management.Definitions.AccessServerPortName),

                new Mapping(
                    label: rm.GetTrimmedText("checkBoxDisableDefaultAddress"),
                    optionName: Management.Definitions.AccessDisableDefaultAddressName,
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("cbDynamicIP"),
                    optionName: Management.Definitions.AccessDynamicIpEnabledName,
                    valueTransform: MobileParamMappers.CheckboxMapper),

            };
        }
    }
}
