using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item definition for GisMapLocation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GisMapLocation : IConfigurationItem
    {
        /// <summary>
        /// Create instance of <see cref="GisMapLocation"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="gisMapLocation">The underlying ConfigurationItem object, created by the caller.</param>
        public GisMapLocation(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem gisMapLocation) : base(serverId, gisMapLocation)
        { }

        /// <summary>
        /// Create instance of <see cref="GisMapLocation"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="path">The unique path to this item - that is "ItemType/ItemId".</param>
        public GisMapLocation(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Create instance of <see cref="GisMapLocation"/>
        /// </summary>
        /// <param name="fqid">Must be set and point to an existing item.</param>
        public GisMapLocation(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Id for this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Read-only: there is no setter, so Id can be read but never changed through this
            // wrapper.
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// <see cref="GisMapLocation"/> Scale property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Scale
        {
            get
            {
                // Scale is stored as a string on the server. An empty, missing or non-numeric
                // value falls through to 0 rather than throwing.
                string s = Wrapper.GetPropertyValue("Scale");

                double dScale = 0;
                // The invariant culture must match the setter's format. "1.5" then parses as 1.5
                // on every machine, where a comma-decimal locale would misread it.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out dScale))
                    return dScale;
                return 0;
            }
            set
            {
                // Writing with the invariant culture keeps the stored string readable by the
                // getter, e.g. 0.25 is stored as "0.25". IsDirty flags the change so that a later
                // save picks it up.
                Wrapper.SetPropertyValue("Scale", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// <see cref="GisMapLocation"/> Color property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Color
        {
            get
            {
                return Wrapper.GetPropertyValue("Color");
            }
            // Color is passed through as an unvalidated string, and the item is marked dirty even
            // when the value is unchanged.
            set { Wrapper.SetPropertyValue("Color", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// <see cref="GisMapLocation"/> PositionX property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double PositionX
        {
            get
            {
                // Same parse rule as Scale: an unparseable or absent value reads as 0, so 0 cannot
                // be told apart from "not set".
                string s = Wrapper.GetPropertyValue("PositionX");

                double dPositionX = 0;
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out dPositionX))
                    return dPositionX;
                return 0;
            }
            set
            {
                // Invariant formatting keeps the round trip with the getter exact for values such
                // as -12.75.
                Wrapper.SetPropertyValue("PositionX", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// <see cref="GisMapLocation"/> PositionY property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double PositionY
        {
            get
            {
                // Same parse rule as PositionX: an unparseable or absent value reads as 0.
                string s = Wrapper.GetPropertyValue("PositionY");

                double dPositionY = 0;
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out dPositionY))
                    return dPositionY;
                return 0;
            }
            set
            {
                // Invariant formatting, matching the getter's parse.
                Wrapper.SetPropertyValue("PositionY", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

    }

    /// <summary>
    /// Item definition for GisMapLocationFolder.
    /// This item is read only - it is not possible to add or remove this item, or to modify any properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GisMapLocationFolder : IConfigurationItem
    {
        /// <summary>
        /// Create instance of <see cref="GisMapLocationFolder"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="gisMapLocationFolder">The underlying ConfigurationItem object, created by the caller.</param>
        public GisMapLocationFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem gisMapLocationFolder) : base(serverId, gisMapLocationFolder)
        { }

        /// <summary>
        /// Create instance of <see cref="GisMapLocationFolder"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="path">The unique path to this item - that is "ItemType/ItemId".</param>
        public GisMapLocationFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Create instance of <see cref="GisMapLocationFolder"/>
        /// </summary>
        /// <param name="fqid">Must be set and point to an existing item.</param>
        public GisMapLocationFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Create instance of <see cref="GisMapLocationFolder"/>
        /// </summary>
        public GisMapLocationFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/GisMapLocationFolder")
        { }

        /// <summary>
        /// Returns all child items of type <see cref="GisMapLocation"/>
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<GisMapLocation> GisMapLocations
        {
            get
            {
                // Children are fetched anew on every access, and a fresh list is built each time,
                // so changes to the returned list do not affect the server.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<GisMapLocation> returnMe = new List<GisMapLocation>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Only children of this item type are wrapped. Any other child types under the
                    // folder are skipped, and a folder with no matching children yields an empty
                    // list, not null.
                    if (item.ItemType == "GisMapLocation") // GisMapLocation.ItemTypeName
                    {
                        returnMe.Add(new GisMapLocation(ServerId, item));
                    }
                }
                return returnMe;
            }
        }

        /// <summary>
        /// Method to perform the AddGisMapLocation operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="name">Parameter value</param>
        /// <param name="scale">Parameter value</param>
        /// <param name="color">Parameter value</param>
        /// <param name="positionX">Parameter value</param>
        /// <param name="positionY">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddGisMapLocation(string name, 
                                            double scale,
                                            string color,
                                            double positionX,
                                            double positionY)
        {
            try
            {
                // The first call returns a task template whose parameters are filled in below.
                // Nothing is added until the second ExecuteMethod call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddGisMapLocation"); //No I18N
                
                wrapper.SetProperty("Name", name); //No I18N
                // Numbers are sent in invariant format so the server receives "2.5" regardless of
                // the client's locale.
                wrapper.SetProperty("Scale", scale.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("Color", color); //No I18N
                wrapper.SetProperty("PositionX", positionX.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("PositionY", positionY.ToString(CultureInfo.InvariantCulture));

                // Calling the method again on the filled template submits it. The returned task
                // may still be Progressing.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("AddGisMapLocation"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                // Only ArgumentException is logged and turned into a null return. Other
                // exceptions, such as SecurityException, reach the caller.
                EnvironmentManager.Instance.Log(false, "GisMapLocationFolder", "Unable to call method \'AddGisMapLocation\':" + a.Message); //No I18N
            }
            // Callers must check for null, which means the method could not be called.
            return null;
        }

        /// <summary>
        /// Returns a <see cref="AddGisMapLocationServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="AddGisMapLocationServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddGisMapLocationServerTask AddGisMapLocation()
        {
            try
            {
                // Returns the unfilled template, so the caller can set parameters and execute it
                // itself.
                return new AddGisMapLocationServerTask(Wrapper.ExecuteMethod("AddGisMapLocation")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "GisMapLocationFolder", "Unable to call method \'AddGisMapLocation\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the RemoveGisMapLocation operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="itemSelection">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveGisMapLocation(string itemSelection)
        {
            try
            {
                // Same two-step pattern: fetch the template, set ItemSelection, then execute.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveGisMapLocation"); //No I18N
                
                wrapper.SetProperty("ItemSelection", itemSelection); //No I18N

                // The second call performs the removal on the server.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("RemoveGisMapLocation"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "GisMapLocationFolder", "Unable to call method \'RemoveGisMapLocation\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="RemoveGisMapLocationServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="RemoveGisMapLocationServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveGisMapLocationServerTask RemoveGisMapLocation()
        {
            try
            {
                // Returns the template only; nothing is removed until it is executed.
                return new RemoveGisMapLocationServerTask(Wrapper.ExecuteMethod("RemoveGisMapLocation")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "GisMapLocationFolder", "Unable to call method \'RemoveGisMapLocation\':" + a.Message); //No I18N
            }
            return null;
        }
    }
}
