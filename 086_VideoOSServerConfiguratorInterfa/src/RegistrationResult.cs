/*
 * Collects status outcomes of a registration run, at most one per status enum type and keyed by
 * that type. ResultType grades the whole set through the graders in _knownResultsTypes.
 * GetNumericResult packs the set into one integer, and CreateRegistrationResult unpacks it, with
 * the table's order fixing each type's decimal place. Every key must be a type listed in that
 * table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public class RegistrationResult
    {
        /// <summary>
        /// Keeps the caller's dictionary itself, so Concat changes that same instance.
        /// </summary>
        public RegistrationResult(Dictionary<Type, object> results)
        {
            Results = results;
        }

        /// <summary>
        /// The key is the runtime type, so a boxed ApplyStatus is stored under typeof(ApplyStatus).
        /// </summary>
        public RegistrationResult(object result)
        {
            if (result == null) throw new ArgumentNullException(nameof(result));
            Results = new Dictionary<Type, object>() { { result.GetType(), result } };
        }

        /// <summary>
        /// Error outranks Warning, and Warning outranks Success. An empty Results grades as
        /// Success, and an unlisted key type makes the lookup throw KeyNotFoundException.
        /// </summary>
        public RegistrationResultType ResultType
        {
            get
            {
                if (Results.Any(x => _knownResultsTypes[x.Key].ResultType(x.Value) == RegistrationResultType.Error))
                {
                    return RegistrationResultType.Error;
                }

                if (Results.Any(x => _knownResultsTypes[x.Key].ResultType(x.Value) == RegistrationResultType.Warning))
                {
                    return RegistrationResultType.Warning;
                }

                return RegistrationResultType.Success;
            }
        }

        public Dictionary<Type, object> Results { get; }

        /// <summary>
        /// Returns null when no result of type T is stored.
        /// </summary>
        public T? GetResult<T>() where T : struct
        {
            return Results.ContainsKey(typeof(T)) ? (T?)Results[typeof(T)] : null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
             Justification = "This is not a property")]
        public int GetNumericResult()
        {
            // Adds each known type's value times a running place factor, taking the types in the
            // table's order (as listed). An absent type counts as 0, the same as Success. Example:
            // RegisterServiceStatus 5 (place 10) with ApplyStatus.NoAccess 4 (place 10000000)
            // gives 40000050.
            int result = 0;
            int factor = 1;
            var workingDictionary = new Dictionary<Type, object>(Results);
            foreach (var knownResultsType in _knownResultsTypes.Values)
            {
                var type = knownResultsType.Type;
                var currentValue = 0;
                if (workingDictionary.ContainsKey(type))
                {
                    currentValue = (int)workingDictionary[type];
                    workingDictionary.Remove(type);
                }
                result += currentValue * factor;
                factor *= GetFactor(type);
            }

            if (workingDictionary.Any())
            {
                // We have not handled all the status' in Results dictionary 
                throw new InvalidOperationException(
                    FormattableString.Invariant($"One or more results are not in the list '{nameof(_knownResultsTypes)}'"));
            }

            return result;
        }

        /// <summary>
        /// Other names of a value are not counted. An enum with 10 or more values takes two digits,
        /// which shifts the places of every enum after it.
        /// </summary>
        private static int GetFactor(Type type)
        {
            // Example: RegisterClientStatus has 18 distinct values and gets 100, while
            // SetSqlServerStatus has four and gets 10.
            if (Enum.GetValues(type).Cast<object>().Distinct().Count() >= 10)
            {
                // 10s are insufficient
                return 100;
            }

            return 10;
        }

        /// <summary>
        /// Takes each type's digits with modulo and integer division in the same order and fills
        /// every known type, so absent types come back as 0. Example: 40000050 gives
        /// RegisterServiceStatus 5, ApplyStatus 4, and 0 for all the others.
        /// </summary>
        public static RegistrationResult CreateRegistrationResult(int numericResult)
        {
            RegistrationResult registrationResult = new RegistrationResult(new Dictionary<Type, object>());
            var tailResult = numericResult;
            foreach (var knownResultsType in _knownResultsTypes.Values)
            {
                Type type = knownResultsType.Type;
                int factor = GetFactor(type);

                var remainder = tailResult % factor;
                registrationResult.Results[type] = Enum.ToObject(type, remainder);
                tailResult = tailResult / factor;
            }

            return registrationResult;
        }

        /// <summary>
        /// A result that is not a success prints as type.value pairs in braces, for example
        /// {ApplyStatus.NoAccess}.
        /// </summary>
        public override string ToString()
        {
            if (ResultType == RegistrationResultType.Success) return "Success";
            return Results != null ? FormattableString.Invariant($"{{{string.Join(", ", Results.Select(x => FormattableString.Invariant($"{x.Key.Name}.{x.Value}")))}}}") : "Not Initialized";
        }

        /// <summary>
        /// Null or empty input is ignored. A type already present makes Dictionary.Add throw
        /// ArgumentException, and any entries added before it stay.
        /// </summary>
        public void Concat(RegistrationResult otherResult)
        {
            if (otherResult == null)
                return;

            if (otherResult.Results.Count == 0)
                return;

            foreach (var registrationResult in otherResult.Results)
            {
                Results.Add(registrationResult.Key, registrationResult.Value);
            }
        }

        /// <summary>
        /// The order here sets the digit places used by encoding and decoding, so reordering the
        /// entries changes what every stored number means. A new status type must be listed here
        /// before it can be graded or encoded.
        /// </summary>
        private static Dictionary<Type, IExtendedResult> _knownResultsTypes = new Dictionary<Type, IExtendedResult>()
        {
            {typeof(ConsistencyStatus), new ExtendedResult<ConsistencyStatus>(x => x.ResultType())},
            {typeof(RegisterServiceStatus), new ExtendedResult<RegisterServiceStatus>(x => x.ResultType())},
            {typeof(RegisterClientStatus), new ExtendedResult<RegisterClientStatus>(x => x.ResultType())},
            {typeof(SetServerAddressStatus), new ExtendedResult<SetServerAddressStatus>(x => x.ResultType())},
            {typeof(ApplyStatus), new ExtendedResult<ApplyStatus>(x => x.ResultType())},
            {typeof(SystemConfigurationStatus), new ExtendedResult<SystemConfigurationStatus>(x => x.ResultType())},
            {typeof(SetSqlServerStatus), new ExtendedResult<SetSqlServerStatus>(x => x.ResultType())}
        };
    }

    /// <summary>
    /// Adapts a typed grader to IExtendedResult. ResultType unboxes the value to T, which throws
    /// InvalidCastException for any other type.
    /// </summary>
    internal class ExtendedResult<T> : IExtendedResult
        where T : struct
    {
        private readonly Func<T, RegistrationResultType> _resultType;
         
        internal ExtendedResult(Func<T, RegistrationResultType> resultType)
        {
            _resultType = resultType;
        }

        Type IExtendedResult.Type => typeof(T);

        RegistrationResultType IExtendedResult.ResultType(object value) => _resultType((T)value);
    }
}
