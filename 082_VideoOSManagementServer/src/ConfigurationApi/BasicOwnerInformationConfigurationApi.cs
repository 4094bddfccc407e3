/*
 * Exposes the server's owner information tags as one configuration item inside a folder, and
 * handles reading, validating, updating, adding and removing those tags. GetItem and GetChildItems
 * rebuild the item from the repository's current records through CreateBasicOwnerInformation.
 * SetItem validates the submitted item, then writes only the values that changed. InvokeMethod
 * runs a two-step exchange: a call with an ordinary item returns a form item of type "InvokeInfo",
 * and a second call with that form filled in performs the add or remove. All data access goes
 * through the inherited Repository, and its server id decides which item path is accepted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using static VideoOS.ConfigurationAPI.ConfigurationFaultException;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIBasicOwnerInformationFolder")]
    [EntityName("ConfigAPIBasicOwnerInformation")]
    internal class BasicOwnerInformationConfigurationApi : BasicOwnerInformationConfigurationApiObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicOwnerInformationConfigurationApi"/> class.
        /// </summary>
        internal BasicOwnerInformationConfigurationApi(IBasicOwnerInformationDataRepository repository)
            : base(repository)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicOwnerInformationConfigurationApi"/> class.
        /// </summary>
        public BasicOwnerInformationConfigurationApi()
            : this(null)
        {
        }

        /// <summary>
        /// Only existing tags are changed here, and only when the submitted value differs from the
        /// stored one. The result is rebuilt from the repository rather than echoed, so the caller
        /// sees the stored state after the updates.
        /// </summary>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");
            if (parentPath == null)
                throw new ArgumentNullException("parentPath");

            // Validation runs before any write, so a wrong item type, a foreign server id or a
            // malformed key fails the call with nothing updated.
            ValidateInternal(requestContext, item);
            // Records are read once up front; each property below is matched against this
            // snapshot.
            BasicOwnerInfo[] basicOwnerInformationArray = Repository.QueryBasicUserInfo(requestContext);

            // One session Guid is shared by every update made in this call.
            Guid gId = Guid.NewGuid();

            foreach (var p in item.Properties)
            {
                string id;
                string property;
                // Splits a key of the form "[id]/fullKey" into the record id and the tag key.
                if (!BasicOwnerInformationPropertyDefinition.UnformatKey(p.Key, out id, out property))
                    continue;

                string newValue = p.Value;

                // A property whose id matches no stored record is ignored; new tags are created
                // only through the "AddBasicOwnerInfo" method.
                BasicOwnerInfo basicOwnerInfo = basicOwnerInformationArray.FirstOrDefault(b => b.Id == id);
                if (basicOwnerInfo != null && basicOwnerInfo.Property != newValue)
                {
                    // Name and Order are carried over from the stored record, so only the value
                    // changes.
                    Repository.UpdateBasicOwnerInfo(requestContext, id, basicOwnerInfo.Name, newValue, basicOwnerInfo.Order, gId);
                }
            }

            return new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = CreateBasicOwnerInformation(requestContext, Repository.GetServerId(requestContext))
            };
        }

        /// <summary>
        /// Runs the same checks as SetItem but writes nothing and returns the submitted item
        /// unchanged.
        /// </summary>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");
            if (parentPath == null)
                throw new ArgumentNullException("parentPath");

            ValidateInternal(requestContext, item);
            return new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = item
            };
        }

        public override ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");
            if (methodId == null)
                throw new ArgumentNullException("methodId");

            // Each method id has two phases chosen by item.ItemType. For example,
            // "AddBasicOwnerInfo" with the BasicOwnerInformation item returns the add form;
            // sending that form back (ItemType "InvokeInfo") with TagType and TagValue filled in
            // stores the new tag.
            switch (methodId)
            {
                case "AddBasicOwnerInfo":
                    if (string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
                        return AddBasicOwnerInfo(requestContext, item, path);

                    return CreateItemAddBasicOwnerInfo(item, methodId);
                case "RemoveBasicOwnerInfo":
                    if (string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
                        return RemoveBasicOwnerInfo(requestContext, item);

                    return CreateItemRemoveBasicOwnerInfo(requestContext, item, methodId);
                // Any other method id is rejected with ArgumentException.
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // The folder is returned under the system path, and the item only for this server's
            // own id.
            if (path.IsFolder && path.ItemType == "BasicOwnerInformationFolder")
            {
                return GroupConfigurationItemFactory.CreateFolderItem("BasicOwnerInformationFolder", ConfigurationItemPath.CreateSystemPath());
            }
            if (!path.IsFolder && path.ItemType == "BasicOwnerInformation")
            {
                // The id comparison ignores case, so an upper-case form of the server id still
                // resolves to the item.
                if (string.Compare(path.Id, Repository.GetServerId(requestContext), StringComparison.OrdinalIgnoreCase) != 0)
                    throw new PathNotFoundException(path.Text);

                return CreateBasicOwnerInformation(requestContext, path.Id);
            }

            throw new PathNotFoundException(path.Text);
        }

        /// <summary>
        /// The folder has exactly one child, this server's owner information item; any other path
        /// yields an empty array rather than an error.
        /// </summary>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.IsFolder && path.ItemType == "BasicOwnerInformationFolder")
            {
                ConfigurationItem bii = CreateBasicOwnerInformation(requestContext, Repository.GetServerId(requestContext));
                return new[]
                {
                    bii
                };
            }
            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Builds the item at path BasicOwnerInformation/serverId under the folder. Each stored
        /// record becomes one property keyed "[id]/fullKey" by BasicOwnerTagIdProperty, the same
        /// format SetItem and ValidateInternal parse back with UnformatKey.
        /// </summary>
        private ConfigurationItem CreateBasicOwnerInformation(IGeminiRequestContext requestContext, string serverId)
        {
            ConfigurationItemPath folderPath = ConfigurationItemPath.CreateSystemFolderPath("BasicOwnerInformationFolder");
            ConfigurationItemPath basicOwnerInformationPath = ConfigurationItemPath.CreateItemPath("BasicOwnerInformation", serverId);
            ConfigurationItem ci = new ConfigurationItem
            {
                ItemCategory = ItemCategories.Item,
                ItemType = "BasicOwnerInformation",
                UIHint = "DirectionHorizontal",
                DisplayName = ConfigurationApiResources.BasicOwnerInformationDisplayName,
                Path = basicOwnerInformationPath.Text,
                ParentPath = folderPath.Text
            };
            // Properties are emitted group by group in Address, Admin, Additional order; for each
            // entry the dictionary key is passed as the record id and the TagValue supplies the
            // full key, tag, value and sort order.
            BasicInfoHelper bih = new BasicInfoHelper(Repository.QueryBasicUserInfo(requestContext));
            List<Property> properties = new List<Property>();
            foreach (KeyValuePair<string, TagValue> id in bih.Address)
                properties.Add(BasicOwnerInformationPropertyDefinition.BasicOwnerTagIdProperty(id.Key, "Address", id.Value.Key, id.Value.Tag, id.Value.Value, id.Value.Order));
            foreach (KeyValuePair<string, TagValue> id in bih.Admin)
                properties.Add(BasicOwnerInformationPropertyDefinition.BasicOwnerTagIdProperty(id.Key, "Admin", id.Value.Key, id.Value.Tag, id.Value.Value, id.Value.Order));
            foreach (KeyValuePair<string, TagValue> id in bih.Additional)
                properties.Add(BasicOwnerInformationPropertyDefinition.BasicOwnerTagIdProperty(id.Key, "Additional", id.Value.Key, id.Value.Tag, id.Value.Value, id.Value.Order));

            ci.Properties = properties.ToArray();
            // The item has no children, and ChildrenFilled marks that empty list as complete.
            ci.Children = new ConfigurationItem[0];
            ci.ChildrenFilled = true;
            // Advertises the two method ids that InvokeMethod accepts.
            ci.MethodIds = new string[]
            {
                "AddBasicOwnerInfo",
                "RemoveBasicOwnerInfo"
            };
            return ci;
        }

        /// <summary>
        /// Returns a form at the same path as the submitted item, carrying a TagType choice list
        /// and an empty "TagValue" text field with sort key 999. Its ItemType "InvokeInfo" routes
        /// the next InvokeMethod call to AddBasicOwnerInfo.
        /// </summary>
        internal static ConfigurationItem CreateItemAddBasicOwnerInfo(ConfigurationItem item, string methodId)
        {
            var r = new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddBasicOwnerInfo,

                ParentPath = item.ParentPath,
                Path = item.Path
            };
            List<Property> props = new List<Property>();

            r.MethodIds = new[]
            {
                methodId
            };
            props.Add(BasicOwnerInformationPropertyDefinition.BasicOwnerTagTypeProperty());
            props.Add(BasicOwnerInformationPropertyDefinition.BasicOwnerTagIdProperty("TagValue", "", 999));
            r.Properties = props.ToArray();

            return r;
        }

        /// <summary>
        /// Reads TagType and TagValue from the filled-in form, rejects a blank value or a tag type
        /// CheckTagValid refuses, and stores a new record under a fresh Guid string with an order
        /// one above the highest stored order.
        /// </summary>
        private ConfigurationItem AddBasicOwnerInfo(IGeminiRequestContext requestContext, ConfigurationItem configurationItem,
            ConfigurationItemPath path)
        {
            // A new Guid string serves as the id argument of AddBasicUserInfo, so each add creates
            // a distinct record.
            string tagName = Guid.NewGuid().ToString();
            string tagType;
            string value = null;


            // When TagType is absent tagType stays null, and CheckTagValid then rejects it.
            configurationItem.Properties.TryGetPropertyValue("TagType", out tagType);

            var valueProp = configurationItem.Properties.FirstOrDefault(p => p.Key == "TagValue");
            if (valueProp != null)
            {
                value = valueProp.Value;
            }

            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentNullException("configurationItem", "Value cannot be null or empty");

            if (!CheckTagValid(tagType))
                throw new PropertyInvalidException("Tag type is not valid: " + tagType);

            try
            {
                // Example: stored orders "3", "7" and "5" give maxOrder 7, so the new record gets
                // "8"; with no records, or only orders of 1 or below, maxOrder stays 1 and the new
                // order is "2". A non-numeric order makes Int32.Parse throw FormatException, which
                // passes up to the caller.
                int maxOrder = 1;
                foreach (BasicOwnerInfo basicOwnerInfo in Repository.QueryBasicUserInfo(requestContext))
                {
                    int order = Int32.Parse(basicOwnerInfo.Order, CultureInfo.InvariantCulture);
                    if (order > maxOrder)
                        maxOrder = order;
                }
                Repository.AddBasicUserInfo(requestContext, tagName, tagType, value, (++maxOrder).ToString(CultureInfo.InvariantCulture));
            }
            catch (ArgumentException)
            {
                throw;
            }

            // The success result is built around the submitted form and its path.
            return
                MethodTypesHelper.CreateInvokeResult(configurationItem, path.Text, "Result", "Success", true);
        }

        /// <summary>
        /// Returns a form at the same path offering every stored record as a choice in an
        /// "ItemSelection" list. Its ItemType "InvokeInfo" routes the next call to
        /// RemoveBasicOwnerInfo.
        /// </summary>
        internal ConfigurationItem CreateItemRemoveBasicOwnerInfo(IGeminiRequestContext requestContext,
            ConfigurationItem item, string methodId)
        {
            
            var r = new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardRemoveBasicOwnerInfo,

                ParentPath = item.ParentPath,
                Path = item.Path
            };
            List<Property> props = new List<Property>();

            r.MethodIds = new[]
            {
                methodId
            };

            props.Add(BasicOwnerInformationPropertyDefinition.SelectToRemoveProperty(this.Repository.QueryBasicUserInfo(requestContext)));
            r.Properties = props.ToArray();
            return r;
        }
        private ConfigurationItem RemoveBasicOwnerInfo(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            string id = null;
            // The id is taken from "ItemSelection", the key the remove form uses, or else from
            // "SelectToRemove"; neither key present means nothing was chosen.
            if (!(item.Properties.TryGetPropertyValue("ItemSelection", out id) ||
                item.Properties.TryGetPropertyValue("SelectToRemove", out id)))
            {
                throw new PropertyInvalidException("No selection.", "ItemSelection");
            }
            // A key that is present but has a null value is rejected separately.
            if (id == null)
            {
                throw ExceptionFactory.CreateArgumentNullException("ItemSelection");
            }
            try
            {
                Repository.RemoveBasicUserInfo(requestContext, id);
            }
            catch (BasicOwnerInfoDeleteException boide)
            {
                throw new PropertyInvalidException("Invalid id " + id, "ItemSelection", boide);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Accepts exactly "group.Name" with one dot, the group taken from _tagGroups and the name
        /// from _tagNames. The checks are case-sensitive: "address.Phone" passes, "Address.Phone"
        /// fails, and "admin.Email" passes even though the TagType list does not offer it.
        /// </summary>
        private static bool CheckTagValid(string tag)
        {
            if (tag == null)
                return false;
            var splitTag = tag.Split('.');
            if (splitTag.Count() != 2)
                return false;
            if (!_tagGroups.Contains(splitTag[0]))
                return false;
            if (!_tagNames.Contains(splitTag[1]))
                return false;

            return true;
        }

        /// <summary>
        /// Group prefixes are lower case, matching the values offered in the TagType list.
        /// </summary>
        private static List<string> _tagGroups = new List<string>()
        {
            "address", "admin", "additional"
        };

        /// <summary>
        /// Tag names start with a capital letter; these are the parts after the dot.
        /// </summary>
        private static List<string> _tagNames = new List<string>()
        {
            "Name", "Address", "Phone", "ZipCode", "Email", "State", "Country", "AdditionalInfo"
        };

        /// <summary>
        /// Checks the item type, that Properties is non-null, that the item path's id is this
        /// server's id, and that every property key parses as "[id]/fullKey". Values are not
        /// checked, and ids are not checked against stored records.
        /// </summary>
        private void ValidateInternal(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (item.ItemType != "BasicOwnerInformation")
                throw new NotSupportedException("ItemType not supported for this call");
            if (item.Properties == null)
                throw new ArgumentNullException("item", "The property 'item.Properties' cannot be null");

            // Case-insensitive, matching the comparison GetItem uses on paths.
            if (!string.Equals(ConfigurationItemPath.CreatePath(item.Path).Id, Repository.GetServerId(requestContext), StringComparison.OrdinalIgnoreCase))
            {
                throw new PathNotFoundException(item.Path);
            }

            foreach (var p in item.Properties)
            {
                string id;
                string property;
                if (!BasicOwnerInformationPropertyDefinition.UnformatKey(p.Key, out id, out property))
                {
                    throw new PropertyInvalidException("Unknown property key: " + p.Key);
                }

            }
        }
    }
}
