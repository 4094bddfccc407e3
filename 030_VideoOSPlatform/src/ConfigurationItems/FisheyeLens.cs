using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an FisheyeLens configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FisheyeLens : IConfigurationItem
    {

        /// <summary>
        /// Creates proxy object FisheyeLens.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="fisheyeLens">The contents of the item.</param>
        public FisheyeLens(ServerId serverId, ConfigurationItem fisheyeLens): base(serverId, fisheyeLens)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public FisheyeLens(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public FisheyeLens(FQID fqid) : base(fqid)
        { }



        #region Properties

        /// <summary>
        /// Specifies whether fisheye functionality is enabled on the camera.
        /// [RW]
        /// </summary>
        public bool Enabled
        {
            get
            {
                // The enabled flag is kept on the item's EnableProperty, not in its ordinary
                // property list, so it is read and written there directly.
                return this.Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }

            set
            {
                this.Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Marking the wrapper dirty records that it holds unsaved edits.
                this.Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Valid values for the registered panomorph lens
        /// </summary>
        public Dictionary<string, string> RegisteredPanomorphLensValues
        {
            get
            {
                // Keys and values come straight from the server's enum list for this property;
                // setters below take a value from this list.
                return Wrapper.GetEnumValues("RegisteredPanomorphLens");
            }
        }

        /// <summary>
        /// Specifies the registered panomorph lens to which the fisheye camera is attached. 
        /// [RW]
        /// </summary>
        public string RegisteredPanomorphLens
        {
            get
            {
                return Wrapper.GetPropertyValue("RegisteredPanomorphLens");
            }
            set
            {
                Wrapper.SetPropertyValue("RegisteredPanomorphLens", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Valid values for the orientation
        /// </summary>
        public Dictionary<string, string> OrientationValues
        {
            get
            {
                return Wrapper.GetEnumValues("Orientation");
            }
        }

        /// <summary>
        /// Specifies the orientation of the fisheye camera when attached to the panomorph lens. 
        /// [RW]
        /// </summary>
        public string Orientation
        {
            get
            {
                return Wrapper.GetPropertyValue("Orientation");
            }
            set
            {
                Wrapper.SetPropertyValue("Orientation", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Valid values for the registered panomorph lens number
        /// </summary>
        public Dictionary<string, string> RegisteredPanomorphLensNumberValues
        {
            get
            {
                return Wrapper.GetEnumValues("RegisteredPanomorphLensNumber");
            }
        }

        /// <summary>
        /// Specifies the number of the panomorph lens that was registered.
        /// </summary>
        public string RegisteredPanomorphLensNumber
        {
            get
            {
                return Wrapper.GetPropertyValue("RegisteredPanomorphLensNumber");
            }
            set
            {
                Wrapper.SetPropertyValue("RegisteredPanomorphLensNumber", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Specifies the field of view of the fisheye camera 
        /// [RW]
        /// </summary>
        public double FisheyeFieldOfView
        {
            get
            {
                // The value is stored as text and parsed with the invariant culture, so "90.5"
                // reads the same on any machine locale.
                string propVal = Wrapper.GetPropertyValue("FisheyeFieldOfView");
                double doubleVal = 0.0;
                if (double.TryParse(propVal, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out doubleVal))
                {
                    return doubleVal;
                }
                // A missing or unparsable value reads as 0.0, which cannot be told apart from a
                // real zero.
                return 0.0;
            }
            set
            {
                // Written with the invariant culture so the decimal separator is always a dot,
                // matching what the getter parses.
                Wrapper.SetPropertyValue("FisheyeFieldOfView", value. ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }
}
