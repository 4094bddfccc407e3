using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add PatrollingEntry operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddPatrollingEntryServerTask : ServerTask
    {
        internal AddPatrollingEntryServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add PatrollingEntry operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // Order, PresetId and WaitTime must be set beforehand; they travel in the wrapper, not
            // as arguments.
            return new ServerTask(Wrapper.ExecuteMethod("AddPatrollingEntry", null));
        }

        /// <summary>
        /// Get or set the value for the Order property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Order
        {
            get { string val = Wrapper.GetPropertyValue("Order");
                int ret = 0;
                // Parsed with the current culture although the setter writes invariant text; bad
                // input reads as 0.
                if (Int32.TryParse(val, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("Order", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Returns a Dictionary_string_string of the legal values for the PresetId property.
        /// </summary>
        public Dictionary<string,string> PresetIdValues
        {
            // The legal preset values come from the wrapper at each call.
            get { return Wrapper.GetEnumValues("PresetId"); }

        }

        /// <summary>
        /// Get or set the value for the PresetId property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.PtzRelationPreset.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PresetId
        {
            get { return Wrapper.GetPropertyValue("PresetId"); }
            set
            {
                // The value is not checked against PresetIdValues before sending.
                Wrapper.SetPropertyValue("PresetId", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the WaitTime property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double WaitTime
        {
            get { string val = Wrapper.GetPropertyValue("WaitTime");
                double ret = 0;
                // An unset wait time reads as 0, indistinguishable from a real zero.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("WaitTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }


    }
}
