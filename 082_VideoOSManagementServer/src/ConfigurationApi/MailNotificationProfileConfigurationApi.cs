using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;
using System.Linq;
using System.Net.Mail;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The two EntityName attributes name both the profile entity and its folder entity, and inside
    /// each method path.IsFolder separates the two cases.
    /// </summary>
    [EntityName("ConfigAPIMailNotificationProfile")]
    [EntityName("ConfigAPIMailNotificationProfileFolder")]
    internal class MailNotificationProfileConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Returns the child items below a specific item.
        /// </summary>
        /// <param name="requestContext">
        /// The request Context.
        /// </param>
        /// <param name="path">
        /// The path that handler has responsibility of.
        /// </param>
        /// <returns>
        /// A collection of items.
        /// </returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Only the folder has children; a profile path returns an empty array rather than an
            // error.
            if (path.IsFolder)
            {
                // Each profile goes through the same conversion as GetItem, so a listing and a
                // single read expose the same property set.
                var notificationProfiles = MailNotificationProfile.QueryProfiles(requestContext);
                var ret = new List<ConfigurationItem>();

                foreach (var notificationProfile in notificationProfiles)
                {
                    ret.Add(ConvertToConfigurationItem(notificationProfile));
                }

                return ret.ToArray();
            }

            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Returns a specific configuration item by its path.
        /// </summary>
        /// <param name="requestContext">
        /// The request Context.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (path.IsFolder)
            {
                // The folder is built directly under the system path without any lookup, so it is
                // returned even when no profiles exist.
                return GroupConfigurationItemFactory.CreateFolderItem("MailNotificationProfileFolder", ConfigurationItemPath.CreateSystemPath());
            }

            // The Guid constructor throws FormatException when path.Id is not a GUID, whereas
            // SetItem uses TryParse and reports ArgumentException instead.
            var folderId = new Guid(path.Id);
            var notificationProfile = MailNotificationProfile.QueryProfile(requestContext, folderId);
            // An id that parses but matches no stored profile is reported as a path-not-found
            // fault carrying the path text.
            if (notificationProfile == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return ConvertToConfigurationItem(notificationProfile);
        }

        /// <summary>
        /// Executes a method specified by its id.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The <see cref="ConfigurationItem"/> that is the target for the method invokation.
        /// </param>
        /// <param name="path">
        /// The path to <paramref name="item"/>.
        /// </param>
        /// <param name="parentPath">
        /// The path to the parent of the <paramref name="item"/>.
        /// </param>
        /// <param name="methodId">
        /// The method you want to invoke.
        /// </param>
        /// <returns>
        /// The result of performing the method indicated by methodId or an InvokeInfo item providing information to the client
        /// about how to invoke the method indicated by methodId.
        /// </returns>
        public ConfigurationItem InvokeMethod(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            string methodId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (methodId == null)
            {
                throw new ArgumentNullException(nameof(methodId));
            }

            // The item type decides which round trip this is: "InvokeInfo" (ordinal,
            // case-sensitive) means the client is sending back a filled-in form, and anything else
            // asks for a new form.
            var isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (methodId)
            {
                case "AddMailNotificationProfile":
                    // For example, a first call with the folder item returns the empty add form,
                    // and a second call with that form, item type "InvokeInfo", creates the
                    // profile.
                    return isInvokeInfo ? AddMailNotificationProfile(requestContext, item, path) : CreateInvokeInfoAddMailNotificationProfile(item, methodId);
                case "RemoveMailNotificationProfile":
                    // The removal form offers the current children of path as choices, so on a
                    // profile path, which has no children, the selection list is empty.
                    return isInvokeInfo ? RemoveMailNotificationProfile(requestContext, item, path) :
                        CreateInvokeInfoRemoveMailNotificationProfile(item, GetChildItems(requestContext, path), methodId);

                default:
                    // Method ids are matched exactly; any other id, including a different letter
                    // case, is rejected.
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        /// <summary>
        /// Sets all properties of an item.
        /// </summary>
        /// <param name="requestContext">
        /// The Gemini Request Context.
        /// </param>
        /// <param name="item">
        /// The <see cref="ConfigurationItem"/> containing new values.
        /// </param>
        /// <param name="path">
        /// The path to <paramref name="item"/>.
        /// </param>
        /// <param name="parentPath">
        /// The path to the parent of the <paramref name="item"/>.
        /// </param>
        /// <returns>
        /// The result of the validation - if ValidatedOk is false, something blocked the save operation.
        /// </returns>
        public ValidateResult SetItem(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            Guid parsedGuid;
            // Only profile paths with a parseable GUID id can be saved, so a folder path is
            // rejected here before any validation runs.
            if (path.ItemType != "MailNotificationProfile" || !Guid.TryParse(path.Id, out parsedGuid))
            {
                throw new ArgumentException("Invalid path", nameof(path));
            }

            // Validation runs before the lookup, so an invalid item fails with
            // PropertyInvalidException even when the profile does not exist; the validated id is
            // not used, because the GUID in the path decides which profile is updated.
            ValidateInternal(item, out var name, out var description, out var id, out var settings);

            var existing = MailNotificationProfile.QueryProfile(requestContext, parsedGuid);
            if (existing == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The update replaces the name, the description and the whole settings XML, and the
            // returned profile is converted so the result shows the stored state.
            existing = MailNotificationProfile.UpdateProfile(requestContext, parsedGuid, name, description, settings.SaveAsXml());

            var ret = new ValidateResult(ConvertToConfigurationItem(existing));
            return ret;
        }

        /// <summary>
        /// Validates the properties of an item.
        /// </summary>
        /// <param name="requestContext">
        /// The Gemini Request Context.
        /// </param>
        /// <param name="item">
        /// The <see cref="ConfigurationItem"/> containing new values.
        /// </param>
        /// <param name="path">
        /// The path to <paramref name="item"/>.
        /// </param>
        /// <param name="parentPath">
        /// The path to the parent of the <paramref name="item"/>.
        /// </param>
        /// <returns>
        /// The result of the validation - if OkToSave is false, something blocked the save operation.
        /// </returns>
        public ValidateResult ValidateItem(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // The same checks as a save are run and their outputs discarded; failures surface as
            // PropertyInvalidException, not as a result with ValidatedOk false.
            ValidateInternal(item, out _, out _, out _, out _);
            return new ValidateResult { ValidatedOk = true, ResultItem = null };
        }

        /// <summary>
        /// The form offers the given members as choices; the chosen one is read back by
        /// GetInvokeMemberItemSelectionPath in RemoveMailNotificationProfile.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveMailNotificationProfile(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                ConfigurationApiResources.WizardRemoveNotificationProfile,
                "PropertyRemoveNotificationProfile",
                ConfigurationApiResources.PropertyRemoveNotificationProfile,
                item,
                members);
        }

        private static ConfigurationItem CreateInvokeInfoAddMailNotificationProfile(ConfigurationItem item, string methodId)
        {
            // These defaults are what a new profile gets unless the client changes them: 10
            // between mails, images off but embedded when on, 5 images, 500 between images, AVI
            // off, 2 before, 4 after and frame rate 5. The Guid.Empty id makes ValidateInternal
            // generate a new GUID, and Recipients with an empty string yields one empty entry,
            // which ValidateRecipients skips.
            var ret = new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddNotificationProfile,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty, true, false),
                    GeneralPropertyDefinitions.GetNameProperty(string.Empty, true),
                    GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),
                    MailNotificationProfilePropertyDefinitions.Subject(string.Empty),
                    MailNotificationProfilePropertyDefinitions.MessageText(string.Empty),
                    MailNotificationProfilePropertyDefinitions.Recipients(string.Empty),
                    MailNotificationProfilePropertyDefinitions.TimeBetweenMails("10"),
                    MailNotificationProfilePropertyDefinitions.IncludeImages("false"),
                    MailNotificationProfilePropertyDefinitions.NumberOfImages("5"),
                    MailNotificationProfilePropertyDefinitions.EmbedImages("true"),
                    MailNotificationProfilePropertyDefinitions.TimeBetweenImages("500"),
                    MailNotificationProfilePropertyDefinitions.IncludeAVI("false"),
                    MailNotificationProfilePropertyDefinitions.TimeBeforeEvent("2"),
                    MailNotificationProfilePropertyDefinitions.TimeAfterEvent("4"),
                    MailNotificationProfilePropertyDefinitions.FrameRate("5")
                }
            };

            return ret;
        }

        private static ConfigurationItem RemoveMailNotificationProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // The id of the selection path is the profile chosen in the removal form.
            var selectionPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                // Parsing happens inside the try, so both a malformed id and any failure from
                // DeleteProfile reach the client as PropertyInvalidException carrying only the
                // original message.
                MailNotificationProfile.DeleteProfile(requestContext, new Guid(selectionPath.Id));
            }
            catch (Exception ex)
            {
                throw new PropertyInvalidException(ex.Message);
            }

            // The result carries no properties or children, since the profile it refers to no
            // longer exists.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        private static ConfigurationItem AddMailNotificationProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // Adding proceeds only when the parent item type of the path is exactly "System",
            // compared ordinally, so letter case matters.
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Unsupported parent item type: " + path.Text);
            }

            ValidateInternal(item, out var name, out var description, out var id, out var settings);
            // The id is either the one the client supplied or a fresh GUID chosen by
            // ValidateInternal.
            var profile = MailNotificationProfile.CreateProfile(requestContext, id, name, description, settings.SaveAsXml());

            var configItem = ConvertToConfigurationItem(profile);

            // The new profile is wrapped in an invoke result under its own path with state
            // "Success".
            return MethodTypesHelper.CreateInvokeResult(configItem, configItem.Path, "Result", "Success", true, Array.Empty<Property>());
        }

        /// <summary>
        /// Reads and checks every property of the item and returns them split into name,
        /// description, id and a Settings object. The checks run in a fixed order (recipients,
        /// description, name, id, then the remaining settings), and the first failure throws
        /// PropertyInvalidException naming the offending key.
        /// </summary>
        private static void ValidateInternal(ConfigurationItem item, out string name, out string description, out Guid id, out Settings settings)
        {
            var error = string.Empty;
            // Recipients must be present as a string array; when the property is missing, error
            // keeps its empty start value, and when an address is bad, error holds that address
            // and is appended to the message.
            if (!item.Properties.TryGetPropertyValue(MailNotificationProfilePropertyDefinitions.RecipientsKey, out string[] recipientFromProperty)
                || !ValidateRecipients(recipientFromProperty, out var recipientString, out error))
            {
                throw new PropertyInvalidException("Missing or invalid formatted email " + error, MailNotificationProfilePropertyDefinitions.RecipientsKey);
            }

            description = GetStringValue(item, "Description");
            name = GetStringValue(item, "Name");

            // Id is optional: absent or Guid.Empty gives a new GUID, any other value must parse,
            // so "abc" throws while a valid GUID is kept as it is.
            if (item.Properties.TryGetPropertyValue("Id", out string value))
            {
                if (!Guid.TryParse(value, out var idGuid))
                {
                    throw new PropertyInvalidException("Id needs to be a valid Guid", "Id");
                }

                if (idGuid == Guid.Empty)
                {
                    id = Guid.NewGuid();
                }
                else
                {
                    id = idGuid;
                }
            }
            else
            {
                id = Guid.NewGuid();
            }

            // Every remaining setting is required; a missing value, or a number or flag that fails
            // to parse, throws for its key.
            var subject = GetStringValue(item, "Subject");
            var text = GetStringValue(item, "MessageText");
            var timeBetweenMails = GetIntValue(item, "TimeBetweenMails");
            var includeImages = GetBoolValue(item, "IncludeImages");
            var numberOfImages = GetIntValue(item, "NumberOfImages");
            var embedImages = GetBoolValue(item, "EmbedImages");
            var timeBetweenImages = GetIntValue(item, "TimeBetweenImages");
            var includeAVI = GetBoolValue(item, "IncludeAVI");
            var timeBeforeEvent = GetIntValue(item, "TimeBeforeEvent");
            var timeAfterEvent = GetIntValue(item, "TimeAfterEvent");
            var frameRate = GetIntValue(item, "FrameRate");

            // Numbers are written with the invariant culture so the XML reads the same on any
            // server; the flags are stored as "True" or "False", which bool.TryParse still accepts
            // on a later save because it ignores case.
            settings = new Settings();
            settings.Set("Subject", subject);
            // The message text is stored under "Text", and ConvertToConfigurationItem reads it
            // back from that name into the MessageText property.
            settings.Set("Text", text);
            settings.Set("Recipients", recipientString);
            settings.Set("TimeBetweenMails", timeBetweenMails.ToString(CultureInfo.InvariantCulture));
            settings.Set("IncludeImages", includeImages.ToString(CultureInfo.InvariantCulture));
            settings.Set("NumberOfImages", numberOfImages.ToString(CultureInfo.InvariantCulture));
            settings.Set("EmbedImages", embedImages.ToString(CultureInfo.InvariantCulture));
            settings.Set("TimeBetweenImages", timeBetweenImages.ToString(CultureInfo.InvariantCulture));
            settings.Set("IncludeAVI", includeAVI.ToString(CultureInfo.InvariantCulture));
            settings.Set("TimeBeforeEvent", timeBeforeEvent.ToString(CultureInfo.InvariantCulture));
            settings.Set("TimeAfterEvent", timeAfterEvent.ToString(CultureInfo.InvariantCulture));
            settings.Set("FrameRate", frameRate.ToString(CultureInfo.InvariantCulture));
        }

        private static bool ValidateRecipients(string[] recipientFromProperty, out string recipientString, out string badEmail)
        {
            recipientString = null;
            var ret = new List<string>();
            foreach (var mail in recipientFromProperty)
            {
                if (string.IsNullOrEmpty(mail))
                {
                    continue;
                }
                if (!ValidateEmailAddress(mail))
                {
                    badEmail = mail;
                    return false;
                }
                ret.Add(mail);
            }

            recipientString = string.Join(";", ret);
            badEmail = string.Empty;
            return true;
        }

        /// <summary>
        /// A present but empty string is accepted; only a missing key throws, with an empty message
        /// and the key.
        /// </summary>
        private static string GetStringValue(ConfigurationItem item, string key)
        {
            if (!item.Properties.TryGetPropertyValue(key, out string value))
            {
                throw new PropertyInvalidException(string.Empty, key);
            }

            return value;
        }

        private static int GetIntValue(ConfigurationItem item, string key)
        {
            // The value arrives as a string and must parse as an int, so "5" passes while "5.0" or
            // "" throws for the key.
            if (!item.Properties.TryGetPropertyValue(key, out string value) || !int.TryParse(value, out var intValue))
            {
                throw new PropertyInvalidException(string.Empty, key);
            }

            return intValue;
        }

        private static bool GetBoolValue(ConfigurationItem item, string key)
        {
            // bool.TryParse accepts "true" or "False" in any case, but not "1" or "yes".
            if (!item.Properties.TryGetPropertyValue(key, out string value) || !bool.TryParse(value, out var boolValue))
            {
                throw new PropertyInvalidException(string.Empty, key);
            }

            return boolValue;
        }

        private static bool ValidateEmailAddress(string email)
        {
            try
            {
                // Null or empty input returns false without constructing anything;
                // ValidateRecipients filters such entries out before calling here.
                if (!string.IsNullOrEmpty(email))
                {
                    var mailNotification = new MailAddress(email);
                    return true;
                }

                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds a configuration item from a stored profile: the settings XML is loaded when
        /// present and each setting becomes a typed property, and the path built from ProfileId is
        /// the same one GetItem and SetItem parse back.
        /// </summary>
        private static ConfigurationItem ConvertToConfigurationItem(MailNotificationProfile profile)
        {
            var settings = new Settings();
            // A profile without settings XML keeps an empty Settings object rather than failing to
            // load.
            if (profile.SettingsXml != null)
            {
                settings.LoadXml(profile.SettingsXml);
            }

            var parentPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), "MailNotificationProfileFolder");
            var path = ConfigurationItemPath.CreateItemPath("MailNotificationProfile", profile.ProfileId.ToString());

            var ret = new ConfigurationItem
            {
                ItemType = "MailNotificationProfile",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = profile.Name,
                ParentPath = parentPath.Text,
                Path = path.Text
            };

            var properties = new List<Property>();
            // Individual profile items expose no method ids; adding and removing go through
            // InvokeMethod.
            ret.MethodIds = new string[0];

            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(profile.LastModified));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(profile.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(profile.Description));

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(profile.ProfileId));

            properties.Add(MailNotificationProfilePropertyDefinitions.Subject(settings.Get("Subject")));
            properties.Add(MailNotificationProfilePropertyDefinitions.MessageText(settings.Get("Text")));
            // Recipients are stored as one ';'-joined string and split back into an array by the
            // Recipients property definition.
            properties.Add(MailNotificationProfilePropertyDefinitions.Recipients(settings.Get("Recipients")));
            properties.Add(MailNotificationProfilePropertyDefinitions.TimeBetweenMails(settings.Get("TimeBetweenMails")));
            properties.Add(MailNotificationProfilePropertyDefinitions.IncludeImages(settings.Get("IncludeImages")));
            properties.Add(MailNotificationProfilePropertyDefinitions.NumberOfImages(settings.Get("NumberOfImages")));
            properties.Add(MailNotificationProfilePropertyDefinitions.EmbedImages(settings.Get("EmbedImages")));
            properties.Add(MailNotificationProfilePropertyDefinitions.TimeBetweenImages(settings.Get("TimeBetweenImages")));
            properties.Add(MailNotificationProfilePropertyDefinitions.IncludeAVI(settings.Get("IncludeAVI")));
            properties.Add(MailNotificationProfilePropertyDefinitions.TimeBeforeEvent(settings.Get("TimeBeforeEvent")));
            properties.Add(MailNotificationProfilePropertyDefinitions.TimeAfterEvent(settings.Get("TimeAfterEvent")));
            properties.Add(MailNotificationProfilePropertyDefinitions.FrameRate(settings.Get("FrameRate")));

            ret.Properties = properties.ToArray();

            return ret;
        }
    }

    /// <summary>
    /// Builds the settable properties shown for a profile, each with a value type, a display name
    /// from the resources and a translation id, and none with server validation. Of these key
    /// constants, ValidateInternal uses only RecipientsKey and spells the other keys as literals,
    /// so renaming a constant alone does not change what is read.
    /// </summary>
    internal static class MailNotificationProfilePropertyDefinitions
    {
        internal const string SubjectKey = "Subject";
        internal const string MessageTextKey = "MessageText";
        internal const string RecipientsKey = "Recipients";
        internal const string TimeBetweenMailsKey = "TimeBetweenMails";
        internal const string IncludeImagesKey = "IncludeImages";
        internal const string NumberOfImagesKey = "NumberOfImages";
        internal const string EmbedImagesKey = "EmbedImages";
        internal const string TimeBetweenImagesKey = "TimeBetweenImages";
        internal const string IncludeAVIKey = "IncludeAVI";
        internal const string TimeBeforeEventKey = "TimeBeforeEvent";
        internal const string TimeAfterEventKey = "TimeAfterEvent";
        internal const string FrameRateKey = "FrameRate";
        public static Property Subject(string subject)
        {
            var ret = new Property(SubjectKey, subject)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationSubject,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationSubject"
            };
            return ret;
        }

        public static Property MessageText(string text)
        {
            var ret = new Property(MessageTextKey, text)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationText,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationText",
                ToolTipTranslationId = "MailNotificationTextTooltip"
            };

            return ret;
        }

        public static Property Recipients(string mailList)
        {
            var ret = new Property(RecipientsKey, "")
            {
                ValueType = ValueTypes.Array,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationRecipients,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationRecipients",
                ValueArray = mailList.Split(';'),
                ValueTypeInfos = new[] { new ValueTypeInfo { Name = "ArrayValueType", Value = "String" } }
            };

            return ret;
        }

        public static Property IncludeImages(string value)
        {
            // TickType marks the value as a checkbox-style flag, and the same type is used for
            // EmbedImages and IncludeAVI.
            var ret = new Property(IncludeImagesKey, value)
            {
                ValueType = ValueTypes.TickType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationIncludeImages,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationIncludeImages",
            };

            return ret;
        }

        public static Property EmbedImages(string value)
        {
            var ret = new Property(EmbedImagesKey, value)
            {
                ValueType = ValueTypes.TickType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationEmbedImages,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationEmbedImages",
            };

            return ret;
        }

        public static Property IncludeAVI(string value)
        {
            var ret = new Property(IncludeAVIKey, value)
            {
                ValueType = ValueTypes.TickType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationIncludeAVI,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationIncludeAVI",
            };

            return ret;
        }

        public static Property TimeBetweenMails(string value)
        {
            // The whole-number settings use IntType, but the value still travels as a string and
            // is parsed only by GetIntValue on save.
            var ret = new Property(TimeBetweenMailsKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationTimeBetweenMails,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationTimeBetweenMails",
                ToolTipTranslationId = "MailNotificationTimeBetweenMailsTooltip"
            };

            return ret;
        }

        public static Property NumberOfImages(string value)
        {
            var ret = new Property(NumberOfImagesKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationNumberOfImages,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationNumberOfImages"
            };

            return ret;
        }

        public static Property TimeBetweenImages(string value)
        {
            var ret = new Property(TimeBetweenImagesKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationTimeBetweenImages,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationTimeBetweenImages"
            };

            return ret;
        }

        public static Property TimeBeforeEvent(string value)
        {
            var ret = new Property(TimeBeforeEventKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationTimeBeforeEvent,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationTimeBeforeEvent"
            };

            return ret;
        }

        public static Property TimeAfterEvent(string value)
        {
            var ret = new Property(TimeAfterEventKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationTimeAfterEvent,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationTimeAfterEvent"
            };

            return ret;
        }

        public static Property FrameRate(string value)
        {
            var ret = new Property(FrameRateKey, value)
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.MailNotificationFrameRate,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "MailNotificationFrameRate"
            };

            return ret;
        }
    }
}
