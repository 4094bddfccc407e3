namespace VideoOS.Management.Server.ConfigurationApi
{
    [global::VideoOS.Management.Common.EntityName("ConfigAPIVideoWallPreset")]
    [global::VideoOS.Management.Common.EntityName("ConfigAPIVideoWallPresetFolder")]
    internal class VideoWallPresetConfigurationApi : global::VideoOS.Management.Server.ConfigurationApi.ConfigurationApiBase, global::VideoOS.Management.Server.ConfigurationApi.IConfigurationApiSupport
    {
        public global::VideoOS.ConfigurationAPI.ConfigurationItem[] GetChildItems(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                var ids = global::VideoOS.Management.Server.VideoWallPreset.QueryVideoWallPresetIds(requestContext, path.Id);
                var videoWallPresets = global::VideoOS.Management.Server.VideoWallPreset.QueryVideoWallPresetsByIds(requestContext, ids);
                var videoWallPresetConfigurationItems = new global::System.Collections.Generic.List<global::VideoOS.ConfigurationAPI.ConfigurationItem>();
                foreach (var videoWallPreset in videoWallPresets)
                {
                    videoWallPresetConfigurationItems.Add(ConvertToVideoWallPresetConfigurationItem(path, videoWallPreset));
                }

                return videoWallPresetConfigurationItems.ToArray();
            }

            return new global::VideoOS.ConfigurationAPI.ConfigurationItem[0];
        }

        public global::VideoOS.ConfigurationAPI.ConfigurationItem GetItem(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("VideoWallPresetFolder", global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateItemPath("VideoWall", path.Id));
            }

            var id = global::VideoOS.Management.Server.VideoWallPreset.QueryVideoWallPreset(requestContext, path.Id);
            if (id == null)
            {
                throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return ConvertToVideoWallPresetConfigurationItem(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateFolderPath("VideoWall", id.VideoWallId, "VideoWallPresetFolder"), id);
        }

        public global::VideoOS.ConfigurationAPI.ConfigurationItem InvokeMethod(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath, global::System.String method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!global::System.Linq.Enumerable.Contains(item.MethodIds, method))
            {
                throw new global::System.ArgumentException(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");
            }

            var typeIsInvoke = string.Equals(item.ItemType, "InvokeInfo", global::System.StringComparison.Ordinal);

            switch (method)
            {
                case "AddVideoWallPreset":
                {
                    if (!typeIsInvoke)
                    {
                        return CreateInvokeInfoAddVideoWallPreset(item, method);
                    }

                    return AddVideoWallPreset(requestContext, item, path);
                }

                case "RemoveVideoWallPreset":
                {
                    if (!typeIsInvoke)
                    {
                        var changes = GetChildItems(requestContext, path);
                        return CreateInvokeInfoRemoveVideoWallPreset(item, changes, method);
                    }

                    return RemoveVideoWallPreset(requestContext, item, path);
                }

                case "Activate":
                {
                    return Activate(requestContext, item, path);
                }
 

                default:
                {
                    throw new global::System.ArgumentException(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
                }
            }
        }

        public global::VideoOS.ConfigurationAPI.ValidateResult SetItem(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new global::System.NotSupportedException();
            }

            var validate = ValidateItemInternal(item, path, out var name, out var description);
            if (!validate.ValidatedOk)
            {
                return validate;
            }

            try
            {
                var preset = global::VideoOS.Management.Server.VideoWallPreset.QueryVideoWallPreset(requestContext, path.Id);
                if (name != null)
                {
                    preset.Name = name;
                }

                if (description != null)
                {
                    preset.Description = description;
                }

                preset = global::VideoOS.Management.Server.VideoWallPreset.UpdateVideoWallPreset(requestContext, preset);
                var updatedItem = ConvertToVideoWallPresetConfigurationItem(parentPath, preset);

                validate = new global::VideoOS.ConfigurationAPI.ValidateResult();
                validate.ValidatedOk = true;
                validate.ResultItem = updatedItem;

                return validate;
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException vppu)
            when (vppu is global::VideoOS.Management.Server.VideoWallPresetUpdateException)
            {
                throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        public global::VideoOS.ConfigurationAPI.ValidateResult ValidateItem(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (!path.IsFolder)
            {
                if (global::VideoOS.Management.Server.VideoWallPreset.QueryVideoWallPreset(requestContext, path.Id) == null)
                {
                    throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                return ValidateItemInternal(item, path, out var _, out var _);
            }

            throw new global::System.NotSupportedException();
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoAddVideoWallPreset(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::System.String methodId)
        {
            var invokeInfoItem = new global::VideoOS.ConfigurationAPI.ConfigurationItem();
            invokeInfoItem.ItemType = "InvokeInfo";
            invokeInfoItem.UIHint = "DirectionVertical";
            invokeInfoItem.ItemCategory = global::VideoOS.ConfigurationAPI.ItemCategories.Item;
            invokeInfoItem.DisplayName = global::VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardAddVideoWallPreset;
            invokeInfoItem.ParentPath = item.ParentPath;
            invokeInfoItem.Path = item.Path;
            invokeInfoItem.MethodIds = new[] { methodId };
            invokeInfoItem.Properties = new[]
            {
                GeneralPropertyDefinitions.GetNameProperty(string.Empty),
                GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),
            };

            return invokeInfoItem;
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoRemoveVideoWallPreset(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.ConfigurationAPI.ConfigurationItem[] members, global::System.String methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, global::VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardRemoveVideoWallPreset, "PropertyRemoveVideoWallPreset", global::VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyRemoveVideoWallPreset, item, members);
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem AddVideoWallPreset(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "VideoWall", global::System.StringComparison.Ordinal))
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            var validate = ValidateItemInternal(item, path, out var name, out var description, true);
            if (!validate.ValidatedOk)
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PropertyInvalidException(global::System.Linq.Enumerable.First(validate.ErrorResults).ErrorText);
            }

            try
            {
                var createdPreset = global::VideoOS.Management.Server.VideoWallPreset.CreateVideoWallPreset(requestContext, path.Id, new global::VideoOS.Management.Server.VideoWallPreset() { Name = name, Description = description });
                var createdItem = ConvertToVideoWallPresetConfigurationItem(path, createdPreset);

                return global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.CreateInvokeResult(createdItem, createdItem.Path, "Result", "Success", true);
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException cfc)
            when (cfc is global::VideoOS.Management.Server.VideoWallPresetCreationException)
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PropertyInvalidException(cfc.Message);
            }
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem RemoveVideoWallPreset(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "VideoWall", global::System.StringComparison.Ordinal))
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            var presetPath = global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                global::VideoOS.Management.Server.VideoWallPreset.DeleteVideoWallPreset(requestContext, presetPath.Id);
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException rv_)
            when (rv_ is global::VideoOS.Management.Server.RemoveNonExistingVideoWallPresetException)
            {
                throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(presetPath.Text);
            }

            return global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem Activate(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ItemType, "VideoWallPreset", global::System.StringComparison.Ordinal))
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            try
            {
                global::VideoOS.Management.Server.VideoWallPreset.ActivateVideoWallPreset(requestContext, path.Id);
                return global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException me) when (me is global::VideoOS.Management.Server.VideoWallPresetNotFoundException)
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Preset not found.", me);
            }
        }

        private static global::VideoOS.ConfigurationAPI.ValidateResult ValidateItemInternal(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, out string name, out string description, bool allowFolder = false)
        {
            name = null;
            description = null;
            try
            {
                if (!path.IsFolder || allowFolder)
                {
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);
                        item.Properties.TryGetPropertyValue("Description", out description);
                    }

                    Validation.CheckName(name, "Name", true);
                    Validation.CheckDescription(ref description, "Description", true);

                    var validateResult = new global::VideoOS.ConfigurationAPI.ValidateResult();
                    validateResult.ValidatedOk = true;
                    validateResult.ResultItem = item;

                    return validateResult;
                }
                throw new global::System.NotSupportedException();
            }
            catch (global::System.ArgumentException ex)
            {
                var validateResult = global::VideoOS.Management.Server.ConfigurationApi.ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }
        }

        private static void ThrowIfPathInvalid(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "VideoWall", global::System.StringComparison.Ordinal))
                {
                    throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        internal static global::VideoOS.ConfigurationAPI.ConfigurationItem ConvertToVideoWallPresetConfigurationItem(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath, global::VideoOS.Management.Server.VideoWallPreset preset)
        {
            var item = new global::VideoOS.ConfigurationAPI.ConfigurationItem()
            {
                ItemType = "VideoWallPreset",
                UIHint = "DirectionHorizontal",
                ItemCategory = global::VideoOS.ConfigurationAPI.ItemCategories.Item,
                DisplayName = preset.Name,
                ParentPath = parentPath.Text,
                Path = global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateItemPath("VideoWallPreset", preset.Id).Text,
            };

            var props = new global::System.Collections.Generic.List<global::VideoOS.ConfigurationAPI.Property>
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(preset.Id),
                GeneralPropertyDefinitions.GetNameProperty(preset.Name),
                GeneralPropertyDefinitions.GetDescriptionProperty(preset.Description),
                GeneralPropertyDefinitions.GetLastModifiedProperty(preset.LastModified),
                GeneralPropertyDefinitions.GetCreatedDateProperty(preset.CreatedDate),
            };
            item.Properties = props.ToArray();

            var methodIds = new global::System.Collections.Generic.List<string>();
            methodIds.Add("Activate");

            item.MethodIds = methodIds.ToArray();
            item.ChildrenFilled = true;

            return item;
        }
    }
}
