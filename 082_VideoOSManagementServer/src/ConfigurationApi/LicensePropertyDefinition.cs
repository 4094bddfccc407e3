using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Defines constants for license property keys, default values and builders used to create Property items for creating <see cref="ConfigurationItem"/> for the license API.
    /// </summary>
    public static class LicensePropertyDefinition
    {
        /// <summary>
        /// Property key for the 'sku' of a license.
        /// </summary>
        public const string SkuPropertyKey = "Sku";
        /// <summary>
        /// Property key for the 'slc' of a license.
        /// </summary>
        public const string SlcPropertyKey = "Slc";

        /// <summary>
        /// Property key for the 'care level' of a license.
        /// </summary>
        public const string CareLevelPropertyKey = "CareLevel";

        /// <summary>
        /// Property key for the 'care ID' of a license.
        /// </summary>
        public const string CareIdPropertyKey = "CareId";
        /// <summary>
        /// Property key for the product name of a license.
        /// </summary>
        public const string ProductDisplayNamePropertyKey = "ProductDisplayName";
        /// <summary>
        /// Property key for the 'expire date' of a license.
        /// </summary>
        public const string ExpirationDatePropertyKey = "ExpirationDate";

        /// <summary>
        /// Property key for the 'Purchase Activation date' of a license.
        /// </summary>
        public const string PurchaseActivationDatePropertyKey = "PuAc";

        /// <summary>
        /// Property key for the 'Care Plus' of a license.
        /// </summary>
        public const string CarePlusPropertyKey = "CarePlus";

        /// <summary>
        /// Property key for the 'Care Premium' of a license.
        /// </summary>
        public const string CarePremiumPropertyKey = "CarePremium";

        /// <summary>
        /// Property key for the 'type' of a license.
        /// </summary>
        public const string LicenseTypePropertyKey = "LicenseType";
        /// <summary>
        /// Property key for the activation status of a license.
        /// </summary>
        public const string ActivatedPropertyKey = "Activated";
        /// <summary>
        /// Property key for the status of changes made without activating
        /// </summary>
        public const string ChangesWithoutActivationKey = "ChangesWithoutActivation";
        /// <summary>
        /// Property key for the number of days remaining within grace period of a license.
        /// </summary>
        public const string InGracePropertyKey = "InGrace";
        /// <summary>
        /// Property key for if a license has expired from grace period of a license.
        /// </summary>
        public const string GraceExpiredPropertyKey = "GraceExpired";
        /// <summary>
        /// Property key for the not license status a license.
        /// </summary>
        public const string NotLicensedPropertyKey = "NotLicensed";
        /// <summary>
        /// Property key for notes of a license.
        /// </summary>
        public const string NotePropertyKey = "Note";
        /// <summary>
        /// Property key for features of a license.
        /// </summary>
        public const string FeaturePropertyKey = "Features";
        /// <summary>
        /// Property key for the child items of feature item.
        /// </summary>
        public const string FeatureExpirePropertyKey = "FeatureExpire";
        /// <summary>
        /// Property key for the contact address for the owner of the license.
        /// </summary>
        public const string ContactAddressPropertyKey = "ContactAddress";
        /// <summary>
        /// Property key for the contact email for the owner of the license.
        /// </summary>
        public const string ContactEmailPropertyKey = "ContactEmail";
        /// <summary>
        /// Property key for the contact phone number for the owner of the license.
        /// </summary>
        public const string ContactPhonePropertyKey = "ContactPhone";
        /// <summary>
        /// Property key for the contact name for the owner of the license.
        /// </summary>
        public const string ContactNamePropertyKey = "ContactName";

        /// <summary>
        /// Property key for the username used for activation.
        /// </summary>
        public const string UserNamePropertyKey = "UserName";
        /// <summary>
        /// Property key for the password used for activation.
        /// </summary>
        public const string PasswordPropertyKey = "Password";

        /// <summary>
        /// Property key for if the license should be automatically activated.
        /// </summary>
        public const string ActivationAutomaticPropertyKey = "ActivationAutomatic";

        /// <summary>
        /// Property key for the base64 contents of the license.
        /// </summary>
        public const string LicensePropertyKey = "License";

        /// <summary>
        /// Property key for the plugin id used for installing.
        /// </summary>
        public const string PluginIdPropertyKey = "PluginId";

        /// <summary>
        /// Property key for the first grace period expiration date of the base installation.
        /// </summary>
        public const string FirstGraceExpirationDatePropertyKey = "FirstGraceExpirationDate";

        /// <summary>
        /// Property key for the SLC environment
        /// </summary>
        public const string ProductionEnvironmentKey = "ProductionEnvironment";

        /// <summary>
        /// Property key for the feature childs parameters
        /// </summary>
        public const string LicenseFeatureChildParametersKey = "Parameters";
        /// <summary>
        /// Creates a new configuration item property for the view display name of the product name.
        /// </summary>
        /// <param name="productName">The product name.</param>
        /// <returns>A new configuration item property.
        /// </returns>
        public static Property ProductDisplayNameProperty(string productName)
        {
            // Every builder in this class sets SortKey 100 and UIImportance.Default, except the
            // password builder, which uses Password. Keep these values aligned when adding a
            // builder so properties display consistently.
            return new Property(ProductDisplayNamePropertyKey, productName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.ProductDisplayNameProperty,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "ProductDisplayNameProperty",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        /// <summary>
        /// Creates a new configuration item property for the view display name of the license expiration date.
        /// </summary>
        /// <param name="expire">The expiration.</param>
        /// <returns>
        /// A new configuration item property.
        /// </returns>
        public static Property ExpireDateProperty(string expire)
        {
            // The expiration date is passed through as a preformatted string. No date parsing or
            // culture formatting happens here.
            return new Property(ExpirationDatePropertyKey, expire)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseExpirationDate,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseExpirationDate",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license Purchase Acitvation Date.
        /// </summary>
        /// <param name="purchaseActivationDate">The Purchase Activation Date.</param>
        /// <returns>
        /// A new configuration item property.
        /// </returns>
        public static Property PurchaseActivationDateProperty(string purchaseActivationDate)
        {
            // The key is the short form "PuAc", not the property's display name. Clients look the
            // value up by this exact key.
            return new Property(PurchaseActivationDatePropertyKey, purchaseActivationDate)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyPurchaseActivationDate,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPurchaseActivationDate",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license Care Plus Property.
        /// </summary>
        /// <param name="carePlus">The Care Plus Property.</param>
        /// <returns>
        /// A new configuration item property.
        /// </returns>
        public static Property CarePlusProperty(string carePlus)
        {
            return new Property(CarePlusPropertyKey, carePlus)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseCarePlusProperty,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseCarePlusProperty",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license Care Premuim Property.
        /// </summary>
        /// <param name="carePremium">The Care Premuim Property.</param>
        /// <returns>
        /// A new configuration item property.
        /// </returns>
        public static Property CarePremiumProperty(string carePremium)
        {
            return new Property(CarePremiumPropertyKey, carePremium)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseCarePremiumProperty,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseCarePremiumProperty",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license SKU.
        /// </summary>
        /// <param name="sku">The SKU.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property SkuProperty(string sku)
        {
            return new Property(SkuPropertyKey, sku)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInfoSku,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInfoSku",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license SLC.
        /// </summary>
        /// <param name="slc">The SLC.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property SlcProperty(string slc)
        {
            return new Property(SlcPropertyKey, slc)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInfoSlc,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInfoSlc",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license 'care level'.
        /// </summary>
        /// <param name="careLevel">The 'care level'.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property CareLevelProperty(string careLevel)
        {
            return new Property(CareLevelPropertyKey, careLevel)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInfoCareLevel,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInfoCareLevel",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license 'care ID'.
        /// </summary>
        /// <param name="careId">The 'care ID'.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property CareIdProperty(string careId)
        {
            return new Property(CareIdPropertyKey, careId)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInfoCareId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInfoCareId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license plugin id.
        /// </summary>
        /// <param name="pluginId">The plugin id.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property PluginIdProperty(Guid pluginId)
        {
            // The Guid is formatted with the default format. For example, it becomes 36 characters
            // with hyphens, such as "00000000-0000-0000-0000-000000000000".
            return new Property(PluginIdPropertyKey, pluginId.ToString())
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInfoPluginId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInfoPluginId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license 'type'.
        /// </summary>
        /// <param name="licenseType">The type.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property LicenseTypeProperty(string licenseType)
        {
            return new Property(LicenseTypePropertyKey, licenseType)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseType",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license is activated.
        /// </summary>
        /// <param name="activated">if set to <c>true</c> the license is activated.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property ActivatedProperty(string activated)
        {
            // The value is a string, not a boolean. Whatever text the caller supplies is shown
            // unchanged.
            return new Property(ActivatedPropertyKey, activated)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseActivated,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseActivated",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        /// <summary>
        /// Creates a new configuration item property for the view display name of the changes made without activation.
        /// </summary>
        /// <param name="changesWithoutActivation">The status of changes made without activation.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property ChangesWithoutActivationProperty(string changesWithoutActivation)
        {
            return new Property(ChangesWithoutActivationKey, changesWithoutActivation)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseChangesWithoutActivation,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseChangesWithoutActivation",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        /// <summary>
        /// Creates a new configuration item property for the view display name of the license is in grace (days remaining).
        /// </summary>
        /// <param name="inGrace">The number of days in grace. Set to negative value if not in grace.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property InGraceProperty(string inGrace)
        {
            // ValueType is "Int" even though the value is passed as a string. The caller must
            // supply integer text; per the parameter description, a negative number means not in
            // grace.
            return new Property(InGracePropertyKey, inGrace)
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseInGrace,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseInGrace",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        /// <summary>
        /// Creates a new configuration item property for the view display name of the license is no longer in grace.
        /// </summary>
        /// <param name="graceExpired">if set to <c>true</c> the grace period is over.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property GraceExpiredProperty(string graceExpired)
        {
            return new Property(GraceExpiredPropertyKey, graceExpired)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseGraceExpired,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseGraceExpired",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        /// <summary>
        /// Creates a new configuration item property for the view display name of the license is not licensed.
        /// </summary>
        /// <param name="notLicensed">if set to <c>true</c> the license is not active.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property NotLicensedProperty(string notLicensed)
        {
            return new Property(NotLicensedPropertyKey, notLicensed)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyNotLicensed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyNotLicensed",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the license notes.
        /// </summary>
        /// <param name="note">The notes.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property NoteProperty(string note)
        {
            return new Property(NotePropertyKey, note)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseNote,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseNote",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the activation username.
        /// </summary>
        /// <returns>A new configuration item property.</returns>
        public static Property ActivationUserNameProperty()
        {
            // This is one of the few settable properties. It starts empty because the activation
            // username is input, never read back.
            return new Property(UserNamePropertyKey, "")
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyLicenseActivateUsername,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseActivateUsername",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the activation password.
        /// </summary>
        /// <returns>A new configuration item property.</returns>
        public static Property ActivationPasswordProperty()
        {
            // It starts empty and is marked UIImportance.Password so clients can mask it. The
            // stored password is never placed in the value.
            return new Property(PasswordPropertyKey, "")
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyLicenseActivatePassword,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseActivatePassword",
                UIImportance = UIImportance.Password,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the activation automatic property.
        /// </summary>
        /// <param name="current">if set to <c>true</c> automatic activation is turned on.</param>
        /// <param name="canEdit">if set to <c>true</c> the property can be edit.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property ActivationAutomaticProperty(bool current, bool canEdit)
        {
            // The boolean is written as "True" or "False" using the invariant culture, which
            // matches the "Tick" value type. Whether it can be set depends on canEdit.
            return new Property(ActivationAutomaticPropertyKey, current.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Tick",
                IsSettable = canEdit,
                DisplayName = ConfigurationApiResources.PropertyLicenseActivationAutomatic,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseActivationAutomatic",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the license features.
        /// </summary>
        /// <param name="allFeatureNames">All feature names.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property FeatureProperty(ReadOnlyCollection<string> allFeatureNames)
        {
            // The scalar value stays empty and the names go in ValueArray. ArrayValueType declares
            // each element as a string.
            return new Property(FeaturePropertyKey, "")
            {
                ValueType = "Array",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyLicenseFeatures,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseFeatures",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new ValueTypeInfo[]
                {
                    new ValueTypeInfo 
                    { 
                        Name = "ArrayValueType", 
                        Value = "String" 
                    }
                },
                ValueArray = allFeatureNames.ToArray()
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the license base64 content.
        /// </summary>
        /// <param name="base64">The base64 content.</param>
        /// <returns>A new configuration item property.</returns>
        public static Property LicenseProperty(string base64)
        {
            // This property is settable so a client can submit base64 license content through it.
            return new Property(LicensePropertyKey, base64)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyLicenseContent,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLicenseContent",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Creates a new configuration item property for the view display name of the first grace period expiration date.
        /// </summary>
        /// <param name="expire">The expiration.</param>
        /// <returns>
        /// A new configuration item property.
        /// </returns>
        public static Property FirstGraceExpirationDateProperty(string expire)
        {
            return new Property(FirstGraceExpirationDatePropertyKey, expire)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyFirstGraceExpirationDate,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFirstGraceExpirationDate",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        internal static Property SlcEnvironmentProperty(string softwareLicenseCodeEnvironment)
        {
            // The key is "ProductionEnvironment", while the method is named for the SLC
            // environment. Clients read the value by the key.
            return new Property(ProductionEnvironmentKey, softwareLicenseCodeEnvironment)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyProductionEnvironment,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyProductionEnvironment",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
