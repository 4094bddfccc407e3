using System;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add PtzPreset operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddPtzPresetServerTask : ServerTask
    {
        internal AddPtzPresetServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add PtzPreset operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // Pan, tilt, zoom and names are sent from the wrapper; set them before calling.
            return new ServerTask(Wrapper.ExecuteMethod("AddPtzPreset", null));
        }

        /// <summary>
        /// Get the value for the Id property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Read-only here: the task exposes no setter for Id.
            get { return Wrapper.GetPropertyValue("Id"); }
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
        /// Get or set the value for the Pan property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Pan
        {
            get { string val = Wrapper.GetPropertyValue("Pan");
                double ret = 0;
                // Unparsable or empty text reads as 0, which is also a valid position.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                // Invariant formatting keeps the decimal point a period, e.g. -12.5 is stored as
                // "-12.5".
                Wrapper.SetPropertyValue("Pan", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Tilt property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Tilt
        {
            get { string val = Wrapper.GetPropertyValue("Tilt");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("Tilt", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Zoom property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Zoom
        {
            // A zoom of 0 may mean either unset or a real zero.
            get { string val = Wrapper.GetPropertyValue("Zoom");
                double ret = 0;
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("Zoom", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }


    }
}
