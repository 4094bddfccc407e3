using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add PatrollingProfile operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddPatrollingProfileServerTask : ServerTask
    {
        internal AddPatrollingProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add PatrollingProfile operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // All profile values are taken from the wrapper when this runs.
            return new ServerTask(Wrapper.ExecuteMethod("AddPatrollingProfile", null));
        }

        /// <summary>
        /// Get or set the value for the Name property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Description property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get { return Wrapper.GetPropertyValue("Description"); }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get the value for the Id property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Read-only: the task exposes Id but offers no way to set it.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Get or set the value for the CustomizeTransitions property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool CustomizeTransitions
        {
            get { string val = Wrapper.GetPropertyValue("CustomizeTransitions");
                bool ret = false;
                // Anything but "true"/"false" in any case reads as false.
                if (Boolean.TryParse(val, out ret))
                	return ret;
                return false; }
            set
            {
                // Stored as "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("CustomizeTransitions", value.ToString());
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the InitSpeed property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double InitSpeed
        {
            get { string val = Wrapper.GetPropertyValue("InitSpeed");
                double ret = 0;
                // Missing or bad text reads as 0, the same as an explicit zero speed.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("InitSpeed", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the InitTransitionTime property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double InitTransitionTime
        {
            get { string val = Wrapper.GetPropertyValue("InitTransitionTime");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                // Invariant text, e.g. 2.5 is stored as "2.5" on any locale.
                Wrapper.SetPropertyValue("InitTransitionTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Returns a Dictionary_string_string of the legal values for the EndPresetId property.
        /// </summary>
        public Dictionary<string,string> EndPresetIdValues
        {
            get { return Wrapper.GetEnumValues("EndPresetId"); }

        }

        /// <summary>
        /// Get or set the value for the EndPresetId property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.PtzRelationEnd.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EndPresetId
        {
            get { return Wrapper.GetPropertyValue("EndPresetId"); }
            set
            {
                // Not checked against EndPresetIdValues before sending.
                Wrapper.SetPropertyValue("EndPresetId", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the EndSpeed property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double EndSpeed
        {
            get { string val = Wrapper.GetPropertyValue("EndSpeed");
                double ret = 0;
                // Same fallback to 0 as InitSpeed.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("EndSpeed", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the EndTransitionTime property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double EndTransitionTime
        {
            get { string val = Wrapper.GetPropertyValue("EndTransitionTime");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("EndTransitionTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }


    }
}
