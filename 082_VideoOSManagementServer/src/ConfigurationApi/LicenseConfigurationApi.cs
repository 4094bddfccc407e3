/*
 * Exposes the server's license state through the configuration API as a read-only tree, and
 * carries out license actions as invokable methods. GetItem and GetChildItems check read
 * permission and then build items on demand from the repository. The tree has a root
 * LicenseInformation item with three folders and feature children, plus installed-product,
 * overview and detail rows whose integer index becomes the id in each row's item path. License
 * data comes from the license information XML, the license document and, for plugins, separate
 * DRARIVEL XML. InvokeMethod checks write permission and runs most methods in two steps: a call
 * with a non-InvokeInfo item returns an InvokeInfo form listing the inputs, and a call with that
 * form filled in performs the action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.ConfigurationAPI;
using VideoOS.Licensing;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Registers this one class under five entity names, so the root item and all three of its
    /// folders are served by the same GetItem and GetChildItems dispatch on path.ItemType.
    /// </summary>
    [Management.Common.EntityName("ConfigAPILicenseInformationFolder"), Management.Common.EntityName("ConfigAPILicenseInformation"), Management.Common.EntityName("ConfigAPILicenseInstalledProductFolder"), Management.Common.EntityName("ConfigAPILicenseOverviewAllFolder"), Management.Common.EntityName("ConfigAPILicenseDetailFolder")]
    internal class LicenseConfigurationApi : LicenseConfigurationApiObjectBase
    {
        /// <summary>
        /// The repository is passed to the base class and read back through Repository for every
        /// query and setting write made here.
        /// </summary>
        internal LicenseConfigurationApi(ILicenseDataRepository repository)
            : base(repository)
        {
        }

        /// <summary>
        /// Passes a null repository to the internal constructor.
        /// </summary>
        public LicenseConfigurationApi()
            : this(null)
        {
        }

        /// <summary>
        /// License items cannot be written through SetItem; every change goes through InvokeMethod
        /// instead.
        /// </summary>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validation is refused for the same reason as SetItem: nothing in this tree is settable
        /// directly.
        /// </summary>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each method id except StopAutomaticLicenseActivation is two-phase, keyed on
        /// item.ItemType. A non-InvokeInfo item returns a form, whose ItemType is InvokeInfo and
        /// whose path is copied from the item. Sending that form back with its properties filled in
        /// reaches the branch that performs the work.
        /// </summary>
        public override ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (requestContext == null) throw new ArgumentNullException(nameof(requestContext));
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (parentPath == null) throw new ArgumentNullException(nameof(parentPath));
            if (methodId == null) throw new ArgumentNullException(nameof(methodId));

            // The write permission check happens once here for every method, before the switch, so
            // form creation also requires write access.
            Repository.HasPermission(requestContext, "GENERIC_WRITE");

            switch (methodId)
            {
                case "ActivateLicense":
                {
                    // Methodcall or Create method item?
                    if (string.Equals(item.ItemType, "InvokeInfo"))
                    {
                        return ActivateLicense(requestContext, item);
                    }
                    else
                    {
                        return CreateItemActivateLicense(requestContext, item, methodId);
                    }

                }

                // RequestLicense needs no inputs, so its form has no properties, and the second
                // call just returns the request bytes.
                case "RequestLicense":
                {
                    // Methodcall or Create method item?
                    if (string.Equals(item.ItemType, "InvokeInfo"))
                    {
                        return RequestLicense(item);
                    }
                    else
                    {
                        return CreateItemRequestLicense(item, methodId);
                    }

                }

                // ChangeLicense and UpdateLicense share ApplyLicense. The flag true allows a
                // different SLC; false makes ApplyLicense reject a new SLC when the current
                // license is activated and not in grace.
                case "ChangeLicense":
                {
                    // Methodcall or Create method item?
                    if (string.Equals(item.ItemType, "InvokeInfo"))
                    {
                        return ApplyLicense(requestContext, item, true);
                    }
                    else
                    {
                        return CreateItemApplyLicense(item, methodId, true);
                    }
                }

                case "UpdateLicense":
                {
                    // Methodcall or Create method item?
                    if (string.Equals(item.ItemType, "InvokeInfo"))
                    {
                        return ApplyLicense(requestContext, item, false);
                    }
                    else
                    {
                        return CreateItemApplyLicense(item, methodId, false);
                    }
                }
                    
                // Single-phase: this acts immediately on any item type, without first returning a
                // form.
                case "StopAutomaticLicenseActivation":
                    return StopAutomaticLicenseActivation(requestContext, item);

                // Any id outside the five names listed in the root item's MethodIds ends here.
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        /// <summary>
        /// Resolves a single item by path. Only LicenseInformationFolder is accepted without an id.
        /// Every other folder must carry the server id, and the only non-folder item is
        /// LicenseInformation itself. Anything else raises PathNotFoundException.
        /// </summary>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null) throw new ArgumentNullException(nameof(requestContext));
            if (path == null) throw new ArgumentNullException(nameof(path));

            Repository.HasPermission(requestContext, "GENERIC_READ");

            if (path.IsFolder)
            {
                if (path.ItemType == "LicenseInformationFolder")
                    return GroupConfigurationItemFactory.CreateFolderItem("LicenseInformationFolder", ConfigurationItemPath.CreateSystemPath());
                // The server id is the id of the root LicenseInformation item, so folder paths
                // below it must repeat that id.
                string serverid = Repository.GetServerId(requestContext);

                // The comparison ignores case, so an id that differs from the server id only in
                // letter case still matches.
                if (string.Compare(path.Id, serverid, StringComparison.OrdinalIgnoreCase) != 0)
                    throw new PathInvalidException("Id must match server id");

                // The three sub-folders are rebuilt with the root item as parent, matching the
                // children listed by CreateLicenseInformation.
                var parentPath = ConfigurationItemPath.CreateItemPath("LicenseInformation", serverid);
                if (path.ItemType == "LicenseInstalledProductFolder")
                    return GroupConfigurationItemFactory.CreateFolderItem("LicenseInstalledProductFolder", parentPath);
                if (path.ItemType == "LicenseOverviewAllFolder")
                    return GroupConfigurationItemFactory.CreateFolderItem("LicenseOverviewAllFolder", parentPath);
                if (path.ItemType == "LicenseDetailFolder")
                    return GroupConfigurationItemFactory.CreateFolderItem("LicenseDetailFolder", parentPath);
            }
            else
            {
                if (path.ItemType == "LicenseInformation")
                {
                    return CreateLicenseInformation(requestContext);
                }
            }

            throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        /// <summary>
        /// Returns the children of a path. A folder's children are computed fresh on each call, and
        /// the root item's children are its three fixed folders.
        /// </summary>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null) throw new ArgumentNullException(nameof(requestContext));
            if (path == null) throw new ArgumentNullException(nameof(path));

            Repository.HasPermission(requestContext, "GENERIC_READ");

            // serverid is taken from the path itself here, not queried from the repository as in
            // GetItem.
            string serverid = path.Id;

            if (path.IsFolder)
            {
                if (path.ItemType == "LicenseInformationFolder")
                {
                    // The top folder holds exactly one child, the root LicenseInformation item.
                    ConfigurationItem item = CreateLicenseInformation(requestContext);
                    return new List<ConfigurationItem> { item }.ToArray();
                }

                if (path.Id != serverid)
                    throw new PathInvalidException("Id must match server id");
                if (path.ItemType == "LicenseInstalledProductFolder")
                    return CreateInstallProducts(requestContext, path);
                if (path.ItemType == "LicenseOverviewAllFolder")
                {
                    // CreateLicenseInformation fills two lists in one pass. For the overview
                    // folder, the overview list is kept and the detail list is discarded.
                    List<ConfigurationItem> items = new List<ConfigurationItem>();
                    List<ConfigurationItem> dummyItems = new List<ConfigurationItem>();
                    CreateLicenseInformation(requestContext, path, items, dummyItems);
                    return items.ToArray();
                }

                if (path.ItemType == "LicenseDetailFolder")
                {
                    // The argument order is swapped relative to the overview branch, so items
                    // receives the detail rows and dummyItems takes the overview rows.
                    List<ConfigurationItem> dummyItems = new List<ConfigurationItem>();
                    List<ConfigurationItem> items = new List<ConfigurationItem>();
                    CreateLicenseInformation(requestContext, path, dummyItems, items);
                    return items.ToArray();
                }
            }
            else
            {
                if (path.ItemType == "LicenseInformation")
                {
                    return new List<ConfigurationItem>()
                    {
                        GroupConfigurationItemFactory.CreateFolderItem("LicenseInstalledProductFolder", path),
                        GroupConfigurationItemFactory.CreateFolderItem("LicenseOverviewAllFolder", path),
                        GroupConfigurationItemFactory.CreateFolderItem("LicenseDetailFolder", path)
                    }.ToArray();
                }
            }

            throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        /// <summary>
        /// Returns null when the repository has no license information XML. Callers handle null by
        /// leaving fields empty or returning no rows.
        /// </summary>
        LicenseInformation GetLicenseInformation()
        {
            var licenseInformationXml = Repository.GetLicenseInformationXml();
            if (licenseInformationXml == null)
                return null;

            // Maps the SmartWall application-name and SLC display keys to OEM and resource texts,
            // and passes them to LicenseInformation.FromXml along with the XML.
            var dictionary = new Dictionary<string, string>();
            dictionary.Add(LicenseDisplayNameKeys.ApplicationNameKey("SmartWall"), OemResources.Instance.VideoWall.ApplicationName);
            dictionary.Add(LicenseDisplayNameKeys.SLCKey("SmartWall"), ConfigurationApiResources.SLCHeaderLabel);
            return LicenseInformation.FromXml(licenseInformationXml, dictionary);
        }

        /// <summary>
        /// Builds the root item from the license document, the parsed license information and the
        /// automatic-activation setting. Its children are the three folders followed by one
        /// LicenseFeature item per feature name.
        /// </summary>
        ConfigurationItem CreateLicenseInformation(IGeminiRequestContext requestContext)
        {
            // The license document supplies SLC, SKU, product name and feature names. The care
            // fields come from GetLicenseInformation, which may be null.
            var licenseDocument = Repository.QueryLicenseDocument(requestContext);

            var licenseInformation = GetLicenseInformation();
            
            string guid = Repository.GetServerId(requestContext);
            ConfigurationItemPath systemFolderPath = ConfigurationItemPath.CreateSystemFolderPath("LicenseInformationFolder");
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("LicenseInformation", guid);

            var configurationItem = new ConfigurationItem();
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.ItemType = "LicenseInformation";
            configurationItem.UIHint = "DirectionHorizontal";

            // An absent setting or a value bool.TryParse rejects both leave automaticActivation
            // false, because TryParse sets its out value to false on failure.
            var automaticActivationSetting = Repository.QuerySystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation);
            bool automaticActivation = false;
            if (automaticActivationSetting != null)
            {
                bool.TryParse(automaticActivationSetting, out automaticActivation);
            }

            var properties = new List<Property>();
            properties.Add(LicensePropertyDefinition.SlcProperty(licenseDocument.SoftwareLicenseCode));
            // The SLC environment property is added only when the document has a non-empty value,
            // so the property count varies between servers.
            if (!string.IsNullOrEmpty(licenseDocument.SoftwareLicenseCodeEnvironment))
            {
                properties.Add(LicensePropertyDefinition.SlcEnvironmentProperty(licenseDocument.SoftwareLicenseCodeEnvironment));
            }
            properties.Add(LicensePropertyDefinition.SkuProperty(licenseDocument.ProductSku));

            // With no license information, care level and care id become empty strings instead of
            // being omitted.
            properties.Add(LicensePropertyDefinition.CareLevelProperty(licenseInformation?.Owner.CareLevel ?? ""));
            properties.Add(LicensePropertyDefinition.CareIdProperty(licenseInformation?.Owner.CareId ?? ""));
            properties.Add(LicensePropertyDefinition.ActivationAutomaticProperty(automaticActivation, false));

            configurationItem.DisplayName = licenseDocument.ProductName;
            configurationItem.Properties = properties.ToArray();

            configurationItem.Path = path.Text;
            configurationItem.ParentPath = systemFolderPath.Text;
            // Children are filled in here, so a client receiving this item already has the folders
            // and feature items without another GetChildItems call.
            configurationItem.ChildrenFilled = true;

            var children = new List<ConfigurationItem>()
            {
                GroupConfigurationItemFactory.CreateFolderItem("LicenseInstalledProductFolder", path),
                GroupConfigurationItemFactory.CreateFolderItem("LicenseOverviewAllFolder", path),
                GroupConfigurationItemFactory.CreateFolderItem("LicenseDetailFolder", path),
            };
            
            children.AddRange(CreateFeatureItems(licenseDocument, path.Text));
            configurationItem.Children = children.ToArray();

            // These five ids must match the cases handled in the InvokeMethod switch; any other id
            // raises ArgumentException.
            configurationItem.MethodIds = new[]
            {
                    "ActivateLicense",
                    "RequestLicense",
                    "ChangeLicense",
                    "UpdateLicense",
                    "StopAutomaticLicenseActivation"
            };

            return configurationItem;
        }

        /// <summary>
        /// Creates one read-only child per feature name in the license document. Each child has the
        /// parent's path as both Path and ParentPath, so features are told apart only by
        /// DisplayName.
        /// </summary>
        private ConfigurationItem[] CreateFeatureItems(VideoOS.Common.Interfaces.Licensing.ILicenseDocument licenseDocument, string parentPath)
        {
            var items = new List<ConfigurationItem>();
            foreach (var featureName in licenseDocument.AllFeatureNames)
            {
                var configurationItem = new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "LicenseFeature",
                    UIHint = "",

                    DisplayName = featureName,

                    Path = parentPath,
                    ParentPath = parentPath,

                    ChildrenFilled = true,
                    Children = null,
                    Properties = CreateFeatureProperties(licenseDocument, featureName),
                    MethodIds = new string[] {}
                };

                items.Add(configurationItem);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Encodes each feature parameter as a "name;value" string; for example, parameter Count
        /// with value 5 becomes "Count;5". The strings go into a single Parameters property typed
        /// as a string-array dictionary.
        /// </summary>
        private static Property[] CreateFeatureProperties(VideoOS.Common.Interfaces.Licensing.ILicenseDocument licenseDocument, string featureName)
        {
            var parameters = new List<string>();
            foreach (var parameterName in licenseDocument.GetFeatureParameterNames(featureName))
            {
                var value = licenseDocument.GetFeatureParameterValue(featureName, parameterName);
                var keyValue = $"{parameterName};{value}";
                parameters.Add(keyValue);
            }

            // A feature without parameters gets null Properties, not an empty array, so consumers
            // must handle null.
            if (parameters.Count == 0)
            {
                return null;
            }

            return new[] {
                new Property
                {
                    Key = "Parameters",
                    ValueArray = parameters.ToArray(),
                    DisplayName = ConfigurationApiResources.PropertyLicenseFeatureParameters,
                    IsSettable = false,
                    ValueType = "Dictionary",
                    ValueTypeInfos = new[] {new ValueTypeInfo() { Name = "ArrayValueType", Value = "String"}}
                }
            };
        }

        /// <summary>
        /// Lists installed products as flat rows: the main product, then every parameter of every
        /// visible feature, then each DRARIVEL plugin from the license document's plugin XML.
        /// </summary>
        ConfigurationItem[] CreateInstallProducts(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath)
        {
            var items = new List<ConfigurationItem>();
            var licenseInformation = GetLicenseInformation();
            // With no licence information, the product list is empty, and the DRARIVEL plugins are
            // skipped as well.
            if (licenseInformation == null)
                return items.ToArray(); 
            
            var licenseOwnerInformation = licenseInformation.Owner;

            // The main product row is added only when a product name is present. The feature and
            // plugin rows below are added regardless.
            if (!string.IsNullOrEmpty(licenseInformation.ProductName))
            {
                // Expiry equal to DateTime.MaxValue is shown as unlimited. Support and premium
                // care dates equal to MaxValue or MinValue are shown as not applicable; other
                // dates are formatted by PropertyTypesHelper.
                items.Add(CreateProductInfo(
                    1, 
                    licenseInformation.ProductName, 
                    Guid.Empty, 
                    licenseInformation.Slc, 
                    (licenseInformation.LicenseExpirationDate == DateTime.MaxValue) ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(licenseInformation.LicenseExpirationDate),
                    (licenseOwnerInformation.SupportPlanDate == DateTime.MaxValue || licenseOwnerInformation.SupportPlanDate == DateTime.MinValue) ? ConfigurationApiResources.LicenseDateNotApplicable : PropertyTypesHelper.GetValue(licenseOwnerInformation.SupportPlanDate),
                    (licenseOwnerInformation.CarePremiumExpiryDate == DateTime.MaxValue || licenseOwnerInformation.CarePremiumExpiryDate == DateTime.MinValue) ? ConfigurationApiResources.LicenseDateNotApplicable : PropertyTypesHelper.GetValue(licenseOwnerInformation.CarePremiumExpiryDate), 
                    null, 
                    parentPath));
            }

            // Installed-product paths are built from ix. The main product is 1, feature parameters
            // count up from 50 and DRARIVEL plugins from 100. The paths stay distinct only while there
            // are fewer than 50 visible feature parameters.
            int ix = 50;
            // Features and their parameters are sorted with AlphanumericComparatorFast on display
            // name, so the ix numbers follow that order and shift whenever a feature or parameter
            // is added.
            foreach (var feature in licenseInformation.Features.OrderBy(f => f.DisplayName, new AlphanumericComparatorFast()))
            {
                // Invisible features produce no row and consume no ix value.
                if (!feature.Visible)
                    continue;

                foreach (var parameter in feature.Parameters.OrderBy(p => p.DisplayName, new AlphanumericComparatorFast()))
                {
                    // For feature rows the parameter value fills the SLC column, and the feature
                    // expiry is shown in both the expiry and care-plus columns. Care premium is
                    // empty and puac is null, so those rows have no purchase-activation property.
                    items.Add(CreateProductInfo(ix++, feature.DisplayName, Guid.Empty, parameter.Value, 
                        feature.ExpiryDate == DateTime.MaxValue ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(feature.ExpiryDate),
                        feature.ExpiryDate == DateTime.MaxValue ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(feature.ExpiryDate),
                        "", null, parentPath));
                }
            }

            //Add Drarivel products
            var xDocument = XDocument.Parse(Repository.QueryLicenseDocument(requestContext).DrarivelPluginLicenseXml);
            // DRARIVEL plugins restart at 100 so they stay separate from the feature rows that start at
            // 50.
            ix = 100;
            // Plugin rows use the plugin id and SLC from the response XML, and they are the only
            // rows that carry a purchase-activation date.
            foreach (var pluginElement in xDocument.Root.Descendants("plugin"))
            {
                var drarivelLicenseInformation = CreateLicenseResponse(pluginElement);
                items.Add(CreateProductInfo(ix++, drarivelLicenseInformation.Name, drarivelLicenseInformation.PluginId,
                    drarivelLicenseInformation.Slc, 
                    drarivelLicenseInformation.Expire.Year == DateTime.MaxValue.Year ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(drarivelLicenseInformation.Expire),
                    drarivelLicenseInformation.Expire.Year == DateTime.MaxValue.Year ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(drarivelLicenseInformation.Expire),
                    "",
                    drarivelLicenseInformation.PuAc.Year == DateTime.MaxValue.Year ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : drarivelLicenseInformation.PuAc.ToString("yyyy-MM-dd"),
                    parentPath));
            }
            return items.ToArray();
        }

        /// <summary>
        /// Builds one installed-product row whose path id is ix in invariant culture; for example,
        /// ix 100 gives a LicenseInstalledProduct path with id "100". Properties are always added
        /// in the same order: name, plugin id, SLC, expiry, care plus, care premium and optionally
        /// purchase activation.
        /// </summary>
        static ConfigurationItem CreateProductInfo(int ix, string displayName, Guid pluginId, string slc, string expire, string carePlus, string carePremium, string puac, ConfigurationItemPath parentPath)
        {
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath("LicenseInstalledProduct", ix.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var configurationItem = new ConfigurationItem { ItemCategory = ItemCategories.ChildItem, ItemType = "LicenseInstalledProduct", UIHint = "DirectionHorizontal", DisplayName = displayName, Path = itemPath.Text, ParentPath = parentPath.Text };
            var properties = new List<Property>();
            properties.Add(LicensePropertyDefinition.ProductDisplayNameProperty(displayName));
            properties.Add(LicensePropertyDefinition.PluginIdProperty(pluginId));
            // A null SLC becomes an empty string; the other text arguments are passed on as they
            // are.
            properties.Add(LicensePropertyDefinition.SlcProperty(slc ?? ""));
            properties.Add(LicensePropertyDefinition.ExpireDateProperty(expire));
            properties.Add(LicensePropertyDefinition.CarePlusProperty(carePlus));
            properties.Add(LicensePropertyDefinition.CarePremiumProperty(carePremium));
            // A null puac omits the purchase-activation property entirely. Only DRARIVEL plugin rows
            // pass a value.
            if (puac != null)
            {
                properties.Add(LicensePropertyDefinition.PurchaseActivationDateProperty(puac));
            }
            configurationItem.Properties = properties.ToArray();
            // Rows have no children, and marking them filled tells clients not to ask for any.
            configurationItem.ChildrenFilled = true;
            return configurationItem;
        }

            /// <summary>
            /// Fills the overview and detail lists in one pass and returns without adding rows when
            /// there is no license information. Row indices are 1 for the hardware or channel row,
            /// 2 upward for feeds, 50 upward for ICP feeds and 100 upward for DRARIVEL plugins.
            /// </summary>
            void CreateLicenseInformation(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, List<ConfigurationItem> overview, List<ConfigurationItem> details)
        {
            var licenseInformation = GetLicenseInformation();
            if (licenseInformation == null)
                return;

            // Hardware-and-locations licensing adds a hardware row and per-feed detail rows; every
            // other license type adds a single channel row and no feed rows.
            if (licenseInformation.LicenseType == LicenseType.HardwareAndLocations)
            {
                AddHardwareLicenseInformation(licenseInformation, parentPath, overview, details);
                AddFeedLicenseInformation(licenseInformation, parentPath, details);
            }
            else
            {
                AddChannelLicenseInformation(licenseInformation, parentPath, overview, details);
            }

            // ICP feed rows appear only when a feature named exactly InterconnectedProducts
            // exists, compared ordinally and case-sensitively.
            if (licenseInformation.Features.Any(f => string.Equals(f.Name, "InterconnectedProducts", StringComparison.Ordinal)))
            {
                AddICPFeedLicenseInformation(licenseInformation, parentPath, overview, details);
            }

            // Plugin rows are added last and independently of the license type.
            AddDRARIVELLicenseInformation(requestContext, parentPath, overview, details);
        }

        /// <summary>
        /// Reads plugin definitions from the DRARIVEL license item, and the activation responses
        /// from the license document's plugin XML. It adds one detail row and one overview row per
        /// plugin defined in the license item.
        /// </summary>
        void AddDRARIVELLicenseInformation(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, List<ConfigurationItem> overview, List<ConfigurationItem> details)
        {
            // With no DRARIVEL licence item, no plugin rows are added at all.
            var xml = Repository.QueryDRARIVELLicenseItem(requestContext);
            if (xml == null)
                return;

            var xDocument = XDocument.Parse(Repository.QueryLicenseDocument(requestContext).DrarivelPluginLicenseXml);

            var document = XDocument.Parse(xml);
            // DRARIVEL rows start at index 100. Overview and detail items for the same plugin share the
            // same index.
            int ix = 100;
            foreach (var pluginElement in document.Root.Descendants("plugin"))
            {
                var LicenseInformation = CreateLicenseInformation(pluginElement);
                // Pairs each plugin from the DRARIVEL licence item with the entry in the licence
                // document that has the same plugin id and licence type. When there is no such
                // entry, FirstOrDefault yields null, CreateLicenseResponse passes the null
                // through, and the plugin is counted in trial mode.
                var LicenseResponse = CreateLicenseResponse(xDocument.Root.Descendants("plugin").Where(x => x.Element("pluginid").Value == LicenseInformation.PluginId.ToString() && x.Element("licensetype").Value == LicenseInformation.LicenseType).FirstOrDefault());

                LicenseInformation.TrialMode = (LicenseResponse == null);
                // ResolvedLicenseCount combines the response, which may be null, with the plugin
                // definition. Its counts fill the detail columns, and changes without activation
                // are always shown as not applicable.
                var resolvedLicenseCount = new VideoOS.Platform.License.ResolvedLicenseCount(LicenseResponse, LicenseInformation);
                details.Add(CreateSiteDetailItem(parentPath, ix, LicenseInformation.PluginId, LicenseInformation.LicenseType, resolvedLicenseCount.Activated.ToString(System.Globalization.CultureInfo.InvariantCulture), ConfigurationApiResources.LicenseInfoNotApplicable, resolvedLicenseCount.Temporary.ToString(System.Globalization.NumberFormatInfo.CurrentInfo), resolvedLicenseCount.Expired.ToString(System.Globalization.NumberFormatInfo.CurrentInfo), resolvedLicenseCount.Missing.ToString(System.Globalization.CultureInfo.InvariantCulture), "", ""));
                // The overview cell follows the resource's X-out-of-Y pattern; for example, 3
                // total activated and 10 available give the pattern filled with "3" and "10". A
                // null Available shows the not-applicable text in place of the second number.
                var licensesActivated = String.Format(System.Globalization.CultureInfo.CurrentCulture, ConfigurationApiResources.XOutOfYPattern, resolvedLicenseCount.TotalActivated.ToString(System.Globalization.NumberFormatInfo.CurrentInfo), resolvedLicenseCount.Available.HasValue ? resolvedLicenseCount.Available.Value.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) : ConfigurationApiResources.LicenseInfoNotApplicable);
                // ix is incremented only here, after the detail row was added with the same value,
                // so both rows for one plugin share an index.
                overview.Add(CreateSiteOverviewItem(parentPath, ix++, LicenseInformation.PluginId, LicenseInformation.LicenseType, licensesActivated));
            }
        }

        /// <summary>
        /// Turns a plugin element from the license item into a plugin license definition. Every
        /// child element is optional except pluginid, because Guid.Parse throws when it is missing
        /// or is not a valid GUID.
        /// </summary>
        static VideoOS.Platform.License.LicenseInformation CreateLicenseInformation(XElement pluginElement)
        {
            string pluginid = pluginElement.Element("pluginid")?.Value;
            string licensetype = pluginElement.Element("licensetype")?.Value;
            string name = pluginElement.Element("name")?.Value;
            string count = pluginElement.Element("count")?.Value;
            string expire = pluginElement.Element("expire")?.Value;
            string customData = pluginElement.Element("customdata")?.Value;
            var licenseItems = LoadDrarivelLicenseItems(pluginElement.Element("items"));

            // A missing or non-numeric count becomes 0.
            if (!int.TryParse(count, out int counterValue))
            {
                counterValue = 0;
            }

            // Unlike CreateLicenseResponse, this uses culture-sensitive DateTime.TryParse. A
            // missing or unparseable expiry becomes DateTime.MaxValue, which later code reads as
            // unlimited.
            if (!DateTime.TryParse(expire, out DateTime expireDate))
            {
                expireDate = DateTime.MaxValue;
            }

            Guid id = Guid.Parse(pluginid);

            return new VideoOS.Platform.License.LicenseInformation
            {
                Counter = counterValue,
                CounterMethod = 0,
                CustomData = customData,
                Expire = expireDate,
                ItemIdentifications = licenseItems,
                LicenseType = licensetype,
                Name = name,
                PluginId = id
            };
        }

        /// <summary>
        /// Turns a plugin element from the license document into an activation response. A null
        /// element gives null, and callers treat that as no activation.
        /// </summary>
        static VideoOS.Platform.License.LicenseResponse CreateLicenseResponse(XElement pluginElement)
        {
            if (pluginElement == null)
            {
                return null;
            }

            string pluginid = pluginElement.Element("pluginid")?.Value;
            string licensetype = pluginElement.Element("licensetype")?.Value;
            string name = pluginElement.Element("name")?.Value;
            string count = pluginElement.Element("count")?.Value;
            string expire = pluginElement.Element("expire")?.Value;
            string customData = pluginElement.Element("customdata")?.Value;
            string slc = pluginElement.Element("slc")?.Value;
            string activated = pluginElement.Element("activated")?.Value;
            string totalactivated = pluginElement.Element("totalactivated")?.Value;
            string puac = pluginElement.Element("puac")?.Value;

            var licenseItems = LoadDrarivelLicenseItems(pluginElement.Element("items"));

            if (!int.TryParse(count, out int counterValue))
            {
                counterValue = 0;
            }

            // Only exact yyyy-MM-dd text is accepted, parsed with the current culture because the
            // provider is null. Anything else becomes DateTime.MaxValue.
            if (!DateTime.TryParseExact(expire, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime expireDate))
            {
                expireDate = DateTime.MaxValue;
            }
            // The ticks are kept unchanged and only the Kind is set to Utc, so the date is
            // relabelled, not shifted; MaxValue stays MaxValue.
            expireDate = new DateTime(expireDate.Ticks, DateTimeKind.Utc);

            Guid id = Guid.Parse(pluginid);

            // Missing or non-numeric activated and totalactivated values both become 0.
            if (!int.TryParse(activated, out int activatedValue))
            {
                activatedValue = 0;
            }

            if (!int.TryParse(totalactivated, out int totalactivatedValue))
            {
                totalactivatedValue = 0;
            }

            // The purchase-activation date follows the same yyyy-MM-dd rule and MaxValue fallback
            // as the expiry date.
            if (!DateTime.TryParseExact(puac, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime puacDate))
            {
                puacDate = DateTime.MaxValue;
            }
            puacDate = new DateTime(puacDate.Ticks, DateTimeKind.Utc);

            return new VideoOS.Platform.License.LicenseResponse
            {
                Counter = counterValue,
                CounterMethod = 0,
                CustomData = customData,
                Expire = expireDate,
                ItemIdentifications = licenseItems,
                LicenseType = licensetype,
                Name = name,
                PluginId = id,
                Activated = activatedValue,
                Slc = slc,
                TotalActivated = totalactivatedValue,
                PuAc = puacDate
            };
        }

        /// <summary>
        /// Reads each child element of the items element as one license item, taking id, itemTrial,
        /// itemTrialEnd and name from it. A null element yields an empty collection, never null.
        /// </summary>
        static System.Collections.ObjectModel.Collection<VideoOS.Platform.License.LicenseItem> LoadDrarivelLicenseItems(XElement xElement)
        {
            var collection = new System.Collections.ObjectModel.Collection<VideoOS.Platform.License.LicenseItem>();
            if (xElement != null)
            {
                foreach (var item in xElement.Elements())
                {
                    string id = item.Element("id")?.Value;
                    string trial = item.Element("itemTrial")?.Value;
                    string trialEnd = item.Element("itemTrialEnd")?.Value;
                    string name = item.Element("name")?.Value;

                    // Trial mode defaults to false when itemTrial is missing or not a boolean.
                    if (!bool.TryParse(trial, out var trialMode))
                    {
                        trialMode = false;
                    }

                    // A missing or unparseable trial end becomes DateTime.MaxValue, again using
                    // culture-sensitive parsing.
                    if (!DateTime.TryParse(trialEnd, out DateTime trialEndDate))
                    {
                        trialEndDate = DateTime.MaxValue;
                    }

                    collection.Add(
                    new VideoOS.Platform.License.LicenseItem
                    {
                        Id = id,
                        ItemTrial = trialMode,
                        ItemTrialEnd = trialEndDate,
                        Name = name
                    }
                    );
                }
            }
            return collection;
        }

        /// <summary>
        /// Adds the single hardware row at index 1 to both lists. The detail row leaves the first
        /// grace expiration date and the note empty; the overview compares total activated hardware
        /// with available hardware licenses.
        /// </summary>
        static void AddHardwareLicenseInformation(LicenseInformation licenseInfo, ConfigurationItemPath parentPath, List<ConfigurationItem> overview, List<ConfigurationItem> details)
        {
            var hardwareLicenses = licenseInfo.HardwareLicenses;

            var replacedLicenses = FormatReplacedLicenses(hardwareLicenses);

            // Counts are written in invariant culture, but the replaced column comes from
            // FormatReplacedLicenses, which uses the current culture.
            details.Add(CreateSiteDetailItem(parentPath, 1, Guid.Empty, ConfigurationApiResources.LicenseType_Hardware, hardwareLicenses.Used.ToString(CultureInfo.InvariantCulture), replacedLicenses, hardwareLicenses.Temporary.ToString(CultureInfo.InvariantCulture), hardwareLicenses.Expired.ToString(CultureInfo.InvariantCulture), hardwareLicenses.Missing.ToString(CultureInfo.InvariantCulture), "", ""));

            var licensesActivated = String.Format(CultureInfo.CurrentCulture, ConfigurationApiResources.XOutOfYPattern, LicenseCountToDisplayString(licenseInfo.TotalActivated.HardwareCount), AvailableLicensesDisplayString(hardwareLicenses.Available));
            overview.Add(CreateSiteOverviewItem(parentPath, 1, Guid.Empty, ConfigurationApiResources.LicenseType_Hardware, licensesActivated));
        }

        /// <summary>
        /// Same as the hardware row but labelled as a channel license, and the detail row also
        /// shows the first grace expiration date.
        /// </summary>
        static void AddChannelLicenseInformation(LicenseInformation licenseInfo, ConfigurationItemPath parentPath, List<ConfigurationItem> overview, List<ConfigurationItem> details)
        {
            var hardwareLicenses = licenseInfo.HardwareLicenses;

            var replacedLicenses = FormatReplacedLicenses(hardwareLicenses);

            details.Add(CreateSiteDetailItem(parentPath, 1, Guid.Empty, ConfigurationApiResources.LicenseType_Channel, hardwareLicenses.Used.ToString(CultureInfo.InvariantCulture), replacedLicenses, hardwareLicenses.Temporary.ToString(CultureInfo.InvariantCulture), hardwareLicenses.Expired.ToString(CultureInfo.InvariantCulture), hardwareLicenses.Missing.ToString(CultureInfo.InvariantCulture),
                                                         hardwareLicenses.FirstGraceExpirationDate == DateTime.MaxValue ? ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses : PropertyTypesHelper.GetValue(hardwareLicenses.FirstGraceExpirationDate),
                                                         ""));

            var licensesActivated = String.Format(CultureInfo.CurrentCulture, ConfigurationApiResources.XOutOfYPattern, LicenseCountToDisplayString(licenseInfo.TotalActivated.HardwareCount), AvailableLicensesDisplayString(hardwareLicenses.Available));
            overview.Add(CreateSiteOverviewItem(parentPath, 1, Guid.Empty, ConfigurationApiResources.LicenseType_Channel, licensesActivated));
        }
        /// <summary>
        /// Int32.MaxValue as the replacement limit means no limit, so only the count is shown, for
        /// example "4". Otherwise both numbers fill the X-out-of-Y pattern, for example 4 and 10.
        /// </summary>
        static string FormatReplacedLicenses(HardwareLicenseInformation hardwareLicenseInfo)
        {
            var replacedLicenses = string.Empty;

            if (hardwareLicenseInfo.TotalReplacementLimit == Int32.MaxValue)
            {
                replacedLicenses = hardwareLicenseInfo.Replaced.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                replacedLicenses = string.Format(CultureInfo.CurrentCulture, ConfigurationApiResources.XOutOfYPattern, hardwareLicenseInfo.Replaced, hardwareLicenseInfo.TotalReplacementLimit);
            }

            return replacedLicenses;
        }

        /// <summary>
        /// Adds detail rows only, with no overview rows, for each feed license, numbered from 2 in
        /// the order FeedLicenses returns them.
        /// </summary>
        static void AddFeedLicenseInformation(LicenseInformation licenseInfo, ConfigurationItemPath parentPath, List<ConfigurationItem> details)
        {
            // feeds (not-DRARIVEL plugins) such as Analytics Events, Generic Events, Maps
            int ix = 2;
            foreach (var feed in licenseInfo.FeedLicenses)
            {
                // no reason to show unlimited licenses
                if (feed.Available == Int32.MaxValue && feed.Expired == 0 && feed.Missing == 0)
                    return;

                // The caption comes from the resource named "FeedType_" plus the feed type name,
                // in the current UI culture. ResourceManager returns null when no such resource
                // exists, which triggers the fallback below.
                var displayName = ConfigurationApiResources.ResourceManager.GetString("FeedType_" + feed.TypeName, System.Globalization.CultureInfo.CurrentUICulture);
                if (displayName == null)
                {
                    // captions defined only for standard feeds, if not found use feed name from license file
                    displayName = feed.TypeName;
                }
                details.Add(CreateSiteDetailItem(parentPath, ix++, Guid.Empty, displayName, feed.Used.ToString(CultureInfo.InvariantCulture), ConfigurationApiResources.LicenseInfoNotApplicable, feed.Temporary.ToString(CultureInfo.InvariantCulture), feed.Expired.ToString(CultureInfo.InvariantCulture), feed.Missing.ToString(CultureInfo.InvariantCulture), "", ""));
            }
        }

        /// <summary>
        /// Adds one detail row and one overview row per ICP feed, numbered from 50, with both rows
        /// for one feed sharing the index.
        /// </summary>
        static void AddICPFeedLicenseInformation(LicenseInformation licenseInfo, ConfigurationItemPath parentPath, List<ConfigurationItem> overview, List<ConfigurationItem> details)
        {
            // ICP feeds
            int ix = 50;
            foreach (var feed in licenseInfo.ICPFeedLicenses)
            {
                // no reason to show unlimited licenses
                if (feed.Available == Int32.MaxValue || feed.Available == 0)
                {
                    if (feed.Expired == 0 && feed.Missing == 0)
                        return;
                }

                // A missing "Feature_FeedType_" resource falls back to the type name. Either text
                // is then used as a composite format string with the ICP application name as
                // argument {0}.
                var templateName = ConfigurationApiResources.ResourceManager.GetString("Feature_FeedType_" + feed.TypeName, System.Globalization.CultureInfo.CurrentUICulture);
                if (templateName == null)
                {
                    templateName = feed.TypeName;
                }
                var displayName = string.Format(CultureInfo.CurrentCulture, templateName, OemResources.Instance.Server.ICPApplicationName);
                details.Add(CreateSiteDetailItem(parentPath, ix, Guid.Empty, displayName, feed.Used.ToString(CultureInfo.InvariantCulture), ConfigurationApiResources.LicenseInfoNotApplicable, feed.Temporary.ToString(CultureInfo.InvariantCulture), feed.Expired.ToString(CultureInfo.InvariantCulture), feed.Missing.ToString(CultureInfo.InvariantCulture), "", ""));

                // Every ICP overview row shows the same activated total,
                // TotalActivated.ICPCameraCount, against that feed's own available count.
                var licensesActivated = String.Format(CultureInfo.CurrentCulture, ConfigurationApiResources.XOutOfYPattern, LicenseCountToDisplayString(licenseInfo.TotalActivated.ICPCameraCount), AvailableLicensesDisplayString(feed.Available));
                overview.Add(CreateSiteOverviewItem(parentPath, ix++, Guid.Empty, displayName, licensesActivated));
            }
        }

        /// <summary>
        /// Builds an overview row whose path id is ix in invariant culture and whose display name
        /// is the license type text. It has exactly three properties: plugin id, license type and
        /// the activated summary.
        /// </summary>
        static ConfigurationItem CreateSiteOverviewItem(ConfigurationItemPath parentPath, int ix, Guid pluginId, string licenseType, string activated)
        {
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath("LicenseOverviewAll", ix.ToString(CultureInfo.InvariantCulture));
            var configurationItem = new ConfigurationItem { ItemCategory = ItemCategories.ChildItem, ItemType = "LicenseOverviewAll", UIHint = "DirectionHorizontal", DisplayName = licenseType, Path = itemPath.Text, ParentPath = parentPath.Text };
            var properties = new List<Property>();
            properties.Add(LicensePropertyDefinition.PluginIdProperty(pluginId));
            properties.Add(LicensePropertyDefinition.LicenseTypeProperty(licenseType));
            properties.Add(LicensePropertyDefinition.ActivatedProperty(activated));
            configurationItem.Properties = properties.ToArray();
            configurationItem.ChildrenFilled = true;
            return configurationItem;
        }

        /// <summary>
        /// Builds a detail row under a LicenseDetail path with the same ix scheme. The nine
        /// properties follow a fixed order, so callers must pass the count strings in parameter
        /// order.
        /// </summary>
        static ConfigurationItem CreateSiteDetailItem(ConfigurationItemPath parentPath, int ix, Guid pluginId, string licenseType, string activated,
                                              string changesWithout, string inGraceCount,
                                              string graceExpiredCount, string notLicensedCount,
                                              string firstGraceExpirationDate, string note)
        {
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath("LicenseDetail", ix.ToString(CultureInfo.InvariantCulture));
            var configurationItem = new ConfigurationItem { ItemCategory = ItemCategories.ChildItem, ItemType = "LicenseDetail", UIHint = "DirectionHorizontal", DisplayName = licenseType, Path = itemPath.Text, ParentPath = parentPath.Text };
            var properties = new List<Property>();
            properties.Add(LicensePropertyDefinition.PluginIdProperty(pluginId));
            properties.Add(LicensePropertyDefinition.LicenseTypeProperty(licenseType));
            properties.Add(LicensePropertyDefinition.ActivatedProperty(activated));
            properties.Add(LicensePropertyDefinition.ChangesWithoutActivationProperty(changesWithout));
            properties.Add(LicensePropertyDefinition.InGraceProperty(inGraceCount));
            properties.Add(LicensePropertyDefinition.GraceExpiredProperty(graceExpiredCount));
            properties.Add(LicensePropertyDefinition.NotLicensedProperty(notLicensedCount));
            properties.Add(LicensePropertyDefinition.FirstGraceExpirationDateProperty(firstGraceExpirationDate));
            properties.Add(LicensePropertyDefinition.NoteProperty(note));
            configurationItem.Properties = properties.ToArray();
            configurationItem.ChildrenFilled = true;
            return configurationItem;
        }

        /// <summary>
        /// Int32.MaxValue is the sentinel for unlimited and becomes the unlimited text; any other
        /// value is written in invariant culture, for example 25 becomes "25".
        /// </summary>
        static string AvailableLicensesDisplayString(int available)
        {
            if (available == Int32.MaxValue)
                return ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses;
            return available.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same sentinel rule as AvailableLicensesDisplayString, applied to activated counts.
        /// </summary>
        static string LicenseCountToDisplayString(int count)
        {
            if (count == Int32.MaxValue)
                return ConfigurationApiResources.LicenseInfoTableUnlimitedLicenses;
            return count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the activation form, which asks for user name, password and the automatic flag.
        /// The flag is prefilled from the current setting, and an absent or unparseable setting
        /// counts as false. The form keeps the caller's path so that the filled-in form reaches the
        /// same item.
        /// </summary>
        internal ConfigurationItem CreateItemActivateLicense(IGeminiRequestContext requestContext, ConfigurationItem item, string methodId)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "InvokeInfo";
            var automaticActivationSetting = Repository.QuerySystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation);
            bool automaticActivation = false;
            if(automaticActivationSetting != null)
            {
                bool.TryParse(automaticActivationSetting, out automaticActivation);
            }
            configurationItem.UIHint = "DirectionVertical";
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.DisplayName = ConfigurationApiResources.WizardActivateLicense;
            configurationItem.ParentPath = item.ParentPath;
            configurationItem.Path = item.Path;
            List<Property> properties = new List<Property>();
            configurationItem.MethodIds = new[] { methodId };
            properties.Add(LicensePropertyDefinition.ActivationUserNameProperty());
            properties.Add(LicensePropertyDefinition.ActivationPasswordProperty());
            properties.Add(LicensePropertyDefinition.ActivationAutomaticProperty(automaticActivation, true));
            configurationItem.Properties = properties.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// Performs the activation. First it syncs the automatic-activation setting with the
        /// submitted flag. It then picks credentials: those given, or the stored ones when either
        /// field is blank. Given credentials are stored only when automatic activation is on.
        /// </summary>
        ConfigurationItem ActivateLicense(IGeminiRequestContext requestContext, ConfigurationItem configurationItem)
        {
            string userName = null;
            string password = null;
            configurationItem.Properties.TryGetPropertyValue("UserName", out userName);
            configurationItem.Properties.TryGetPropertyValue("Password", out password);

            bool auto;
            // A missing or non-boolean ActivationAutomatic value stops the call with
            // PropertyInvalidException before any setting is written.
            ValidateInternal(configurationItem, out auto);

            var automaticActivationSetting = Repository.QuerySystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation);
            // An absent setting counts as false, so the setting is written only when the submitted
            // flag differs from the current effective value.
            if (((automaticActivationSetting != null) && bool.Parse(automaticActivationSetting)) != auto)
            {
                Repository.SetSystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation, auto.ToString(CultureInfo.InvariantCulture));
            }

            // If setting automatic activation to false, clear the credentials
            if (!auto)
                Repository.SetSystemSetting(requestContext, SupportedSystemSettings.ActivationCredentials, string.Empty);

            // If either field is blank, both values are replaced by the stored credentials. This
            // happens after the clearing step above, which writes the same setting.
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(password))
            {
                var adminCredentialsXml = Repository.QuerySystemSetting(requestContext, Management.Common.SupportedSystemSettings.ActivationCredentials);
                if (string.IsNullOrWhiteSpace(adminCredentialsXml))
                {
                    throw new PropertyInvalidException("Username and password is required when not already saved previously");
                }


                var storedCredential = ActivationCredentials.Parse(adminCredentialsXml);
                userName = storedCredential.UserName;
                password = storedCredential.Password;

            }
            else if (auto)
            {
                var credential = new ActivationCredentials(userName, password);
                Repository.SetSystemSetting(requestContext, SupportedSystemSettings.ActivationCredentials, credential.Xml);
            }
            // The activation itself runs as a repository task; the result item refers to that task
            // under the key "Result".
            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(Repository.CreateLicenseActivateTask(requestContext, userName, password), configurationItem, "Result");
        }

        /// <summary>
        /// Accepts only text that bool.TryParse reads, such as "True" or "false", in any letter
        /// case.
        /// </summary>
        static void ValidateInternal(ConfigurationItem configurationItem, out bool auto)
        {
            configurationItem.Properties.TryGetPropertyValue("ActivationAutomatic", out string value);
            if (!bool.TryParse(value, out auto))
            {
                throw new PropertyInvalidException("Expected True or False value");
            }
        }

        /// <summary>
        /// The request form has no inputs, only the method id and the caller's path.
        /// </summary>
        internal static ConfigurationItem CreateItemRequestLicense(ConfigurationItem item, string methodId)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "InvokeInfo";
            configurationItem.UIHint = "DirectionVertical";
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.DisplayName = ConfigurationApiResources.WizardRequestLicense;
            configurationItem.ParentPath = item.ParentPath;
            configurationItem.Path = item.Path;
            List<Property> properties = new List<Property>();
            configurationItem.MethodIds = new string[1] { methodId };
            configurationItem.Properties = properties.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// The form has one empty License property, which the caller fills with the Base64-encoded
        /// license file. newSlc only changes the display name, between change and update.
        /// </summary>
        internal static ConfigurationItem CreateItemApplyLicense(ConfigurationItem item, string methodId, bool newSlc)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "InvokeInfo";
            configurationItem.UIHint = "DirectionVertical";
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.DisplayName = newSlc ? ConfigurationApiResources.WizardChangeLicense : ConfigurationApiResources.WizardUpdateLicense;
            configurationItem.ParentPath = item.ParentPath;
            configurationItem.Path = item.Path;
            List<Property> properties = new List<Property>();
            configurationItem.MethodIds = new string[1] { methodId };
            properties.Add(LicensePropertyDefinition.LicenseProperty(""));
            configurationItem.Properties = properties.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// Returns the repository's license request bytes Base64-encoded in a License property,
        /// inside an invoke result named after the request resource.
        /// </summary>
        ConfigurationItem RequestLicense(ConfigurationItem configurationItem)
        {
            var bytes = Repository.RequestLicense();

            var responseItem = CreateInvokeResult(configurationItem, ConfigurationApiResources.LicenseRequest);
            List<Property> properties = new List<Property>();
            properties.Add(LicensePropertyDefinition.LicenseProperty(Convert.ToBase64String(bytes)));
            responseItem.Properties = properties.ToArray();
            return responseItem;
        }

        /// <summary>
        /// Applies an uploaded license. It decodes the Base64 License property, imports the file
        /// and validates its SLC against the vendor code and the server's major and minor version.
        /// It then rejects a changed SLC for an update and stores the file through the repository.
        /// </summary>
        ConfigurationItem ApplyLicense(IGeminiRequestContext requestContext, ConfigurationItem configurationItem, bool newSlc)
        {
            if (configurationItem.Properties == null)
                throw new ArgumentNullException(nameof(configurationItem), "Properties cannot be null");

            var slcProperty = configurationItem.Properties.FirstOrDefault(p => p.Key == "License");

            if (slcProperty == null && string.IsNullOrEmpty(slcProperty?.Value))
                throw new PropertyInvalidException("No license content available");

            // Assigns a static key property from the LicenseRsaKey system setting before the
            // import below.
            VideoOS.Common.Crypto.Keys.SiteSpecificPrivatePublicKey = Repository.QuerySystemSetting(requestContext, "LicenseRsaKey");

            try
            {
                var licenseFileAsBytes = Convert.FromBase64String(slcProperty.Value);

                var vlf = LicenseFactory.CreateLicenseLoader().ImportLicenseFile(licenseFileAsBytes);

                string newSlcValue = vlf.SoftwareLicenseCode;
                
                var serverVersion = Repository.GetVersion(requestContext);
                // The SLC is trimmed and upper-cased before validation and comparison, so
                // surrounding spaces or lowercase letters in the file do not matter.
                newSlcValue = newSlcValue.Trim().ToUpperInvariant();
                SLC.Validate(newSlcValue, OemResources.Instance.App.VendorCode, serverVersion.Major, serverVersion.Minor);

                var sitesXmlLicenseInformation = Repository.GetLicenseInformationXml();

                var replacedValues = new Dictionary<string, string>();
                // The current license is parsed with an empty display-name dictionary; only its
                // state and SLC are used.
                var siteNonSpecificLicenseInfo = LicenseInformation.FromXml(sitesXmlLicenseInformation, replacedValues);

                // The check only blocks UpdateLicense, where newSlc is false, when the license is
                // activated and not in grace and the SLCs differ, ignoring case. In every other
                // state a different SLC is accepted.
                if (siteNonSpecificLicenseInfo.LicenseState == LicenseState.ActivatedNotInGrace && !string.Equals(siteNonSpecificLicenseInfo.Slc, newSlcValue, StringComparison.OrdinalIgnoreCase) && !newSlc)
                    throw new PropertyInvalidException("UpdateLicense method expect same SLC");

                var customData = vlf.CustomerData;
                var sites = vlf.Sites;
                Repository.UpdateLicense(requestContext, licenseFileAsBytes, customData, sites);

                // Success is reported as a Result property with value Success, using the item that
                // was sent in.
                return MethodTypesHelper.CreateInvokeResult(configurationItem, null, "Result", "Success", true);
            }
            catch (PropertyInvalidException)
            {
                // The general Exception clause below would otherwise absorb this exception, so it
                // is rethrown to reach the caller as an error.
                throw;
            }
            catch (FaultException e)
            {
                // Fault errors return an Error result carrying both the message and the fault code
                // name.
                Property[] properties =
                {
                    new Property("ErrorText", e.Message),
                    new Property("ErrorCode", e.Code.Name)
                };

                return MethodTypesHelper.CreateInvokeResult(configurationItem, null, "Result", "Error", true, properties);
            }
            catch (Exception e)
            {
                // Any other failure, including invalid Base64 or a failed import, becomes an Error
                // result with only ErrorText.
                Property[] properties =
                {
                    new Property("ErrorText", e.Message)
                };

                return MethodTypesHelper.CreateInvokeResult(configurationItem, null, "Result", "Error", true, properties);
            }
        }

        /// <summary>
        /// Writes false to the setting only when the current value parses as true. Calling it
        /// again, or with no setting stored, changes nothing, and it always reports success.
        /// </summary>
        ConfigurationItem StopAutomaticLicenseActivation(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            Repository.HasPermission(requestContext, "GENERIC_WRITE");

            var automaticActivationSetting = Repository.QuerySystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation);
            bool automaticActivation = false;
            if ((automaticActivationSetting != null) && bool.TryParse(automaticActivationSetting, out automaticActivation) && automaticActivation)
            {
                Repository.SetSystemSetting(requestContext, SupportedSystemSettings.EnableAutomaticActivation, false.ToString(CultureInfo.InvariantCulture));
            }

            return MethodTypesHelper.CreateInvokeResult(item, null, ConfigurationApiResources.MethodResultStopAutomaticLicenseActivation, "Success", true);
        }

        /// <summary>
        /// Creates a bare result item at the caller's path, with no methods. Callers add the
        /// properties afterwards.
        /// </summary>
        static ConfigurationItem CreateInvokeResult(ConfigurationItem item, string displayName)
        {
            return new ConfigurationItem() { ItemType = "InvokeResult", DisplayName = displayName, UIHint = "", ItemCategory = ItemCategories.Item, ParentPath = item.ParentPath, Path = item.Path, MethodIds = new string[] { } };
        }
    }
}
