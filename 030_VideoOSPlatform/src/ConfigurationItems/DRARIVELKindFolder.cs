using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Retrieves data about and allows changes to the DRARIVEL Kind folder.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DRARIVELKindFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructor that builds an instance of this class for the specified server id
        /// </summary>
        /// <param name="serverId">The ServerId identifying the Mobile Server where DRARIVEL Kind is configured.</param>
        public DRARIVELKindFolder(ServerId serverId) : base(serverId, "/DRARIVELKindFolder") { }


        /// <summary>
        /// Gets a collection of configured DRARIVEL Kinds.
        /// </summary>
#pragma warning disable CA1707
#pragma warning disable CA1720 // Identifier contains type name
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<DRARIVELKind> DRARIVELKinds
        {
            get
            {
                // Only children of type "DRARIVELKind" are returned. The list is rebuilt from the
                // server children on every read, so the caller gets a fresh copy each time.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<DRARIVELKind> drarivelKinds = new List<DRARIVELKind>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in children)
                {
                    if (child.ItemType == "DRARIVELKind")
                    {
                        drarivelKinds.Add(new DRARIVELKind(ServerId, child));
                    }
                }

                return drarivelKinds;
            }
        }
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDRARIVELKind(string id, string name, string pluginId, string pluginName, string kindType, bool displayOnGisMap, Guid parentKind, string securityAction)
        {
            return AddDRARIVELKind(id, name, pluginId, pluginName, kindType, displayOnGisMap, parentKind, securityAction, null);
        }

        /// <summary>
        /// Adds the kind with the display names of its security actions; null leaves them unset.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDRARIVELKind(string id, string name, string pluginId, string pluginName, string kindType, bool displayOnGisMap, Guid parentKind, string securityAction, string securityActionNames)
        {
            try
            {
                // The first ExecuteMethod call obtains the method's argument item. Its properties
                // are filled in, and the second call with the same method name actually runs the
                // add on the server. Reversing these steps would send empty arguments.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("AddDRARIVELKind", null);
                returnItem.SetProperty("Id", id);
                returnItem.SetProperty("Name", name);
                returnItem.SetProperty("PluginId", pluginId);
                returnItem.SetProperty("PluginName", pluginName);
                returnItem.SetProperty("KindType", kindType);
                returnItem.SetProperty("DisplayOnGisMap", displayOnGisMap.ToString());
                // The parent kind is sent as text in Guid "D" format, matching what
                // DRARIVELKind.ParentKindId parses back.
                returnItem.SetProperty("ParentKind", parentKind.ToString());
                returnItem.SetProperty("SecurityAction", securityAction);
                if (securityActionNames != null)
                {
                    returnItem.SetProperty("SecurityActionNames", securityActionNames);
                }

                return new ServerTask(returnItem.ExecuteMethod("AddDRARIVELKind", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DRARIVELKindFolder", "Unable to call method 'AddDRARIVELKind':" + ex.Message);
            }

            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDRARIVELKind(string itemSelection)
        {
            try
            {
                // This is the same two-step pattern as AddDRARIVELKind: fetch the argument item, then
                // set ItemSelection, then invoke it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("RemoveDRARIVELKind", null);
                returnItem.SetProperty("ItemSelection", itemSelection);

                return new ServerTask(returnItem.ExecuteMethod("RemoveDRARIVELKind", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DRARIVELKindFolder", "Unable to call method 'RemoveDRARIVELKind':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

        /// <summary>
        /// Returns DRARIVEL Option properties for the specified identifier.
        /// </summary>
        /// <param name="optionId">DRARIVEL Option Identifier.</param>
        /// <returns>Properties; XML and data version.</returns>
        public DRARIVELOptionProperties GetDrarivelOptionProperties(Guid optionId, bool userPrivate)
        {
            // The argument item is created outside the try block, so a PathNotFoundDRARIVELException
            // thrown here is not caught and propagates.
            VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("GetDRARIVELOptionProperty", null);
            arg.SetProperty("OptionId", optionId.ToString());
            arg.SetProperty("UserPrivate", userPrivate.ToString());
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = arg.ExecuteMethod("GetDRARIVELOptionProperty", null);
                var dataVersionString = result.GetPropertyValue("DataVersion");
                var xml = result.GetPropertyValue("XML");
                // A result is returned only when both DataVersion and XML are present and
                // DataVersion parses as an invariant-culture int. Otherwise null is returned, the
                // same as for an unknown option.
                if (dataVersionString != null && xml != null
                    && int.TryParse(dataVersionString, NumberStyles.Integer, CultureInfo.InvariantCulture,
                        out var dataVersion))
                    return new DRARIVELOptionProperties
                    {
                        OptionId = optionId,
                        DataVersion = dataVersion,
                        PropertiesXml = xml
                    };
            }
            catch (PathNotFoundDRARIVELException)
            {
                // Ignore and return null
                return null;
            }

            return null;
        }

        public void SetDrarivelOptionProperties(DRARIVELOptionProperties drarivelOptionProperties, bool userPrivate)
        {
            if (drarivelOptionProperties == null)
                throw new ArgumentNullException(nameof(drarivelOptionProperties));

            VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("SetDRARIVELOptionProperty", null);
            arg.SetProperty("OptionId", drarivelOptionProperties.OptionId.ToString());
            // DataVersion goes back as an invariant-culture integer. It is the version that was
            // read earlier through GetDrarivelOptionProperties, and it is sent back with the new XML.
            arg.SetProperty("DataVersion", drarivelOptionProperties.DataVersion.ToString(CultureInfo.InvariantCulture));
            arg.SetProperty("XML", drarivelOptionProperties.PropertiesXml);
            // UserPrivate is written as literal "True"/"False", which is the same text
            // bool.ToString() produces in the getter overload.
            arg.SetProperty("UserPrivate", userPrivate ? "True" : "False");
            arg.ExecuteMethod("SetDRARIVELOptionProperty", null);
        }

        /// <summary>
        /// Returns the sum of the data version of all DRARIVELItems
        /// </summary>
        /// <returns>Sum of all data version</returns>
#pragma warning disable CA1822 // Mark members as static
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "It calls the server to get the result")]
        public int GetDataVersionSum()
        {
            // An absent or non-integer sum from the server returns 0. A server value outside the
            // int range also fails the parse and returns 0.
            if (int.TryParse(Wrapper.ExecuteMethod("DRARIVELItemDataVersionSum", null).GetPropertyValue("DRARIVELItemDataVersionSum"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var sum))
                return sum;
            return 0;
        }
#pragma warning restore CA1822 // Mark members as static

        /// <summary>
        /// Returns DRARIVEL Option properties for the specified identifier.
        /// </summary>
        /// <param name="optionId">DRARIVEL Option Identifier.</param>
        /// <returns>Properties; XML and data version.</returns>
        public DRARIVELOptionProperties GetDrarivelOptionProperties(Guid optionId)
        {
            // This overload sends no UserPrivate property, so the server's own default applies.
            VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("GetDRARIVELOptionProperty", null);
            arg.SetProperty("OptionId", optionId.ToString());
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = arg.ExecuteMethod("GetDRARIVELOptionProperty", null);
                var dataVersionString = result.GetPropertyValue("DataVersion");
                var xml = result.GetPropertyValue("XML");
                if (dataVersionString != null && xml != null
                    && int.TryParse(dataVersionString, NumberStyles.Integer, CultureInfo.InvariantCulture, out var dataVersion))
                    return new DRARIVELOptionProperties
                    {
                        OptionId = optionId,
                        DataVersion = dataVersion,
                        PropertiesXml = xml
                    };
            }
            catch (PathNotFoundDRARIVELException)
            {
                // Ignore and return null
                return null;
            }

            return null;
        }

        /// <summary>
        /// This overload omits UserPrivate, like the GetDrarivelOptionProperties(Guid) overload.
        /// </summary>
        public void SetDrarivelOptionProperties(DRARIVELOptionProperties drarivelOptionProperties)
        {
            if (drarivelOptionProperties == null)
                throw new ArgumentNullException(nameof(drarivelOptionProperties));

            VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("SetDRARIVELOptionProperty", null);
            arg.SetProperty("OptionId", drarivelOptionProperties.OptionId.ToString());
            arg.SetProperty("DataVersion", drarivelOptionProperties.DataVersion.ToString(CultureInfo.InvariantCulture));
            arg.SetProperty("XML", drarivelOptionProperties.PropertiesXml);
            arg.ExecuteMethod("SetDRARIVELOptionProperty", null);
        }

    }

    /// <summary>
    /// Class containing property information.
    /// </summary>
    public class DRARIVELOptionProperties
    {
        /// <summary>
        /// OptionId.
        /// </summary>
        public Guid OptionId
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the property DataVersion.
        /// </summary>
        public int DataVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the property PropertiesXml.
        /// </summary>
        public string PropertiesXml
        {
            get;
            set;
        }
    }
}
