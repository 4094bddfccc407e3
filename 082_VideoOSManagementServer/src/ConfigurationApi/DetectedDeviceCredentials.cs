/*
 * Exposes the detected-device credentials as configuration items. A folder sits under the
 * AutoDetectConfiguration item, and its children are credential items keyed by GUID. Reads go
 * through DetectedDeviceCredential queries, which fetch ids first and then records by id, and one
 * shared helper converts each record without ever returning the stored password. Adding and
 * removing are two-step invoke calls: the first call returns an InvokeInfo form, and a second call
 * that carries that form back makes the change. Updates go through SetItem, which runs
 * ValidateItem first and keeps the stored password when the client sends an empty one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.VmoClient;


namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIDetectedDeviceCredentialsFolder")]
    [EntityName("ConfigAPIDetectedDeviceCredentials")]
    public class DetectedDeviceCredentialConfigurationApi : IConfigurationApiSupport
    {
        /// <summary>
        /// Only a folder path has children. All credential ids are queried, the records are fetched
        /// in one call, and each is converted with the folder path as its parent. An item path
        /// yields an empty array, and an invalid path throws before any query runs.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);
            List<ConfigurationItem> items = new List<ConfigurationItem>();
            if (path.IsFolder)
            {
                string[] configIDs = DetectedDeviceCredential.QueryDetectedCredentialIds(requestContext);
                DetectedDeviceCredential[] credentialConfigs =
                    DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, configIDs);
                foreach (DetectedDeviceCredential config in credentialConfigs)
                {
                    items.Add(ConvertToDetectedDeviceCredentialConfigurationItem(path, config));
                }
            }

            return items.ToArray();
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);
            // The folder's parent is the fixed AutoDetectConfiguration item, so every folder and
            // credential item returned here reports a path rooted there, whatever parent the
            // request path names.
            ConfigurationItemPath hardwarePath = ConfigurationItemPath.CreateItemPath("AutoDetectConfiguration", AutomaticDiscoveryDefinitions.AutoDetectConfigurationId);
            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("DetectedDeviceCredentialsFolder",
                    hardwarePath);
            }

            // SingleOrDefault yields null when no record comes back for the id, and that null
            // becomes PathNotFoundException; it would throw if the query returned more than one
            // record.
            DetectedDeviceCredential config =
                DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, new[] { path.Id })
                    .SingleOrDefault();

            if (config == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                
            }
            // The parent path is rebuilt from the fixed AutoDetectConfiguration item rather than
            // taken from the request, so it matches the folder item returned above.
            return ConvertToDetectedDeviceCredentialConfigurationItem(ConfigurationItemPath.CreateFolderPath(hardwarePath, "DetectedDeviceCredentialsFolder"), config);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            // The method must be one the caller's item advertises, so a name that passes this
            // check but matches neither case below still ends in NotSupportedException.
            if (!item.MethodIds.Contains(method))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");
            }


            // Each method is a two-step exchange. A call with an ordinary item returns an
            // InvokeInfo form to fill in, and a call with that form, recognised by an ordinal
            // match on ItemType InvokeInfo, carries out the change.
            bool invokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                case "AddDetectedDeviceCredential":
                    if (invokeInfo == false)
                    {
                        return CreateInvokeInfoAddCredential(item, method);
                    }
                    return AddDetectedDeviceCredential(requestContext, item, path);

                case "RemoveDetectedDeviceCredential":
                    if (invokeInfo == false)
                    {
                        // The removal form offers the current credentials as its choices. They
                        // come from GetChildItems, so they are listed only when path is the
                        // folder; an item path gives an empty choice list.
                        return CreateInvokeInfoRemoveCredential(item, GetChildItems(requestContext, path), method);
                    }
                    else
                    {
                        return RemoveDetectedDeviceCredential(requestContext, item, path);
                    }

                default:
                    //should not reach this point.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds a selection form over the given credentials; RemoveDetectedDeviceCredential later
        /// reads the chosen entry back through GetInvokeMemberItemSelectionPath.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveCredential(ConfigurationItem item,
            ConfigurationItem[] currentCredentials, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveDetectedDeviceCredential,
                "PropertyRemoveDetectedDeviceCredential", ConfigurationApiResources.PropertyRemoveDetectedDeviceCredential, 
                item, currentCredentials);
        }
        private static ConfigurationItem RemoveDetectedDeviceCredential(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Unlike ThrowIfPathInvalid, this check applies to folder and item paths alike: any
            // path whose parent is not the AutoDetectConfiguration item is rejected before
            // anything is deleted.
            if (!string.Equals(path.ParentItemType, "AutoDetectConfiguration", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The credential to delete is the one picked in the form, not the request path; its id
            // is taken from the selection path.
            ConfigurationItemPath idPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                Management.Server.DetectedDeviceCredential.DeleteDetectedDeviceCredential(requestContext, idPath.Id);
            }
            catch (VmoException e)
            {
                // A VmoException from the delete is reported as PropertyInvalidException with the
                // same message, so callers see it as a validation fault.
                throw new PropertyInvalidException(e.Message);
            }

            // The success result wraps the submitted form itself; no credential item is returned
            // because the record has been removed.
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success");
        }
        private static ConfigurationItem AddDetectedDeviceCredential(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            ThrowIfPathInvalid(path);
            string credentialID = null;
            string username = null;
            string password = null;

            // The three keys read below are the ones CreateInvokeInfoAddCredential puts into the
            // form. Each must be present, or the add is refused with a PropertyInvalidException
            // naming the missing key.
            if (item.Properties == null)
            {
                throw new PropertyInvalidException("The item has no properties");
            }

            if (!item.Properties.TryGetPropertyValue("Id", out credentialID))
            {
                throw new PropertyInvalidException("Id not set", "Id");
            }

            if (!item.Properties.TryGetPropertyValue("UserName", out username))
            {
                throw new PropertyInvalidException("Username not set", "UserName");
            }

            if (!item.Properties.TryGetPropertyValue("Password", out password))
            {
                throw new PropertyInvalidException("Password not set", "Password");
            }
            
            try
            {
                // The new id comes from the client's form, not from this method. The created
                // record is converted with path as its parent and wrapped as the success result.
                DetectedDeviceCredential createdConfig = DetectedDeviceCredential.CreateDetectedDeviceCredential(requestContext, credentialID, username, password);

                        return MethodTypesHelper.CreateInvokeResult(ConvertToDetectedDeviceCredentialConfigurationItem(path, createdConfig), null, "Result", "Success");
                    
            }

            catch (VmoException)
            {
                throw;
            }
        }
        /// <summary>
        /// Builds the add form. It reuses the caller's item path and parent path so the follow-up
        /// call targets the same place, and it lists only the given method id. It prefills Id with
        /// Guid.Empty and UserName and Password with empty strings.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddCredential(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = "InvokeInfo";
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddDetectedDeviceCredential;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[] { GeneralPropertyDefinitions.IdPropertyGuid(Guid.Empty),
                DetectedDeviceCredentialsPropertyDefinition.UserNameProperty(""),
                DetectedDeviceCredentialsPropertyDefinition.PasswordProperty("")
                                            };
            return invokeInfo;
        }

        /// <summary>
        /// Validation runs first, and a failed result is returned unchanged. The ValidateItem above
        /// signals failures by throwing and otherwise returns ok, so the update proceeds only after
        /// the paths and the record have been checked.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ValidateResult result = ValidateItem(requestContext, item, path, parentPath);
            if (!result.ValidatedOk)
            {
                return result;
            }

            string username;
            if (!item.Properties.TryGetPropertyValue("UserName", out username))
            {
                throw new PropertyInvalidException("Property not found", "UserName");
            }

            string password;
            if (!item.Properties.TryGetPropertyValue("Password", out password))
            {
                throw new PropertyInvalidException("Property not found", "Password");
            }

            // Items built by ConvertToDetectedDeviceCredentialConfigurationItem always carry an
            // empty Password, so a null or empty password here means keep the stored one. If no
            // record is found, the empty value is passed on to the update.
            if (string.IsNullOrEmpty(password))
            {
                DetectedDeviceCredential existingConfig =
                    DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, new[] { path.Id })
                        .SingleOrDefault();
                if (existingConfig != null)
                {
                    password = existingConfig.Password;
                }
            }

            DetectedDeviceCredential updatedConfig;
            try
            {
                updatedConfig = DetectedDeviceCredential.UpdateDetectedDeviceCredential(requestContext,
                    path.Id, username, password);
            }
            catch (Exception)
            {
                throw;
            }

            // The result item is built from the updated record with parentPath as its parent, so
            // its Password is empty like every other item read.
            return new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = ConvertToDetectedDeviceCredentialConfigurationItem(parentPath, updatedConfig)
            };
        }

        /// <summary>
        /// Checks the arguments, both paths and that the credential exists. It does not look at the
        /// item's property values, and it returns the submitted item unchanged when everything
        /// passes.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            // Only single credentials can be validated or set; a folder path is refused.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }
            try
            {
                // The query result is discarded. The call serves only to make a missing id raise
                // DetectedDeviceNotExistException, which becomes PathNotFoundException.
                DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, new[] { path.Id });
            }
            catch (DetectedDeviceNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = item
            };
        }

        /// <summary>
        /// Folder paths must sit under an item of type AutoDetectConfiguration, and item paths must
        /// carry a GUID id. For example, a credential path whose id is not a GUID throws
        /// PathInvalidException before any query runs.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "AutoDetectConfiguration", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Every credential item has ItemType DetectedDeviceCredentials, a path built from that
        /// type and the record id, and Id, UserName and Password properties. The password is always
        /// sent as an empty string, never the stored value.
        /// </summary>
        private static ConfigurationItem ConvertToDetectedDeviceCredentialConfigurationItem(ConfigurationItemPath parentPath, DetectedDeviceCredential device)
        {
            ConfigurationItem configurationItem = new ConfigurationItem
            {
                ItemType = "DetectedDeviceCredentials",
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.DetectedDeviceCredential,
                ParentPath = parentPath.Text
            };
           
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, device.Id).Text;
            List<Property> properties = new List<Property>();

            properties.Add(GeneralPropertyDefinitions.IdPropertyGuid(device.Id));
            properties.Add(DetectedDeviceCredentialsPropertyDefinition.UserNameProperty(device.UserName));
            properties.Add(DetectedDeviceCredentialsPropertyDefinition.PasswordProperty(string.Empty));
            configurationItem.Properties = properties.ToArray();

            return configurationItem;
        }
    }

    /// <summary>
    /// Property factories shared by the credential items and the add form; both properties are
    /// settable strings with no server-side validation and the same sort key of 100.
    /// </summary>
    public static class DetectedDeviceCredentialsPropertyDefinition
    {
        public static Property UserNameProperty(string userName)
        {
            return new Property("UserName", userName)
            {
                ValueType = ValueTypes.String,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDetectedDeviceCredentialsUsername,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDetectedDeviceCredentialsUsername",
                ToolTipTranslationId = "PropertyDetectedDeviceCredentialsUsernameToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property PasswordProperty(string password)
        {
            return new Property("Password", password)
            {
                ValueType = ValueTypes.String,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDetectedDeviceCredentialsPassword,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDetectedDeviceCredentialsPassword",
                ToolTipTranslationId = "PropertyDetectedDeviceCredentialsPasswordToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
