using System;
using System.Drawing;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add GisMapLocation operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddGisMapLocationServerTask : ServerTask
    {
        internal AddGisMapLocationServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add GisMapLocation operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // The task is sent with no arguments; every value set through the properties is
            // already held in the wrapper, so all properties must be set before this call.
            return new ServerTask(Wrapper.ExecuteMethod("AddGisMapLocation", null));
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
        /// Get or set the value for the Scale property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Scale
        {
            // A missing or unparsable value reads back as 0, so 0 cannot be told apart from "not
            // set".
            get { string val = Wrapper.GetPropertyValue("Scale");
                double ret = 0;
                // Invariant culture matches the setter, so "1.5" round-trips regardless of the
                // machine's locale; NumberStyles.Any also accepts thousands separators and
                // currency symbols.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                // Written in invariant culture so the stored text always uses a period as the
                // decimal separator, e.g. 0.25 becomes "0.25" even on a comma-decimal locale.
                Wrapper.SetPropertyValue("Scale", value.ToString(CultureInfo.InvariantCulture));
                // Marking the wrapper dirty after every write flags that it holds unsent changes.
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Color property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Color
        {
            // Color is passed through as text with no format check on the client.
            get { return Wrapper.GetPropertyValue("Color"); }
            set
            {
                Wrapper.SetPropertyValue("Color", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the PositionX property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double PositionX
        {
            // Same parse rule as Scale: bad or empty text yields 0.
            get { string val = Wrapper.GetPropertyValue("PositionX");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("PositionX", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the PositionY property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double PositionY
        {
            get { string val = Wrapper.GetPropertyValue("PositionY");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("PositionY", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }


    }
}
