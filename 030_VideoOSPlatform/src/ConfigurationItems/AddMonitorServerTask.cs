using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add Monitor operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddMonitorServerTask : ServerTask
    {
        internal AddMonitorServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add Monitor operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // Sends the monitor with whatever properties were set on the wrapper.
            return new ServerTask(Wrapper.ExecuteMethod("AddMonitor", null));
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
        /// Returns a Dictionary_string_string of the legal values for the AspectRatio property.
        /// </summary>
        public Dictionary<string,string> AspectRatioValues
        {
            // Each call asks the wrapper afresh; keys and values come from the wrapper, not from a
            // fixed client list.
            get { return Wrapper.GetEnumValues("AspectRatio"); }

        }

        /// <summary>
        /// Get or set the value for the AspectRatio property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.MonitorAspectRatio.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AspectRatio
        {
            get { return Wrapper.GetPropertyValue("AspectRatio"); }
            set
            {
                // The setter does not check the value against AspectRatioValues; an illegal value
                // surfaces only when the task runs.
                Wrapper.SetPropertyValue("AspectRatio", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Returns a Dictionary_string_string of the legal values for the EmptyViewItems property.
        /// </summary>
        public Dictionary<string,string> EmptyViewItemsValues
        {
            get { return Wrapper.GetEnumValues("EmptyViewItems"); }

        }

        /// <summary>
        /// Get or set the value for the EmptyViewItems property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.MonitorEmptyViewItems.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EmptyViewItems
        {
            get { return Wrapper.GetPropertyValue("EmptyViewItems"); }
            set
            {
                // Like AspectRatio, the value is not checked against EmptyViewItemsValues here.
                Wrapper.SetPropertyValue("EmptyViewItems", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Returns a Dictionary_string_string of the legal values for the InsertionMethod property.
        /// </summary>
        public Dictionary<string,string> InsertionMethodValues
        {
            get { return Wrapper.GetEnumValues("InsertionMethod"); }

        }

        /// <summary>
        /// Get or set the value for the InsertionMethod property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.MonitorInsertionMethod.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string InsertionMethod
        {
            get { return Wrapper.GetPropertyValue("InsertionMethod"); }
            set
            {
                // Not checked against InsertionMethodValues here.
                Wrapper.SetPropertyValue("InsertionMethod", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the LocationX property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double LocationX
        {
            // Missing or unparsable text reads as 0, which is also a valid coordinate.
            get { string val = Wrapper.GetPropertyValue("LocationX");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("LocationX", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the LocationY property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double LocationY
        {
            get { string val = Wrapper.GetPropertyValue("LocationY");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("LocationY", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the MonitorSize property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double MonitorSize
        {
            // A missing size also reads as 0.
            get { string val = Wrapper.GetPropertyValue("MonitorSize");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("MonitorSize", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Returns a Dictionary_string_string of the legal values for the NoLayout property.
        /// </summary>
        public Dictionary<string,string> NoLayoutValues
        {
            get { return Wrapper.GetEnumValues("NoLayout"); }

        }

        /// <summary>
        /// Get or set the value for the NoLayout property. Valid string values can be found in the enumeration VideoOS.Platform.ConfigurationItems.MonitorNoLayout.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string NoLayout
        {
            get { return Wrapper.GetPropertyValue("NoLayout"); }
            set
            {
                // Not checked against NoLayoutValues here.
                Wrapper.SetPropertyValue("NoLayout", value);
                Wrapper.IsDirty = true;
            }

        }


    }
}
