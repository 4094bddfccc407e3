/*
 * Exposes basic users as a configuration item tree. The tree has one folder whose children are the
 * stored users, and each user item has a single claims folder as its child. Reads turn BasicUser
 * records into ConfigurationItem objects through ConvertToBasicUserConfigurationItem. Writes run
 * ValidateItemInternal first and call BasicUser.UpdateBasicUser only when validation succeeds.
 * InvokeMethod works in two phases. Given an ordinary item, it returns an "InvokeInfo" form
 * listing the inputs. Given that filled-in form, it adds a user, removes one, or changes a
 * password. A user id that matches no stored user is reported as PathNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;


namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both entity names are registered, so this one class serves the folder item and the
    /// individual user items; each method tells them apart with path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIBasicUser")]
    [EntityName("ConfigAPIBasicUserFolder")]
    internal class BasicUserConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {        
        /// <summary>
        /// Validation runs first, and a failed ValidateResult is returned as is without any write.
        /// The description comes back from validation through the out parameter, and it is null
        /// when the item carries no Description. The result item is rebuilt from the updated user
        /// under parentPath.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            string description;
            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, parentPath, out description);

            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            BasicUser user;
            try
            {
                // The user is read again here because its current values are the fallbacks for
                // properties the item leaves out; a user that has disappeared since validation is
                // still reported as PathNotFoundException.
                user = BasicUser.QueryBasicUserById(requestContext, path.Id);
            }
            catch (BasicUserNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // Whenever these nullable values stay null, the ?? operators in the update call keep
            // the stored value, so an item that carries only some properties changes only those.
            item.Properties.TryGetPropertyValue("CanChangePassword", out bool? canChangePassword);
            item.Properties.TryGetPropertyValue("ForcePasswordChange", out bool? forcePasswordChange);
            item.Properties.TryGetPropertyValue("Status", out BasicUserStatus? status);
            user = BasicUser.UpdateBasicUser(requestContext, user.Id, description, canChangePassword ?? user.CanChangePassword, forcePasswordChange ?? user.ForcePasswordChange, status ?? user.Status);

            return new ValidateResult()
            {
                ValidatedOk = true,
                ResultItem = ConvertToBasicUserConfigurationItem(parentPath, user)
            };
        }

        /// <summary>
        /// Runs the same checks as SetItem without writing anything; the validated description is
        /// discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            return ValidateItemInternal(requestContext, item, path, parentPath, out _);
        }

        /// <summary>
        /// Null arguments throw, malformed paths throw PathInvalidException, a folder path throws
        /// NotSupportedException, and an unknown user throws PathNotFoundException. Only the id and
        /// the description go through UpdateBasicUserValidation. Argument exceptions from that call
        /// become a failed ValidateResult when ErrorHelper can map them, and are rethrown
        /// otherwise.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, out string description)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            if (parentPath == null)
            {
                throw new ArgumentNullException(nameof(parentPath));
            }

            // The parent path gets the same rules, so a folder parent must itself sit directly
            // under System.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            try
            {
                BasicUser.QueryBasicUserById(requestContext, path.Id);
            }
            catch (BasicUserNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The id is copied into a local because it is passed by ref below.
            var id = path.Id;
            // The out parameter must be assigned on every path, so it starts as null and stays
            // null when Properties is null or has no Description.
            description = null;

            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Description", out description);
            }

            try
            {
                // Both values go by ref, so any value the validation leaves in description is what
                // SetItem later stores.
                BasicUser.UpdateBasicUserValidation(requestContext, ref id, ref description);

                return new ValidateResult()
                {
                    ValidatedOk = true,
                    ResultItem = item
                };
            }
            catch (ArgumentNullException ane)
            {
                // A null result means ErrorHelper could not map the exception; the bare throw then
                // rethrows it with its original stack.
                var result = ErrorHelper.CreateValidateResult(ane, item.Properties);
                if (result != null)
                {
                    return result;
                }
                throw;
            }
            catch (ArgumentException ae)
            {
                var result = ErrorHelper.CreateValidateResult(ae, item.Properties);
                if (result != null)
                {
                    return result;
                }
                throw;
            }
        }

        /// <summary>
        /// For the folder path this returns one item per stored user, parented to that folder path,
        /// and an empty array when there are no users. For a user path it returns only the claims
        /// folder.
        /// </summary>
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
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // BasicUser items are children of the folder
                var basicUsers = BasicUser.QueryBasicUsers(requestContext);

                var items = new List<ConfigurationItem>();
                foreach (var basicUser in basicUsers)
                {
                    items.Add(ConvertToBasicUserConfigurationItem(path, basicUser));
                }
                return items.ToArray();
            }
            else
            {
                // The claims folder is created beneath the user's own path, so claim handlers
                // receive a path that starts at this user.
                var claimsFolderItem = GroupConfigurationItemFactory.CreateFolderItem("ClaimFolder", path);
                return new[] { claimsFolderItem };
            }
        }        

        /// <summary>
        /// The folder path yields the folder item rooted at the system path. For a user, the parent
        /// path is rebuilt as the system path plus "BasicUserFolder", whatever the caller passed.
        /// </summary>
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
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("BasicUserFolder", ConfigurationItemPath.CreateSystemPath());
            }

            BasicUser basicUser;
            try
            {
                basicUser = BasicUser.QueryBasicUserById(requestContext, path.Id);
            }
            catch (BasicUserNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            var pathBuild = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "BasicUserFolder");
            var parentPath = pathBuild.CreatePath();
            // The comparison ignores case, so "ABCD..." matches "abcd...". When it matches, the
            // item is built for the caller's own account, which changes how the description
            // property is built.
            var ownUser = string.Equals(requestContext.UserContext.Identifier, path.Id, StringComparison.OrdinalIgnoreCase);

            return ConvertToBasicUserConfigurationItem(parentPath, basicUser, ownUser);
        }        

        /// <summary>
        /// methodId must appear in item.MethodIds, so a method the item does not list is rejected
        /// before the switch. Each case either builds the input form (non-InvokeInfo item) or
        /// executes the method (InvokeInfo item).
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (methodId == null)
            {
                throw new ArgumentNullException(nameof(methodId));
            }

            if (!item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), "methodId");
            }            

            var isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);

            switch (methodId)
            {
                case "AddBasicUser":
                    return isInvokeInfo ? AddBasicUser(requestContext, item, path) : CreateInvokeInfoAddBasicUser(item, methodId);
                case "RemoveBasicUser":
                    // The remove form offers the children of the given path as choices; for the
                    // folder path these are all stored users.
                    return isInvokeInfo ? RemoveBasicUser(requestContext, item, path) : CreateInvokeInfoRemoveBasicUser(item, GetChildItems(requestContext, path), methodId);
                case "ChangePasswordBasicUser":
                    return isInvokeInfo ? ChangePasswordBasicUser(requestContext, item, path) : CreateInvokeInfoChangePasswordBasicUser(item, methodId);
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        /// <summary>
        /// Builds a member-selection form whose choices are the candidate users; RemoveBasicUser
        /// later reads the chosen entry back with GetInvokeMemberItemSelectionPath.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveBasicUser(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId,
                ConfigurationApiResources.WizardRemoveBasicUser,
                "PropertyRemoveBasicUser",
                ConfigurationApiResources.PropertyRemoveBasicUser,
                item,
                members);
        }

        /// <summary>
        /// The defaults shown here match the fallbacks AddBasicUser applies to missing values:
        /// CanChangePassword true, ForcePasswordChange false, status Enabled. The empty-GUID id is
        /// turned back into "no id" by AddBasicUser.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddBasicUser(ConfigurationItem item, string methodId)
        {
            var invokeItem = new ConfigurationItem()
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddBasicUser,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty),
                    GeneralPropertyDefinitions.GetNameProperty("", true),
                    GeneralPropertyDefinitions.GetDescriptionProperty(""),
                    BasicUserPropertyDefinition.CanChangePasswordProperty(true),
                    BasicUserPropertyDefinition.ForcePasswordChangeProperty(false),
                    BasicUserPropertyDefinition.PasswordProperty(""),
                    BasicUserPropertyDefinition.Status(BasicUserStatus.Enabled),
                    BasicUserPropertyDefinition.LockoutEnd(null),
                }
            };
            return invokeItem;
        }

        /// <summary>
        /// The change-password form carries only an empty Password property, which
        /// ChangePasswordBasicUser requires on the way back.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoChangePasswordBasicUser(ConfigurationItem item, string methodId)
        {
            var invokeItem = new ConfigurationItem()
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardChangePasswordBasicUser,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] {
                    BasicUserPropertyDefinition.PasswordProperty(""),
                }
            };
            return invokeItem;
        }

        /// <summary>
        /// The path must be a non-folder BasicUser path with a GUID id. A missing Password property
        /// throws PropertyInvalidException naming "Password". The user's existence is checked
        /// before the password call, so an unknown id gives PathNotFoundException before any change
        /// is attempted.
        /// </summary>
        private static ConfigurationItem ChangePasswordBasicUser(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            ThrowIfPathInvalid(path);

            // ThrowIfPathInvalid does not look at the item type, so a GUID path of another type
            // would pass it without this check.
            if (!string.Equals(path.ItemType, "BasicUser", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid path. Path: " + path.Text);
            }

            // ThrowIfPathInvalid accepts folder paths under System, so folders have to be rejected
            // here explicitly.
            if (path.IsFolder)
            {
                throw new PathInvalidException("Invalid path. Path: " + path.Text);
            }

            if (item.Properties == null
                 || !item.Properties.TryGetPropertyValue("Password", out string password))
            {
                throw new PropertyInvalidException("No new password selected.", "Password");
            }

            try
            {
                BasicUser.QueryBasicUserById(requestContext, path.Id);
            }
            catch (BasicUserNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            BasicUser.ChangePasswordBasicUser(requestContext, path.Id, password);

            // With Properties emptied, the submitted password is not returned in the result item.
            item.Properties = Array.Empty<Property>();
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true, Array.Empty<Property>());
        }

        /// <summary>
        /// The path is the folder path, whose parent type must be System, not the user's path. The
        /// user to delete comes from the selection carried in the form item. A
        /// BasicUserDeleteException turns into PropertyInvalidException with the same message.
        /// </summary>
        private static ConfigurationItem RemoveBasicUser(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The id of the selected user is taken from the form item, not from path.
            var itemPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                BasicUser.DeleteBasicUser(requestContext, itemPath.Id);
            }
            catch (BasicUserDeleteException bde)
            {
                throw new PropertyInvalidException(bde.Message);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Missing values fall back to: no id, CanChangePassword true, ForcePasswordChange false,
        /// status Enabled. Name, description and password are passed as received, possibly null. A
        /// creation conflict is reported as "User already exists" and a rejected password as
        /// "Password not complex enough".
        /// </summary>
        private static ConfigurationItem AddBasicUser(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Unsupported item type. " + path.Text);
            }

            string id = null;
            string name = null;
            string description = null;
            bool? canChangePassword = null;
            bool? forcePasswordChange = null;
            string password = null;
            BasicUserStatus? status = null;

            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Id", out id);
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                item.Properties.TryGetPropertyValue("CanChangePassword", out canChangePassword);
                item.Properties.TryGetPropertyValue("ForcePasswordChange", out forcePasswordChange);                
                item.Properties.TryGetPropertyValue("Password", out password);
                item.Properties.TryGetPropertyValue("Status", out status);
            }
            // The empty GUID that the add form pre-fills is compared case-insensitively and mapped
            // to null, so an untouched Id field is not used as the new user's id; any other GUID
            // string, or a non-GUID string, is passed on unchanged.
            if (id != null && id.IsGuid() && id.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                id = null;
            }

            try
            {
                var result = BasicUser.CreateBasicUser(requestContext, id, name, description, canChangePassword ?? true, 
                    password, forcePasswordChange ?? false, status ?? BasicUserStatus.Enabled);

                // path is the folder path here, so the new user item gets the folder as its
                // parent.
                var resultItem = ConvertToBasicUserConfigurationItem(path, result);
                return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true, Array.Empty<Property>());
            }
            catch (BasicUserCreationException)
            {
                throw new PropertyInvalidException("User already exists");
            }
            catch (BasicUserPasswordException)
            {
                throw new PropertyInvalidException("Password not complex enough");
            }
        }

        /// <summary>
        /// ChildrenFilled is false, so a client asks GetChildItems for the claims folder. The item
        /// path is built with type "BasicUser", which is what ChangePasswordBasicUser's type check
        /// expects. ChangePasswordBasicUser is the only method id listed, so InvokeMethod accepts
        /// only that method on a user item.
        /// </summary>
        private static ConfigurationItem ConvertToBasicUserConfigurationItem(ConfigurationItemPath parentPath, BasicUser user, bool ownUser = false)
        {
            var item = new ConfigurationItem()
            {
                ItemType = "BasicUser",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = user.Name,
                ParentPath = parentPath.Text,                
                ChildrenFilled = false,
                Path = ConfigurationItemPath.CreateItemPath("BasicUser", user.Id).Text
            };

            var properties = new List<Property>();

            // enableFields is passed to the description property only and is false when the item
            // describes the caller's own account.
            var enableFields = !ownUser;

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(user.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(user.Name, false));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(user.Description, enableFields));            
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(user.CreatedDate));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(user.LastModified));            
            properties.Add(BasicUserPropertyDefinition.SidProperty(user.Sid));            
            properties.Add(BasicUserPropertyDefinition.CanChangePasswordProperty(user.CanChangePassword));            
            properties.Add(BasicUserPropertyDefinition.ForcePasswordChangeProperty(user.ForcePasswordChange));
            properties.Add(BasicUserPropertyDefinition.Status(user.Status));
            properties.Add(BasicUserPropertyDefinition.LockoutEnd(user.LockoutEnd));
            properties.Add(BasicUserPropertyDefinition.IsExternal(user.IsExternal));

            item.Properties = properties.ToArray();

            item.MethodIds = new[] { "ChangePasswordBasicUser" };

            return item;
        }

        /// <summary>
        /// Folder paths must have System as parent type, and item paths must carry a GUID id; the
        /// item type itself is not checked here.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }
    }
}
