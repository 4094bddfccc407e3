/*
 * Converts archive storage records into configuration items and checks edits to their nested
 * archive schedule. The abstract base leaves reading, writing, validation and path checks to
 * subclasses. InvokeMethod runs shared argument checks, then either asks the subclass for a
 * method's input parameters or runs the method, depending on the item type.
 * ConvertToArchiveStorageConfigurationItem builds a storage item with exactly one ArchiveSchedule
 * child, which the nested ArchiveScheduleConfigurationApi produces from schedule XML. When an
 * edited storage item comes back, that nested class finds the child and merges any supplied
 * schedule values over the stored XML to produce new XML.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Code and class names are following conventions")]
    internal abstract class ArchiveStorageConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region Methods

        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        /// <summary>
        /// Method invocation takes two calls. An item of any other type returns the input
        /// parameters for methodId, and an "InvokeInfo" item runs the method. All five arguments
        /// are null-checked first, then both paths, then methodId must be one of the item's
        /// MethodIds, so a subclass hook only ever sees checked arguments.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            ParamNullCheck(requestContext, "requestContext");
            ParamNullCheck(item, "item");
            ParamNullCheck(path, "path");
            ParamNullCheck(parentPath, "parentPath");
            ParamNullCheck(methodId, "methodId");

            // The path hooks report a bad path by throwing, not by returning a value, so an
            // invalid path ends the call here.
            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);

            // The check is exact membership in the item's own MethodIds. For a storage item built
            // below, only the five IDs listed there are accepted.
            if (!item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), "methodId");
            }

            // The comparison is ordinal and case-sensitive, so a type such as "invokeinfo" is
            // treated as a request for input parameters, not as an execution.
            if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
            {
                return GetMethodInputParameters(requestContext, item, path, methodId);
            }

            return ExecuteMethod(requestContext, item, path, methodId);
        }

        protected abstract ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);

        protected abstract ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);

        protected abstract void ThrowIfPathInvalid(ConfigurationItemPath path);

        protected abstract void ThrowIfParentPathInvalid(ConfigurationItemPath path);

        // Helpers
        protected static void ParamNullCheck(object param, string name)
        {
            if (param == null)
            {
                // A null parameter name still yields an ArgumentNullException, with an empty
                // parameter name.
                throw new ArgumentNullException(name ?? string.Empty);
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Both parentPath and archiveStorage are dereferenced without checks, so neither may be
        /// null. The item's path is built from the "ArchiveStorage" type and the storage Id. The
        /// schedule child's path uses the same Id with the "ArchiveSchedule" type, so a storage
        /// item and its schedule share one Id.
        /// </summary>
        protected static ConfigurationItem ConvertToArchiveStorageConfigurationItem(ConfigurationItemPath parentPath, ArchiveStorageDataContract archiveStorage)
        {
            var ret = new ConfigurationItem
            {
                ItemType = "ArchiveStorage",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = archiveStorage.Name,
                ParentPath = parentPath.Text,
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(archiveStorage.Id),
                    GeneralPropertyDefinitions.GetNameProperty(archiveStorage.Name),
                    GeneralPropertyDefinitions.GetDescriptionProperty(archiveStorage.Description),
                    GeneralPropertyDefinitions.GetCreatedDateProperty(archiveStorage.CreatedDate),
                    GeneralPropertyDefinitions.GetLastModifiedProperty(archiveStorage.LastModified),
                    ArchiveStoragePropertyDefinition.DiskPathProperty(archiveStorage.Path, false),
                    ArchiveStoragePropertyDefinition.RetainMinutesProperty(archiveStorage.RetainMinutes),
                    ArchiveStoragePropertyDefinition.MaxSizeProperty(archiveStorage.MaxSize),
                    ArchiveStoragePropertyDefinition.FramerateReductionEnabledProperty(archiveStorage.FramerateReductionEnabled),
                    ArchiveStoragePropertyDefinition.TargetFramerateProperty(archiveStorage.TargetFramerate),
                    ArchiveStoragePropertyDefinition.MountedProperty(archiveStorage.Mounted)
                },
                MethodIds = new[] { "ReadArchiveStorageInformation", "SetFramerateReductionArchiveStorage", "MoveArchiveStorage", "MountArchiveStorage", "UnmountArchiveStorage" }
            };
            // Path is set after the initializer because it reads ret.ItemType, which only has a
            // value once the object exists.
            ret.Path = ConfigurationItemPath.CreateItemPath(ret.ItemType, archiveStorage.Id).Text;

            var childPath = ConfigurationItemPath.CreateItemPath("ArchiveSchedule", archiveStorage.Id).Text;
            // The child's ParentPath is the storage path just computed, which is why this step has
            // to follow the assignment of ret.Path.
            ret.Children = new[] { ArchiveStorageConfigurationApiObjectBase.ArchiveScheduleConfigurationApi.ConvertToScheduleConfigurationItem(childPath, ret.Path, archiveStorage.ArchiveSchedule) };
            // The flag tells callers the children are already included, so they need not be
            // fetched separately.
            ret.ChildrenFilled = true;

            return ret;
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Code and class names are following conventions")]
        protected internal class ArchiveScheduleConfigurationApi
        {
            #region Public properties

            /// <summary>
            /// These property names are the keys read in ValidateArguments and the ErrorProperty
            /// values in validation errors, so renaming one changes both.
            /// </summary>
            public const string FrequencyType = "FrequencyType";

            public const string FrequencyRecurrenceFactor = "FrequencyRecurrenceFactor";

            public const string FrequencyInterval = "FrequencyInterval";

            public const string FrequencyRelativeInterval = "FrequencyRelativeInterval";

            public const string FrequencySubDayType = "FrequencySubDayType";

            public const string FrequencySubDayInterval = "FrequencySubDayInterval";

            public const string ActiveStartTimeOfDay = "ActiveStartTimeOfDay";

            public const string ActiveEndTimeOfDay = "ActiveEndTimeOfDay";

            #endregion

            #region Public methods

            /// <summary>
            /// The schedule is parsed from XML and shown as eight properties. Both time-of-day
            /// values are given in seconds: a start of 08:30 becomes 30600. ValidateItemInternal
            /// turns seconds back into TimeSpan. The item has no callable methods.
            /// </summary>
            public static ConfigurationItem ConvertToScheduleConfigurationItem(string path, string parentPath, string xml)
            {
                var schedule = Management.Common.Schedule.FromXml(xml);

                var ret = new ConfigurationItem
                {
                    ItemType = "ArchiveSchedule",
                    UIHint = "DirectionHorizontal",
                    ItemCategory = ItemCategories.ChildItem,
                    DisplayName = "ArchiveSchedule",
                    ParentPath = parentPath,
                    Path = path,
                    Properties = new[]
                    {
                        SchedulePropertyDefinition.FrequencyTypeProperty(schedule.FrequencyType),
                        SchedulePropertyDefinition.FrequencyRecurrenceFactorProperty(schedule.FrequencyRecurrenceFactor),
                        SchedulePropertyDefinition.FrequencyIntervalProperty(schedule.FrequencyInterval),
                        SchedulePropertyDefinition.FrequencyRelativeIntervalProperty(schedule.FrequencyRelativeInterval),
                        SchedulePropertyDefinition.FrequencySubDayTypeProperty(schedule.FrequencySubDayType),
                        SchedulePropertyDefinition.FrequencySubDayIntervalProperty(schedule.FrequencySubDayInterval),
                        SchedulePropertyDefinition.ActiveStartTimeOfDayProperty(schedule.ActiveStartTimeOfDay.TotalSeconds),
                        SchedulePropertyDefinition.ActiveEndTimeOfDayProperty(schedule.ActiveEndTimeOfDay.TotalSeconds)
                    },
                    MethodIds = new string[0]
                };
                return ret;
            }

            /// <summary>
            /// When the incoming storage item has no children, or none of type ArchiveSchedule,
            /// validation succeeds and scheduleXml is the stored schedule unchanged. In that case
            /// the whole storage item is returned as ResultItem.
            /// </summary>
            public static ValidateResult ValidateItem(ConfigurationItem archiveStorageItem, ArchiveStorageDataContract archiveStorage, out string scheduleXml)
            {
                ConfigurationItem scheduleItem = null;
                if (archiveStorageItem.Children != null)
                {
                    // Only the first ArchiveSchedule child is used, and any further children of
                    // that type are ignored.
                    scheduleItem = archiveStorageItem.Children.Where(child => child.ItemType == "ArchiveSchedule").FirstOrDefault();
                }

                if (scheduleItem == null)
                {
                    scheduleXml = archiveStorage.ArchiveSchedule;
                    return new ValidateResult { ValidatedOk = true, ResultItem = archiveStorageItem };
                }

                return ValidateItemInternal(scheduleItem, archiveStorage.ArchiveSchedule, out scheduleXml);
            }

            /// <summary>
            /// A null item throws, and an item with null Properties leaves the schedule unchanged.
            /// Any item type other than "ArchiveSchedule" ends in NotSupportedException. Otherwise
            /// supplied values are checked, merged over existingScheduleXml and serialized.
            /// </summary>
            public static ValidateResult ValidateItemInternal(ConfigurationItem item, string existingScheduleXml, out string newScheduleXml)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                if (item.Properties == null)
                {
                    newScheduleXml = existingScheduleXml;
                    return new ValidateResult { ValidatedOk = true, ResultItem = item };
                }

                if (string.Equals(item.ItemType, "ArchiveSchedule", StringComparison.Ordinal))
                {
                    var schedule = Management.Common.Schedule.FromXml(existingScheduleXml);

                    // The output starts as null, so every failure path below leaves newScheduleXml
                    // null rather than holding the old XML.
                    newScheduleXml = null;

                    Management.Common.FrequencyType? frequencyType;
                    int? frequencyRecurrenceFactor;
                    int? frequencyInterval;
                    Management.Common.FrequencyRelativeInterval? frequencyRelativeInterval;
                    Management.Common.FrequencySubDayType? frequencySubDayType;
                    int? frequencySubDayInterval;
                    double? activeStartTimeOfDay;
                    double? activeEndTimeOfDay;
                    var validateResult = ValidateArguments(
                        item,
                        out frequencyType,
                        out frequencyRecurrenceFactor,
                        out frequencyInterval,
                        out frequencyRelativeInterval,
                        out frequencySubDayType,
                        out frequencySubDayInterval,
                        out activeStartTimeOfDay,
                        out activeEndTimeOfDay);
                    // A non-null result means a supplied value failed a range check, and it is
                    // returned as is.
                    if (validateResult != null)
                    {
                        return validateResult;
                    }

                    try
                    {
                        // Each value not supplied falls back to the stored schedule. If only
                        // FrequencyInterval = 3 is supplied, every other field keeps its stored
                        // value and only the interval changes.
                        frequencyType = frequencyType ?? schedule.FrequencyType;
                        frequencyRecurrenceFactor = frequencyRecurrenceFactor ?? schedule.FrequencyRecurrenceFactor;
                        frequencyInterval = frequencyInterval ?? schedule.FrequencyInterval;
                        frequencyRelativeInterval = frequencyRelativeInterval ?? schedule.FrequencyRelativeInterval;
                        frequencySubDayType = frequencySubDayType ?? schedule.FrequencySubDayType;
                        frequencySubDayInterval = frequencySubDayInterval ?? schedule.FrequencySubDayInterval;
                        activeStartTimeOfDay = activeStartTimeOfDay ?? schedule.ActiveStartTimeOfDay.TotalSeconds;
                        activeEndTimeOfDay = activeEndTimeOfDay ?? schedule.ActiveEndTimeOfDay.TotalSeconds;

                        // The interval is only meaningful in relation to the frequency type, so
                        // the pair is checked together here, after merging. A stored type combined
                        // with a newly supplied interval is judged as a pair.
                        if ((!frequencyType.HasValue) || (!frequencyInterval.HasValue) || (!Management.Common.Schedule.IsFrequencyIntervalValid(frequencyType.Value, frequencyInterval.Value)))
                        {
                            return new ValidateResult
                            {
                                ErrorResults = new[] 
                                { 
                                    new ErrorResult { ErrorProperty = FrequencyInterval, ErrorText = string.Format(CultureInfo.InvariantCulture, Properties.ConfigurationApiResources.ErrorOutOfRange, Properties.ConfigurationApiResources.PropertyScheduleFrequencyInterval), ErrorTextId = "ErrorOutOfRange" }
                                },
                                ValidatedOk = false,
                                ResultItem = null
                            };
                        }

                        // A completely new Schedule is built from the merged values, with seconds
                        // turned back into TimeSpan, and nothing is copied implicitly from the
                        // parsed one.
                        var updatedSchedule = new Management.Common.Schedule
                        {
                            FrequencyType = frequencyType.Value,
                            FrequencyRecurrenceFactor = frequencyRecurrenceFactor.Value,
                            FrequencyInterval = frequencyInterval.Value,
                            FrequencyRelativeInterval = frequencyRelativeInterval.Value,
                            FrequencySubDayType = frequencySubDayType.Value,
                            FrequencySubDayInterval = frequencySubDayInterval.Value,
                            ActiveStartTimeOfDay = TimeSpan.FromSeconds(activeStartTimeOfDay.Value),
                            ActiveEndTimeOfDay = TimeSpan.FromSeconds(activeEndTimeOfDay.Value)
                        };

                        newScheduleXml = updatedSchedule.ToXml();

                        return new ValidateResult { ValidatedOk = true, ResultItem = item };
                    }
                    catch (ArgumentNullException e)
                    {
                        // ErrorHelper tries to map the exception onto one of the item's
                        // properties. If it returns null, the exception is rethrown unchanged.
                        var result = ErrorHelper.CreateValidateResult(e, item.Properties);
                        if (result != null)
                        {
                            return result;
                        }
                        throw;
                    }
                    catch (ArgumentException e)
                    {
                        var result = ErrorHelper.CreateValidateResult(e, item.Properties);
                        if (result != null)
                        {
                            return result;
                        }
                        throw;
                    }
                }

                // Reached for any item type other than "ArchiveSchedule" that has non-null
                // Properties.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Reads the eight schedule properties and range-checks those that are present. It
            /// returns null when all pass, or a failed ValidateResult for the first bad value.
            /// Properties that are absent stay null.
            /// </summary>
            private static ValidateResult ValidateArguments(
                ConfigurationItem item,
                out Management.Common.FrequencyType? frequencyType,
                out int? frequencyRecurrenceFactor,
                out int? frequencyInterval,
                out Management.Common.FrequencyRelativeInterval? frequencyRelativeInterval,
                out Management.Common.FrequencySubDayType? frequencySubDayType,
                out int? frequencySubDayInterval,
                out double? activeStartTimeOfDay,
                out double? activeEndTimeOfDay)
            {
                // Every out value is set before the try, so all of them are assigned on every
                // return path, including the early error returns.
                frequencyType = null;
                frequencyRecurrenceFactor = null;
                frequencyInterval = null;
                frequencyRelativeInterval = null;
                frequencySubDayType = null;
                frequencySubDayInterval = null;
                activeStartTimeOfDay = null;
                activeEndTimeOfDay = null;

                try
                {
                    // An ArgumentException thrown while reading any property stops the reading. It
                    // becomes a validation result when ErrorHelper can map it, and is rethrown
                    // otherwise.
                    item.Properties.TryGetPropertyValue(FrequencyType, out frequencyType);
                    item.Properties.TryGetPropertyValue(FrequencyRecurrenceFactor, out frequencyRecurrenceFactor);
                    item.Properties.TryGetPropertyValue(FrequencyInterval, out frequencyInterval);
                    item.Properties.TryGetPropertyValue(FrequencyRelativeInterval, out frequencyRelativeInterval);
                    item.Properties.TryGetPropertyValue(FrequencySubDayType, out frequencySubDayType);
                    item.Properties.TryGetPropertyValue(FrequencySubDayInterval, out frequencySubDayInterval);
                    item.Properties.TryGetPropertyValue(ActiveStartTimeOfDay, out activeStartTimeOfDay);
                    item.Properties.TryGetPropertyValue(ActiveEndTimeOfDay, out activeEndTimeOfDay);
                }
                catch (ArgumentException e)
                {
                    var result = ErrorHelper.CreateValidateResult(e, item.Properties);
                    if (result != null)
                    {
                        return result;
                    }
                    throw;
                }

                // Only negative values are rejected, so zero passes, and an absent value is not
                // checked here.
                if (frequencyRecurrenceFactor != null && frequencyRecurrenceFactor < 0)
                {
                    return new ValidateResult
                    {
                        ErrorResults = new[] 
                            { 
                                new ErrorResult { ErrorProperty = FrequencyRecurrenceFactor, ErrorText = string.Format(CultureInfo.InvariantCulture, Properties.ConfigurationApiResources.ErrorOutOfRange, Properties.ConfigurationApiResources.PropertyScheduleFrequencyRecurrenceFactor), ErrorTextId = "ErrorOutOfRange" }
                            },
                        ValidatedOk = false,
                        ResultItem = null
                    };
                }

                // The same rule as the recurrence factor: values below zero fail, and zero or an
                // absent value passes.
                if (frequencySubDayInterval != null && frequencySubDayInterval < 0)
                {
                    return new ValidateResult
                    {
                        ErrorResults = new[] 
                            { 
                                new ErrorResult { ErrorProperty = FrequencySubDayInterval, ErrorText = string.Format(CultureInfo.InvariantCulture, Properties.ConfigurationApiResources.ErrorOutOfRange, Properties.ConfigurationApiResources.PropertyScheduleFrequencySubDayInterval), ErrorTextId = "ErrorOutOfRange" }
                            },
                        ValidatedOk = false,
                        ResultItem = null
                    };
                }

                // The valid range is 0 to 86399 seconds. 86399 (23:59:59) passes, 86400 (24:00)
                // fails, and so does a fractional value such as 86399.5, because it is greater
                // than 86399.
                if (activeStartTimeOfDay != null)
                {
                    if (activeStartTimeOfDay.Value < 0 || activeStartTimeOfDay.Value > (24 * 3600) - 1)
                    {
                        return new ValidateResult
                        {
                            ErrorResults = new[] 
                            { 
                                new ErrorResult { ErrorProperty = ActiveStartTimeOfDay, ErrorText = string.Format(CultureInfo.InvariantCulture, Properties.ConfigurationApiResources.ErrorOutOfRange, Properties.ConfigurationApiResources.PropertyScheduleActiveStartTimeOfDay), ErrorTextId = "ErrorOutOfRange" }
                            },
                            ValidatedOk = false,
                            ResultItem = null
                        };
                    }
                }

                // The end time uses the same 0 to 86399 range as the start time. The two are not
                // compared with each other here.
                if (activeEndTimeOfDay != null)
                {
                    if (activeEndTimeOfDay.Value < 0 || activeEndTimeOfDay.Value > (24 * 3600) - 1)
                    {
                        return new ValidateResult
                        {
                            ErrorResults = new[] 
                            { 
                                new ErrorResult { ErrorProperty = ActiveEndTimeOfDay, ErrorText = string.Format(CultureInfo.InvariantCulture, Properties.ConfigurationApiResources.ErrorOutOfRange, Properties.ConfigurationApiResources.PropertyScheduleActiveEndTimeOfDay), ErrorTextId = "ErrorOutOfRange" }
                            },
                            ValidatedOk = false,
                            ResultItem = null
                        };
                    }
                }

                // Null tells ValidateItemInternal that no supplied value broke a range rule.
                return null;
            }

            #endregion
        }

        #endregion
    }
}
