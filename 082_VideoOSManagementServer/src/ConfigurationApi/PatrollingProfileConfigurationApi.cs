/*
 * Exposes a camera's patrolling profiles through the configuration API as a folder under each
 * camera, where each profile item carries its settings as properties and its patrol entries as
 * child items. Reads load a stored profile, parse its DefinitionXml into a PatrollingSchema and
 * turn that into an item with ConstructPatrollingItem. Writes go the other way: item properties
 * become a schema through ConstructSchema and the position helpers, which is serialized back into
 * DefinitionXml and saved. Adding and removing profiles or entries goes through InvokeMethod in
 * two calls, the first returning an InvokeInfo form and the second performing the change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The PatrollingProfileConfigurationApi class is used to control access to patrolling profiles through the Gemini Configuration API.
    /// </summary>
    [EntityName("ConfigAPIPatrollingProfileFolder")]
    [EntityName("ConfigAPIPatrollingProfile")]
    class PatrollingProfileConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport methods

        /// <summary>
        /// Set configurationitems
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns>VideoOS.ConfigurationAPI.ValidateResult.</returns>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Every argument is null-checked before the folder test, so a null path fails on the
            // check rather than on IsFolder.
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            // Only profile items can be saved here; a folder path is rejected before any lookup or
            // parsing.
            if (path.IsFolder)
                throw new NotSupportedException();

            // Passing true makes the shared routine persist the profile and return the rebuilt
            // item in ResultItem.
            return ValidateOrUpdateItemInternal(requestContext, true, item, path, parentPath);

        }

        /// <summary>
        /// Validate configurationitems
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns>VideoOS.ConfigurationAPI.ValidateResult.</returns>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            if (path.IsFolder)
                throw new NotSupportedException();

            // Passing false runs the same parsing and validation, including the lookup of the
            // stored profile, but saves nothing and sets no ResultItem.
            return ValidateOrUpdateItemInternal(requestContext, false, item, path, parentPath);
        }

        /// <summary>
        /// Get childitems
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="path">The path.</param>
        /// <returns>VideoOS.ConfigurationAPI.ConfigurationItem[].</returns>
        /// <exception cref="PathNotFoundException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            // A Guid id is required for every path, and a folder must also sit under a Camera
            // item, before any query runs.
            ThrowIfPathInvalid(path);

            // A folder's id is the camera id, so its children are that camera's profiles; a
            // profile item has no children here and reaches the NotSupportedException below.
            if (path.IsFolder)
            {
                // A camera that no longer exists maps to PathNotFound before any profile is read.
                var deviceId = Device.QueryDeviceById(requestContext, path.Id);
                if (deviceId == null)
                    throw new ConfigurationFaultException.PathNotFoundException();


                List<ConfigurationItem> retList = new List<ConfigurationItem>();

                // The preset list is fetched once and shared by every profile item built in the
                // loop.
                Dictionary<string, string> presetList = GetPresetList(requestContext, path.Id);

                // This overload is called with the camera id, while GetItem passes an array
                // holding a single profile id.
                foreach (PatrollingProfile profile in PatrollingProfile.QueryPatrollingProfiles(requestContext, path.Id))
                {
                    PatrollingSchema patrollingSchema = new PatrollingSchema(new Guid(profile.Id)); // Need to set the id when loading the XML for the schema
                    // The schema's device comes from the camera found above, so every schema in
                    // the loop is tied to the folder's camera.
                    patrollingSchema.DeviceId = new Guid(deviceId.Id);
                    patrollingSchema.LoadXml(profile.DefinitionXml);
                    retList.Add(ConstructPatrollingItem(path, profile, patrollingSchema, presetList));
                }

                return retList.ToArray();
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Get item
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="path">The path.</param>
        /// <returns>VideoOS.ConfigurationAPI.ConfigurationItem.</returns>
        /// <exception cref="PathNotFoundException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The folder item is anchored under the camera's item path, whose id is the folder
                // path's id.
                var cameraParentPath = ConfigurationItemPath.CreateItemPath("Camera", path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem("PatrollingProfileFolder", cameraParentPath);
            }

            // The null-conditional call means both a null result and an empty one end in
            // PathNotFound.
            PatrollingProfile profile = PatrollingProfile.QueryPatrollingProfiles(requestContext, new[] { path.Id })?.FirstOrDefault();
            if (profile == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            PatrollingSchema patrollingSchema = new PatrollingSchema(new Guid(profile.Id)); // Need to set the id when loading the XML for the schema
            // For a single profile the camera comes from the stored profile, because the item path
            // carries only the profile id.
            patrollingSchema.DeviceId = new Guid(profile.CameraDeviceId);
            patrollingSchema.LoadXml(profile.DefinitionXml);

            Dictionary<string, string> presetList = GetPresetList(requestContext, profile.CameraDeviceId);

            // The parent path is rebuilt as the camera's profile folder, the same shape
            // GetChildItems passes, so both calls produce matching items.
            return ConstructPatrollingItem(ConfigurationItemPath.CreateFolderPath("Camera", profile.CameraDeviceId, "PatrollingProfileFolder"), profile, patrollingSchema, presetList);
        }

        /// <summary>
        /// Invoke method
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <param name="method">The method.</param>
        /// <returns>VideoOS.ConfigurationAPI.ConfigurationItem.</returns>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="ArgumentException">Unknown methodId:" + method</exception>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));
            method.NullCheck(nameof(method));

            ThrowIfPathInvalid(path);

            // The ordinal ItemType test picks the phase: any item that is not InvokeInfo gets a
            // fresh form to fill in, and the filled form sent back performs the action.
            bool isInvokeInfo = string.Equals(item.ItemType, ConfigurationApiConstants.itemTypeInvokeInfo, StringComparison.Ordinal);

            switch (method)
            {
                case ConfigurationApiConstants.methodIdAddPatrollingProfile:
                    // Profile add and remove are invoked on the folder; both form builders reject
                    // a non-folder path.
                    return isInvokeInfo ? AddPatrollingProfile(requestContext, item, path) : CreateInvokeInfoAddPatrollingProfile(requestContext, item, path, method);

                case ConfigurationApiConstants.methodIdRemovePatrollingProfile:
                    return isInvokeInfo ? RemovePatrollingProfile(requestContext, item, path) : CreateInvokeInfoRemovePatrollingProfile(requestContext, path, item, method);

                case ConfigurationApiConstants.methodIdAddPatrollingEntry:
                    // Entry add and remove are invoked on a profile item; their form builders
                    // require a non-folder path of the patrolling profile item type.
                    return isInvokeInfo ? AddPatrollingEntry(requestContext, item) : CreateInvokeInfoAddPatrollingEntry(requestContext, item, path, method);

                case ConfigurationApiConstants.methodIdRemovePatrollingEntry:
                    return isInvokeInfo ? RemovePatrollingEntry(requestContext, item) : CreateInvokeInfoRemovePatrollingEntry(requestContext, item, path, method);

                default:
                    // Any other method id is reported as an ArgumentException carrying the id.
                    throw new ArgumentException("Unknown methodId:" + method);
            }
        }

        #endregion //IConfigurationApiSupport methods

        #region Internal Support Methods

        /// <summary>
        /// Shared body of SetItem and ValidateItem: it reads the profile properties, rebuilds a
        /// schema from them and from the child entries, and saves only when update is true.
        /// Failures raised as ArgumentException or PropertyInvalidException are turned into a
        /// ValidateResult that points at the matching property, and are rethrown only when no
        /// property matches.
        /// </summary>
        static ValidateResult ValidateOrUpdateItemInternal(IGeminiRequestContext requestContext, bool update, ConfigurationItem profileItem, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (path.IsFolder)
                throw new NotSupportedException();

            ThrowIfPathInvalid(path);

            // The camera is taken from the parent path, and is written into the profile below, so
            // the saved profile belongs to whatever camera parentPath names.
            string deviceId = parentPath.Id;

            try
            {
                // Parsing happens inside the try so that its PropertyInvalidException reaches the
                // handlers below and becomes a ValidateResult.
                GetProfileProperties(profileItem, out string name, out string description, out double speed, out int transition, out bool customizeTransitions, out Guid id, out string endPresetId, out double endSpeed, out int endTransition);
                // GetProfileProperties requires the Name property to exist; this check also
                // rejects an empty value.
                if (string.IsNullOrEmpty(name))
                    throw new PropertyInvalidException("Blank name not allowed", ConfigurationApiConstants.propertyIdName);

                // The presets of the parent camera are used to check every child entry's preset
                // id.
                Dictionary<string, string> presetList = GetPresetList(requestContext, deviceId);

                // The schema id comes from path.Id, and the stored profile below is looked up by
                // the same id.
                PatrollingSchema schema = ConstructSchema(new Guid(path.Id), speed, transition, customizeTransitions, endPresetId, endSpeed, endTransition);

                // The child entries replace the schema's edge list as a whole, sorted by their
                // Order values.
                ValidateAndSavePositionsInSchema(schema, profileItem, presetList);

                // The stored profile is loaded and only its name, description, definition and
                // camera are overwritten, so other stored fields keep their values.
                PatrollingProfile profile = PatrollingProfile.QueryPatrollingProfiles(requestContext, new[] { path.Id })?.FirstOrDefault();
                if (profile == null)
                    throw new PathInvalidException();

                profile.Name = name;
                profile.Description = description;
                profile.DefinitionXml = schema.ToXml();
                profile.CameraDeviceId = deviceId;

                // In validate mode the loaded profile is changed in memory only and never saved.
                if (update)
                {
                    PatrollingProfile newProfile = PatrollingProfile.UpdatePatrollingProfile(requestContext, profile);
                    // The returned item is built from the profile the update returns and from the
                    // schema just saved, using the same preset list.
                    var newItem = ConstructPatrollingItem(parentPath, newProfile, schema, presetList);
                    return new ValidateResult() { ValidatedOk = true, ResultItem = newItem };
                }

                return new ValidateResult() { ValidatedOk = true };
            }
            // Rethrow unauthorized accesses
            catch (UnauthorizedAccessException)
            {
                // Access failures pass to the caller unchanged instead of becoming a validation
                // result.
                throw;
            }
            catch (DeviceNotFoundException e)
            {
                // A missing device is reported against the Id property; when no such property is
                // found, control leaves the catch and reaches the NotSupportedException at the
                // end.
                var validateResult = ErrorHelper.CreateValidateResult(e, profileItem.Properties.Where(p => string.Equals(p.Key, ConfigurationApiConstants.propertyIdId, StringComparison.Ordinal)));
                if (validateResult != null)
                    return validateResult;
            }
            catch (PatrollingProfilePtzNotSupportedException)
            {
                // This exception passes to the caller unchanged rather than becoming a
                // ValidateResult.
                throw;
            }
            catch (ArgumentException e)
            {
                // Property keys and ParamName are uppercased before the ordinal compare, so "name"
                // matches "Name"; the profile's own properties are searched first, then only the
                // first child entry's.
                var validateResult = ErrorHelper.CreateValidateResult(e, profileItem.Properties.Where(p => string.Equals(p.Key.ToUpperInvariant(), e.ParamName.ToUpperInvariant(), StringComparison.Ordinal)));
                if (validateResult == null)
                    if (profileItem.Children != null && profileItem.Children.Length > 0)
                        validateResult = ErrorHelper.CreateValidateResult(e, profileItem.Children[0].Properties.Where(p => string.Equals(p.Key.ToUpperInvariant(), e.ParamName.ToUpperInvariant(), StringComparison.Ordinal)));

                if (validateResult != null)
                    return validateResult;
                // With no property to attach the error to, the original exception continues to the
                // caller.
                throw;
            }
            catch (PropertyInvalidException e)
            {
                // The same matching uses PropertyName; a "Duplicate order" error names the Order
                // property, which exists only on entries, so the Children[0] fallback is what
                // attaches it.
                var validateResult = ErrorHelper.CreateValidateResult(e, profileItem.Properties.Where(p => string.Equals(p.Key.ToUpperInvariant(), e.PropertyName.ToUpperInvariant(), StringComparison.Ordinal)));
                if (validateResult == null)
                    if (profileItem.Children != null && profileItem.Children.Length > 0)
                        validateResult = ErrorHelper.CreateValidateResult(e, profileItem.Children[0].Properties.Where(p => string.Equals(p.Key.ToUpperInvariant(), e.PropertyName.ToUpperInvariant(), StringComparison.Ordinal)));

                if (validateResult != null)
                    return validateResult;
                throw;
            }

            // Reached only when the DeviceNotFoundException handler finds no Id property to attach
            // the error to.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Rebuilds the schema's edges from the item's child entries, keyed by Order so they are
        /// stored in ascending order; for example, children with orders 2, 0 and 5 are stored as 0,
        /// 2, 5, with the gaps kept.
        /// </summary>
        private static void ValidateAndSavePositionsInSchema(PatrollingSchema schema, ConfigurationItem item, Dictionary<string, string> presetList)
        {
            // Without children the schema keeps the empty edge list set by ConstructSchema, so
            // saving it stores a profile with no entries.
            if (item.Children != null)
            {
                SortedDictionary<int, PatrollingEdge> sortedEdges = new SortedDictionary<int, PatrollingEdge>();

                foreach (ConfigurationItem posItem in item.Children)
                {
                    // Each child is checked here: its preset must be in the list, and parsed order
                    // and wait time must not be negative.
                    GetPositionProperties(posItem, out string presetId, out int order, out int waitTime, out double? speed, out int? transition, presetList);

                    PatrollingEdge node = new PatrollingEdge() { Order = order };
                    node.StartPosition.Preset.Key = presetId;
                    node.StartPosition.WaitTime = TimeSpan.FromSeconds(waitTime);

                    // If not specified take the default speed
                    if (speed == null)
                        speed = ConfigurationApiConstants.defaultSpeed;
                    // Take the default
                    if (transition == null)
                        // Same default as Initial
                        transition = ConfigurationApiConstants.defaultInitTransitionTime;

                    // One speed is applied to pan, tilt and zoom; ConstructPatrollingItem reads
                    // back only PanSpeed.
                    node.Transition.PanSpeed = speed.Value;
                    node.Transition.TiltSpeed = speed.Value;
                    node.Transition.ZoomSpeed = speed.Value;
                    // The transition is a whole number of seconds, converted to a TimeSpan.
                    node.Transition.ExpectedTransitionTime = TimeSpan.FromSeconds(transition.Value);

                    // The duplicate test names the Order property, so ValidateOrUpdateItemInternal
                    // can attach the error to an entry's Order field.
                    if (sortedEdges.ContainsKey(order))
                        throw new PropertyInvalidException("Duplicate order", ConfigurationApiConstants.propertyIdOrder);

                    sortedEdges[order] = node;
                }

                // SortedDictionary.Values enumerates in ascending key order, which is what makes
                // the stored list sorted.
                schema.Edges = new System.Collections.ArrayList(sortedEdges.Values);
            }
        }

        /// <summary>
        /// Reads preset, order, wait time, speed and transition from one entry's properties. Absent
        /// values leave order at 0 and wait time at the default, and leave speed and transition
        /// null so the caller substitutes defaults.
        /// </summary>
        private static void GetPositionProperties(ConfigurationItem positionItem, out string presetId, out int order, out int waitTime, out double? speed, out int? transition, Dictionary<string, string> presetList)
        {
            presetId = "";
            order = 0;
            speed = null;
            transition = null;

            // set default wait time
            waitTime = ConfigurationApiConstants.defaultWaitTime;

            // An entry without properties returns the defaults without the preset check.
            if (positionItem.Properties == null)
                return;

            positionItem.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdPresetId, out presetId);
            // The preset id is lowercased before the lookup in the list from GetPresetList; a
            // blank id finds the entry that GetPresetList adds for no preset.
            presetId = presetId.ToLowerInvariant();
            if (!presetList.ContainsKey(presetId))
                throw new PropertyInvalidException("Preset not found", ConfigurationApiConstants.propertyIdPresetId);

            // An absent or non-integer Order leaves order at 0, because int.TryParse writes 0 when
            // it fails; only a parsed negative value is rejected.
            if (positionItem.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdOrder, out string orderValue))
                if (int.TryParse(orderValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out order))
                    if (order < 0)
                        throw new PropertyInvalidException("Order must be >= 0", ConfigurationApiConstants.propertyIdOrder);
            // An absent wait time keeps the default, but a present value that fails to parse
            // leaves waitTime at 0, since TryParse overwrites its out argument on failure.
            if (positionItem.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdWaitTime, out string waitTimeValue))
                if (int.TryParse(waitTimeValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out waitTime))
                    if (waitTime < 0)
                        throw new PropertyInvalidException("wait time must be >= 0", ConfigurationApiConstants.propertyIdWaitTime);

            // With only AllowDecimalPoint, a sign, exponent or thousands separator makes the parse
            // fail and leaves speed null; the accepted range is 0 to 1 inclusive, so "0.5" passes
            // and "1.5" is rejected.
            if (positionItem.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdSpeed, out string speedValue))
                if (double.TryParse(speedValue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double speedInner))
                {
                    if (speedInner < 0 || speedInner > 1)
                        throw new PropertyInvalidException("speed", ConfigurationApiConstants.propertyIdSpeed);
                    speed = speedInner;
                }
            // The transition is read under the literal key "TransitionTime" with no range check; a
            // value that fails to parse leaves it null.
            if (positionItem.Properties.TryGetPropertyValue("TransitionTime", out string transitionValue))
                if (int.TryParse(transitionValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int transitionInner))
                    transition = transitionInner;
        }

        /// <summary>
        /// Folder paths must sit under a Camera item, and both folder and item paths need a Guid
        /// id; failures are reported as PathInvalidException with the path text.
        /// </summary>
        static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "Camera", StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            if (!path.Id.IsGuid())
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
        }

        #endregion //Internal Support Methods

        #region Config API Internal Support Methods

        /// <summary>
        /// First phase of adding a profile: returns a form prefilled with defaults and a new Guid,
        /// so that id comes back in the filled form and becomes the profile id in
        /// AddPatrollingProfile.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddPatrollingProfile(IGeminiRequestContext requestContext, ConfigurationItem folderItem, ConfigurationItemPath folderPath, string methodId)
        {
            string cameraId = folderPath.Id;

            if (!folderPath.IsFolder)
                throw new NotSupportedException();

            // Only the camera's existence is checked here; the device itself is not loaded.
            if (!Device.DeviceExists(requestContext, cameraId))
                throw new ConfigurationFaultException.PathNotFoundException();

            ConfigurationItem retItem = new ConfigurationItem();

            retItem.ItemType = ConfigurationApiConstants.itemTypeInvokeInfo;
            retItem.UIHint = UIHints.DirectionVertical;
            retItem.ItemCategory = ItemCategories.Item;
            retItem.DisplayName = ConfigurationApiResources.MethodIdAddPatrollingProfile;
            // The form keeps the folder's paths, so the second call arrives at the same folder.
            retItem.ParentPath = folderItem.ParentPath;
            retItem.Path = folderItem.Path;
            retItem.MethodIds = new string[] { methodId };

            // The end preset choices are the camera's presets; leaving the end preset blank means
            // the profile gets no end position.
            retItem.Properties = new Property[]
            {
                GeneralPropertyDefinitions.GetNameProperty(ConfigurationApiResources.PatrollingProfileDefaultName),
                GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),
                GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.NewGuid()),
                PatrollingProfileDefinition.CustomizeTransitionsProperty(false),
                PatrollingProfileDefinition.InitSpeedProperty(ConfigurationApiConstants.defaultSpeed),
                PatrollingProfileDefinition.InitTransitionTimeProperty(ConfigurationApiConstants.defaultInitTransitionTime),
                PatrollingProfileDefinition.EndPresetIdProperty(string.Empty, GetPresetList(requestContext, cameraId)),
                PatrollingProfileDefinition.EndSpeedProperty(ConfigurationApiConstants.defaultSpeed),
                PatrollingProfileDefinition.EndTransitionTimeProperty(ConfigurationApiConstants.defaultInitTransitionTime)
            };

            // An empty child array marked as filled tells the client the form has no entries to
            // fetch.
            retItem.Children = new ConfigurationItem[] { };
            retItem.ChildrenFilled = true;

            return retItem;
        }

        /// <summary>
        /// Second phase of adding a profile: validates the filled form, checks that the name is
        /// unique on the camera, and creates a profile that has no entries yet.
        /// </summary>
        private static ConfigurationItem AddPatrollingProfile(IGeminiRequestContext requestContext, ConfigurationItem invokeInfoFolderItem, ConfigurationItemPath path)
        {
            var device = Device.QueryDeviceById(requestContext, path.Id);
            if (device == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            // The profile id is the Id property from the form, not a newly generated one.
            GetProfileProperties(invokeInfoFolderItem, out string name, out string description, out double speed, out int transition, out bool customizeTransitions, out Guid id, out string endPresetId, out double endSpeed, out int endTransition);

            // GetProfileProperties requires the Name property to exist; this check also rejects an
            // empty value.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Blank name not allowed");

            // check for existing name
            using (var patrollingComp = requestContext.CreatePatrollingProfileComponent())
            {
                // The name check covers only this camera's profiles and uses string.Equals, which
                // is ordinal and case-sensitive, so "Patrol" and "patrol" can both exist.
                PatrollingProfile[] existingProfiles = patrollingComp.QueryPatrollingProfiles(device.Id);
                foreach (PatrollingProfile existingProfile in existingProfiles)
                {
                    if (existingProfile.Name.Equals(name))
                        throw new ArgumentException("Duplicate name");
                }
            }

            // The new schema has no edges; entries are added later through AddPatrollingEntry.
            PatrollingSchema schema = ConstructSchema(id, speed, transition, customizeTransitions, endPresetId, endSpeed, endTransition);
            PatrollingProfile profile = new PatrollingProfile() { Name = name, Description = description, CameraDeviceId = device.Id, Id = id.ToString(), DefinitionXml = schema.ToXml() };

            // The item is built from the profile the create call returns.
            PatrollingProfile newProfile = PatrollingProfile.CreatePatrollingProfile(requestContext, profile);

            Dictionary<string, string> presetList = GetPresetList(requestContext, path.Id);

            ConfigurationItem retItem = ConstructPatrollingItem(path, newProfile, schema, presetList);

            return MethodTypesHelper.CreateInvokeResult(retItem, retItem.Path, ConfigurationApiConstants.propertyIdResult, ConfigurationApiConstants.propertyResultValueSuccess, true);
        }

        /// <summary>
        /// First phase of adding an entry: returns a form whose Order field is prefilled with the
        /// next free order.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddPatrollingEntry(IGeminiRequestContext requestContext, ConfigurationItem profileItem, ConfigurationItemPath profilePath, string methodId)
        {
            if (profilePath.IsFolder || profilePath.ItemType != ConfigurationApiConstants.itemTypePatrollingProfile)
                throw new NotSupportedException();

            // PrepareData resolves the profile from the item's Path and the camera from its
            // ParentPath.
            PrepareData(requestContext, profileItem, out ConfigurationItemPath parentPath, out PatrollingProfile profile, out PatrollingSchema schema);

            Dictionary<string, string> presetList = GetPresetList(requestContext, parentPath.Id);

            // Starting at -1 makes an empty profile offer order 0; with orders 0 and 3 the form
            // offers 4.
            int maxOrder = -1;
            foreach (PatrollingEdge edge in schema.Edges)
                if (edge.Order > maxOrder)
                    maxOrder = edge.Order;

            ConfigurationItem retItem = new ConfigurationItem();
            retItem.ItemType = ConfigurationApiConstants.itemTypeInvokeInfo;
            retItem.UIHint = UIHints.DirectionVertical;
            retItem.ItemCategory = ItemCategories.Item;
            retItem.DisplayName = ConfigurationApiResources.MethodIdAddPatrollingEntry;
            retItem.ParentPath = profileItem.ParentPath;
            retItem.Path = profileItem.Path;
            retItem.MethodIds = new string[] { methodId };
            retItem.Children = null;
            retItem.ChildrenFilled = true;

            List<Property> properties = new List<Property>();
            properties.Add(PatrollingProfileDefinition.OrderProperty(maxOrder + 1));
            properties.Add(PatrollingProfileDefinition.PresetIdProperty(string.Empty, presetList));
            properties.Add(PatrollingProfileDefinition.WaitTimeProperty(ConfigurationApiConstants.defaultWaitTime));
            // Speed and transition fields appear only when the profile customizes transitions;
            // otherwise AddPatrollingEntry falls back to the defaults.
            if (schema.ShowCustomizeTransitions)
            {
                properties.Add(PatrollingProfileDefinition.SpeedProperty(ConfigurationApiConstants.defaultSpeed));
                properties.Add(PatrollingProfileDefinition.TransitionTimeProperty(ConfigurationApiConstants.defaultInitTransitionTime));
            }

            retItem.Properties = properties.ToArray();

            return retItem;
        }

        /// <summary>
        /// Second phase of adding an entry: reads the filled form, appends the new edge to the
        /// stored schema and saves the profile.
        /// </summary>
        private static ConfigurationItem AddPatrollingEntry(IGeminiRequestContext requestContext, ConfigurationItem invokeInfoPatrollingItem)
        {
            PrepareData(requestContext, invokeInfoPatrollingItem, out ConfigurationItemPath parentPath, out PatrollingProfile profile, out PatrollingSchema schema);

            // Presets come from the schema's device, which PrepareData set from the item's parent
            // path.
            Dictionary<string, string> presetList = GetPresetList(requestContext, schema.DeviceId.ToString());

            // The entry's values are read from the form item itself, not from a child.
            GetPositionProperties(invokeInfoPatrollingItem, out string presetId, out int order, out int waitTime, out double? speed, out int? transition, presetList);

            PatrollingEdge node = new PatrollingEdge() { Order = order };
            node.StartPosition.Preset.Key = presetId;
            node.StartPosition.WaitTime = TimeSpan.FromSeconds(waitTime);

            // If not specified take the default speed
            if (speed == null)
                speed = ConfigurationApiConstants.defaultSpeed;
            // Take the default
            if (transition == null)
                // Same default as Initial
                transition = ConfigurationApiConstants.defaultInitTransitionTime;

            node.Transition.PanSpeed = speed.Value;
            node.Transition.TiltSpeed = speed.Value;
            node.Transition.ZoomSpeed = speed.Value;
            node.Transition.ExpectedTransitionTime = TimeSpan.FromSeconds(transition.Value);

            // Reject an order that already exists
            List<PatrollingEdge> newList = new List<PatrollingEdge>();
            // Existing edges are copied in their stored sequence and the new edge is appended last
            // without re-sorting, so orders 0, 2 plus a new 1 are stored as 0, 2, 1 and listed
            // that way by ConstructPatrollingItem.
            foreach (PatrollingEdge prev in schema.Edges)
            {
                if (prev.Order == order)
                    throw new PropertyInvalidException("Duplicate order", ConfigurationApiConstants.propertyIdOrder);

                newList.Add(prev);
            }

            newList.Add(node);

            schema.Edges = new System.Collections.ArrayList(newList);

            profile.DefinitionXml = schema.ToXml();

            // The profile updated in memory is the one saved, and the returned item is built from
            // that same object.
            PatrollingProfile.UpdatePatrollingProfile(requestContext, profile);

            ConfigurationItem newPatrollingItem = ConstructPatrollingItem(parentPath, profile, schema, presetList);

            return MethodTypesHelper.CreateInvokeResult(newPatrollingItem, newPatrollingItem.Path, ConfigurationApiConstants.propertyIdResult, ConfigurationApiConstants.propertyResultValueSuccess, true);
        }

        /// <summary>
        /// Loads the camera, profile and schema for an item, parsing the ids from the item's Path
        /// and ParentPath strings rather than from a request path; a missing camera or profile ends
        /// in PathNotFound.
        /// </summary>
        private static void PrepareData(IGeminiRequestContext requestContext, ConfigurationItem patrollingItem, out ConfigurationItemPath parentPath, out PatrollingProfile profile, out PatrollingSchema schema)
        {
            ConfigurationItemPath path = ConfigurationItemPath.CreatePath(patrollingItem.Path);
            parentPath = ConfigurationItemPath.CreatePath(patrollingItem.ParentPath);
            Device device = Device.QueryDeviceById(requestContext, parentPath.Id);
            if (device == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            profile = PatrollingProfile.QueryPatrollingProfiles(requestContext, new[] { path.Id })?.FirstOrDefault();
            if (profile == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            schema = new PatrollingSchema(new Guid(profile.Id)); // Need to set the id when loading the XML for the schema
            // The schema's device is taken from the camera found through the parent path.
            schema.DeviceId = new Guid(device.Id);
            schema.LoadXml(profile.DefinitionXml);
        }

        /// <summary>
        /// Builds a schema from profile-level values only: the initial transition, the customize
        /// flag, an empty edge list and an optional end position.
        /// </summary>
        private static PatrollingSchema ConstructSchema(Guid id, double speed, int transition, bool customizeTransitions, string endPresetId, double endSpeed, int endTransition)
        {
            var schema = new PatrollingSchema(id);
            // The single speed is applied to all three axes, and the transition is given in whole
            // seconds.
            schema.InitialTransition = new PatrollingTransition() { ExpectedTransitionTime = TimeSpan.FromSeconds(transition), PanSpeed = speed, TiltSpeed = speed, ZoomSpeed = speed };
            schema.ShowCustomizeTransitions = customizeTransitions;
            schema.Edges = new System.Collections.ArrayList();
            if (!string.IsNullOrEmpty(endPresetId))
            {
                // The end position is stored as an edge with order 0 and zero wait, holding the
                // end preset and its transition.
                schema.EndPosition = new PatrollingEdge() { Order = 0 };
                schema.EndPosition.StartPosition.Preset.Key = endPresetId;
                schema.EndPosition.StartPosition.WaitTime = TimeSpan.FromSeconds(0);
                schema.EndPosition.Transition.PanSpeed = endSpeed;
                schema.EndPosition.Transition.TiltSpeed = endSpeed;
                schema.EndPosition.Transition.ZoomSpeed = endSpeed;
                schema.EndPosition.Transition.ExpectedTransitionTime = TimeSpan.FromSeconds(endTransition);
            }
            else
            {
                // Without an end preset the schema has no end position, and
                // ConstructPatrollingItem then reports default end values.
                schema.EndPosition = null;
            }
            return schema;
        }

        /// <summary>
        /// Reads and checks the profile-level properties. Name, a Guid Id, an initial speed in (0,
        /// 1], an initial transition above 0 and a boolean customize flag are required, and
        /// Description is optional. End speed and transition are checked only when an end preset is
        /// given.
        /// </summary>
        private static void GetProfileProperties(ConfigurationItem item, out string name, out string description, out double speed, out int transition, out bool customizeTransitions, out Guid id, out string endPresetId, out double endSpeed, out int endTransition)
        {
            // A missing property array fails with ArgumentException rather than an error tied to
            // one property.
            if (item.Properties == null)
                throw new ArgumentException("No properties provided");

            if (!item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdName, out name))
                throw new PropertyInvalidException("Name property missing", ConfigurationApiConstants.propertyIdName);

            // A missing Id and one that is not a Guid are both reported against the Id property.
            if (!item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdId, out string idValue) || !Guid.TryParse(idValue, out id))
                throw new PropertyInvalidException("Id property missing or invalid", ConfigurationApiConstants.propertyIdId);

            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdDescription, out description);

            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdInitSpeed, out string initSpeed);
            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdInitTransitionTime, out string initTransition);
            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdCustomizeTransitions, out string customTransition);


            // An absent value fails TryParse, so a missing speed is rejected as well; "0.25" and
            // "1" pass, and "0" is rejected.
            if (!double.TryParse(initSpeed, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out speed) || speed <= 0 || speed > 1)
                throw new PropertyInvalidException("Not a double, or invalid range", ConfigurationApiConstants.propertyIdInitSpeed);
            // The transition is whole seconds, and 0 or a negative value is rejected.
            if (!int.TryParse(initTransition, NumberStyles.Integer, CultureInfo.InvariantCulture, out transition) || transition <= 0)
                throw new PropertyInvalidException("Not an valid transition value", ConfigurationApiConstants.propertyIdInitTransitionTime);
            // bool.TryParse accepts "true" and "false" in any letter case and rejects anything
            // else, including an absent value.
            if (!bool.TryParse(customTransition, out customizeTransitions))
                throw new PropertyInvalidException("Not a boolean value", ConfigurationApiConstants.propertyIdCustomizeTransitions);

            // get the end position
            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdEndPresetId, out endPresetId);
            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdEndSpeed, out string endSpeedString);
            item.Properties.TryGetPropertyValue(ConfigurationApiConstants.propertyIdEndTransitionTime, out string endTransitionString);

            // Without an end preset the end values are set to the defaults, so every out parameter
            // is assigned on both branches.
            if (!string.IsNullOrEmpty(endPresetId))
            {
                if (!double.TryParse(endSpeedString, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out endSpeed) || endSpeed <= 0 || endSpeed > 1)
                    throw new PropertyInvalidException("Not a double, or invalid range", ConfigurationApiConstants.propertyIdEndSpeed);
                if (!int.TryParse(endTransitionString, NumberStyles.Integer, CultureInfo.InvariantCulture, out endTransition) || endTransition <= 0)
                    throw new PropertyInvalidException("Not an valid transition value", ConfigurationApiConstants.propertyIdEndTransitionTime);
            }
            else
            {
                endSpeed = ConfigurationApiConstants.defaultSpeed;
                endTransition = ConfigurationApiConstants.defaultInitTransitionTime;
            }
        }

        /// <summary>
        /// First phase of removing a profile: returns a selection of the camera's profiles, keyed
        /// by each profile's item path text and shown by name.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemovePatrollingProfile(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ConfigurationItem folderItem, string methodId)
        {
            string cameraId = folderPath.Id;

            if (!folderPath.IsFolder)
                throw new NotSupportedException();

            if (!Device.DeviceExists(requestContext, cameraId))
                throw new ConfigurationFaultException.PathNotFoundException();

            Dictionary<string, string> selectionList = new Dictionary<string, string>();
            foreach (PatrollingProfile profile in PatrollingProfile.QueryPatrollingProfiles(requestContext, cameraId))
            {
                ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath(ConfigurationApiConstants.itemTypePatrollingProfile, profile.Id);
                selectionList.Add(itemPath.Text, profile.Name);
            }

            // The selection property id is given as a literal, next to resource strings for the
            // wizard title and the property label.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemovePatrollingProfile, "PropertyRemovePatrollingProfile", ConfigurationApiResources.PropertyRemovePatrollingProfile, folderItem, selectionList);
        }

        /// <summary>
        /// Second phase of removing a profile: deletes the profile chosen in the form; the folder
        /// path argument is used only in the error text.
        /// </summary>
        private static ConfigurationItem RemovePatrollingProfile(IGeminiRequestContext requestContext, ConfigurationItem invokeInfoFolderItem, ConfigurationItemPath path)
        {
            // The profile to delete is taken from the selection in the filled form.
            ConfigurationItemPath profilePath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(invokeInfoFolderItem);

            try
            {
                PatrollingProfile.DeletePatrollingProfile(requestContext, profilePath.Id);
            }
            catch (RemoveNonExistingPatrollingProfileException)
            {
                // A profile that no longer exists is reported against the folder path, and a
                // missing security object against the profile path.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(profilePath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(invokeInfoFolderItem);
        }

        /// <summary>
        /// First phase of removing an entry: returns a selection of the profile's entries, keyed by
        /// entry paths built from each entry's order.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemovePatrollingEntry(IGeminiRequestContext requestContext, ConfigurationItem profileItem, ConfigurationItemPath profilePath, string methodId)
        {
            if (profilePath.IsFolder || profilePath.ItemType != ConfigurationApiConstants.itemTypePatrollingProfile)
                throw new NotSupportedException();

            PrepareData(requestContext, profileItem, out ConfigurationItemPath parentPath, out PatrollingProfile profile, out PatrollingSchema schema);

            Dictionary<string, string> selectionList = new Dictionary<string, string>();
            foreach (PatrollingEdge edge in schema.Edges)
            {
                // The order serves as the entry id, so Dictionary.Add throws if two edges share an
                // order.
                ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath(ConfigurationApiConstants.itemTypePatrollingEntry, edge.Order.ToString(CultureInfo.InvariantCulture));
                selectionList.Add(itemPath.Text, string.Format(CultureInfo.InvariantCulture, "Order - {0}", edge.Order));
            }

            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemovePatrollingEntry, "WizardRemovePatrollingEntry", ConfigurationApiResources.PropertyRemovePatrollingEntry, profileItem, selectionList);
        }

        /// <summary>
        /// Second phase of removing an entry: drops the edge with the chosen order, renumbers the
        /// rest from 0 and saves the profile.
        /// </summary>
        private static ConfigurationItem RemovePatrollingEntry(IGeminiRequestContext requestContext, ConfigurationItem invokeInfoProfileItem)
        {
            PrepareData(requestContext, invokeInfoProfileItem, out ConfigurationItemPath parentPath, out PatrollingProfile profile, out PatrollingSchema schema);

            ConfigurationItemPath selectedEntryPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(invokeInfoProfileItem);

            // The selected entry id must parse as an integer; otherwise the entry is reported as
            // not found.
            if (!int.TryParse(selectedEntryPath.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out int orderToRemove))
                throw new ConfigurationFaultException.PathNotFoundException();

            bool didFind = false;
            // removing the node is best done by re-creating the list, so the "hole" in the order is filled
            List<PatrollingEdge> newList = new List<PatrollingEdge>();
            int newOrder = 0; // Start order from 0
            // Orders are reassigned by position in the stored list, not by their old values, so
            // orders 0, 1, 3 with 1 removed become 0 and 1.
            foreach (PatrollingEdge prev in schema.Edges)
            {
                if (prev.Order == orderToRemove)
                {
                    didFind = true;
                }
                else
                {
                    prev.Order = newOrder++;
                    newList.Add(prev);
                }
            }
            // When no edge has the chosen order, PathNotFound is raised before anything is saved.
            if (!didFind)
                throw new ConfigurationFaultException.PathNotFoundException();

            schema.Edges = new System.Collections.ArrayList(newList);

            profile.DefinitionXml = schema.ToXml();

            try
            {
                // A missing security object during the save is reported as PathNotFound for the
                // selected entry.
                PatrollingProfile.UpdatePatrollingProfile(requestContext, profile);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(selectedEntryPath.Text);
            }

            // Indicate success with "Result=Success"
            return MethodTypesHelper.CreateInvokeResult(invokeInfoProfileItem, invokeInfoProfileItem.Path, ConfigurationApiConstants.propertyIdResult, ConfigurationApiConstants.propertyResultValueSuccess, false);
        }

        /// <summary>
        /// Converts a profile and its parsed schema into a profile item; its settings become
        /// properties and each edge becomes a child entry, listed in the schema's edge sequence.
        /// </summary>
        private static ConfigurationItem ConstructPatrollingItem(ConfigurationItemPath parentPath, PatrollingProfile profile, PatrollingSchema schema, Dictionary<string, string> presetList)
        {
            // The item path uses schema.Id, which PrepareData and the read methods set from the
            // profile id and ValidateOrUpdateItemInternal sets from the path id.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(ConfigurationApiConstants.itemTypePatrollingProfile, schema.Id.ToString());

            ConfigurationItem profileItem = new ConfigurationItem()
            {
                ItemCategory = ItemCategories.Item,
                ItemType = ConfigurationApiConstants.itemTypePatrollingProfile,
                Path = path.Text,
                DisplayName = profile.Name,
                ParentPath = parentPath.Text,
                UIHint = UIHints.DirectionHorizontal,
                MethodIds = new string[] { ConfigurationApiConstants.methodIdAddPatrollingEntry, ConfigurationApiConstants.methodIdRemovePatrollingEntry },
                ChildrenFilled = true
            };

            List<Property> properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(profile.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(profile.Description));
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(profile.Id));
            properties.Add(PatrollingProfileDefinition.CustomizeTransitionsProperty(schema.ShowCustomizeTransitions));
            // PanSpeed stands for the single speed, since every write sets pan, tilt and zoom to
            // the same value.
            properties.Add(PatrollingProfileDefinition.InitSpeedProperty(schema.InitialTransition.PanSpeed));
            // The cast truncates any fractional seconds, so 2.9 seconds is reported as 2.
            properties.Add(PatrollingProfileDefinition.InitTransitionTimeProperty((int)schema.InitialTransition.ExpectedTransitionTime.TotalSeconds));
            // With no end position the preset key is null, and the end speed and time fall back to
            // the defaults.
            properties.Add(PatrollingProfileDefinition.EndPresetIdProperty(schema.EndPosition?.StartPosition?.Preset.Key, presetList));
            properties.Add(PatrollingProfileDefinition.EndSpeedProperty(schema.EndPosition?.Transition.PanSpeed ?? ConfigurationApiConstants.defaultSpeed));
            properties.Add(PatrollingProfileDefinition.EndTransitionTimeProperty(schema.EndPosition != null ? (int)schema.EndPosition.Transition.ExpectedTransitionTime.TotalSeconds : ConfigurationApiConstants.defaultInitTransitionTime));

            profileItem.Properties = properties.ToArray();

            List<ConfigurationItem> posConfigurationItems = new List<ConfigurationItem>();

            foreach (PatrollingEdge node in schema.Edges)
            {
                // Transitions are passed only when customization is on; otherwise entries show
                // only order, preset and wait time.
                posConfigurationItems.Add(ConvertToPatrollingEntryConfigurationItem(path, node.Order, node.StartPosition, schema.ShowCustomizeTransitions ? node.Transition : null, presetList));
            }

            profileItem.Children = posConfigurationItems.ToArray();

            return profileItem;
        }

        /// <summary>
        /// Builds the child item for one entry; its path id is the order, which
        /// RemovePatrollingEntry later parses back into an integer.
        /// </summary>
        private static ConfigurationItem ConvertToPatrollingEntryConfigurationItem(ConfigurationItemPath parentPath, int order, PatrollingPosition patrollingPosition, PatrollingTransition patrollingTransition, Dictionary<string, string> presetList)
        {
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(ConfigurationApiConstants.itemTypePatrollingEntry, order.ToString(CultureInfo.InvariantCulture));

            ConfigurationItem retItem = new ConfigurationItem()
            {
                ItemCategory = ItemCategories.ChildItem,
                ItemType = ConfigurationApiConstants.itemTypePatrollingEntry,
                ParentPath = parentPath.Text,
                Path = path.Text,
                DisplayName = ConfigurationApiResources.ItemTypePatrollingEntry,
                UIHint = UIHints.DirectionHorizontal,
                MethodIds = Array.Empty<string>(),
                ChildrenFilled = true,
                Children = null
            };

            List<Property> properties = new List<Property>();
            properties.Add(PatrollingProfileDefinition.OrderProperty(order));
            // A null position yields a null preset key and the default wait time.
            properties.Add(PatrollingProfileDefinition.PresetIdProperty(patrollingPosition?.Preset.Key, presetList));
            properties.Add(PatrollingProfileDefinition.WaitTimeProperty(patrollingPosition != null ? (int)patrollingPosition.WaitTime.TotalSeconds : ConfigurationApiConstants.defaultWaitTime));

            // Speed and transition time appear only when a transition was passed, which
            // ConstructPatrollingItem does only for profiles with customized transitions.
            if (patrollingTransition != null)
            {
                properties.Add(PatrollingProfileDefinition.SpeedProperty(patrollingTransition.PanSpeed));
                properties.Add(PatrollingProfileDefinition.TransitionTimeProperty((int)patrollingTransition.ExpectedTransitionTime.TotalSeconds));
            }

            retItem.Properties = properties.ToArray();

            return retItem;
        }
        /// <summary>
        /// Maps preset id text to preset name for one camera, with a first entry under an empty key
        /// for no preset; the map both checks preset ids and supplies choice lists, and
        /// Dictionary.Add throws on a repeated preset id.
        /// </summary>
        private static Dictionary<string, string> GetPresetList(IGeminiRequestContext requestContext, string cameraId)
        {
            Dictionary<string, string> retPresetList = new Dictionary<string, string>();
            retPresetList.Add(string.Empty, ConfigurationApiResources.PatrollingProfileNoPresetSelected);
            foreach (var ptzPreset in DevicePtzPresets.QueryPtzPresets(requestContext, cameraId))
                retPresetList.Add(ptzPreset.Id.ToString(), ptzPreset.Name);

            return retPresetList;
        }

        #endregion //Config API Internal Support Methods

    }
}
