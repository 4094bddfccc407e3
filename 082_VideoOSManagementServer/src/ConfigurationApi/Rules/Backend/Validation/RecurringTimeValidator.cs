/*
 * Validates rule models whose start trigger is a recurring time, returning an array of
 * ValidationError that is empty when the model passes. Checks run in a fixed order: no stop
 * trigger, then the frequency type and its count range, then parameters specific to that frequency
 * type, then the sub-day timing, and last the start conditions. The first stage that produces
 * errors ends validation, so a caller only ever sees errors from one stage. Count limits and
 * parameter checks sit in two static tables keyed by FrequencyType. Most errors also carry a
 * ValidProperty that comes from ConfigurationItemRuleTypeBuilder, reached through small helpers
 * that wrap the failing sub-model in a temporary RulePartModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using SubdayType = VideoOS.Rules.Interfaces.ScheduleTypes.SubdayType;
using MonthlyRelativeDay = VideoOS.Rules.Interfaces.ScheduleTypes.MonthlyRelativeDay;
using MonthlyRelativeOffset = VideoOS.Rules.Interfaces.ScheduleTypes.MonthlyRelativeOffset;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    /// <summary>
    /// Holds no instance state. The two lookup tables are static and are never written after
    /// initialization, so one instance can validate any number of models.
    /// </summary>
    internal class RecurringTimeValidator : IValidator<RuleModel>
    {
        /// <summary>
        /// Equals 86400. Time-of-day values are seconds after midnight and must be below this, so
        /// 86399 (23:59:59) is the largest accepted value. The recurring sub-day interval instead
        /// accepts this value as an inclusive maximum.
        /// </summary>
        private static readonly int _maxSecondsInDay = Convert.ToInt32(TimeSpan.FromHours(24).TotalSeconds);

        /// <summary>
        /// Inclusive bounds on FrequencyModel.Frequency, the repeat count, for each frequency type:
        /// daily and weekly accept 1 to 100, and both monthly kinds accept 1 to 99. Each entry also
        /// names the property reported on failure. Every FrequencyType other than None that can
        /// reach ValidateFrequencyModel needs an entry here, because the indexer lookup there
        /// throws KeyNotFoundException on a missing key.
        /// </summary>
        private static Dictionary<FrequencyType, FrequencyTest> _frequencyTests =
                new Dictionary<FrequencyType, FrequencyTest>
                {
                    {
                        FrequencyType.Daily, new FrequencyTest(
                            1,
                            100,
                            Constants.Properties.Frequency.Daily.Every
                        )
                    },
                    {
                        FrequencyType.Weekly, new FrequencyTest(
                            1,
                            100,
                            Constants.Properties.Frequency.Weekly.Every
                        )
                    },
                    {
                        FrequencyType.Monthly, new FrequencyTest(
                            1,
                            99,
                            Constants.Properties.Frequency.Monthly.Every
                        )
                    },
                    {
                        FrequencyType.MonthlyRelative, new FrequencyTest(
                            1,
                            99,
                            Constants.Properties.Frequency.MonthlyRelative.Every
                        )
                    }
                };

        /// <summary>
        /// Second-stage checks for each frequency type. They run only after the count range passes.
        /// Daily maps to a check that always passes, because a daily schedule needs nothing beyond
        /// its count. The indexer lookup has the same missing-key rule as _frequencyTests.
        /// </summary>
        private static Dictionary<FrequencyType, Func<FrequencyModel, ValidationError[]>> _parameterTests =
                new Dictionary<FrequencyType, Func<FrequencyModel, ValidationError[]>>
                {
                    {
                        FrequencyType.Daily, NoParameterTest
                    },
                    {
                        FrequencyType.Weekly, WeeklyParameterTest
                    },
                    {
                        FrequencyType.Monthly, MonthlyParameterTest
                    },
                    {
                        FrequencyType.MonthlyRelative, MonthlyRelativeParameterTest
                    }
                };

        /// <summary>
        /// Validates a recurring time rule model
        /// </summary>
        /// <param name="requestContext">Rule validation context</param>
        /// <param name="model">Rule model to be validated</param>
        /// <returns>Any validation errors found</returns>
        public ValidationError[] Validate(
            IGeminiRequestContext requestContext,
            RuleModel model)
        {
            // Both checks come before TriggerType is read, because that read dereferences
            // RuleStart.
            model.NullCheck();
            model.RuleStart.NullCheck();

            // Models with any other trigger type fall outside this validator, and an empty array
            // means they pass.
            if (model.RuleStart.TriggerType != TriggerType.RecurringTime)
            {
                return new ValidationError[] { };
            }

            // The recurring-time parts are checked only once the trigger is confirmed, so rules
            // with other triggers need not carry them.
            var recurringTime = model.RuleStart.RecurringTime;
            recurringTime.NullCheck();
            recurringTime.Frequency.NullCheck();
            recurringTime.SubDay.NullCheck();

            // A null RuleStop and a stop part whose TriggerType is None both pass. Any other stop
            // trigger type fails at once, before the schedule itself is examined.
            if ((model.RuleStop?.TriggerType ?? TriggerType.None) != TriggerType.None)
            {
                return new[]
                {
                    new ValidationError("Recurring Time rule cannot have a stop rule.")
                    {
                        PropertyName = "StopRuleType"
                    }
                };
            }

            // Sub-day timing is checked only when the frequency stage returns nothing. A model
            // with a bad count and a bad start time therefore reports only the count error first.
            var errors = ValidateFrequencyModel(recurringTime.Frequency);

            if (errors.Length > 0)
            {
                return errors;
            }

            errors = ValidateSubdayModel(recurringTime.SubDay);

            if (errors.Length > 0)
            {
                return errors;
            }

            // Conditions are checked last, and their result is returned as-is, whether it is empty
            // or not.
            errors = ValidateTimeConditions(model.RuleStart);

            return errors;
        }

        private static ValidationError[] ValidateTimeConditions(RulePartModel ruleStart)
        {
            // Conditions is read with the null-conditional operator, so a missing Conditions
            // collection reaches NullCheck as null. An empty collection passes, because Any
            // returns false for it.
            var conditions = ruleStart.Conditions?.Values;
            conditions.NullCheck();

            // Recurring time must only have within and outside time profile conditions
            if (conditions.Any(x =>
                    x.ConditionType != ConditionType.WithinTimeProfile
                    && x.ConditionType != ConditionType.OutsideTimeProfile))
            {
                // A single error covers all disallowed conditions. It has no PropertyName, because
                // it does not point to one field.
                return new[]
                {
                    new ValidationError(
                            "Only WithinTimeProfile and OutsideTimeProfile conditions are allowed for Recurring Time trigger.")
                }
                ;
            }

            return new ValidationError[]
            {
            };
        }

        /// <summary>
        /// Selects the check by sub-day type. Any SubdayType value other than the three listed
        /// falls through to an empty array and passes.
        /// </summary>
        private static ValidationError[] ValidateSubdayModel(SubDayModel model)
        {
            switch (model.SubDayType)
            {
                case SubdayType.Once:
                    return ValidateOnceSubday(model);

                case SubdayType.Recurring:
                    return ValidateRecurringSubday(model);

                case SubdayType.Undefined:
                    return new[]
                    {
                        new ValidationError("Subday type not specified.")
                        {
                            // Like every ValidProperty lookup here, First throws
                            // InvalidOperationException if the builder emits no property with this
                            // key. Keys must stay in step with the builder.
                            PropertyName = "Schedule.DailyFrequency",
                            ValidProperty = GetSubdayModelProperties(model).First(p => p.Key == "Schedule.DailyFrequency")
                        }
                    };
            }

            return new ValidationError[] { };
        }

        private static ValidationError[] ValidateOnceSubday(SubDayModel model)
        {
            // Accepts seconds in the range [0, 86400). For example, 43200 (12:00) passes, while
            // 86400 and -1 fail.
            if (model.StartTimeOfDay >= 0 && model.StartTimeOfDay < _maxSecondsInDay)
            {
                return new ValidationError[] { };
            }

            return new[]
            {
                new ValidationError("The time of day for Once must be between 00:00 and 23:59")
                {
                    PropertyName = Constants.Properties.DailyFrequency.Once.StartTime,
                    ValidProperty = GetDailyOnceSubdayProperties(model).First(p => p.Key == Constants.Properties.DailyFrequency.Once.StartTime)
                }
            };
        }

        /// <summary>
        /// Unlike the other checks, this one collects every failure instead of stopping at the
        /// first. It can return up to three errors: start time, end time and interval.
        /// </summary>
        private static ValidationError[] ValidateRecurringSubday(SubDayModel model)
        {
            var validationErrors = new List<ValidationError>();
            // A start value outside [0, 86400) fails here, but the end-time test below still runs
            // and compares against it.
            if (model.StartTimeOfDay < 0 || model.StartTimeOfDay >= _maxSecondsInDay)
            {
                validationErrors.Add(
                    new ValidationError("Start time must be between 00:00 and 23:59")
                    {
                        PropertyName = Constants.Properties.DailyFrequency.Recurring.StartTime,
                        ValidProperty = GetDailyRecurringSubdayProperties(model).First(p => p.Key == Constants.Properties.DailyFrequency.Recurring.StartTime)
                    }
                );
            }

            // The end must lie in [0, 86400) and must not be before the start. With a start of
            // 28800 (08:00), an end of 28800 passes and an end of 25200 (07:00) fails.
            if (model.EndTimeOfDay < 0 || model.EndTimeOfDay >= _maxSecondsInDay || model.EndTimeOfDay < model.StartTimeOfDay)
            {
                validationErrors.Add(
                    new ValidationError("End time must be between 00:00 and 23:59, and greater than start time.")
                    {
                        PropertyName = Constants.Properties.DailyFrequency.Recurring.EndTime,
                        ValidProperty = GetDailyRecurringSubdayProperties(model).First(p => p.Key == Constants.Properties.DailyFrequency.Recurring.EndTime)
                    }
                );
            }

            // Daily options are required to have a minimum frequency of one hour and a maximum of 24 hours
            var maxSeconds = _maxSecondsInDay;
            // The interval is in seconds and must be a whole number of hours from 3600 to 86400
            // inclusive. For example, 7200 passes, 5400 fails as a fraction of an hour, and 90000
            // fails as too long.
            if (model.Frequency < 3600 || model.Frequency > maxSeconds || model.Frequency % 3600 != 0)
            {

                validationErrors.Add(
                    new ValidationError("Daily frequency must be from 1 to 24 hours")
                    {
                        PropertyName = Constants.Properties.DailyFrequency.Recurring.Every,
                        ValidProperty = GetDailyRecurringSubdayProperties(model).First(p => p.Key == Constants.Properties.DailyFrequency.Recurring.Every)
                    }
                );
            }

            return validationErrors.ToArray();
        }

        /// <summary>
        /// Runs in three steps: the type must be set, the count must be in range, and then the
        /// type-specific parameter check runs.
        /// </summary>
        private static ValidationError[] ValidateFrequencyModel(FrequencyModel model)
        {
            // Frequencies must have valid frequency types
            if (model.FrequencyType == FrequencyType.None)
            {
                return new[]
                {
                    new ValidationError("Invalid frequency type specified.")
                    {
                        PropertyName = "Schedule.Frequency",
                        ValidProperty = GetFrequencyModelProperties(model).First(p => p.Key == "Schedule.Frequency")
                    }
                };
            }

            ValidationError error;

            // Frequencies have a valid minimium and maximum value 
            if (HasFrequencyError(model, _frequencyTests[model.FrequencyType], out error))
            {
                return new[] { error };
            }

            // Some frequencies need additional parameters
            return _parameterTests[model.FrequencyType].Invoke(model);
        }

        /// <summary>
        /// Both bounds are inclusive. For example, a Monthly frequency of 100 exceeds 99 and
        /// produces "Frequency must be between 1 and 99". error is always assigned and stays null
        /// when the method returns false.
        /// </summary>
        private static bool HasFrequencyError(FrequencyModel model, FrequencyTest test, out ValidationError error)
        {
            error = null;

            if (model.Frequency < test.MinValue || model.Frequency > test.MaxValue)
            {
                error = new ValidationError(
                    "Frequency must be between {0} and {1}",
                    test.MinValue,
                    test.MaxValue
                )
                {
                    PropertyName = test.Property,
                    ValidProperty = GetFrequencyProperties(model).First(p => p.Key == test.Property)
                };

                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores its argument. It exists so that Daily has an entry in _parameterTests.
        /// </summary>
        private static ValidationError[] NoParameterTest(FrequencyModel model)
        {
            return new ValidationError[] { };
        }

        /// <summary>
        /// The parameter is read under the key "DayOfWeekIsOneOf", but errors are reported against
        /// the Weekly.Days property constant.
        /// </summary>
        private static ValidationError[] WeeklyParameterTest(FrequencyModel model)
        {
            // DayOfWeekIsOneOf must be included as a parameter for validation to pass
            if (!model.Parameters.TryGetValue("DayOfWeekIsOneOf", out var param) || param.IsEmpty)
            {
                return new[]
                {
                    new ValidationError("Parameter Days is required for weekly frequency")
                    {
                        PropertyName = Constants.Properties.Frequency.Weekly.Days,
                        ValidProperty = GetWeeklyProperties(model).First(p => p.Key == Constants.Properties.Frequency.Weekly.Days)
                    }
                };
            }

            // Weekly rules must have valid days of the week specified
            var errors = new List<ValidationError>();

            // Each value is parsed case-insensitively as System.DayOfWeek: "monday" passes and
            // "Mon" fails. Numeric strings also parse, because Enum.TryParse accepts them.
            foreach (var value in param.Values)
            {
                if (System.Enum.TryParse<DayOfWeek>(value, true, out _))
                {
                    continue;
                }

                errors.Add(new ValidationError("{0} is not a valid day", value)
                {
                    PropertyName = Constants.Properties.Frequency.Weekly.Days,
                });
            }

            // Only the first error gets ValidProperty, so the weekly property list is built once.
            // Later errors carry only PropertyName.
            if (errors.Count > 0)
            {
                errors.First().ValidProperty = GetWeeklyProperties(model)
                    .First(p => p.Key == Constants.Properties.Frequency.Weekly.Days);
            }

            return errors.ToArray();
        }

        /// <summary>
        /// Requires an "AbsoluteDay" parameter whose single Value parses as an integer.
        /// </summary>
        private static ValidationError[] MonthlyParameterTest(FrequencyModel model)
        {
            // Monthly rules must have a day specified
            if (!model.Parameters.TryGetValue("AbsoluteDay", out var param) || param.IsEmpty)
            {
                return new[]
                {
                    new ValidationError("Absolute day is a required parameter for a monthly schedule.")
                    {
                        PropertyName = Constants.Properties.Frequency.Monthly.Day,
                        ValidProperty = GetMonthlyAbsoluteProperties(model).First(p => p.Key == Constants.Properties.Frequency.Monthly.Day)
                    }
                };
            }

            // The day only needs to be in 1 to 31; it is not checked against the length of any
            // month, so "31" passes. "0", "32" and "abc" fail, and this error has no
            // ValidProperty.
            if (!int.TryParse(param.Value, out var day) || day < 1 || day > 31)
            {
                return new[]
                {
                    new ValidationError("Absolute day must be a valid integer between 1 and 31")
                    {
                        PropertyName = Constants.Properties.Frequency.Monthly.Day,
                    }
                };
            }

            return new ValidationError[] { };
        }

        /// <summary>
        /// Runs four checks in order: the offset is present, the day is present, the offset parses,
        /// and the day parses. The first failure is returned alone, so a missing day is not
        /// reported while the offset is also missing.
        /// </summary>
        private static ValidationError[] MonthlyRelativeParameterTest(FrequencyModel model)
        {
            // Relative monthly rules must have an offset specified
            if (!model.Parameters.TryGetValue("Offset", out var offsetParam) || offsetParam.IsEmpty)
            {
                return new[]
                {
                    new ValidationError("Offset must be chosen for monthly relative recurring rule.")
                    {
                        PropertyName = Constants.Properties.Frequency.MonthlyRelative.Offset,
                        ValidProperty = GetMonthlyRelativeProperties(model).First(p => p.Key == Constants.Properties.Frequency.MonthlyRelative.Offset)
                    }
                };
            }

            // Relative monthly rules must have a day specified
            if (!model.Parameters.TryGetValue("RelativeDay", out var dayParam) || dayParam.IsEmpty)
            {
                return new[]
                {
                    new ValidationError("Day must be chosen for monthly relative recurring rule.")
                    {
                        PropertyName = Constants.Properties.Frequency.MonthlyRelative.Day,
                        ValidProperty = GetMonthlyRelativeProperties(model).First(p => p.Key == Constants.Properties.Frequency.MonthlyRelative.Day)
                    }
                };
            }

            // Offset must be a valid enum value
            if (!System.Enum.TryParse<MonthlyRelativeOffset>(offsetParam.Value, true, out _))
            {
                return new[]
                {
                    new ValidationError("Invalid offset. Valid values are First, Second, Third, Fourth, and Last.")
                    {
                        PropertyName = Constants.Properties.Frequency.MonthlyRelative.Offset,
                    }
                };
            }

            // Day must be a valid enum value
            if (!System.Enum.TryParse<MonthlyRelativeDay>(dayParam.Value, true, out _))
            {
                return new[]
                {
                    new ValidationError("Invalid day value. Valid values are day names, Day, Weekday or Weekendday.")
                    {
                        PropertyName = Constants.Properties.Frequency.MonthlyRelative.Day,
                    }
                };
            }

            return new ValidationError[] { };
        }

        /// <summary>
        /// Wraps the frequency model in a temporary RulePartModel with no other parts set. The
        /// builder then appends the matching property descriptions to a new list. The result is
        /// used only for error metadata.
        /// </summary>
        private static List<Property> GetFrequencyModelProperties(FrequencyModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    Frequency = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetFrequencyTypeProperties(rulePart, properties);

            return properties;
        }

        /// <summary>
        /// The default case returns an empty list, and any First call on that list throws.
        /// ValidateFrequencyModel rejects None before this is reached.
        /// </summary>
        private static List<Property> GetFrequencyProperties(FrequencyModel model)
        {
            switch (model.FrequencyType)
            {
                case FrequencyType.Daily:
                    return GetDailyProperties(model);
                case FrequencyType.Weekly:
                    return GetWeeklyProperties(model);
                case FrequencyType.Monthly:
                    return GetMonthlyAbsoluteProperties(model);
                case FrequencyType.MonthlyRelative:
                    return GetMonthlyRelativeProperties(model);
                default:
                    return new List<Property>();
            }
        }

        /// <summary>
        /// Follows the same wrapping pattern as GetFrequencyModelProperties. Each frequency helper
        /// differs only in which builder method fills the list.
        /// </summary>
        private static List<Property> GetDailyProperties(FrequencyModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    Frequency = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetDailyProperties(rulePart, properties);

            return properties;
        }

        private static List<Property> GetWeeklyProperties(FrequencyModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    Frequency = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetWeeklyProperties(rulePart, properties);

            return properties;
        }

        private static List<Property> GetMonthlyAbsoluteProperties(FrequencyModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    Frequency = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetMonthlyAbsoluteProperties(rulePart, properties);

            return properties;
        }

        private static List<Property> GetMonthlyRelativeProperties(FrequencyModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    Frequency = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetMonthlyRelativeProperties(rulePart, properties);

            return properties;
        }

        /// <summary>
        /// Sub-day helpers wrap the model as SubDay instead of Frequency, so the builder sees only
        /// sub-day data.
        /// </summary>
        private static List<Property> GetSubdayModelProperties(SubDayModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    SubDay = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetSubDayTypeProperties(rulePart, properties);

            return properties;
        }

        /// <summary>
        /// Supplies the start time, end time and interval entries that ValidateRecurringSubday
        /// looks up by key. The list is rebuilt for each error it adds.
        /// </summary>
        private static List<Property> GetDailyRecurringSubdayProperties(SubDayModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    SubDay = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetDailyRecurringProperties(rulePart, properties);

            return properties;
        }

        private static List<Property> GetDailyOnceSubdayProperties(SubDayModel model)
        {
            var properties = new List<Property>();
            var rulePart = new RulePartModel
            {
                RecurringTime = new RecurringTimeModel()
                {
                    SubDay = model
                }
            };

            ConfigurationItemRuleTypeBuilder.GetDailyOnceProperty(rulePart, properties);

            return properties;
        }

        /// <summary>
        /// An immutable set of inclusive bounds for the repeat count, together with the property
        /// name that errors report when the count is out of range.
        /// </summary>
        private class FrequencyTest
        {
            public int MinValue { get; }
            public int MaxValue { get; }
            public string Property { get; }

            public FrequencyTest(int minValue, int maxValue, string property)
            {
                MinValue = minValue;
                MaxValue = maxValue;
                Property = property;
            }
        }
    }
}
