/*
 * Serves configuration API requests for matrix entries and for the single folder that holds them,
 * turning MatrixViewData records into ConfigurationItems and back. Reads go through GetItem and
 * GetChildItems; edits go through ValidateItem and SetItem, which share ValidateItemInternal to
 * pull Name, Description, Address, Port and Password out of an item and reject duplicate names.
 * Add, remove and matrix commands run through InvokeMethod in two rounds: a call with an ordinary
 * item returns an InvokeInfo form to fill in, and a call with the filled InvokeInfo item does the
 * work. Security permission changes are handed to the SecurityConfigurationApi base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Configuration.Components;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both entity names are served by this one class, which is why most methods branch on
    /// path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIMatrix")]
    [EntityName("ConfigAPIMatrixFolder")]
    internal class MatrixConfigurationApi : SecurityConfigurationApi, IConfigurationApiSupport
    {
        /// <summary>
        /// Applies a partial update to an existing matrix: validation runs first, then only the
        /// fields the item supplied are copied onto the stored record before it is written back.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathGuidInvalid(path);

            // Only individual matrix paths can be updated; a folder path is refused outright.
            if (path.IsFolder)
                throw new NotSupportedException();

            ValidateResult result;
            // Validation runs before the store is read, so an invalid item returns its failed
            // ValidateResult without any write; path.Id is passed so the matrix is not flagged as
            // a duplicate of its own current name.
            if (!(result = ValidateItemInternal(requestContext, item, path.Id, out string name, out string description, out string address, out int? port, out string password)).ValidatedOk)
            {
                return result;
            }

            try
            {
                // The stored record is read first and then edited, so any field the item leaves
                // out keeps its stored value.
                MatrixViewData existingItem = MatrixViewData.QueryMatrix(requestContext, path.Id);
                // A well-formed id with no stored record is reported as a missing path; SetItem
                // never creates a matrix.
                if (existingItem == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // Only non-null values from validation overwrite stored fields, so a null leaves
                // the record as it was, while an empty string is not null and does overwrite.
                if (name != null)
                {
                    existingItem.Name = name;
                }
                if (description != null)
                {
                    existingItem.Description = description;
                }
                if (address != null)
                {
                    existingItem.Address = address;
                }
                // Port is never null here when the item carried properties, since validation
                // throws unless Port parses as an integer.
                if (port != null)
                {
                    existingItem.Port = port.Value;
                }
                if (password != null)
                {
                    existingItem.Password = password;
                }

                MatrixViewData.UpdateMatrix(requestContext, existingItem);
            }
            catch (UnauthorizedAccessException)
            {
                // The caught exception is replaced by a new one whose message is just the path
                // text.
                throw new UnauthorizedAccessException(path.Text);
            }

            // On success the validation result is returned as it stands, so ResultItem holds the
            // item that was passed in, not the record as stored.
            return result;
        }

        /// <summary>
        /// Runs the same checks as SetItem, including the duplicate-name scan, but discards the
        /// parsed values and never reads or writes the matrix record.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathGuidInvalid(path);

            if (path.IsFolder)
                throw new NotSupportedException();

            return ValidateItemInternal(requestContext, item, path.Id, out _, out _, out _, out _, out _);
        }

        /// <summary>
        /// Only the folder has children: each stored matrix becomes an item whose path is built
        /// from the Matrix item type and the matrix id, and a matrix path yields an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            if (path.IsFolder)
            {
                IEnumerable<MatrixViewData> items = MatrixViewData.QueryMatrixViews(requestContext);
                List<ConfigurationItem> children = new List<ConfigurationItem>();
                foreach (MatrixViewData matrix in items)
                {
                    ConfigurationItemPath childPath = ConfigurationItemPath.CreateItemPath(VideoOS.ConfigurationAPI.ItemTypes.Matrix.ToString()
                                                                                          , matrix.Id.ToString());
                    children.Add(ConvertToConfigurationItem(matrix, childPath));
                }
                return children.ToArray();
            }
            else
            {
                return new ConfigurationItem[] { };
            }
        }

        /// <summary>
        /// A folder path returns the fixed folder item under the system path without touching the
        /// store; a matrix path is checked for a valid Guid and then looked up by id.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null) throw new ArgumentNullException(nameof(requestContext));
            if (path == null) throw new ArgumentNullException(nameof(path));

            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("MatrixFolder", ConfigurationItemPath.CreateSystemPath());
            }
            else
            {
                ThrowIfPathGuidInvalid(path);

                try
                {
                    MatrixViewData data = MatrixViewData.QueryMatrix(requestContext, path.Id);
                    if (data == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    return ConvertToConfigurationItem(data, path);
                }
                catch (UnauthorizedAccessException)
                {
                    throw new UnauthorizedAccessException(path.Text);
                }
            }
        }

        /// <summary>
        /// Routes a call by methodId. For the add, remove and command methods, item.ItemType picks
        /// the round: anything but InvokeInfo gets the form back, InvokeInfo gets the action
        /// carried out. Unknown ids throw NotSupportedException.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (requestContext == null) throw new ArgumentNullException(nameof(requestContext));
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (methodId == null) throw new ArgumentNullException(nameof(methodId));

            switch (methodId)
            {
                case "AddMatrix":
                    if (!string.Equals(item.ItemType, ItemTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        //
                        // The first time, return a ConfigurationItem with the properties which the client needs to fill in.
                        //
                        return CreateInvokeInfoAddMatrix(item, methodId);
                    }
                    else
                    {
                        //
                        // The second time, create the item.
                        //
                        return AddMatrix(requestContext, item, path);
                    }
                case "RemoveMatrix":
                    if (!string.Equals(item.ItemType, ItemTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        //
                        // The first time, return a ConfigurationItem with ItemToSelect.
                        //
                        ConfigurationItem[] members = GetChildItems(requestContext, path);
                        return CreateInvokeInfoRemoveMatrix(item, members, methodId);
                    }
                    else
                    {
                        //
                        // The second time, delete the item.
                        //
                        return RemoveMatrix(requestContext, item, path);
                    }
                case InvokeMethodIds.ChangeSecurityPermissions:
                    {
                        // Permission changes go straight to the base class with no two-round step
                        // in this class.
                        return InvokeSecurityMethod(requestContext, item, path, methodId);
                    }
                case InvokeMethodIds.MatrixCommand:
                    if (!string.Equals(item.ItemType, ItemTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        //
                        // The first time, return a ConfigurationItem with the properties which the client needs to fill in.
                        //
                        return CreateInvokeInfoMatrixCommand(item, methodId);
                    }
                    else
                    {
                        //
                        // The second time, change the item.
                        //
                        return MatrixCommand(requestContext, item, path);
                    }
                default:
                    throw new NotSupportedException();
            }

        }
        public override bool SetSecurityOnRoleOnly() => true;
        /// <summary>
        /// Names the security actions left out for Matrix items; a new dictionary is built on every
        /// read, so a caller may change it without affecting later reads.
        /// </summary>
        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude
        {
            get
            {
                return new Dictionary<string, List<string>>()
                {
                    {
                        VideoOS.ConfigurationAPI.ItemTypes.Matrix.ToString(),
                        new List<string>()
                        {
                            "GENERIC_WRITE",
                            "CREATE_MATRIX",
                            "DELETE",
                            "ADMIN_SECURITY"
                        }
                    },
                };
            }
        }

        /// <summary>
        /// Builds the blank add form: empty name, description, address and password, with port
        /// preset to 12345 as a default the client can overwrite. Path and ParentPath are copied
        /// from the incoming item so the second round arrives at the same place.
        /// </summary>
        static ConfigurationItem CreateInvokeInfoAddMatrix(ConfigurationItem item, string methodId)
        {
            ConfigurationItem infoItem = new ConfigurationItem()
            {
                ItemType = ItemTypes.InvokeInfo,
                UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.WizardAddMatrix,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { methodId }
            };

            List<Property> properties = new List<Property>()
            {
                GeneralPropertyDefinitions.GetNameProperty(""),
                GeneralPropertyDefinitions.GetDescriptionProperty(""),
                MatrixPropertyDefinition.GetAddressProperty(""),
                MatrixPropertyDefinition.GetPortProperty(12345),
                MatrixPropertyDefinition.GetPasswordProperty("")
            };

            infoItem.Properties = properties.ToArray();

            return infoItem;
        }

        /// <summary>
        /// Second round of AddMatrix. folderPath must be the matrix folder, whose parent type is
        /// "System"; any other path throws PathInvalidException.
        /// </summary>
        static ConfigurationItem AddMatrix(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath folderPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, folderPath);

            if (!string.Equals(folderPath.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + folderPath.Text);
            }

            // The Guid is made before validation so the duplicate-name check has an id to exclude;
            // as no stored matrix has it yet, the new name is compared with every existing one.
            Guid id = Guid.NewGuid();

            ValidateResult vr;
            // Unlike SetItem, a failed validation becomes an exception here: the first error's
            // text and property are used, or a bare PropertyInvalidException when no error detail
            // is given.
            if (!(vr = ValidateItemInternal(requestContext, item, id.ToString(), out string name, out string description, out string address, out int? port, out string password)).ValidatedOk)
            {
                if (vr.ErrorResults != null && vr.ErrorResults.Length > 0)
                    throw new PropertyInvalidException(vr.ErrorResults[0].ErrorText, vr.ErrorResults[0].ErrorProperty);
                throw new PropertyInvalidException();
            }

            // The record is created under the id chosen above, and the returned MatrixViewData,
            // not the submitted item, is converted for the result.
            MatrixViewData matrix = MatrixViewData.CreateMatrix(requestContext, id.ToString(), name, description, address, port.Value, password);
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(VideoOS.ConfigurationAPI.ItemTypes.Matrix.ToString(), id.ToString());
            ConfigurationItem createdItem = ConvertToConfigurationItem(matrix, path);

            // The created item and its new path are wrapped in an invoke result under the "Result"
            // key with the "Success" value.
            return MethodTypesHelper.CreateInvokeResult<ConfigurationItem>(createdItem
                                                                         , createdItem.Path
                                                                         , "Result"
                                                                         , "Success"
                                                                         , true);
        }

        /// <summary>
        /// The folder's matrices become the choices of a single-selection form built by
        /// MethodTypesHelper.
        /// </summary>
        static ConfigurationItem CreateInvokeInfoRemoveMatrix(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId
                                                                   , Management.Server.Properties.ConfigurationApiResources.WizardRemoveMatrix
                                                                   , "PropertyRemoveMatrix"
                                                                   , Management.Server.Properties.ConfigurationApiResources.PropertyRemoveMatrix
                                                                   , item
                                                                   , members
                                                                   );
        }

        /// <summary>
        /// Second round of RemoveMatrix: path is still the folder, and the matrix to delete is the
        /// one the client picked, read back out of the InvokeInfo item.
        /// </summary>
        static ConfigurationItem RemoveMatrix(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }


            ConfigurationItemPath memberPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            // The selected matrix is read first, so a stale or wrong selection fails with
            // PathNotFound before any delete, and its name is available to pass to DeleteMatrix.
            MatrixViewData matrix = MatrixViewData.QueryMatrix(requestContext, memberPath.Id);

            if (matrix == null)
                throw new ConfigurationFaultException.PathNotFoundException(memberPath.Text);

            MatrixViewData.DeleteMatrix(requestContext, memberPath.Id, matrix.Name);

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// The command form starts with ShowCameras selected and an empty camera list.
        /// </summary>
        static ConfigurationItem CreateInvokeInfoMatrixCommand(ConfigurationItem item, string methodId)
        {
            ConfigurationItem infoItem = new ConfigurationItem()
            {
                ItemType = ItemTypes.InvokeInfo,
                UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.WizardMatrixCommand,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { methodId }
            };

            List<Property> properties = new List<Property>()
            {
                MatrixPropertyDefinition.GetCommandTypeProperty((int)MatrixCommandType.ShowCameras),
                MatrixPropertyDefinition.GetCameraListProperty()
            };

            infoItem.Properties = properties.ToArray();

            return infoItem;
        }

        /// <summary>
        /// Second round of MatrixCommand, where path is the matrix itself. The command type arrives
        /// as the text of the enum's integer value, the same form GetCommandTypeProperty uses for
        /// its choices, so it is compared as an invariant-culture string.
        /// </summary>
        static ConfigurationItem MatrixCommand(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            MatrixViewData matrixData = MatrixViewData.QueryMatrix(requestContext, path.Id);
            if (matrixData == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            item.Properties.TryGetPropertyValue("MatrixCommandType", out string commandType);
            item.Properties.TryGetPropertyValue("MatrixCameraList", out string[] cameras);

            if (commandType == ((int)MatrixCommandType.ShowCameras).ToString(CultureInfo.InvariantCulture))
            {
                // SetMatrixCameras is called once per selected camera, in the order the client
                // sent them; only the Id part of each path is passed on.
                foreach (string camPath in cameras)
                {
                    // We expect a path - using Guid at the moment, convert to Guid string.
                    string camId = ConfigurationItemPath.CreatePath(camPath).Id;
                    MatrixViewData.SetMatrixCameras(requestContext, matrixData, camId);
                }
                return MethodTypesHelper.CreateInvokeResult<ConfigurationItem>(item
                                                                             , null
                                                                             , "Result"
                                                                             , "Success"
                                                                             , true);
            }
            else if (commandType == ((int)MatrixCommandType.Clear).ToString(CultureInfo.InvariantCulture))
            {
                // Send id = new Guid() to clear
                MatrixViewData.SetMatrixCameras(requestContext, matrixData, new Guid().ToString());
                return MethodTypesHelper.CreateInvokeResult<ConfigurationItem>(item
                                                                             , null
                                                                             , "Result"
                                                                             , "Success"
                                                                             , true);
            }
            else
                throw new PropertyInvalidException("Only 0 or 1 are valid values", "MatrixCommandType");
        }


        /// <summary>
        /// Shared validator for SetItem, ValidateItem and AddMatrix. All outputs start as null so
        /// callers can tell an absent value from a supplied one; when item.Properties is null
        /// nothing is read and the item is accepted unchanged.
        /// </summary>
        static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, string id
            , out string name, out string description, out string address, out int? port, out string password)
        {
            name = null;
            description = null;
            address = null;
            port = null;
            password = null;

            ValidateResult result;
            try
            {
                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue("Address", out address);
                    item.Properties.TryGetPropertyValue("Password", out password);

                    // Port is required whenever properties are sent: text that int.TryParse
                    // rejects throws, including null or empty text. For example "8080" gives 8080,
                    // while "80a" or "" fails.
                    item.Properties.TryGetPropertyValue("Port", out string value);
                    if (!int.TryParse(value, out int portTemp))
                    {
                        throw new PropertyInvalidException("Integer expected", "Port");
                    }
                    port = portTemp;

                    // The name check runs after the port is parsed, so a bad port is reported
                    // before any duplicate name.
                    ThrowIfDuplicateName(requestContext, name, id);
                }

                result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = item;
                return result;
            }
            catch (ArgumentException ae)
            {
                // Argument errors, including the duplicate-name one, become a failed
                // ValidateResult when ErrorHelper returns a result for them; otherwise the
                // original exception is rethrown unchanged.
                if ((result = ErrorHelper.CreateValidateResult(ae, item.Properties)) != null)
                    return result;
                throw;
            }
        }

        /// <summary>
        /// Builds the outward view of one matrix. ParentPath is always the MatrixFolder system
        /// folder, ChildrenFilled is true because a matrix has no children here, and MethodIds
        /// offer only the security and command methods, since add and remove are invoked on the
        /// folder path.
        /// </summary>
        protected static ConfigurationItem ConvertToConfigurationItem(MatrixViewData matrix, ConfigurationItemPath path)
        {
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateSystemFolderPath("MatrixFolder");

            ConfigurationItem item = new ConfigurationItem()
            {
                UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionHorizontal,
                ItemType = path.ItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = matrix.Name,
                ParentPath = parentPath.Text,
                Path = path.Text,
                ChildrenFilled = true
            };

            List<Property> properties = new List<Property>();

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(matrix.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(matrix.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(matrix.Description));
            properties.Add(MatrixPropertyDefinition.GetAddressProperty(matrix.Address));
            properties.Add(MatrixPropertyDefinition.GetPortProperty(matrix.Port));
            properties.Add(MatrixPropertyDefinition.GetPasswordProperty(matrix.Password));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(matrix.LastModified));

            item.Properties = properties.ToArray();

            item.MethodIds = new string[]
            {
                InvokeMethodIds.ChangeSecurityPermissions,
                InvokeMethodIds.MatrixCommand
            };

            return item;
        }

        /// <summary>
        /// Checks the name's form, then scans every stored matrix except the one whose id equals
        /// objectId. Ids compare ignoring case but names compare exactly, so "Matrix1" and
        /// "matrix1" can coexist. The ArgumentException thrown here is caught in
        /// ValidateItemInternal.
        /// </summary>
        static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, string objectId)
        {
            Validation.CheckName(name, "Name", false);

            IEnumerable<MatrixViewData> items = MatrixViewData.QueryMatrixViews(requestContext);
            foreach (MatrixViewData item in items)
            {
                if (!string.Equals(item.Id, objectId, StringComparison.OrdinalIgnoreCase))
                {
                    if (item.Name == name)
                    {
                        throw new ArgumentException("Duplicate name");
                    }
                }
            }
        }
    }
}
