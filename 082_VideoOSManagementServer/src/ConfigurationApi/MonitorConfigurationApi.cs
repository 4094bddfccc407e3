/*
 * Exposes video wall monitors through the configuration API: reading a monitor or the monitors
 * folder of a video wall, validating and saving property edits, and running named actions on a
 * monitor. Every entry point first checks the shape of the request path. ValidateItemInternal then
 * pulls optional properties out of the item into nullable values, where null means the property
 * was absent. SetItem copies only the non-null values onto the stored monitor. InvokeMethod works
 * in two calls: the first returns an InvokeInfo item describing the properties to fill in, and the
 * second, sent with that filled-in item, performs the action. The class holds no instance state,
 * and the constant property keys link the InvokeInfo builders to the methods that read their
 * values.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

#endregion

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The class carries two EntityName attributes, a monitor one and a monitor folder one, which
    /// is why most entry points branch on path.IsFolder and handle both monitor item paths and
    /// monitors-folder paths.
    /// </summary>
    [EntityName("ConfigAPIMonitor")]
    [EntityName("ConfigAPIMonitorFolder")]
    internal class MonitorConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region Constants

        /// <summary>
        /// These keys are shared between the property definitions offered in InvokeInfo items and
        /// the TryGetPropertyValue reads in the action methods. Renaming a key on one side alone
        /// makes the action stop seeing the value the client filled in.
        /// </summary>
        private const string CameraPathsKey = "CameraPaths";
        private const string CameraGroupPathsKey = "CameraGroupPaths";
        private const string BeginPositionKey = "BeginPosition";
        private const string LayoutPathKey = "LayoutPath";
        private const string ViewItemsXmlKey = "ViewItemsXml";
        private const string TextMessageKey = "TextMessage";

        #endregion

        /// <summary>
        /// Applies a partial update to an existing monitor. Properties missing from the item stay
        /// as stored, a validation failure is returned as a result without touching the monitor,
        /// and the reply is rebuilt from the monitor that Monitor.UpdateMonitor returns.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Both paths are checked. A folder path must sit under a video wall, and a monitor
            // item path must carry a GUID id.
            ConfigurationApiBase.ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // ThrowIfPathInvalid accepts folder paths, so this separate check is what keeps a
            // monitors folder from being "updated" as if it were a monitor.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            string name;
            string description;
            AspectRatio? aspectRatio;
            PresetLayoutMethod? emptyViewItems;
            ElementInsertionMethod? insertionMethod;
            double? locationX;
            double? locationY;
            double? monitorSize;
            PresetLayoutMethod? noLayout;

            // allowFolder is left at its default of false here. The description handed back may
            // differ from the one sent, because ValidateItemInternal passes it by ref to
            // Validation.CheckDescription.
            ValidateResult result = ValidateItemInternal(item, path, out name, out description, out aspectRatio, out emptyViewItems,
                out insertionMethod, out locationX, out locationY, out monitorSize, out noLayout);

            // Returning the failed result lets the client show per-property errors. Returning
            // before the monitor is queried also means a bad value on an unknown id is reported as
            // a validation error, not as PathNotFound.
            if (!result.ValidatedOk)
            {
                return result;
            }

            try
            {
                // A missing monitor is reported as PathNotFound, as is a DeviceUpdateException
                // from the update below.
                Monitor monitor = Monitor.QueryMonitor(requestContext, path.Id);
                if (monitor == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // A null value means the property was absent, so it is skipped. For example, an
                // item carrying only Name "Left" renames the monitor and leaves description,
                // aspect ratio, location, size and both layout methods unchanged.
                if (name != null)
                {
                    monitor.Name = name;
                }

                if (description != null)
                {
                    monitor.Description = description;
                }

                if (aspectRatio != null)
                {
                    monitor.AspectRatio = (AspectRatio)aspectRatio;
                }

                if (emptyViewItems != null)
                {
                    monitor.EmptyViewItems = (PresetLayoutMethod)emptyViewItems;
                }

                if (insertionMethod != null)
                {
                    monitor.InsertionMethod = (ElementInsertionMethod)insertionMethod;
                }

                // LocationX and LocationY arrive together or not at all, because ValidateLocation
                // rejects a single coordinate. Both assignments therefore run together.
                if (locationX != null)
                {
                    monitor.LocationX = (double)locationX;
                }

                if (locationY != null)
                {
                    monitor.LocationY = (double)locationY;
                }

                if (monitorSize != null)
                {
                    // MonitorSize is read as a double but stored as a float, so the value is
                    // narrowed on assignment.
                    monitor.MonitorSize = (float)monitorSize;
                }

                if (noLayout != null)
                {
                    monitor.NoLayout = (PresetLayoutMethod)noLayout;
                }

                // The instance returned by UpdateMonitor replaces the local one. The reply
                // therefore shows what the update hands back rather than only the values set
                // above.
                monitor = Monitor.UpdateMonitor(requestContext, monitor);

                // The caller's parentPath becomes the ParentPath of the returned item. It is not
                // recomputed from the monitor's video wall.
                ConfigurationItem resultItem = ConvertToMonitorConfigurationItem(parentPath, monitor);

                result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = resultItem;

                return result;
            }
            catch (DeviceUpdateException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// For a monitors-folder path, returns one item per monitor on the video wall, which is an
        /// empty array for a wall with no monitors. For a monitor item path, returns its single
        /// preset folder child.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // path.Id here is the video wall id, because ThrowIfPathInvalid only lets folder
                // paths through when their parent type is a video wall. The ids are fetched first,
                // and then the monitors are loaded in one batch.
                string[] monitorIds = Monitor.QueryMonitorIds(requestContext, path.Id);
                Monitor[] monitors = Monitor.QueryMonitorsByIds(requestContext, monitorIds);

                List<ConfigurationItem> configurationItems = new List<ConfigurationItem>();
                foreach (Monitor monitor in monitors)
                {
                    // The folder path is passed as the parent, so every child reports this folder
                    // as its ParentPath.
                    configurationItems.Add(ConvertToMonitorConfigurationItem(path, monitor));
                }

                return configurationItems.ToArray();
            }
            else
            {
                // This mirrors the Children set in ConvertToMonitorConfigurationItem. A monitor's
                // only child is a preset folder built on the monitor's own path.
                ConfigurationItem groupItem = GroupConfigurationItemFactory.CreateFolderItem(Constants.ConfigApiMonitorPresetFolderItemType, path);
                return new[] { groupItem };
            }
        }

        /// <summary>
        /// Returns either the monitors folder of a video wall or one monitor. A missing monitor,
        /// whether signalled by null or by MonitorNotFoundException, becomes PathNotFoundException
        /// with the requested path text.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The folder item is anchored on a video wall item path built from path.Id, the
                // same wall id that a folder path carries.
                return GroupConfigurationItemFactory.CreateFolderItem(Constants.ConfigApiMonitorFolderItemType,
                    ConfigurationItemPath.CreateItemPath(Constants.ConfigApiVideoWallItemType, path.Id));
            }
            else
            {
                try
                {
                    Monitor monitor = Monitor.QueryMonitor(requestContext, path.Id);
                    if (monitor == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    // GetItem has no parentPath argument, so the parent is rebuilt as the monitors
                    // folder of the wall named by monitor.VideoWallId.
                    return ConvertToMonitorConfigurationItem(ConfigurationItemPath.CreateFolderPath(Constants.ConfigApiVideoWallItemType, monitor.VideoWallId, Constants.ConfigApiMonitorFolderItemType), monitor);
                }
                catch (MonitorNotFoundException)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }
        }

        /// <summary>
        /// Runs a two-phase method call. When the item is not an InvokeInfo item, the matching
        /// CreateInvokeInfo method returns a form whose MethodIds holds just this method. When the
        /// client sends that form back filled in, the matching action method runs.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            // The method must be one the item itself advertises. Monitor items list the seven
            // apply/remove-camera methods, and a returned InvokeInfo item lists only its own
            // method, so a filled-in form can only run the action it was created for.
            if (!item.MethodIds.Contains(method))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method,
                    item.ItemType), "method");
            }

            // The ordinal ItemType comparison is the only thing that tells the two phases apart.
            // Any item type other than the InvokeInfo type gets a form back instead of running the
            // action.
            bool isInvokeInfo = string.Equals(item.ItemType, Constants.ConfigApiInvokeInfoItemType, StringComparison.Ordinal);

            switch (method)
            {
                // AddMonitor and RemoveMonitor act on a monitors-folder path. Their action methods
                // reject a path whose parent type is not a video wall.
                case "AddMonitor":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoAddMonitor(item, method);
                    }
                    else
                    {
                        return AddMonitor(requestContext, item, path);
                    }

                case "RemoveMonitor":

                    if (!isInvokeInfo)
                    {
                        // The removal form offers the current children of the same path as
                        // choices. For a monitors-folder path, these are the video wall's
                        // monitors, built by GetChildItems.
                        return CreateInvokeInfoRemoveMonitor(item, GetChildItems(requestContext, path), method);
                    }
                    else
                    {
                        return RemoveMonitor(requestContext, item, path);
                    }

                // The remaining cases act on a single monitor. Each action method rejects a path
                // whose ItemType is not the monitor item type.
                case "ApplyCameras":

                    if (!isInvokeInfo)
                        {
                        return CreateInvokeInfoApplyCameras(item, method);
                    }
                    else
                    {
                        return ApplyCameras(requestContext, item, path);
                    }

                case "ApplyCamerasAndLayout":

                    if (!isInvokeInfo)
                        {
                        return CreateInvokeInfoApplyCamerasAndLayout(item, method);
                    }
                    else
                    {
                        return ApplyCamerasAndLayout(requestContext, item, path);
                    }

                case "RemoveCameras":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoRemoveCameras(item, method);
                    }
                    else
                    {
                        return RemoveCameras(requestContext, item, path);
                    }

                case "ApplyViewItemsXml":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoApplyViewItemsXml(item, method);
                    }
                    else
                    {
                        return ApplyViewItemsXml(requestContext, item, path);
                    }

                case "ApplyMonitorState":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoApplyMonitorState(item, method);
                    }
                    else
                    {
                        return ApplyMonitorState(requestContext, item, path);
                    }

                case "ApplyLayout":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoApplyLayout(item, method);
                    }
                    else
                    {
                        return ApplyLayout(requestContext, item, path);
                    }

                case "ApplyTextAndLayout":

                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoApplyTextAndLayout(item, method);
                    }
                    else
                    {
                        return ApplyTextAndLayout(requestContext, item, path);
                    }

                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        /// <summary>
        /// Runs the same checks as SetItem without saving anything, and discards the parsed values.
        /// Unlike SetItem, the monitor is looked up before validation, so an unknown id raises
        /// PathNotFoundException even when the properties are invalid.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ConfigurationApiBase.ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            Monitor monitor = Monitor.QueryMonitor(requestContext, path.Id);
            if (monitor == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            string name;
            string description;
            AspectRatio? aspectRatio;
            PresetLayoutMethod? emptyViewItems;
            ElementInsertionMethod? insertionMethod;
            double? locationX;
            double? locationY;
            double? monitorSize;
            PresetLayoutMethod? noLayout;

            return ValidateItemInternal(item, path, out name, out description, out aspectRatio, out emptyViewItems, out insertionMethod, out locationX, out locationY, out monitorSize, out noLayout);
        }

        #region Create InvokeInfo

        /// <summary>
        /// Builds the AddMonitor form. Its default values match the fallbacks AddMonitor uses when
        /// a property is absent: 4:3, Preserve, Independent, location 0,0, size 20 and Preserve.
        /// Changing a default in one place and not the other makes the form disagree with what gets
        /// created.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddMonitor(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddMonitor;
            // Path and ParentPath are copied from the incoming item. This way the filled-in form
            // comes back addressed to the same folder, and its single method id passes the
            // MethodIds check in InvokeMethod.
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                GeneralPropertyDefinitions.GetNameProperty(""),
                GeneralPropertyDefinitions.GetDescriptionProperty(""),
                MonitorPropertyDefinition.AspectRatioProperty(AspectRatio.Aspect4x3),
                MonitorPropertyDefinition.EmptyViewItemsProperty(PresetLayoutMethod.Preserve),
                MonitorPropertyDefinition.InsertionMethodProperty(ElementInsertionMethod.Independent),
                MonitorPropertyDefinition.LocationXProperty(0.0),
                MonitorPropertyDefinition.LocationYProperty(0.0),
                MonitorPropertyDefinition.MonitorSizeProperty(20),
                MonitorPropertyDefinition.NoLayoutProperty(PresetLayoutMethod.Preserve)
            };

            return invokeInfo;
        }

        /// <summary>
        /// The selection property key "PropertyRemoveMonitor" is paired with the members list by
        /// the helper. RemoveMonitor reads the chosen member back with
        /// MethodTypesHelper.GetInvokeMemberItemSelectionPath.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveMonitor(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId,
                ConfigurationApiResources.WizardRemoveMonitor, "PropertyRemoveMonitor", ConfigurationApiResources.PropertyRemoveMonitor, item, members);
        }

        /// <summary>
        /// The form offers camera paths, camera group paths and a 1-based start position.
        /// ApplyCameras requires at least one of the two path lists to be non-null.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyCameras(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyCameras;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                CameraPathsProperty(),
                CameraGroupPathsProperty(),
                BeginPositionProperty()
            };

            return invokeInfo;
        }

        /// <summary>
        /// Same as the ApplyCameras form plus a layout path. Here the layout is optional, because
        /// ApplyCamerasAndLayout falls back to Guid.Empty's string when it is absent or empty.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyCamerasAndLayout(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyCamerasAndLayout;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                CameraPathsProperty(),
                CameraGroupPathsProperty(),
                BeginPositionProperty(),
                LayoutPathProperty(),
            };

            return invokeInfo;
        }

        /// <summary>
        /// No BeginPosition is offered, because RemoveCamerasFromMonitorView takes no position.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveCameras(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardRemoveCameras;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                CameraPathsProperty(),
                CameraGroupPathsProperty(),
            };

            return invokeInfo;
        }

        /// <summary>
        /// The XML property is required by ApplyViewItemsXml, and BeginPosition is optional and
        /// 1-based.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyViewItemsXml(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyViewItemsXml;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                ViewItemsXmlProperty(),
                BeginPositionProperty()
            };

            return invokeInfo;
        }

        /// <summary>
        /// The monitor state property is created with an empty value and true as its second
        /// argument. ConvertToMonitorConfigurationItem passes false for the same definition.
        /// ApplyMonitorState reads it back under MonitorPropertyDefinition.MonitorStateKey.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyMonitorState(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyMonitorState;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                MonitorPropertyDefinition.MonitorStateProperty("", true)
            };

            return invokeInfo;
        }

        /// <summary>
        /// Only a layout path is offered, and ApplyLayout treats it as required.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyLayout(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyLayout;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                LayoutPathProperty()
            };

            return invokeInfo;
        }

        /// <summary>
        /// The text message must be non-empty. BeginPosition is 1-based, and the layout is optional
        /// with the same Guid.Empty fallback as ApplyCamerasAndLayout.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoApplyTextAndLayout(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();

            invokeInfo.ItemType = Constants.ConfigApiInvokeInfoItemType;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardApplyTextAndLayout;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                TextMessageProperty(),
                BeginPositionProperty(),
                LayoutPathProperty()
            };

            return invokeInfo;
        }

        #endregion

        #region Invoke methods

        /// <summary>
        /// Creates a monitor on the video wall named by path.Id. Validation runs with allowFolder
        /// true, because the call is addressed to the monitors-folder path rather than to a
        /// monitor.
        /// </summary>
        private static ConfigurationItem AddMonitor(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);

            // Only paths whose parent is a video wall are accepted, so path.Id below is the wall
            // id that Monitor.CreateMonitor receives.
            if (!string.Equals(path.ParentItemType, Constants.ConfigApiVideoWallItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string name, description;
            AspectRatio? aspectRatio;
            PresetLayoutMethod? emptyViewItems;
            ElementInsertionMethod? insertionMethod;
            double? locationX, locationY, monitorSize;
            PresetLayoutMethod? noLayout;

            ValidateResult validateResult = ValidateItemInternal(item, path, out name, out description, out aspectRatio, out emptyViewItems,
                out insertionMethod, out locationX, out locationY, out monitorSize, out noLayout, true);
            if (!validateResult.ValidatedOk)
            {
                // Only the first error's text is reported. A request with several invalid
                // properties surfaces just one of them.
                throw new PropertyInvalidException(validateResult.ErrorResults.First().ErrorText);
            }

            try
            {
                // Absent properties take the same defaults the AddMonitor form shows. For example,
                // an item with only Name "Wall A" creates a 4:3 monitor at location 0,0 with size
                // 20, Preserve for both layout methods and Independent insertion.
                Monitor monitor =
                    Monitor.CreateMonitor(requestContext, path.Id,
                        new Monitor
                            {
                                Name = name,
                                Description = description,
                                AspectRatio = aspectRatio == null ? AspectRatio.Aspect4x3 : (AspectRatio)aspectRatio,
                                EmptyViewItems = emptyViewItems == null ? PresetLayoutMethod.Preserve : (PresetLayoutMethod)emptyViewItems,
                                InsertionMethod = insertionMethod == null ? ElementInsertionMethod.Independent : (ElementInsertionMethod)insertionMethod,
                                LocationX = locationX == null ? 0.0 : (double)locationX,
                                LocationY = locationY == null ? 0.0 : (double)locationY,
                                MonitorSize = monitorSize == null ? 20 : (float)monitorSize,
                                NoLayout = noLayout == null ? PresetLayoutMethod.Preserve : (PresetLayoutMethod)noLayout
                            });
                // The folder path becomes the new item's parent. itemResult.Path is passed to
                // CreateInvokeResult so the client learns where the created monitor lives.
                ConfigurationItem itemResult = ConvertToMonitorConfigurationItem(path, monitor);
                return MethodTypesHelper.CreateInvokeResult(itemResult, itemResult.Path, "Result", "Success", true);
            }
            catch (MonitorCreationException e)
            {
                // A creation failure is reported as an invalid property carrying the exception's
                // message, not as a path error.
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// Deletes the monitor chosen in the form. The path only identifies the video wall folder;
        /// the id to delete comes from the selection property in the item.
        /// </summary>
        private static ConfigurationItem RemoveMonitor(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, Constants.ConfigApiVideoWallItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            ConfigurationItemPath removeMonitorPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                // Deleting a monitor that does not exist maps to PathNotFoundException using the
                // selected monitor's path text, not the folder path.
                Monitor.DeleteMonitor(requestContext, removeMonitorPath.Id);
            }
            catch (RemoveNonExistingMonitorException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(removeMonitorPath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Places cameras and camera groups into the monitor's view, starting at a position the
        /// client gives as 1-based. On success, it returns the submitted item wrapped as an invoke
        /// result with "Success".
        /// </summary>
        private static ConfigurationItem ApplyCameras(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedCameraPaths = null;
            string serializedCameraGroupPaths = null;
            int? beginPosition = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(CameraPathsKey, out serializedCameraPaths);
                item.Properties.TryGetPropertyValue(CameraGroupPathsKey, out serializedCameraGroupPaths);
                item.Properties.TryGetPropertyValue(BeginPositionKey, out beginPosition);
            }

            // An empty string counts as supplied here. ValidateApplyCamerasArguments skips empty
            // strings, though, so two empty values reach ApplyCamerasToMonitorView as two empty id
            // arrays.
            if (serializedCameraPaths == null && serializedCameraGroupPaths == null)
            {
                throw new PropertyInvalidException(
                    string.Format(CultureInfo.InvariantCulture, "{0} and {1} cannot both be null", CameraPathsKey, CameraGroupPathsKey));
            }

            // BeginPosition is converted from the 1-based value shown to clients to a 0-based
            // index. For example, 1 becomes 0 and 5 becomes 4, and an absent value gives 0, the
            // same as sending 1.
            if (beginPosition != null)
            {
                beginPosition -= 1;
            }
            else
            {
                beginPosition = 0;
            }

            List<ConfigurationItemPath> cameraPaths = new List<ConfigurationItemPath>();
            List<ConfigurationItemPath> cameraGroupPaths = new List<ConfigurationItemPath>();
            // Parses both semicolon-separated strings into the lists passed in. Malformed or
            // wrongly typed paths surface as PropertyInvalidException naming the offending key.
            ValidateApplyCamerasArguments(serializedCameraPaths, serializedCameraGroupPaths, cameraPaths, cameraGroupPaths);

            try
            {
                // Only the id part of each parsed path is passed on, so the item type checked in
                // ValidatePaths is not seen by the monitor code.
                Monitor.ApplyCamerasToMonitorView(requestContext, path.Id, cameraPaths.Select(p=>p.Id).ToArray(),
                    cameraGroupPaths.Select(p=>p.Id).ToArray(), (int)beginPosition);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                // A missing monitor here is reported as PathInvalidException, whereas GetItem and
                // SetItem report PathNotFoundException.
                throw new PathInvalidException("Monitor not found.", e);
            }
        }

        /// <summary>
        /// Like ApplyCameras, but with no check that a camera list is present, so a call with only
        /// a layout passes two empty arrays. An optional layout path is passed as its id.
        /// </summary>
        private static ConfigurationItem ApplyCamerasAndLayout(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedCameraPaths = null;
            string serializedCameraGroupPaths = null;
            string serializedLayoutPath = null;
            int? beginPosition = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(CameraPathsKey, out serializedCameraPaths);
                item.Properties.TryGetPropertyValue(CameraGroupPathsKey, out serializedCameraGroupPaths);
                item.Properties.TryGetPropertyValue(BeginPositionKey, out beginPosition);
                item.Properties.TryGetPropertyValue(LayoutPathKey, out serializedLayoutPath);
            }

            if (beginPosition != null)
            {
                beginPosition -= 1;
            }
            else
            {
                beginPosition = 0;
            }

            List<ConfigurationItemPath> cameraPaths = new List<ConfigurationItemPath>();
            List<ConfigurationItemPath> cameraGroupPaths = new List<ConfigurationItemPath>();
            ValidateApplyCamerasArguments(serializedCameraPaths, serializedCameraGroupPaths, cameraPaths, cameraGroupPaths);

            // Guid.Empty's string is the layout id sent when LayoutPath is missing or empty. How
            // it is interpreted is left to ApplyCamerasAndLayoutToMonitorView.
            string layoutId = Guid.Empty.ToString();
            if (!string.IsNullOrEmpty(serializedLayoutPath))
            {
                try
                {
                    // Only the Id of the parsed layout path is kept. A string that CreatePath
                    // cannot parse raises ArgumentException, which is reported as "Layout not
                    // found".
                    layoutId = ConfigurationItemPath.CreatePath(serializedLayoutPath).Id;
                }
                catch (ArgumentException e)
                {
                    throw new PathInvalidException("Layout not found.", e);
                }
            }

            try
            {
                Monitor.ApplyCamerasAndLayoutToMonitorView(requestContext, path.Id, cameraPaths.Select(p=>p.Id).ToArray(),
                    cameraGroupPaths.Select(p=>p.Id).ToArray(), (int)beginPosition, layoutId);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }
        }

        /// <summary>
        /// Removes the listed cameras and camera groups from the monitor's view. The same "at least
        /// one list" rule as ApplyCameras applies, but no position is involved, and the result
        /// carries no properties or children.
        /// </summary>
        private static ConfigurationItem RemoveCameras(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedCameraPaths = null;
            string serializedCameraGroupPaths = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(CameraPathsKey, out serializedCameraPaths);
                item.Properties.TryGetPropertyValue(CameraGroupPathsKey, out serializedCameraGroupPaths);
            }

            if (serializedCameraPaths == null && serializedCameraGroupPaths == null)
            {
                throw new PropertyInvalidException(
                    string.Format(CultureInfo.InvariantCulture, "{0} and {1} cannot both be null", CameraPathsKey, CameraGroupPathsKey));
            }

            List<ConfigurationItemPath> cameraPaths = new List<ConfigurationItemPath>();
            List<ConfigurationItemPath> cameraGroupPaths = new List<ConfigurationItemPath>();
            ValidateApplyCamerasArguments(serializedCameraPaths, serializedCameraGroupPaths, cameraPaths, cameraGroupPaths);

            try
            {
                Monitor.RemoveCamerasFromMonitorView(requestContext, path.Id, cameraPaths.Select(p=>p.Id).ToArray(),
                    cameraGroupPaths.Select(p=>p.Id).ToArray());
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Takes an XML document and splits it into individual view item fragments for the
        /// monitor's view. BeginPosition is 1-based and converted as in ApplyCameras.
        /// </summary>
        private static ConfigurationItem ApplyViewItemsXml(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string viewItemsXml = null;
            int? beginPosition = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(ViewItemsXmlKey, out viewItemsXml);
                item.Properties.TryGetPropertyValue(BeginPositionKey, out beginPosition);
            }

            if (beginPosition != null)
            {
                beginPosition -= 1;
            }
            else
            {
                beginPosition = 0;
            }

            // The 1-based position is converted before this check, but a missing XML property
            // still rejects the whole call.
            if (viewItemsXml == null)
            {
                throw new PropertyInvalidException("Invalid property.", ViewItemsXmlKey);
            }

            List<string> viewItemsXmlList = new List<string>();
            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                // A null XmlResolver stops XmlDocument from fetching any external DTD or entity
                // the input refers to.
                document.XmlResolver = null;
                document.LoadXml(viewItemsXml);
                // Only viewitem elements directly under a root named viewitems are taken, in
                // document order. For example, <viewitems><viewitem/><viewitem/></viewitems>
                // yields two fragments, and any other root yields an empty list.
                foreach (System.Xml.XmlNode node in document.SelectNodes("/viewitems/viewitem"))
                {
                    // OuterXml keeps each viewitem element with its attributes and children, so
                    // each entry is a complete fragment.
                    viewItemsXmlList.Add(node.OuterXml);
                }
            }
            catch (System.Xml.XmlException e)
            {
                // Malformed XML is reported against the ViewItemsXml key, with the XmlException
                // kept as the inner exception.
                throw new PropertyInvalidException("Invalid property.", ViewItemsXmlKey, e);
            }

            try
            {
                Monitor.ApplyViewItemXmlsToMonitorView(requestContext, path.Id, viewItemsXmlList.ToArray(), (int)beginPosition);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }
        }

        /// <summary>
        /// Passes the serialized state string through unparsed. Only a null value is rejected here,
        /// so an empty string reaches ApplyMonitorStateToMonitor.
        /// </summary>
        private static ConfigurationItem ApplyMonitorState(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedMonitorState = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(MonitorPropertyDefinition.MonitorStateKey, out serializedMonitorState);
            }

            if (serializedMonitorState == null)
            {
                throw new PropertyInvalidException("Invalid property.", MonitorPropertyDefinition.MonitorStateKey);
            }

            try
            {
                Monitor.ApplyMonitorStateToMonitor(requestContext, path.Id, serializedMonitorState);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }
        }

        /// <summary>
        /// Applies a layout to the monitor. Here the layout path is required, unlike in the
        /// combined camera and text methods.
        /// </summary>
        private static ConfigurationItem ApplyLayout(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedLayoutPath = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(LayoutPathKey, out serializedLayoutPath);
            }

            ConfigurationItemPath layoutPath = null;
            // An unparseable layout string becomes PathInvalidException, while a missing property
            // becomes PropertyInvalidException below.
            if (serializedLayoutPath != null)
            {
                try
                {
                    layoutPath = ConfigurationItemPath.CreatePath(serializedLayoutPath);
                }
                catch (ArgumentException e)
                {
                    throw new PathInvalidException("Layout not found.", e);
                }
            }

            // layoutPath stays null when the LayoutPath property is absent, so this rejects calls
            // made without a layout.
            if (layoutPath == null)
            {
                throw new PropertyInvalidException("Invalid property.", LayoutPathKey);
            }

            try
            {
                Monitor.ApplyLayout(requestContext, path.Id, layoutPath.Id);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }
        }

        /// <summary>
        /// Shows a text message on the monitor's view at a 1-based start position, with an optional
        /// layout resolved the same way as in ApplyCamerasAndLayout.
        /// </summary>
        private static ConfigurationItem ApplyTextAndLayout(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationApiBase.ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ItemType, Constants.ConfigApiMonitorItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string serializedTextMessagePath = null;
            int? beginPosition = null;
            string serializedLayoutPath = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(TextMessageKey, out serializedTextMessagePath);
                item.Properties.TryGetPropertyValue(BeginPositionKey, out beginPosition);
                item.Properties.TryGetPropertyValue(LayoutPathKey, out serializedLayoutPath);
            }

            if (beginPosition != null)
            {
                beginPosition -= 1;
            }
            else
            {
                beginPosition = 0;
            }

            // Both null and empty text are rejected, whereas ApplyMonitorState rejects only null.
            if (string.IsNullOrEmpty(serializedTextMessagePath))
            {
                throw new PropertyInvalidException("Invalid property.", TextMessageKey);
            }

            string layoutId = Guid.Empty.ToString();
            if (!string.IsNullOrEmpty(serializedLayoutPath))
            {
                try
                {
                    layoutId = ConfigurationItemPath.CreatePath(serializedLayoutPath).Id;
                }
                catch (ArgumentException e)
                {
                    throw new PathInvalidException("Layout not found.", e);
                }
            }

            try
            {
                Monitor.ApplyTextAndLayoutToMonitorView(requestContext, path.Id, serializedTextMessagePath, (int)beginPosition, layoutId);
                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (MonitorNotFoundException e)
            {
                throw new PathInvalidException("Monitor not found.", e);
            }
        }
        #endregion

        /// <summary>
        /// Reads the monitor properties into nullable outputs and checks each present value.
        /// ArgumentExceptions from the checks are turned into a failed ValidateResult when
        /// ErrorHelper can map them to the item's properties. allowFolder lets AddMonitor validate
        /// against a monitors-folder path.
        /// </summary>
        private static ValidateResult ValidateItemInternal(ConfigurationItem item, ConfigurationItemPath path, out string name, out string description,
            out AspectRatio? aspectRatio, out PresetLayoutMethod? emptyViewItems, out ElementInsertionMethod? insertionMethod,
            out double? locationX, out double? locationY, out double? monitorSize,
            out PresetLayoutMethod? noLayout, bool allowFolder = false)
        {
            // The outputs are cleared before the try block. Callers treat null as "property
            // absent", and the outputs must also be assigned on the paths that return an error
            // result.
            name = null;
            description = null;
            aspectRatio = null;
            emptyViewItems = null;
            insertionMethod = null;
            locationX = null;
            locationY = null;
            monitorSize = null;
            noLayout = null;

            try
            {
                if (path.IsFolder && !allowFolder)
                {
                    // NotSupportedException is not an ArgumentException, so a folder path escapes
                    // the catch below and propagates to the caller.
                    throw new NotSupportedException();
                }

                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue("AspectRatio", out aspectRatio);
                    item.Properties.TryGetPropertyValue("EmptyViewItems", out emptyViewItems);
                    item.Properties.TryGetPropertyValue("InsertionMethod", out insertionMethod);
                    item.Properties.TryGetPropertyValue("LocationX", out locationX);
                    item.Properties.TryGetPropertyValue("LocationY", out locationY);
                    item.Properties.TryGetPropertyValue("MonitorSize", out monitorSize);
                    item.Properties.TryGetPropertyValue("NoLayout", out noLayout);
                }

                // Name and description are checked even when absent (null), with true as the third
                // argument. The description is passed by ref, so the checked value is the one
                // callers receive.
                Validation.CheckName(name, "Name", true);
                Validation.CheckDescription(ref description, "Description", true);
                // Enum values are checked only when present, so an absent property skips its check
                // and stays null.
                if (aspectRatio != null)
                {
                    Validation.CheckAspectRatio((AspectRatio)aspectRatio, "AspectRatio");
                }
                if (emptyViewItems != null)
                {
                    Validation.CheckPresetLayoutMethod((PresetLayoutMethod)emptyViewItems, "EmptyViewItems");
                }
                if (insertionMethod != null)
                {
                    Validation.CheckElementInsertionMethod((ElementInsertionMethod)insertionMethod, "InsertionMethod");
                }
                // The location coordinates are checked as a pair, and there is no separate check
                // on MonitorSize here.
                ValidateLocation(locationX, locationY);

                if (noLayout != null)
                {
                    Validation.CheckPresetLayoutMethod((PresetLayoutMethod)noLayout, "NoLayout");
                }

                ValidateResult result = new ValidateResult();
                result.ValidatedOk = true;
                // On success, the incoming item itself is the result item, not a copy.
                result.ResultItem = item;

                return result;
            }
            catch (ArgumentException e)
            {
                // ArgumentNullException from ValidateLocation derives from ArgumentException, so a
                // lone coordinate is also turned into a ValidateResult here.
                ValidateResult result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                {
                    return result;
                }

                // The bare throw rethrows the original exception with its stack trace when
                // ErrorHelper returns null for it.
                throw;
            }
        }

        /// <summary>
        /// Requires the two coordinates together or not at all. For example, LocationX 0.5 without
        /// LocationY throws ArgumentNullException naming LocationY, and neither coordinate passes
        /// silently.
        /// </summary>
        private static void ValidateLocation(double? locationX, double? locationY)
        {
            if (locationX == null && locationY == null)
            {
                return;
            }

            if (locationX != null && locationY == null)
            {
                throw new ArgumentNullException("LocationY", VmoResources.VMO62002);
            }

            if (locationY != null && locationX == null)
            {
                throw new ArgumentNullException("LocationX", VmoResources.VMO62002);
            }
        }

        /// <summary>
        /// Splits each non-empty string on ';' into paths, appending them to the caller's lists,
        /// and requires every path to have the matching item type. Any parse or type failure
        /// becomes PropertyInvalidException naming the key for that list. For example, "A;B" yields
        /// two camera paths.
        /// </summary>
        private static void ValidateApplyCamerasArguments(string serializedCameraPaths, string serializedCameraGroupPaths,
            List<ConfigurationItemPath> cameraPaths, List<ConfigurationItemPath> cameraGroupPaths)
        {
            if (!string.IsNullOrEmpty(serializedCameraPaths))
            {
                try
                {
                    // Trim removes whitespace only from the ends of the whole string, not around
                    // each segment. AddRange runs the Select lazily, so a CreatePath failure on
                    // any segment is raised inside this try.
                    cameraPaths.AddRange(serializedCameraPaths.Trim().Split(';').Select(s=>ConfigurationItemPath.CreatePath(s)));
                    // ValidatePaths signals a wrong item type with FormatException, which the
                    // catch below maps to the same error as an unparseable path.
                    ValidatePaths(cameraPaths, Constants.ConfigApiCameraItemType);
                }
                catch (OverflowException)
                {
                    throw new PropertyInvalidException("Invalid property.", CameraPathsKey);
                }
                catch (FormatException)
                {
                    throw new PropertyInvalidException("Invalid property.", CameraPathsKey);
                }
                catch (ArgumentException)
                {
                    // OverflowException, FormatException and ArgumentException all produce the
                    // same message, so the client cannot tell a bad path string from a path of the
                    // wrong type.
                    throw new PropertyInvalidException("Invalid property.", CameraPathsKey);
                }
            }

            if (!string.IsNullOrEmpty(serializedCameraGroupPaths))
            {
                try
                {
                    // Camera group paths go through the same parsing and rules, but are checked
                    // against the camera group item type and reported under CameraGroupPathsKey.
                    cameraGroupPaths.AddRange(serializedCameraGroupPaths.Trim().Split(';').Select(s=>ConfigurationItemPath.CreatePath(s)));
                    ValidatePaths(cameraGroupPaths, Constants.ConfigApiCameraGroupItemType);
                }
                catch (OverflowException)
                {
                    throw new PropertyInvalidException("Invalid property.", CameraGroupPathsKey);
                }
                catch (FormatException)
                {
                    throw new PropertyInvalidException("Invalid property.", CameraGroupPathsKey);
                }
                catch (ArgumentException)
                {
                    throw new PropertyInvalidException("Invalid property.", CameraGroupPathsKey);
                }
            }
        }

        /// <summary>
        /// Throws FormatException when any path has a different ItemType, compared ordinally with
        /// ==. An empty sequence passes, because All returns true when there are no elements.
        /// </summary>
        private static void ValidatePaths(IEnumerable<ConfigurationItemPath> paths, string itemType)
        {
            if (!paths.All(p => p.ItemType == itemType))
            {
                throw new FormatException();
            }
        }

        /// <summary>
        /// Folder paths must sit under a video wall. For item paths, only the id format is checked
        /// here, and it must be a GUID.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, Constants.ConfigApiVideoWallItemType, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// Builds the configuration item for a monitor under the given parent. The item lists its
        /// readable properties, the seven single-monitor methods InvokeMethod can run, and one
        /// preset folder child.
        /// </summary>
        internal static ConfigurationItem ConvertToMonitorConfigurationItem(ConfigurationItemPath parentPath, Monitor monitor)
        {
            ConfigurationItem configurationItem = new ConfigurationItem();

            configurationItem.ItemType = Constants.ConfigApiMonitorItemType;
            configurationItem.UIHint = UIHints.DirectionHorizontal;
            configurationItem.ItemCategory = ItemCategories.Item;

            configurationItem.DisplayName = monitor.Name;
            configurationItem.ParentPath = parentPath.Text;
            // The monitor's path is built from the monitor item type and monitor.Id. GetItem,
            // SetItem and the action methods later receive this path back as their path argument.
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, monitor.Id).Text;

            List<Property> properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(monitor.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(monitor.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(monitor.Description));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(monitor.LastModified));
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(monitor.CreatedDate));
            properties.Add(MonitorPropertyDefinition.AspectRatioProperty(monitor.AspectRatio));
            properties.Add(MonitorPropertyDefinition.EmptyViewItemsProperty(monitor.EmptyViewItems));
            properties.Add(MonitorPropertyDefinition.InsertionMethodProperty(monitor.InsertionMethod));
            properties.Add(MonitorPropertyDefinition.LocationXProperty(monitor.LocationX));
            properties.Add(MonitorPropertyDefinition.LocationYProperty(monitor.LocationY));
            properties.Add(MonitorPropertyDefinition.MonitorSizeProperty(monitor.MonitorSize));
            properties.Add(MonitorPropertyDefinition.NoLayoutProperty(monitor.NoLayout));
            // MonitorState is included with false as the second argument, whereas the
            // ApplyMonitorState form passes true.
            properties.Add(MonitorPropertyDefinition.MonitorStateProperty(monitor.MonitorState, false));
            // The view is exposed as a view item path built from monitor.ViewId rather than as a
            // raw id.
            properties.Add(MonitorPropertyDefinition.ViewProperty(ConfigurationItemPath.CreateItemPath(Constants.ConfigApiViewItemType, monitor.ViewId).Text));

            configurationItem.Properties = properties.ToArray();

            // Every name listed here must have a case in InvokeMethod. A listed name without one
            // passes the MethodIds check and then hits the default branch's ArgumentException.
            configurationItem.MethodIds = new List<string>(new[] { "ApplyCameras", "ApplyCamerasAndLayout", "RemoveCameras", "ApplyViewItemsXml", "ApplyMonitorState", "ApplyLayout", "ApplyTextAndLayout" }).ToArray();

            // This rebuilds the same path as configurationItem.Path, giving the preset folder the
            // monitor's own path as its anchor, as GetChildItems does for a monitor item path.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, monitor.Id);

            // create group item
            ConfigurationItem groupItem = GroupConfigurationItemFactory.CreateFolderItem(Constants.ConfigApiMonitorPresetFolderItemType, path);
            // Both the folder and the monitor item are marked ChildrenFilled, so the reply states
            // that their children lists are already complete.
            groupItem.ChildrenFilled = true;

            configurationItem.Children = new[] { groupItem };
            configurationItem.ChildrenFilled = true;

            return configurationItem;
        }

        /// <summary>
        /// Defines the camera list entry of the forms. It is a path list restricted through
        /// ValueTypeInfos to camera items, and ValidateApplyCamerasArguments later splits its value
        /// on ';'.
        /// </summary>
        private static Property CameraPathsProperty()
        {
            return new Property(CameraPathsKey, "")
            {
                ValueType = ValueTypes.PathList,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyCameraPaths,
                ItemReference = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyCameraPathsToolTip",
                TranslationId = "PropertyCameraPaths",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[] {new ValueTypeInfo() { Name = VideoOS.ConfigurationAPI.ValueTypeInfoNames.PathItemType , Value = Constants.ConfigApiCameraItemType } },
            };
        }

        /// <summary>
        /// Defines the camera group list entry. It matches CameraPathsProperty except that it is
        /// restricted to camera group items and stored under CameraGroupPathsKey.
        /// </summary>
        private static Property CameraGroupPathsProperty()
        {
            return new Property(CameraGroupPathsKey, "")
            {
                ValueType = ValueTypes.PathList,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyCameraGroupPaths,
                ItemReference = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyCameraGroupPathsToolTip",
                TranslationId = "PropertyCameraGroupPaths",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[] { new ValueTypeInfo() { Name = VideoOS.ConfigurationAPI.ValueTypeInfoNames.PathItemType, Value = Constants.ConfigApiCameraGroupItemType } },
            };
        }

        /// <summary>
        /// Defaults to 1 and declares the range 1 to 999. The action methods subtract one, so the
        /// default 1 means index 0.
        /// </summary>
        private static Property BeginPositionProperty()
        {
            return new Property(BeginPositionKey, PropertyTypesHelper.GetValue(1))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyBeginPosition,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyBeginPositionToolTip",
                TranslationId = "PropertyBeginPosition",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(1, 999)
            };
        }

        /// <summary>
        /// A single path restricted to layout items. Only its Id is passed on by ApplyLayout and
        /// the combined methods.
        /// </summary>
        private static Property LayoutPathProperty()
        {
            return new Property(LayoutPathKey, "")
            {
                ValueType = ValueTypes.Path,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyViewLayoutPath,
                ItemReference = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyViewLayoutPathToolTip",
                TranslationId = "PropertyViewLayoutPath",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[] { new ValueTypeInfo() { Name = VideoOS.ConfigurationAPI.ValueTypeInfoNames.PathItemType, Value = Constants.ConfigApiLayoutItemType } },
            };
        }

        /// <summary>
        /// A plain string expected to hold a &lt;viewitems&gt; document, which ApplyViewItemsXml
        /// splits into its viewitem elements.
        /// </summary>
        private static Property ViewItemsXmlProperty()
        {
            return new Property(ViewItemsXmlKey, "")
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyViewItemsXml,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyViewItemsXmlToolTip",
                TranslationId = "PropertyViewItemsXml",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// A plain string passed unchanged to ApplyTextAndLayoutToMonitorView. ApplyTextAndLayout
        /// rejects it when null or empty.
        /// </summary>
        private static Property TextMessageProperty()
        {
            return new Property(TextMessageKey, "")
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyTextMessage,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyTextMessageToolTip",
                TranslationId = "PropertyTextMessage",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
