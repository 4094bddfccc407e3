namespace VideoOS.Management.Server.ConfigurationApi
{
    [global::VideoOS.Management.Common.EntityName("ConfigAPIVideoWall")]
    [global::VideoOS.Management.Common.EntityName("ConfigAPIVideoWallFolder")]
    internal class VideoWallConfigurationApi : global::VideoOS.Management.Server.ConfigurationApi.NewSecurityConfigurationApi, global::VideoOS.Management.Server.ConfigurationApi.IConfigurationApiSupport
    {
        public global::VideoOS.ConfigurationAPI.ValidateResult SetItem(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new global::System.NotSupportedException();
            }

            var validate = ValidateItemInternal(item, path, out var name, out var description, out var statusText, out var titleBar, true);
            if (!validate.ValidatedOk)
            {
                return validate;
            }

            try
            {
                var videoWall = global::VideoOS.Management.Server.VideoWall.QueryVideoWall(requestContext, path.Id);
                if (name != null)
                {
                    videoWall.Name = name;
                }

                if (description != null)
                {
                    videoWall.Description = description;
                }

                if (statusText.HasValue)
                {
                    videoWall.StatusText = statusText.Value;
                }
                if (titleBar.HasValue)
                {
                    videoWall.TitleBar = titleBar.Value;
                }

                videoWall = global::VideoOS.Management.Server.VideoWall.UpdateVideoWall(requestContext, videoWall);
                var updatedItem = ConvertToVideoWallConfigurationItem(parentPath, videoWall);

                validate = new global::VideoOS.ConfigurationAPI.ValidateResult();
                validate.ValidatedOk = true;
                validate.ResultItem = updatedItem;

                return validate;
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException vwu)
            when (vwu is global::VideoOS.Management.Server.VideoWallUpdateException)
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
                if (global::VideoOS.Management.Server.VideoWall.QueryVideoWall(requestContext, path.Id) == null)
                {
                    throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                return ValidateItemInternal(item, path, out var _, out var _, out var _, out var _);
            }

            throw new global::System.NotSupportedException();
        }

        private static global::VideoOS.ConfigurationAPI.ValidateResult ValidateItemInternal(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path, out string name, out string description, out bool? statusText, out global::VideoOS.Management.Server.TitleBar? titleBar, bool allowNameIsNull = false)
        {
            name = null;
            description = null;
            statusText = null;
            titleBar = null;
            try
            {
                if (!path.IsFolder)
                {
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);
                        item.Properties.TryGetPropertyValue("Description", out description);
                        item.Properties.TryGetPropertyValue("StatusText", out statusText);
                        item.Properties.TryGetPropertyValue("TitleBar", out titleBar);
                    }

                    Validation.CheckName(name, "Name", allowNameIsNull);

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

        public global::VideoOS.ConfigurationAPI.ConfigurationItem[] GetChildItems(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                var ids = global::VideoOS.Management.Server.VideoWall.QueryVideoWallIds(requestContext);
                var videoWalls = global::VideoOS.Management.Server.VideoWall.QueryVideoWalls(requestContext, ids);
                var videoWallConfigurationItems = new global::System.Collections.Generic.List<global::VideoOS.ConfigurationAPI.ConfigurationItem>();
                foreach (var videoWall in videoWalls)
                {
                    videoWallConfigurationItems.Add(ConvertToVideoWallConfigurationItem(path, videoWall));
                }

                return videoWallConfigurationItems.ToArray();
            }
            else
            {
                var monitorFolder = GroupConfigurationItemFactory.CreateFolderItem("MonitorFolder", path);
                var videoWallPresetFolder = GroupConfigurationItemFactory.CreateFolderItem("VideoWallPresetFolder", path);

                return new global::VideoOS.ConfigurationAPI.ConfigurationItem[]
                {
                    monitorFolder,
                    videoWallPresetFolder
                };
            }
        }

        public global::VideoOS.ConfigurationAPI.ConfigurationItem GetItem(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("VideoWallFolder", global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateSystemPath());
            }

            try
            {
                var videoWall = global::VideoOS.Management.Server.VideoWall.QueryVideoWall(requestContext, path.Id);
                if (videoWall == null)
                {
                    throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                var resultPath = new global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPathBuilder(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateSystemPath(), "VideoWallFolder");                
                return ConvertToVideoWallConfigurationItem(resultPath.CreatePath(), videoWall);

            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException vnf) when (vnf is global::VideoOS.Management.Server.VideoWallNotFoundException)
            {
                throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }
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
                case "AddVideoWall":
                {
                    if (!typeIsInvoke)
                    {
                        return CreateInvokeInfoAddVideoWall(item, method);
                    }

                    return AddVideoWall(requestContext, item, path);
                }

                case "RemoveVideoWall":
                {
                    if (!typeIsInvoke)
                    {
                        var changes = GetChildItems(requestContext, path);
                        return CreateInvokeInfoRemoveVideoWall(item, changes, method);
                    }

                    return RemoveVideoWall(requestContext, item, path);
                }
                case "ChangeSecurityPermissions":
                {
                    return InvokeSecurityMethod(requestContext, item, path, method);
                }

                default:
                {
                    throw new global::System.ArgumentException(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
                }
            }
        }

        public override bool SetSecurityOnRoleOnly()
        {
            return true;
        }

        protected override global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>> ItemTypeActionsToExclude
        {
            get
            {
                return new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>
                {
                    { "VideoWall", new global::System.Collections.Generic.List<string>(){"CREATE_SMARTWALL", "ADMIN_SECURITY"}}
                };
            }
        }
                

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoAddVideoWall(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::System.String methodId)
        {
            var invokeInfoItem = new global::VideoOS.ConfigurationAPI.ConfigurationItem();
            invokeInfoItem.ItemType = "InvokeInfo";
            invokeInfoItem.UIHint = "DirectionVertical";
            invokeInfoItem.ItemCategory = global::VideoOS.ConfigurationAPI.ItemCategories.Item;
            invokeInfoItem.DisplayName = global::VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardAddVideoWall;
            invokeInfoItem.ParentPath = item.ParentPath;
            invokeInfoItem.Path = item.Path;
            invokeInfoItem.MethodIds = new[] { methodId };
            invokeInfoItem.Properties = new[]
            {
                GeneralPropertyDefinitions.GetNameProperty(string.Empty),
                GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),
                global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.StatusTextProperty(false),
                global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.TitleBarProperty(global::VideoOS.Management.Server.TitleBar.None),
            };

            return invokeInfoItem;
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoRemoveVideoWall(global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.ConfigurationAPI.ConfigurationItem[] members, global::System.String methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, global::VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardRemoveVideoWall, "PropertyRemoveVideoWall", global::VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyRemoveVideoWall, item, members);
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem AddVideoWall(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", global::System.StringComparison.Ordinal))
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            string name = null;
            string description = null;
            bool? statusText = null;
            global::VideoOS.Management.Server.TitleBar? titleBar = null;

            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                item.Properties.TryGetPropertyValue("StatusText", out statusText);
                item.Properties.TryGetPropertyValue("TitleBar", out titleBar);
            }

            // Check name is correct
            try
            {
                Validation.CheckName(name, "Name", false);
            }
            catch (global::System.ArgumentException aex)
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PropertyInvalidException(aex.Message);

            }

            try
            {
                var createdVideoWall = global::VideoOS.Management.Server.VideoWall.CreateVideoWall(requestContext, new global::VideoOS.Management.Server.VideoWall()
                {
                    Name = name,
                    Description = description,
                    Height = 200,
                    Width = 200,
                    StatusText = statusText ?? false,
                    TitleBar = titleBar ?? global::VideoOS.Management.Server.TitleBar.None
                });
                var createdItem = ConvertToVideoWallConfigurationItem(path, createdVideoWall);

                return global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.CreateInvokeResult(createdItem, createdItem.Path, "Result", "Success", true);
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException cfc)
            when (cfc is global::VideoOS.Management.Server.VideoWallCreationException)
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PropertyInvalidException(cfc.Message);
            }
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem RemoveVideoWall(global::VideoOS.Management.Server.IGeminiRequestContext requestContext, global::VideoOS.ConfigurationAPI.ConfigurationItem item, global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", global::System.StringComparison.Ordinal))
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            var vwPath = global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                global::VideoOS.Management.Server.VideoWall.DeleteVideoWall(requestContext, vwPath.Id);
            }
            catch (global::VideoOS.Management.Server.AdministrationSubsystemException vnf)
            when (vnf is global::VideoOS.Management.Server.RemoveNonExistingVideoWallException)
            {
                throw new global::VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(vwPath.Text);
            }

            return global::VideoOS.Management.Server.ConfigurationApi.MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        private static void ThrowIfPathInvalid(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", global::System.StringComparison.Ordinal))
                {
                    throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new global::VideoOS.Management.Server.ConfigurationApi.PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        private static global::VideoOS.ConfigurationAPI.ConfigurationItem ConvertToVideoWallConfigurationItem(global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath parentPath, global::VideoOS.Management.Server.VideoWall videoWall)
        {
            var item = new global::VideoOS.ConfigurationAPI.ConfigurationItem();
            item.ItemType = "VideoWall";
            item.UIHint = "DirectionHorizontal";
            item.ItemCategory = global::VideoOS.ConfigurationAPI.ItemCategories.Item;
            item.DisplayName = videoWall.Name;
            item.ParentPath = parentPath.Text;
            item.Path = global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateItemPath(item.ItemType, videoWall.Id).Text;

            var props = new global::System.Collections.Generic.List<global::VideoOS.ConfigurationAPI.Property>();
            props.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(videoWall.Id));
            props.Add(GeneralPropertyDefinitions.GetNameProperty(videoWall.Name));
            props.Add(GeneralPropertyDefinitions.GetDescriptionProperty(videoWall.Description));
            props.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(videoWall.LastModified));
            props.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(videoWall.CreatedDate));
            props.Add(global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.HeightProperty(videoWall.Height));
            props.Add(global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.StatusTextProperty(videoWall.StatusText));
            props.Add(global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.TitleBarProperty(videoWall.TitleBar));
            props.Add(global::VideoOS.Management.Server.ConfigurationApi.VideoWallPropertyDefinition.WidthProperty(videoWall.Width));

            item.Properties = props.ToArray();

            var methodIds = new global::System.Collections.Generic.List<string>();
            item.MethodIds = methodIds.ToArray();
            item.MethodIds = AddSecurityMethods(item.MethodIds);

            var itemPath = global::VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath.CreateItemPath(item.ItemType, videoWall.Id);
            var monitorFolder = GroupConfigurationItemFactory.CreateFolderItem("MonitorFolder", itemPath);
            var videoWallPresetFolder = GroupConfigurationItemFactory.CreateFolderItem("VideoWallPresetFolder", itemPath);
            item.Children = new[]
            {
                monitorFolder,
                videoWallPresetFolder,
            };
            item.ChildrenFilled = true;

            return item;
        }
    }
}
