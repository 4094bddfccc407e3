/*
 * Exposes time profiles through the configuration API. GetChildItems and GetItem read stored
 * profiles and turn them into configuration items, SetItem and ValidateItem apply or check edits,
 * and InvokeMethod runs the add and remove operations. A profile is either Calendar, whose
 * DefinitionXml holds a list of single, recurring and variance appointments, or Sunclock, whose
 * DefinitionXml holds a sun clock definition. Edits to an existing calendar profile follow one
 * round trip: load with GetTimeProfile, parse DefinitionXml into AppointmentDefinitions, change
 * the list, serialize it back and call TimeProfile.UpdateTimeProfile. InvokeMethod works in two
 * phases: an ordinary item gets back an info item describing the needed input, and a filled-in
 * info item runs the change.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using VideoOS.ConfigurationAPI;
    using static VideoOS.ConfigurationAPI.ConfigurationFaultException;
    using ConfigurationApiService = VideoOS.ConfigurationAPI;
    using Properties;
    using VideoOS.Management.Common;
    using VideoOS.Common.SharedTimeProfile;
    using TimeProfileType = VideoOS.Management.Server.TimeProfileType;

    /// <summary>
    /// Configuration API wrapper class for TimeProfile.
    /// </summary>
    [EntityName("ConfigAPITimeProfile")]
    [EntityName("ConfigAPITimeProfileFolder")]
    internal class TimeProfileConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Property keys read from incoming configuration items by the Get helpers and Fetch
        /// methods below; a key a client does not send counts as missing, and those helpers then
        /// throw ArgumentException.
        /// </summary>
        internal const string TimeProfileTypeKey = "TimeProfileType";
        internal const string AllDayEventKey = "AllDayEvent";
        internal const string StartDateTimeKey = "StartDateTime";
        /// <summary>
        /// Holds the start time an appointment had when it was read; ConvertToRootAppointment fills
        /// it from StartDateTime and UpdateAppointment matches on its ticks, so an entry can still
        /// be found after a client edits StartDateTime.
        /// </summary>
        internal const string OriginalStartDateTimeKey = "OriginalStartDateTime";
        internal const string EndDateTimeKey = "EndDateTime";
        internal const string SubjectKey = "Subject";
        /// <summary>
        /// Carries the RecurrenceId of a recurring appointment, or the RecurrenceId a variance
        /// belongs to; adds, updates and the variance fallback in FetchAppointmentVarience read it
        /// as a GUID.
        /// </summary>
        internal const string AppointmentRootIdKey = "AppointmentRootId";
        internal const string VarianceSubjectKey = "VarianceSubject";
        internal const string VarianceStartDateTimeKey = "VarianceStartDateTime";
        internal const string VarianceEndDateTimeKey = "VarianceEndDateTime";
        /// <summary>
        /// Plays the role of OriginalStartDateTimeKey for variances: UpdateAppointmentVariance
        /// finds the variance whose OriginalStartDate has the same ticks as this value.
        /// </summary>
        internal const string VarianceOriginalStartDateTimeKey = "VarianceOriginalStartDateTime";
        internal const string RecurrenceDescriptionKey = "RecurrenceDescription";
        internal const string RecurrenceOccurrenceDurationKey = "RecurrenceOccurrenceDuration";
        internal const string RecurrenceOccurrenceStartTimeKey = "RecurrenceOccurrenceStartTime";
        internal const string RecurrencePatternDayOfMonthKey = "RecurrencePatternDayOfMonth";
        internal const string RecurrencePatternDaysOfWeekKey = "RecurrencePatternDaysOfWeek";
        internal const string RecurrencePatternFrequencyKey = "RecurrencePatternFrequency";
        internal const string RecurrencePatternMonthOfYearKey = "RecurrencePatternMonthOfYear";
        internal const string RecurrencePatternOccurrenceOfDayInMonthKey = "RecurrencePatternOccurrenceOfDayInMonth";
        internal const string RecurrencePatternIntervalKey = "RecurrencePatternInterval";
        internal const string RecurrencePatternTypeKey = "RecurrencePatternType";
        internal const string RecurrenceRangeEndDateKey = "RecurrenceRangeEndDate";
        internal const string RecurrenceRangeStartDateKey = "RecurrenceRangeStartDate";
        internal const string RecurrenceRangeLimitKey = "RecurrenceRangeLimit";
        internal const string RecurrenceRangeMaxOccurrencesKey = "RecurrenceRangeMaxOccurrences";
        internal const string RecurrenceDurationKey = "RecurrenceDuration";
        internal const string VarianceDateKey = "VarianceDate";
        /// <summary>
        /// Sun clock keys read by ValidateSunClockProperties: sunrise and sunset with GetInt, the
        /// GPS coordinate and time zone with GetString.
        /// </summary>
        internal const string SunclockSunriseKey = "SunclockSunRise";
        internal const string SunclockSunsetKey = "SunclockSunSet";
        internal const string SunclockTimeZoneKey = "SunclockTimeZone";
        internal const string SunclockGPSCoordinateKey = "SunclockGPSCoordinate";

        /// <summary>
        /// Create or update a timeprofile
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="item">The item to create new or modify existing item</param>
        /// <param name="path">Path to the item to create or modify. This item matches the id in Properties</param>
        /// <param name="parentPath">The parent path item to create or modify</param>
        /// <returns></returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Null arguments throw before any lookup, and the folder check that follows means only
            // individual profile paths can be written.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            if (path.IsFolder)
                throw new NotSupportedException();

            // Both paths go through the same check: a folder path must have the system item as
            // parent, any other path must have an Id that passes IsGuid.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // Validate incoming
            var validateResult = ValidateItemInternal(requestContext, item, path, out var name, out var description, out var profileType);
            // A failed name, description or type check returns that result before anything is
            // loaded or written.
            if (!validateResult.ValidatedOk)
                return validateResult;

            // Get existing timeprofile
            var timeProfile = GetTimeProfile(requestContext, path);

            ConfigurationApiService.ConfigurationItem result;
            // For a Calendar profile the stored XML is parsed once, every child edits the parsed
            // list in place, and the list is serialized only after all children ran, so an
            // exception from any child leaves DefinitionXml unchanged and skips the update call.
            if (timeProfile.Type == TimeProfileType.Calendar)
            {
                var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);

                // Name and description come from the item for both profile types;
                // ValidateItemInternal already read them.
                timeProfile.Name = name;
                timeProfile.Description = description;

                // A null Children array means only name and description change. Children can only
                // modify appointments that already exist: none is added or removed here, and a
                // child whose key matches no entry is ignored without an error by the Update
                // methods.
                if (item.Children != null)
                {
                    foreach (var child in item.Children)
                    {
                        // The child's ItemType picks the matcher: root children match by original
                        // start ticks, recurring children by recurrence id, variances by the
                        // variance's original start ticks. Any other type throws
                        // ArgumentException, which SetItem does not catch.
                        switch (child.ItemType)
                        {
                            case ConfigurationItemTypes.TimeProfileAppointmentRootItemType:
                                UpdateAppointment(appointments, child);
                                break;
                            case ConfigurationItemTypes.TimeProfileAppointmentRecurItemType:
                                UpdateRecurringAppointment(appointments, child);
                                break;
                            case ConfigurationItemTypes.TimeProfileAppointmentVarianceItemType:
                                UpdateAppointmentVariance(appointments, child);
                                break;
                            default:
                                throw new ArgumentException("Unknown child itemtype:" + child.ItemType);
                        }
                    }
                }

                // Serializing the whole list replaces the stored definition; entries no child
                // named are written back as they were parsed.
                timeProfile.DefinitionXml = AppointmentConversions.Serialize(appointments);
            }
            else
            {
                // The sun clock fields are read again and a new definition is built, replacing the
                // stored XML entirely; an unknown time zone id or a definition the constructor
                // rejects returns a failed result before anything is saved. Missing or non-numeric
                // fields throw ArgumentException from the getters instead.
                var validateSunClock = ValidateSunClockProperties(item, out var definition);
                if (!validateSunClock.ValidatedOk)
                    return validateSunClock;

                timeProfile.Name = name;
                timeProfile.Description = description;

                timeProfile.DefinitionXml = definition.ToXml();
            }

            // The stored type is used to decide how to read the item. The profile's stored Type is
            // not changed here.
            TimeProfile.UpdateTimeProfile(requestContext, timeProfile);

            // The returned item is rebuilt from the saved profile with the caller's parentPath as
            // its parent, so its appointment children reflect the serialized result.
            result = ConvertToTimeProfileConfigurationItem(parentPath, timeProfile);

            validateResult = new ValidateResult {ValidatedOk = true, ResultItem = result};
            return validateResult;
        }

        /// <summary>
        /// Validate a configuration item. Depending on the tool this method can be used to do real time validation of properties as the value is entered by the end user 
        /// or it could be called as part of the SetItem method
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="item">The item to create new or modify existing item</param>
        /// <param name="path">Path to the item to create or modify. This item matches the id in Properties</param>
        /// <param name="parentPath">The parent path item create or modify</param>
        /// <returns></returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Same argument and path checks as SetItem; nothing in this method writes to the
            // store.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            if (path.IsFolder)
                throw new NotSupportedException();

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // Check if exists
            GetTimeProfile(requestContext, path);

            // Validate incoming
            var validateResult = ValidateItemInternal(requestContext, item, path, out _, out _, out var profileType);
            if (!validateResult.ValidatedOk)
                return validateResult;

            // Unlike SetItem, the branch follows the TimeProfileType sent in the item, so a
            // Sunclock item aimed at a stored Calendar profile is checked against the sun clock
            // rules.
            if (profileType == TimeProfileType.Calendar)
            {
                if (item.Children != null)
                {
                    foreach (var child in item.Children)
                    {
                        // Each child is parsed with the Fetch method for its type and the values
                        // are discarded; only the parse errors and the start-before-end checks
                        // matter, and the first failing child ends validation.
                        try
                        {
                            switch (child.ItemType)
                            {
                                case ConfigurationItemTypes.TimeProfileAppointmentRootItemType:
                                    FetchAppointment(child, out _, out _, out _, out _);
                                    break;
                                case ConfigurationItemTypes.TimeProfileAppointmentRecurItemType:
                                    FetchRecurringAppointment(child, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _);
                                    break;
                                case ConfigurationItemTypes.TimeProfileAppointmentVarianceItemType:
                                    FetchAppointmentVarience(child, out _, out _, out _, out _, out _);
                                    break;
                                default:
                                    throw new ArgumentException("Unknown child itemtype:" + child.ItemType);
                            }
                        }
                        catch (Exception err) when (err is ArgumentNullException || err is ArgumentException)
                        {
                            // Argument errors from a child become a ValidateResult built against
                            // that child's properties; when ErrorHelper cannot build one the
                            // original exception is rethrown. Other exception types, such as
                            // FormatException from the Guid constructor in
                            // FetchAppointmentVarience, pass through this filter.
                            validateResult = ErrorHelper.CreateValidateResult(err, child.Properties);
                            if (validateResult != null)
                                return validateResult;
                            throw;
                        }
                    }
                }
            }
            else
            {
                // The built definition is discarded; only the outcome matters here.
                var validateSunClock = ValidateSunClockProperties(item, out _);
                if (!validateSunClock.ValidatedOk)
                    return validateSunClock;
            }

            // On success this is the result from ValidateItemInternal, whose ResultItem is the
            // incoming item unchanged.
            return validateResult;
        }

        /// <summary>
        /// Validates the given configuration item properties and return name, description and profiletype.
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="item">Configuration item with properties</param>
        /// <param name="path">The given path of item</param>
        /// <param name="name">Output name of the item</param>
        /// <param name="description">Output description of the item</param>
        /// <param name="profileType">Output type of the profile</param>
        /// <returns>Validation result</returns>
        private ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, out string name, out string description, out TimeProfileType profileType)
        {
            // Guards on its own, although both callers have already rejected folder paths.
            if (path.IsFolder)
                throw new NotSupportedException();

            // Missing Properties throws rather than producing a ValidateResult; everything below
            // reads from this array.
            if (item.Properties == null)
                throw new ArgumentNullException("item.Properties", "Cannot be null");

            // Defaults for the out parameters; the TryGetPropertyValue calls below then assign
            // them.
            name = "";
            description = "";

            try
            {
                item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.NamePropertyKey, out name);
                item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.DescriptionPropertyKey, out description);

                // The type text must equal the member name as ToString prints it, compared with
                // ordinal string equality, so only "Calendar" or "Sunclock" in that exact case
                // pass; anything else throws and the catch turns it into a failed result.
                item.Properties.TryGetPropertyValue(TimeProfileTypeKey, out string profileTypeAsString);
                if (profileTypeAsString == TimeProfileType.Calendar.ToString())
                    profileType = TimeProfileType.Calendar;
                else if (profileTypeAsString == TimeProfileType.Sunclock.ToString())
                    profileType = TimeProfileType.Sunclock;
                else
                    throw new ArgumentException("Invalid TimeProfileType");

                // Success echoes the incoming item back as ResultItem.
                var result = new ValidateResult {ValidatedOk = true, ResultItem = item};
                return result;
            }
            catch (ArgumentException ex)
            {
                // ErrorHelper maps the exception onto the item's properties. profileType is set to
                // Calendar because an out parameter must be assigned before a normal return; both
                // callers return early on a failed result and never use it. When ErrorHelper
                // returns null the exception is rethrown unchanged.
                var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                profileType = TimeProfileType.Calendar;
                if (result != null)
                    return result;
                throw;
            }
        }

        /// <summary>
        /// This function is called to query the instances of this type under the given path. 
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="path">Perform query on the subitems under this path.</param>
        /// <returns>The direct descendants of path given</returns>
        public ConfigurationApiService.ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Argument and path checks come first, so a non-folder path still needs an Id that
            // passes IsGuid even though it only yields an empty array.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // Only the folder has children here. Appointments are not returned as separate
            // children of a profile path; ConvertToTimeProfileConfigurationItem embeds them in
            // each profile item's Children.
            if (path.IsFolder)
            {
                // Get the timeprofiles depending on the rights
                var allIds = TimeProfile.QueryTimeProfileIds(requestContext);
                // Loads the profiles for all returned ids in one call; each is then converted with
                // the folder path as its parent, which parses every calendar profile's XML.
                var timeProfiles = TimeProfile.QueryTimeProfiles(requestContext, allIds);

                // Then use toConfigItem to convert from timeprofile instance to a configurationitem
                var configItems = new List<ConfigurationApiService.ConfigurationItem>();
                foreach (var curTimeProfile in timeProfiles)
                {
                    configItems.Add(ConvertToTimeProfileConfigurationItem(path, curTimeProfile));
                }

                return configItems.ToArray();
            }
            else
            {
                return new ConfigurationApiService.ConfigurationItem[0];
            }
        }

        /// <summary>
        /// Get one configuration item. This function is called to query one item 
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="path">Fetch a single item from this path</param>
        /// <returns>The single item at the given path</returns>
        public ConfigurationApiService.ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // A folder path returns a folder item under the system path without reading the store.
            if (path.IsFolder)
                return GroupConfigurationItemFactory.CreateFolderItem("TimeProfileFolder", ConfigurationItemPath.CreateSystemPath());

            // Throws PathNotFoundException when no profile has this Id.
            var tp = GetTimeProfile(requestContext, path);

            // GetItem receives no parent path, so the parent is built here as TimeProfileFolder
            // under the system path.
            var parentPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "TimeProfileFolder");

            return ConvertToTimeProfileConfigurationItem(parentPathBuilder.CreatePath(), tp);
        }

        /// <summary>
        /// The exceution of a method on path. 
        /// Here we define methods: Add timeprofile, Delete timeprofile etc
        /// </summary>
        /// <param name="requestContext">Gemini request context</param>
        /// <param name="item">The item that has been filled with result from getallitemproperties</param>
        /// <param name="path">The item path to do things on.</param>
        /// <param name="parentPath">The parent path files.</param>
        /// <param name="method">The method, see methodids list</param>
        /// <returns>Return 2 kind of items, it returns the item itself if the Item didn't change. If the method changes the server configuration such as add timeprofile, then the new added item is returned.</returns>
        public ConfigurationApiService.ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            // Checks requestContext, item and path before the method id is looked at.
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // The requested method must be one the item itself advertises; profile items get
            // theirs from ConvertToTimeProfileConfigurationItem (the four appointment methods for
            // Calendar, none for Sunclock), so an appointment method on a Sunclock profile fails
            // here.
            if (!item.MethodIds.Contains(method))
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "Invalid MethodId {0} on ItemType: {1}",
                    method,
                    item.ItemType),
                    nameof(method));

            // Selects the phase. Example: a client invokes AddAppointment on a profile item and
            // receives the info item with default start, end and subject; it edits those and
            // invokes AddAppointment again with that info item, which runs AddAppointment. Info
            // items list only their own method in MethodIds, which lets the second call pass the
            // check above.
            var isInfoRequest = string.Equals(item.ItemType, ConfigurationItemTypes.InvokeInfoItemType, StringComparison.Ordinal);

            // Check all methods (except add Timeprofile) that timeprofile exists
            if (!isInfoRequest && path.ItemType == "TimeProfile")
            {
                // Throws PathNotFoundException before info is built for a missing profile; folder
                // paths skip this check.
                GetTimeProfile(requestContext, path);
            }

            // Call appropriate method
            switch (method)
            {
                // Each case calls the executor for a filled-in info item and the info builder
                // otherwise. The remove-profile info lists profiles through GetChildItems, which
                // returns them only when path is the folder.
                case MethodTypes.AddTimeProfile:
                    return isInfoRequest ? AddTimeProfile(requestContext, item, path) : CreateInvokeInfoAddTimeProfile(item, method);
                case MethodTypes.RemoveTimeProfile:
                    return isInfoRequest ? RemoveTimeProfile(requestContext, item, path) : CreateInvokeInfoRemoveTimeProfile(item, GetChildItems(requestContext, path), method);
                case MethodTypes.AddAppointment:
                    return isInfoRequest ? AddAppointment(requestContext, item, path) : CreateInvokeInfoAddAppointment(item, method);
                case MethodTypes.RemoveAppointment:
                    return isInfoRequest ? RemoveAppointment(requestContext, item, path) : CreateInvokeInfoRemoveAppointment(requestContext, item, path, method);
                case MethodTypes.AddRecurringAppointment:
                    return isInfoRequest ? AddRecurringAppointment(requestContext, item, path) : CreateInvokeInfoAddRecurringAppointment(item, method);
                case MethodTypes.RemoveRecurringAppointment:
                    return isInfoRequest ? RemoveRecurringAppointment(requestContext, item, path) : CreateInvokeInfoRemoveRecurringAppointment(requestContext, item, path, method);
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        /// <summary>
        /// Creates the information required to add a timeprofile.
        /// </summary>
        /// <param name="item">The configuration item for the invoke request.</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The requested info</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoAddTimeProfile(ConfigurationApiService.ConfigurationItem item, string methodId)
        {
            // Reuses the caller's paths and offers an empty name and description with Calendar
            // preselected; AddTimeProfile later reads these same three properties.
            var result = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddTimeProfile,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new Property[]
                {
                    GeneralPropertyDefinitions.GetNameProperty(string.Empty, true),
                    GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty, true),
                    TimeProfilePropertyDefinition.TimeProfileTypeProperty(TimeProfileType.Calendar, true),
                },
            };

            return result;
        }

        /// <summary>
        /// Creates the information required to add an appointment.
        /// </summary>
        /// <param name="item">The configuration item for the invoke request.</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The requested info</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoAddAppointment(ConfigurationApiService.ConfigurationItem item, string methodId)
        {
            // Offers an appointment that starts and ends at the server's local current time, not
            // all-day, with a fixed subject; equal start and end pass the ordering check in
            // FetchAppointment.
            var result = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddAppointment,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new Property[]
                {
                    TimeProfilePropertyDefinition.AllDayEventProperty(false, true),
                    TimeProfilePropertyDefinition.StartDateTimeProperty(DateTime.Now, true),
                    TimeProfilePropertyDefinition.EndDateTimeProperty(DateTime.Now, true),
                    TimeProfilePropertyDefinition.SubjectProperty("Selected time", true),
                }
            };

            return result;
        }

        /// <summary>
        /// Creates the information required to add a recurring appointment.
        /// </summary>
        /// <param name="item">The configuration item for the invoke request.</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The requested info</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoAddRecurringAppointment(ConfigurationApiService.ConfigurationItem item, string methodId)
        {
            var result = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddRecurringAppointment,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId }
            };

            // One local timestamp seeds the occurrence start, the day and month fields and both
            // range dates, so they agree; with range start equal to range end the defaults pass
            // the range check in FetchRecurringAppointment.
            var startTime = DateTime.Now;
            // A new root id is generated on every info request, and AddRecurringAppointment stores
            // the id sent back in the filled-in item as RecurrenceId. Other defaults: a one-hour
            // occurrence, Daily frequency, interval 1, days-of-week value 31, Weekly pattern type,
            // no range limit and at most 10 occurrences.
            var properties = new List<Property>
            {
                TimeProfilePropertyDefinition.AppointmentRootIdProperty(Guid.NewGuid()),
                TimeProfilePropertyDefinition.SubjectProperty("Selected time", true),
                TimeProfilePropertyDefinition.RecurrenceOccurrenceStartTimeProperty(startTime),
                TimeProfilePropertyDefinition.RecurrenceOccurrenceDurationProperty(TimeSpan.FromHours(1)),
                TimeProfilePropertyDefinition.RecurrencePatternFrequencyProperty(RecurrencePatternFrequencyType.Daily),
                TimeProfilePropertyDefinition.RecurrencePatternIntervalProperty(1),
                TimeProfilePropertyDefinition.RecurrencePatternDaysOfWeekProperty(31),
                TimeProfilePropertyDefinition.RecurrencePatternDayOfMonthProperty(startTime.Day),
                TimeProfilePropertyDefinition.RecurrencePatternMonthOfYearProperty(startTime.Month),
                TimeProfilePropertyDefinition.RecurrencePatternOccurrenceOfDayInMonthProperty(PatternOccurrenceOfDayInMonthType.OnDay),
                TimeProfilePropertyDefinition.RecurrencePatternTypeProperty(PatternType.Weekly),
                TimeProfilePropertyDefinition.RecurrenceRangeStartDateProperty(startTime),
                TimeProfilePropertyDefinition.RecurrenceRangeEndDateProperty(startTime),
                TimeProfilePropertyDefinition.RecurrenceRangeLimitProperty(RangeLimit.NoLimit),
                TimeProfilePropertyDefinition.RecurrenceRangeMaxOccurrencesProperty(10),
            };
            result.Properties = properties.ToArray();
            return result;
        }

        /// <summary>
        /// Creates the information required to remove a Timeprofile
        /// </summary>
        /// <param name="item">The item to build from</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The info about how to remove a timeprofile</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoRemoveTimeProfile(ConfigurationApiService.ConfigurationItem item, ConfigurationApiService.ConfigurationItem[] members, string methodId)
        {
            // Builds a selection list from the given member items; RemoveTimeProfile turns the
            // chosen entry back into a path with GetInvokeMemberItemSelectionPath.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                ConfigurationApiResources.WizardRemoveTimeProfile,
                nameof(ConfigurationApiResources.PropertyRemoveTimeProfile),
                ConfigurationApiResources.PropertyRemoveTimeProfile,
                item,
                members);
        }

        /// <summary>
        /// Creates the information required to remove an appointment.
        /// </summary>
        /// <param name="item">The item to build from</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The info about how to remove an appointment</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoRemoveAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // Lists only single appointments, keyed so RemoveAppointment can find them again; each
            // value is the subject shown for selection.
            var timeProfile = GetTimeProfile(requestContext, path);
            var appointmentDictionary = new Dictionary<string, string>();
            var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            // Counts only entries that enter the list, matching matchCounter in RemoveAppointment,
            // which also skips recurring and variance entries.
            var iCounter = 1;
            foreach (var appointment in appointments.Appointments)
            {
                // Recurring appointments & Variances have their own delete methods
                if (appointment.AppointmentRecurrence == null &&
                    appointment.Variance == null)
                {
                    // Invariant formatting keeps the ticks parsable by long.TryParse. Example:
                    // single appointments starting at ticks 500 and 700 with a recurring one
                    // between them give the keys "500-1" and "700-2".
                    var key = appointment.StartDateTime.Ticks.ToString(CultureInfo.InvariantCulture);
                    var keyName = key;
                    // The counter keeps keys distinct when two single appointments share a start
                    // time, which a ticks-only key would collide on in Dictionary.Add.
                    keyName = FormattableString.Invariant($"{key}-{iCounter++}");
                    appointmentDictionary.Add(keyName, appointment.Subject);
                }
            }
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                ConfigurationApiResources.WizardRemoveAppointment,
                nameof(ConfigurationApiResources.WizardRemoveAppointment),
                ConfigurationApiResources.PropertyRemoveAppointment,
                item,
                appointmentDictionary);
        }

        /// <summary>
        /// Creates the information required to remove a recurring appointment.
        /// </summary>
        /// <param name="item">The item to build from</param>
        /// <param name="methodId">The method id for the property</param>
        /// <returns>The info about how to remove a recurring appointment</returns>
        private static ConfigurationApiService.ConfigurationItem CreateInvokeInfoRemoveRecurringAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // Lists recurring appointments keyed by the RecurrenceId string with the subject as
            // display value; RemoveRecurringAppointment parses the chosen key back with
            // Guid.TryParse.
            var timeProfile = GetTimeProfile(requestContext, path);
            var appointmentDictionary = new Dictionary<string, string>();
            var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            foreach (var appointment in appointments.Appointments)
            {
                // Recurring appointments & Variances have their own delete methods
                if (appointment.AppointmentRecurrence != null &&
                    appointment.Variance == null)
                {
                    // Two recurring entries with the same RecurrenceId would make Dictionary.Add
                    // throw ArgumentException, so ids must be distinct within one profile for this
                    // listing to work.
                    appointmentDictionary.Add(appointment.AppointmentRecurrence.RecurrenceId.ToString(), appointment.Subject);
                }
            }
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                ConfigurationApiResources.WizardRemoveRecurringAppointment,
                nameof(ConfigurationApiResources.WizardRemoveRecurringAppointment),
                ConfigurationApiResources.PropertyRemoveRecurringAppointment,
                item,
                appointmentDictionary);
        }

        /// <summary>
        /// Eexcute the add timeprofile method.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>An configuration item</returns>
        private static ConfigurationApiService.ConfigurationItem AddTimeProfile(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // New profiles are only added on a path whose parent is the system item, such as the
            // folder path.
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.SystemItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            if (item.Properties == null)
            {
                throw new ArgumentNullException(nameof(item.Properties));
            }

            // Reads the same three properties the add-profile info item offered.
            item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.NamePropertyKey, out string name);
            item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.DescriptionPropertyKey, out string description);
            item.Properties.TryGetPropertyValue(TimeProfileTypeKey, out string profileType);

            // Enum.TryParse accepts the member names in their exact case and also numeric text;
            // text that fails to parse throws. Any parsed value other than Calendar gets a sun
            // clock definition below.
            if (!Enum.TryParse(profileType, out TimeProfileType type))
            {
                throw new ArgumentException("Invalid TimeProfileType");
            }
            // The name is checked after the type, so an item with both wrong reports the type.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is blank");
            }

            // New profiles start empty: a Calendar gets a serialized empty appointment list, any
            // other type a default sun clock definition.
            string definitionXml;
            if (type == TimeProfileType.Calendar)
            {
                definitionXml = AppointmentConversions.Serialize(new AppointmentDefinitions());
            }
            else
            {
                definitionXml = new SunClockTimeProfileDefinition().ToXml();
            }

            // A fresh GUID string becomes the Id, which is what ThrowIfPathInvalid later requires
            // of profile paths; CreatedDate is in UTC.
            var tp = new TimeProfile
                     {
                         CreatedDate = DateTime.UtcNow,
                         DefinitionXml = definitionXml,
                         Description = description,
                         Id = Guid.NewGuid().ToString(),
                         Name = name,
                         Type = type,
                     };
            
            // The object returned by CreateTimeProfile is converted, not the local one, with the
            // add path as its parent.
            var newTp = TimeProfile.CreateTimeProfile(requestContext, tp);
            var newItem = ConvertToTimeProfileConfigurationItem(path, newTp);
            return MethodTypesHelper.CreateInvokeResult(newItem, newItem.Path, MethodTypes.Result, MethodTypes.Success, true);
        }

        /// <summary>
        /// Eexcute the add appointment method.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>An configuration item</returns>
        private static ConfigurationApiService.ConfigurationItem AddAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // Appointments are added only on a profile path; the folder and other item types are
            // rejected.
            if (!string.Equals(path.ItemType, "TimeProfile", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid item. Path: " + path.Text);
            }

            if (item.Properties == null)
            {
                throw new ArgumentNullException(nameof(item.Properties));
            }

            // The item is parsed before the profile is loaded, so malformed input throws
            // ArgumentException without touching the store; the subject may be absent.
            FetchAppointment(item, out bool allday, out var start, out var end, out var subject);

            var timeProfile = GetTimeProfile(requestContext, path);
            
            // Update timeprofile with new appointment
            var apps = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            // The new single appointment goes to the end of the list, so it gets the highest
            // counter in the next removal listing.
            apps.Appointments.Add(new AppointmentDefinition {StartDateTime = start, EndDateTime = end, AllDayEvent = allday, Subject = subject});
            var definitionXml = AppointmentConversions.Serialize(apps);

            // LastModified is set in UTC together with the new definition before the update.
            timeProfile.LastModified = DateTime.UtcNow;
            timeProfile.DefinitionXml = definitionXml;

            TimeProfile.UpdateTimeProfile(requestContext, timeProfile);
            
            var newItem = ConvertToTimeProfileConfigurationItem(path, timeProfile);
            return MethodTypesHelper.CreateInvokeResult(newItem, newItem.Path, MethodTypes.Result, MethodTypes.Success, true);
        }

        /// <summary>
        /// Eexcute the add recurring appointment method.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>An configuration item</returns>
        private static ConfigurationApiService.ConfigurationItem AddRecurringAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ItemType, "TimeProfile", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid item. Path: " + path.Text);
            }

            if (item.Properties == null)
            {
                throw new ArgumentNullException(nameof(item.Properties));
            }

            // All fifteen recurrence fields must be present and parseable, and the range start may
            // not be after the range end; parsing happens before the profile is loaded.
            FetchRecurringAppointment(item,
                                      out var recurrenceId, out var subject, out var occurrenceDuration, out var occurrenceStartTime,
                                      out var patternFrequency, out var patternDaysOfWeek, out var patternDayOfMonth,
                                      out var patternMonthOfYear, out var patternOccurrenceOfDayInMonth, out var patternInterval,
                                      out var patternType,
                                      out var rangeStartTime, out var rangeEndTime, out var rangeLimit, out var maxOccurrences);

            var timeProfile = GetTimeProfile(requestContext, path);

            // Update timeprofile with new recurring appointment
            var apps = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            // The appointment's own start and end span one occurrence: an occurrence start of
            // 09:00 with a duration of 01:00 gives an end of 10:00. Duration and
            // OccurrenceDuration both receive the occurrence duration, and Description is stored
            // empty.
            apps.Appointments.Add(new AppointmentDefinition
                                      {
                                          AllDayEvent = false,
                                          StartDateTime = occurrenceStartTime,
                                          EndDateTime = occurrenceStartTime + occurrenceDuration,
                                          Subject = subject,
                                          AppointmentRecurrence = new AppointmentRecurrenceDefinition
                                                                  {
                                                                      Description = string.Empty,
                                                                      Duration = occurrenceDuration,
                                                                      OccurrenceDuration = occurrenceDuration,
                                                                      OccurrenceStartTime = occurrenceStartTime,
                                                                      PatternDayOfMonth = patternDayOfMonth,
                                                                      PatternDaysOfWeek = patternDaysOfWeek,
                                                                      PatternFrequency = patternFrequency,
                                                                      PatternInterval = patternInterval,
                                                                      PatternMonthOfYear = patternMonthOfYear,
                                                                      PatternOccurrenceOfDayInMonth = patternOccurrenceOfDayInMonth,
                                                                      PatternType = patternType,
                                                                      RangeEndDate = rangeEndTime,
                                                                      RangeLimit = rangeLimit,
                                                                      RangeMaxOccurrences = maxOccurrences,
                                                                      RangeStartDate = rangeStartTime,
                                                                      RecurrenceId = recurrenceId,
                                                                  },
                                      });

            var definitionXml = AppointmentConversions.Serialize(apps);

            timeProfile.LastModified = DateTime.UtcNow;
            timeProfile.DefinitionXml = definitionXml;

            TimeProfile.UpdateTimeProfile(requestContext, timeProfile);
            
            var newItem = ConvertToTimeProfileConfigurationItem(path, timeProfile);
            return MethodTypesHelper.CreateInvokeResult(newItem, newItem.Path, MethodTypes.Result, MethodTypes.Success, true);
        }

        /// <summary>
        /// Removes from a specific configuration item path (typically minus one configuration api layer)
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>The invoke result</returns>
        private static ConfigurationApiService.ConfigurationItem RemoveTimeProfile(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // Removal, like adding, is only accepted on a path whose parent is the system item.
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.SystemItemType, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The profile to delete comes from the selection in the filled-in info item, not from
            // path.
            var deletePath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                // A store report that the profile does not exist is rethrown as
                // PathNotFoundException for the selected path.
                TimeProfile.DeleteTimeProfile(requestContext, deletePath.Id);
            }
            catch (RemoveNonExistingTimeProfileException)
            {
                throw new ConfigurationApiService.ConfigurationFaultException.PathNotFoundException(deletePath.Text);
            }

            // The result carries the item without its properties and children, since the profile
            // is gone.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Removes an appointment.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>The invoke result</returns>
        private static ConfigurationApiService.ConfigurationItem RemoveAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // Appointments are removed only through a profile path.
            if (!string.Equals(path.ItemType, "TimeProfile", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The selection key from CreateInvokeInfoRemoveAppointment is split on '-'; a key
            // without a dash gets index 0, meaning the first single appointment with those ticks.
            // A non-numeric index part makes int.Parse throw FormatException.
            var selection = MethodTypesHelper.GetItemSelectionPropertyValue(item).Split('-');
            int index = 0;
            long ticks;
            if(selection.Length == 1)
            {
                index = 0;
            }
            else
            {
                index = int.Parse(selection[1], CultureInfo.InvariantCulture);
            }
            // A non-numeric ticks part throws ArgumentException before the profile is loaded.
            if (!long.TryParse(selection[0], out ticks))
            {
                throw new ArgumentException("Invalid selection");
            }

            var timeProfile = GetTimeProfile(requestContext, path);
            // Update timeprofile with removal of appointment
            bool found = false;
            // Counts single appointments in list order the same way the listing did. Example: with
            // keys "500-1" and "700-2", selecting "700-2" passes the first single appointment
            // (counter 1, ticks differ), skips the recurring one and removes the second (counter
            // 2, ticks 700).
            int matchCounter = 0;
            var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            foreach (var appointment in appointments.Appointments)
            {
                // Only single appointments are numbered in the selection list
                if (appointment.AppointmentRecurrence != null || appointment.Variance != null)
                {
                    continue;
                }

                matchCounter++;
                if (appointment.StartDateTime.Ticks == ticks)
                {
                    // With an index, ticks and position must both agree, so a key whose entry has
                    // moved since the listing fails; with index 0 the first single appointment
                    // with those ticks is taken.
                    if (index == 0 || index == matchCounter)
                    {
                        // Removing inside the foreach is followed at once by break, so enumeration
                        // never continues over the changed list.
                        appointments.Appointments.Remove(appointment);
                        found = true;
                        break;
                    }
                }
            }

            // No match throws ArgumentException and leaves the stored profile unchanged.
            if (!found)
            {
                throw new ArgumentException("Invalid selection");
            }

            timeProfile.DefinitionXml = AppointmentConversions.Serialize(appointments);
            TimeProfile.UpdateTimeProfile(requestContext, timeProfile);
            // The result is built from the incoming item and path, not from a reloaded profile.
            return MethodTypesHelper.CreateInvokeResult(item, path.Text, MethodTypes.Result, MethodTypes.Success, true);
        }

        /// <summary>
        /// Removes a recurring appointment.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>The invoke result</returns>
        private static ConfigurationApiService.ConfigurationItem RemoveRecurringAppointment(IGeminiRequestContext requestContext, ConfigurationApiService.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ItemType, "TimeProfile", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The selection must parse as a GUID; it is the RecurrenceId key listed by
            // CreateInvokeInfoRemoveRecurringAppointment.
            if (!Guid.TryParse(MethodTypesHelper.GetItemSelectionPropertyValue(item), out var appointmentRootId))
            {
                throw new ArgumentException("Invalid selection");
            }

            var timeProfile = GetTimeProfile(requestContext, path);
            // Update timeprofile with removal of appointment
            var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
            // Records the id of the removed recurring appointment for the variance pass below.
            var recurrenceId = Guid.Empty;
            // Removes the first recurring appointment with the selected id; break stops the
            // foreach after the list changed. When none matches, nothing is removed here and no
            // exception is thrown.
            foreach (var appointment in appointments.Appointments)
            {
                if (appointment.AppointmentRecurrence != null &&
                    appointment.AppointmentRecurrence.RecurrenceId == appointmentRootId)
                {
                    recurrenceId = appointment.AppointmentRecurrence.RecurrenceId;
                    appointments.Appointments.Remove(appointment);
                    break;
                }
            }

            // Removes at most one variance, the first whose RecurrenceId equals the recorded id,
            // again breaking right after the removal.
            foreach (var appointment in appointments.Appointments)
            {
                if (appointment.Variance != null &&
                    appointment.Variance.RecurrenceId == recurrenceId)
                {
                    appointments.Appointments.Remove(appointment);
                    break;
                }
            }

            timeProfile.DefinitionXml = AppointmentConversions.Serialize(appointments);
            TimeProfile.UpdateTimeProfile(requestContext, timeProfile);
            return MethodTypesHelper.CreateInvokeResult(item, path.Text, MethodTypes.Result, MethodTypes.Success, false);
        }

        #region Internal private functions

        /// <summary>
        /// Verifies the given path is valid
        /// </summary>
        /// <param name="path">Given path, /</param>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // Folder paths must have the system item as parent; any other path must have an Id
            // that passes IsGuid. The item type is not checked here.
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.SystemItemType, StringComparison.Ordinal))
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
        /// Creates a new Configuration items with item type TimeProfile 
        /// </summary>
        /// <param name="parentPath">The parentpath</param>
        /// <param name="timeProfile">The given timeprofile</param>
        /// <returns>A configuration item of type TimeProfile</returns>
        private static ConfigurationApiService.ConfigurationItem ConvertToTimeProfileConfigurationItem(ConfigurationItemPath parentPath, TimeProfile timeProfile)
        {
            // The item path is built from the stored Id, so it round-trips through GetTimeProfile,
            // which looks up path.Id.
            var item = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = "TimeProfile",
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = timeProfile.Name,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateItemPath("TimeProfile", timeProfile.Id).Text,
            };

            var properties = new List<Property>();

            // Id, name, description and last-modified come first for both types; SetItem reads
            // name and description back.
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(timeProfile.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(timeProfile.Name, true));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(timeProfile.Description, true));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(timeProfile.LastModified));

            var children = new List<ConfigurationApiService.ConfigurationItem>();
            // Calendar profiles expose their appointments as children; Sunclock profiles expose
            // the sun clock fields as properties and have no children.
            if (timeProfile.Type == TimeProfileType.Calendar)
            {
                properties.Add(TimeProfilePropertyDefinition.TimeProfileTypeProperty(TimeProfileType.Calendar, false));
                var appointments = AppointmentConversions.ConvertToAppointments(timeProfile.DefinitionXml);
                // Each entry is classified once: no recurrence and no variance makes a single
                // appointment, any entry with a recurrence is a recurring item even if it also has
                // a variance, and the rest are variances.
                foreach (var appointment in appointments.Appointments)
                {
                    if (appointment.AppointmentRecurrence == null &&
                        appointment.Variance == null)
                    {
                        // Children get the profile Id in their paths, so all children of one type
                        // share the same path text; SetItem and the Update helpers identify them
                        // by their properties instead.
                        children.Add(ConvertToRootAppointment(item, timeProfile.Id, appointment));
                    }
                    else if (appointment.AppointmentRecurrence != null)
                    {
                        children.Add(ConvertToRecurrenceAppointment(item, timeProfile.Id, appointment));
                    }
                    else
                    {
                        children.Add(ConvertToVarianceAppointment(item, timeProfile.Id, appointment));
                    }
                }

                // These four are the methods InvokeMethod's MethodIds check accepts for a Calendar
                // profile.
                var methodIds = new List<string> { MethodTypes.AddAppointment, MethodTypes.RemoveAppointment, MethodTypes.AddRecurringAppointment, MethodTypes.RemoveRecurringAppointment };
                item.MethodIds = methodIds.ToArray();
            }
            else
            {
                properties.Add(TimeProfilePropertyDefinition.TimeProfileTypeProperty(TimeProfileType.Sunclock, false));
                // The stored XML is read with TimeProfileSunClockDefinition.FromXml and flattened
                // into four properties.
                var sunCock = TimeProfileSunClockDefinition.FromXml(timeProfile.DefinitionXml);

                properties.AddRange(ConvertToSunclock(sunCock));

                // With no advertised methods, every InvokeMethod call on a Sunclock profile fails
                // the MethodIds check.
                item.MethodIds = new string[0];
            }

            item.Properties = properties.ToArray();
            item.Children = children.ToArray();
            // ChildrenFilled is set for both types, including a Sunclock item with an empty
            // Children array.
            item.ChildrenFilled = true;
            return item;
        }

        /// <summary>
        /// Update existing appointment with the new data
        /// </summary>
        /// <param name="appointments">The appointments to update the one appointment in</param>
        /// <param name="child">The container of the specific updates.</param>
        private static void UpdateAppointment(AppointmentDefinitions appointments, ConfigurationApiService.ConfigurationItem child)
        {
            // The key is the original start sent back in the child, read before the loop so a
            // missing or malformed value throws before anything changes.
            var oldStart = GetDateTime(child, OriginalStartDateTimeKey);
            foreach (var appointment in appointments.Appointments)
            {
                // Candidates are all entries without a recurrence; the first whose start ticks
                // equal the original start gets its four fields replaced and the method returns.
                // No match leaves the list unchanged without an error. Unlike FetchAppointment,
                // nothing here checks start against end, and a missing subject throws.
                if (appointment.AppointmentRecurrence == null)
                {
                    if (appointment.StartDateTime.Ticks == oldStart.Ticks)
                    {
                        appointment.AllDayEvent = GetBool(child, AllDayEventKey);
                        appointment.StartDateTime = GetDateTime(child, StartDateTimeKey);
                        appointment.EndDateTime = GetDateTime(child, EndDateTimeKey);
                        appointment.Subject = GetString(child, SubjectKey);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Update existing recurring appointment with the new data
        /// </summary>
        /// <param name="appointments">The appointments to update the one appointment in</param>
        /// <param name="item">The container of the specific updates.</param>
        private static void UpdateRecurringAppointment(AppointmentDefinitions appointments, ConfigurationApiService.ConfigurationItem item)
        {
            // Matches on the recurrence id; the subject and every recurrence field are replaced,
            // each read with a throwing getter and without the range check
            // FetchRecurringAppointment applies.
            var recurrenceId = GetGuid(item, AppointmentRootIdKey);
            foreach (var appointment in appointments.Appointments)
            {
                // The appointment's own StartDateTime and EndDateTime and the recurrence Duration
                // and Description are not touched, so they keep the values stored when the
                // recurrence was added.
                if (appointment.AppointmentRecurrence != null &&
                    appointment.AppointmentRecurrence.RecurrenceId == recurrenceId)
                {
                    appointment.Subject = GetString(item, SubjectKey);
                    appointment.AppointmentRecurrence.OccurrenceDuration = GetTimeSpan(item, RecurrenceOccurrenceDurationKey);
                    appointment.AppointmentRecurrence.OccurrenceStartTime = GetDateTime(item, RecurrenceOccurrenceStartTimeKey);
                    appointment.AppointmentRecurrence.PatternFrequency = GetEnum<RecurrencePatternFrequencyType>(item, RecurrencePatternFrequencyKey);
                    appointment.AppointmentRecurrence.PatternDaysOfWeek = GetInt(item, RecurrencePatternDaysOfWeekKey);
                    appointment.AppointmentRecurrence.PatternDayOfMonth = GetInt(item, RecurrencePatternDayOfMonthKey);
                    appointment.AppointmentRecurrence.PatternMonthOfYear = GetInt(item, RecurrencePatternMonthOfYearKey);
                    appointment.AppointmentRecurrence.PatternOccurrenceOfDayInMonth = GetEnum<PatternOccurrenceOfDayInMonthType>(item, RecurrencePatternOccurrenceOfDayInMonthKey);
                    appointment.AppointmentRecurrence.PatternInterval = GetInt(item, RecurrencePatternIntervalKey);
                    appointment.AppointmentRecurrence.PatternType = GetEnum<PatternType>(item, RecurrencePatternTypeKey);
                    appointment.AppointmentRecurrence.RangeStartDate = GetDateTime(item, RecurrenceRangeStartDateKey);
                    appointment.AppointmentRecurrence.RangeEndDate = GetDateTime(item, RecurrenceRangeEndDateKey);
                    appointment.AppointmentRecurrence.RangeLimit = GetEnum<RangeLimit>(item, RecurrenceRangeLimitKey);
                    appointment.AppointmentRecurrence.RangeMaxOccurrences = GetInt(item, RecurrenceRangeMaxOccurrencesKey);

                    return;
                }
            }
        }

        /// <summary>
        /// Update existing variance with the new data
        /// </summary>
        /// <param name="appointments">The appointments to update the one appointment in</param>
        /// <param name="child">The container of the specific updates.</param>
        private static void UpdateAppointmentVariance(AppointmentDefinitions appointments, ConfigurationApiService.ConfigurationItem child)
        {
            // The key is the variance's original start as sent back in the child; a missing or
            // malformed value throws before the loop.
            var originalStartDateTime = GetDateTime(child, VarianceOriginalStartDateTimeKey);

            foreach (var appointment in appointments.Appointments)
            {
                // Candidates are variance entries without a recurrence, matched by the ticks of
                // Variance.OriginalStartDate; that original start is never changed, only the
                // variance's start, end and subject.
                if (appointment.AppointmentRecurrence == null &&
                    appointment.Variance != null)
                {
                    if (appointment.Variance.OriginalStartDate.Ticks == originalStartDateTime.Ticks)
                    {
                        appointment.Variance.StartDate = GetDateTime(child, VarianceStartDateTimeKey);
                        appointment.Variance.EndDate = GetDateTime(child, VarianceEndDateTimeKey);
                        appointment.Variance.Subject = GetString(child, VarianceSubjectKey);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the fields AddAppointment and ValidateItem need from a single-appointment item:
        /// all-day, start and end are required and go through the getters, while the subject is
        /// optional.
        /// </summary>
        private static void FetchAppointment(ConfigurationApiService.ConfigurationItem item, out bool allDay, out DateTime startTime, out DateTime endTime, out string subject)
        {
            allDay = GetBool(item, AllDayEventKey);
            startTime = GetDateTime(item, StartDateTimeKey);
            endTime = GetDateTime(item, EndDateTimeKey);
            item.Properties.TryGetPropertyValue(SubjectKey, out subject);

            // Equal start and end are allowed; only a start strictly later than the end throws,
            // naming StartDateTimeKey as the parameter.
            if (startTime > endTime)
            {
                throw new ArgumentException("StartTime is after EndTime", StartDateTimeKey);
            }
        }

        /// <summary>
        /// Parses a variance item for ValidateItem: the recurrence id, original start, start, end
        /// and an optional subject.
        /// </summary>
        private static void FetchAppointmentVarience(
            ConfigurationApiService.ConfigurationItem item, out DateTime originalDate,
            out Guid recurrenceId,
            out DateTime startTime, out DateTime endTime, out string subject)
        {
            // The id comes from an ItemSelection property when present and otherwise from
            // AppointmentRootId; the second lookup runs only when the first fails, and the
            // exception is thrown only when both are absent.
            if (!item.Properties.TryGetPropertyValue("ItemSelection", out string stringGuid) &&
                !item.Properties.TryGetPropertyValue(AppointmentRootIdKey, out stringGuid))
            {
                throw new ArgumentException("Missing property to recurring appointment");
            }

            // new Guid throws FormatException for text that is not in a GUID format.
            recurrenceId = new Guid(stringGuid);
            originalDate = GetDateTime(item, VarianceOriginalStartDateTimeKey);
            startTime = GetDateTime(item, VarianceStartDateTimeKey);
            endTime = GetDateTime(item, VarianceEndDateTimeKey);
            item.Properties.TryGetPropertyValue(VarianceSubjectKey, out subject);

            // Same ordering rule as FetchAppointment, reported against VarianceStartDateTimeKey.
            if (startTime > endTime)
            {
                throw new ArgumentException("StartTime is after EndTime", VarianceStartDateTimeKey);
            }
        }

        /// <summary>
        /// Reads every recurrence field with the throwing getters in the order listed, so the first
        /// missing or malformed field decides the error; ValidateItem discards all outputs,
        /// AddRecurringAppointment stores them.
        /// </summary>
        private static void FetchRecurringAppointment(ConfigurationApiService.ConfigurationItem item, 
            out Guid recurrenceId,
            out string subject, out TimeSpan occurrenceDuration, out DateTime occurrenceStartTime, 
            out RecurrencePatternFrequencyType patternFrequency, out int patternDaysOfWeek, out int patternDayOfMonth, 
            out int patternMonthOfYear, out PatternOccurrenceOfDayInMonthType patternOccurrenceOfDayInMonth, out int patternInterval,
            out PatternType patternType,
            out DateTime rangeStartTime, out DateTime rangeEndTime,
            out RangeLimit rangeLimit, out int maxOccurrences)
        {
            recurrenceId = GetGuid(item, AppointmentRootIdKey);
            subject = GetString(item, SubjectKey);
            occurrenceDuration = GetTimeSpan(item, RecurrenceOccurrenceDurationKey);
            occurrenceStartTime = GetDateTime(item, RecurrenceOccurrenceStartTimeKey);
            patternFrequency = GetEnum<RecurrencePatternFrequencyType>(item, RecurrencePatternFrequencyKey);
            patternDaysOfWeek = GetInt(item, RecurrencePatternDaysOfWeekKey);
            patternDayOfMonth = GetInt(item, RecurrencePatternDayOfMonthKey);
            patternMonthOfYear = GetInt(item, RecurrencePatternMonthOfYearKey);
            patternOccurrenceOfDayInMonth = GetEnum<PatternOccurrenceOfDayInMonthType>(item, RecurrencePatternOccurrenceOfDayInMonthKey);
            patternInterval = GetInt(item, RecurrencePatternIntervalKey);
            patternType = GetEnum<PatternType>(item, RecurrencePatternTypeKey);
            rangeStartTime = GetDateTime(item, RecurrenceRangeStartDateKey);
            rangeEndTime = GetDateTime(item, RecurrenceRangeEndDateKey);
            rangeLimit = GetEnum<RangeLimit>(item, RecurrenceRangeLimitKey);
            maxOccurrences = GetInt(item, RecurrenceRangeMaxOccurrencesKey);

            // Only the range dates are compared, and equal dates pass, as the info defaults do;
            // the occurrence start and duration are not checked against the range.
            if (rangeStartTime > rangeEndTime)
            {
                throw new ArgumentException("RangeStartTime is after RangeEndTime", RecurrenceRangeStartDateKey);
            }
        }

        /// <summary>
        /// Builds a sun clock definition from the item, or returns a failed ValidateResult naming
        /// the field at fault.
        /// </summary>
        private static ValidateResult ValidateSunClockProperties(ConfigurationApiService.ConfigurationItem item, out SunClockTimeProfileDefinition definition)
        {
            // These getters throw ArgumentException for a missing field or a non-integer offset
            // before any ValidateResult can be built.
            var gpsCoordinate = GetString(item, SunclockGPSCoordinateKey);
            var sunrise = GetInt(item, SunclockSunriseKey);
            var sunset = GetInt(item, SunclockSunsetKey);
            var timeZone = GetString(item, SunclockTimeZoneKey);

            // definition stays null on every failed return; callers read it only after
            // ValidatedOk.
            definition = null;

            var foundValid = false;
            // The time zone must equal the Id of one of the server's system time zones under
            // ordinal string equality, so a display name or different casing is rejected with an
            // error on SunclockTimeZoneKey.
            var timezones = System.TimeZoneInfo.GetSystemTimeZones();
            foreach (var timeZoneInfo in timezones)
            {
                if (timeZoneInfo.Id == timeZone)
                {
                    foundValid = true;
                    break;
                }
            }

            if (!foundValid)
            {
                return new ValidateResult
                       {
                           ValidatedOk = false,
                           ErrorResults = new[]
                                          {
                                              new ErrorResult
                                              {
                                                  ErrorProperty = SunclockTimeZoneKey, 
                                                  ErrorText = "Invalid timezoneid"
                                              }
                                          }
                       };
            }

            // Argument and format errors from the constructor become a failed result on a general
            // "SunClock" property carrying the exception message; other exception types propagate.
            try
            {
                definition = new SunClockTimeProfileDefinition(sunrise, sunset, gpsCoordinate, timeZone);
            }
            catch (Exception e) when(e is ArgumentException || e is ArgumentNullException || e is FormatException)
            {
                return new ValidateResult
                       {
                           ValidatedOk = false,
                           ErrorResults = new[]
                                          {
                                              new ErrorResult
                                              {
                                                  ErrorProperty = "SunClock",
                                                  ErrorText = e.Message
                                              }
                                          }
                       };
            }

            // The success result carries no ResultItem; SetItem builds its own.
            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Returns the stored value whenever the key exists; only a missing key throws.
        /// </summary>
        private static string GetString(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (item.Properties.TryGetPropertyValue(key, out string value))
            {
                return value;
            }
            throw new ArgumentException("Missing property:" + key);
        }

        /// <summary>
        /// The two failures differ: a missing key is named as the exception's parameter, while
        /// unparseable text only mentions the key in the message.
        /// </summary>
        private static Guid GetGuid(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (!item.Properties.TryGetPropertyValue(key, out string stringValue))
            {
                throw new ArgumentException("Missing property:" + key, key);
            }

            if (Guid.TryParse(stringValue, out var guidValue))
            {
                return guidValue;
            } 

            throw new ArgumentException("Invalid guid format for:" + key);
        }

        /// <summary>
        /// Parses by name with Enum.Parse, which is case-sensitive here and also accepts numeric
        /// text. A null value throws ArgumentNullException, whose one-argument constructor stores
        /// the text as the parameter name; an unknown name is rethrown as ArgumentException with
        /// the key in the message.
        /// </summary>
        private static TEnum GetEnum<TEnum>(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (!item.Properties.TryGetPropertyValue(key, out string stringValue))
            {
                throw new ArgumentException("Missing property:" + key, key);
            }

            if (stringValue == null)
            {
                throw new ArgumentNullException("Invalid enum value as null" + key);
            }

            TEnum value;
            try
            {
                value = (TEnum)Enum.Parse(typeof(TEnum), stringValue);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("Invalid enum format for:" + key);
            }

            return value;
        }

        /// <summary>
        /// Central lookup by path.Id; a null result becomes PathNotFoundException with the path
        /// text, so every caller can rely on a non-null profile.
        /// </summary>
        private static TimeProfile GetTimeProfile(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            var curTimeProfile = TimeProfile.QueryTimeProfile(requestContext, path.Id);
            if (curTimeProfile == null)
            {
                throw new ConfigurationApiService.ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            return curTimeProfile;
        }

        /// <summary>
        /// DateTime.TryParse uses the server's current culture, so accepted date formats follow
        /// that culture; an unparseable value and a missing key throw different ArgumentException
        /// messages.
        /// </summary>
        private static DateTime GetDateTime(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (item.Properties.TryGetPropertyValue(key, out string stringDateTime))
            {
                if (DateTime.TryParse(stringDateTime, out var dateTimeValue))
                {
                    return dateTimeValue;
                }

                throw new ArgumentException("Invalid datetime format for:" + key);
            }
            throw new ArgumentException("Missing property:" + key, key);
        }

        /// <summary>
        /// TimeSpan.TryParse accepts forms such as "01:00:00" for one hour or "1.02:00:00" for one
        /// day and two hours; other text throws.
        /// </summary>
        private static TimeSpan GetTimeSpan(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (item.Properties.TryGetPropertyValue(key, out string stringTimeSpan))
            {
                if (TimeSpan.TryParse(stringTimeSpan, out var timeSpanValue))
                {
                    return timeSpanValue;
                }
                throw new ArgumentException("Invalid timespan format for:" + key);
            }
            throw new ArgumentException("Missing property:" + key, key);
        }

        /// <summary>
        /// Integer text such as "31" parses; decimals or other text throw ArgumentException with
        /// the key in the message.
        /// </summary>
        private static int GetInt(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (item.Properties.TryGetPropertyValue(key, out string stringInt))
            {
                if (int.TryParse(stringInt, out var intValue))
                {
                    return intValue;
                }
                throw new ArgumentException("Invalid int format for:" + key);
            }
            throw new ArgumentException("Missing property:" + key, key);
        }

        /// <summary>
        /// Only "true" or "yes" in any letter case give true; any other present value, such as "1"
        /// or "on", gives false rather than an error, and only a missing key throws.
        /// </summary>
        private static bool GetBool(ConfigurationApiService.ConfigurationItem item, string key)
        {
            if (item.Properties.TryGetPropertyValue(key, out string stringBool))
            {
                if (string.Equals(stringBool, "TRUE", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(stringBool, "YES", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                return false;
            }

            throw new ArgumentException("Missing property:" + key, key);
        }

        /// <summary>
        /// Turns a single appointment into a child item whose OriginalStartDateTime copies
        /// StartDateTime, which is what UpdateAppointment matches on after a client edits the
        /// start.
        /// </summary>
        private static ConfigurationApiService.ConfigurationItem ConvertToRootAppointment(ConfigurationApiService.ConfigurationItem parent, string parentId, AppointmentDefinition appointment)
        {
            var appointmentItem = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.TimeProfileAppointmentRootItemType,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = appointment.Subject,
                ParentPath = parent.Path
            };
            appointmentItem.Path = ConfigurationItemPath.CreateItemPath(appointmentItem.ItemType, parentId).Text;
            var properties = new List<Property>
            {
                TimeProfilePropertyDefinition.AllDayEventProperty(appointment.AllDayEvent, true),
                TimeProfilePropertyDefinition.OriginalStartDateTimeProperty(appointment.StartDateTime),
                TimeProfilePropertyDefinition.StartDateTimeProperty(appointment.StartDateTime, true),
                TimeProfilePropertyDefinition.EndDateTimeProperty(appointment.EndDateTime, true),
                TimeProfilePropertyDefinition.SubjectProperty(appointment.Subject, true)
            };
            appointmentItem.Properties = properties.ToArray();
            appointmentItem.Children = new ConfigurationApiService.ConfigurationItem[0];
            appointmentItem.ChildrenFilled = true;
            // Appointment children have no children and advertise no methods; removal goes through
            // the profile's RemoveAppointment method.
            var methods = new List<string>();
            appointmentItem.MethodIds = methods.ToArray();
            return appointmentItem;
        }

        /// <summary>
        /// Exposes a recurring appointment with its RecurrenceId as AppointmentRootId, the value
        /// UpdateRecurringAppointment matches on and RemoveRecurringAppointment lists.
        /// </summary>
        private static ConfigurationApiService.ConfigurationItem ConvertToRecurrenceAppointment(ConfigurationApiService.ConfigurationItem parent, string parentId, AppointmentDefinition appointment)
        {
            var appointmentItem = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.TimeProfileAppointmentRecurItemType,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = appointment.Subject,
                ParentPath = parent.Path
            };
            appointmentItem.Path = ConfigurationItemPath.CreateItemPath(appointmentItem.ItemType, parentId).Text;
            // The appointment's own start and end and the recurrence description are emitted too,
            // but UpdateRecurringAppointment does not read them back.
            var properties = new List<Property>
            {
                TimeProfilePropertyDefinition.AppointmentRootIdProperty(appointment.AppointmentRecurrence.RecurrenceId),
                TimeProfilePropertyDefinition.AllDayEventProperty(appointment.AllDayEvent, false),
                TimeProfilePropertyDefinition.StartDateTimeProperty(appointment.StartDateTime, false),
                TimeProfilePropertyDefinition.EndDateTimeProperty(appointment.EndDateTime, false),
                TimeProfilePropertyDefinition.SubjectProperty(appointment.Subject, true),
                TimeProfilePropertyDefinition.RecurrenceDescriptionProperty(appointment.AppointmentRecurrence.Description),
                TimeProfilePropertyDefinition.RecurrenceOccurrenceStartTimeProperty(appointment.AppointmentRecurrence.OccurrenceStartTime),
                TimeProfilePropertyDefinition.RecurrenceOccurrenceDurationProperty(appointment.AppointmentRecurrence.OccurrenceDuration),
                TimeProfilePropertyDefinition.RecurrencePatternTypeProperty(appointment.AppointmentRecurrence.PatternType),
                TimeProfilePropertyDefinition.RecurrencePatternFrequencyProperty(appointment.AppointmentRecurrence.PatternFrequency),
                TimeProfilePropertyDefinition.RecurrencePatternIntervalProperty(appointment.AppointmentRecurrence.PatternInterval),
                TimeProfilePropertyDefinition.RecurrencePatternDaysOfWeekProperty(appointment.AppointmentRecurrence.PatternDaysOfWeek),
                TimeProfilePropertyDefinition.RecurrencePatternDayOfMonthProperty(appointment.AppointmentRecurrence.PatternDayOfMonth),
                TimeProfilePropertyDefinition.RecurrencePatternMonthOfYearProperty(appointment.AppointmentRecurrence.PatternMonthOfYear),
                TimeProfilePropertyDefinition.RecurrencePatternOccurrenceOfDayInMonthProperty(appointment.AppointmentRecurrence.PatternOccurrenceOfDayInMonth),
                TimeProfilePropertyDefinition.RecurrenceRangeStartDateProperty(appointment.AppointmentRecurrence.RangeStartDate),
                TimeProfilePropertyDefinition.RecurrenceRangeEndDateProperty(appointment.AppointmentRecurrence.RangeEndDate),
                TimeProfilePropertyDefinition.RecurrenceRangeLimitProperty(appointment.AppointmentRecurrence.RangeLimit),
                TimeProfilePropertyDefinition.RecurrenceRangeMaxOccurrencesProperty(appointment.AppointmentRecurrence.RangeMaxOccurrences)
            };
            appointmentItem.Properties = properties.ToArray();
            appointmentItem.Children = new ConfigurationApiService.ConfigurationItem[0];
            appointmentItem.ChildrenFilled = true;
            var methods = new List<string>();
            appointmentItem.MethodIds = methods.ToArray();
            return appointmentItem;
        }

        /// <summary>
        /// Exposes a variance through the RecurrenceId it belongs to and its original start, the
        /// value UpdateAppointmentVariance matches on; only the variance fields are included, not
        /// the appointment's own start, end or subject.
        /// </summary>
        private static ConfigurationApiService.ConfigurationItem ConvertToVarianceAppointment(
            ConfigurationApiService.ConfigurationItem parent,
            string parentId, AppointmentDefinition appointment)
        {
            var appointmentItem = new ConfigurationApiService.ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.TimeProfileAppointmentVarianceItemType,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = appointment.Subject,
                ParentPath = parent.Path
            };

            appointmentItem.Path = ConfigurationItemPath.CreateItemPath(appointmentItem.ItemType, parentId).Text;

            var properties = new List<Property>();

            properties.Add(TimeProfilePropertyDefinition.AppointmentRootIdProperty(appointment.Variance.RecurrenceId));
            properties.Add(TimeProfilePropertyDefinition.VarianceOriginalStartDateTimeProperty(appointment.Variance.OriginalStartDate, false));
            properties.Add(TimeProfilePropertyDefinition.VarianceSubjectProperty(appointment.Variance.Subject));
            properties.Add(TimeProfilePropertyDefinition.VarianceStartDateTimeProperty(appointment.Variance.StartDate));
            properties.Add(TimeProfilePropertyDefinition.VarianceEndDateTimeProperty(appointment.Variance.EndDate));

            appointmentItem.Properties = properties.ToArray();
            appointmentItem.Children = new ConfigurationApiService.ConfigurationItem[0];
            appointmentItem.ChildrenFilled = true;
            var methods = new List<string>();
            appointmentItem.MethodIds = methods.ToArray();
            return appointmentItem;
        }

        /// <summary>
        /// Maps the stored sun clock definition to the four sun clock properties;
        /// ValidateSunClockProperties later reads sunrise and sunset back as integers.
        /// </summary>
        private static List<Property> ConvertToSunclock(TimeProfileSunClockDefinition definition)
        {
            return new List<Property>
                   {
                       TimeProfilePropertyDefinition.SunClockGpsCoordinateProperty(definition.GPSCoordinate),
                       TimeProfilePropertyDefinition.SunClockSunriseOffsetProperty(definition.SunRiseOffset),
                       TimeProfilePropertyDefinition.SunClockSunsetOffsetProperty(definition.SunSetOffset),
                       TimeProfilePropertyDefinition.SunClockTimeZoneProperty(definition.TimeZone),
                   };
        }
        #endregion

    }
}
