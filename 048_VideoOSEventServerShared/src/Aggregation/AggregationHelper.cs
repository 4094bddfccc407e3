using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace VideoOS.EventServer.Shared.Aggregation
{
    /// <summary>
    /// Runs one function per source concurrently and gathers all outcomes, so a single failing
    /// source never faults the combined task.
    /// </summary>
    public static class AggregationHelper
    {
        /// <summary>
        /// Aggregates by applying the specified func to all sources.
        /// See <see cref="AggregationResult{S,T}"/> and <see cref="Result{S,T}"/> for how to interpret the result.
        /// Exceptions that occur is response to the specific sources will not cause the entire call to fail, that is the reason for the rather weird looking result.
        /// </summary>
        /// <typeparam name="S">Type for the sources to invoke the function with</typeparam>
        /// <typeparam name="T">The type of result that gets returned from each invocation</typeparam>
        /// <param name="sources">The sources that the function callback gets invoked with</param>
        /// <param name="func">The function callback that gets invoked with each source</param>
        /// <returns>A task that each invocations results gets registered against</returns>
        public static Task<AggregationResult<S, T>> AggregateAsync<S, T>(IEnumerable<S> sources, Func<S, Task<T>> func)
        {
            if(sources == null)
                throw new ArgumentNullException("sources");

            // Every source is started before any is awaited, so all calls run at the same time
            // with no limit on how many.
            var tasks = new List<Task<Result<S, T>>>();
            foreach (S source in sources)
            {
                // If func throws synchronously instead of returning a faulted task, the exception
                // escapes here and the whole call fails.
                tasks.Add(ApplyAsync(source, func));
            }

            Task<Result<S, T>>[] taskArray = tasks.ToArray();
            // ContinueWhenAll throws on an empty array, so no sources means an already completed,
            // empty result.
            if (taskArray.Length == 0)
                return Task.FromResult(new AggregationResult<S, T>());

            // By the time this runs every antecedent has finished, and ApplyAsync never faults, so
            // reading Result does not block or throw.
            return Task.Factory.ContinueWhenAll(taskArray, antecedents =>
                {
                    var results = new AggregationResult<S, T>();
                    foreach (var antecedent in antecedents)
                    {
                        // A source given twice makes Add throw, which faults the returned task.
                        results.Add(antecedent.Result);
                    }
                    return results;
                });
        }

        /// <summary>
        /// Turns the function's outcome into a Result, so faults become data rather than
        /// exceptions.
        /// </summary>
        private static Task<Result<S, T>> ApplyAsync<S, T>(S source, Func<S, Task<T>> func)
        {
           // A returned null task throws here. A cancelled task is recorded as a
           // TaskCanceledException, like a fault.
           return func(source).ContinueWith(task =>
                   {
                       var result = new Result<S, T>();
                       result.Source = source;

                       if (task.IsFaulted)
                       {
                           // Only the first inner exception is kept. With several faults the rest
                           // are dropped, e.g. an aggregate of two keeps just the first.
                           result.Exception = task.Exception.InnerException;                                              
                       }
                       else if (task.IsCanceled)
                       {
                           result.Exception = new TaskCanceledException(task);
                       }
                       else
                       {
                           result.Value = task.Result;
                       }
                       return result;
                   }
                ); 
        }
    }
    
    /// <summary>
    /// Class for keeping track of the result of invocations with individual sources.    
    /// </summary>
    /// <typeparam name="S">
    /// The type of the source. For an invocation with one source and one result of type S should be the type of the source and T the type of the result.
    /// For an invocation with several sources T should be an enumeration type, for instance HashSet type of the result, and S the type of the sources.
    /// </typeparam>
    /// <typeparam name="T">
    /// The type of the result. This can be a specific result type for an invocation with a single source or an enumeration type for invocations with
    /// multiple sources. This can be used if you don't know which source an individual result type is for.
    /// </typeparam>
    public class AggregationResult<S, T>
    {
        /// <summary>
        /// Each source ends up in exactly one of the two dictionaries; the setters below enforce
        /// this.
        /// </summary>
        public void Add(Result<S, T> result)
        {
            if(result == null)
                throw new ArgumentNullException("result");

            // A Result with neither value nor exception set counts as a failure with a null
            // exception.
            if (result.HasValue)
            {
                SetResult(result.Source, result.Value);
            }
            else
            {
                SetException(result.Source, result.Exception);
            }
        }

        #region Results
        /// <summary>
        /// Keys use the default equality of S, so S must have proper equality and no null source is
        /// allowed.
        /// </summary>
        private readonly Dictionary<S, T> properResults = new Dictionary<S, T>();

        /// <summary>
        /// Will throw if the same source has previously been registered with an exception
        /// </summary>
        /// <param name="source"></param>
        /// <param name="result"></param>
        public void SetResult(S source, T result)
        {
            if (exceptionResults.ContainsKey(source))
                throw new ArgumentException("Cannot register result and exception for the same source. Check if the same source has been queried more than once.");

            if (properResults.ContainsKey(source))
                throw new ArgumentException("Cannot register multiple results for the same source. Check if the same source has been queried more than once.");
            
            properResults[source] = result;
        }

        public T GetResult(S source)
        {
            // A missing source gives default(T), so HasResult separates "no result" from a stored
            // default value.
            T result;
            properResults.TryGetValue(source, out result);
            return result;
        }

        public bool HasResult(S source)
        {
            return properResults.ContainsKey(source);
        }

        public IEnumerable<S> ProperResultSources
        {
            get { return properResults.Keys; }
        }

        public IEnumerable<KeyValuePair<S, T>> ProperResults
        {
            // A live view over the dictionary, not a copy; adding results while enumerating
            // throws.
            get { return properResults.AsEnumerable(); }
        }
        #endregion Results

        #region Exception results
        /// <summary>
        /// Kept apart from the value results so a stored null exception still counts as a failure.
        /// </summary>
        private readonly Dictionary<S, Exception> exceptionResults = new Dictionary<S, Exception>();

        /// <summary>
        /// Will throw if a result has already been registered with the same source
        /// </summary>
        /// <param name="source"></param>
        /// <param name="error"></param>
        public void SetException(S source, Exception error)
        {
            if(properResults.ContainsKey(source))
                throw new ArgumentException("Cannot register result and exception for the same source. Check if the same source has been queried more than once.");

            if(exceptionResults.ContainsKey(source))
                throw new ArgumentException("Cannot register multiple exceptions for the same source. Check if the same source has been queried more than once.");
            
            exceptionResults[source] = error;
        }

        public Exception GetException(S source)
        {
            // A missing source gives null, and so does a failure stored with a null exception; use
            // HasException to tell them apart.
            Exception exception;
            exceptionResults.TryGetValue(source, out exception);
            return exception;
        }

        public bool HasException(S source)
        {
            return exceptionResults.ContainsKey(source);
        }

        public IEnumerable<S> ExceptionResultSources
        {
            get { return exceptionResults.Keys; }
        }

        public IEnumerable<KeyValuePair<S, Exception>> ExceptionResults
        {
            get { return exceptionResults.AsEnumerable(); }   
        }
        #endregion Exception results
    }

    /// <summary>
    /// Class for keeping track of the result of an invocation with a specific source. Includes the specific source with the method would have been invoked upon.
    /// </summary>
    /// <typeparam name="S">The type of the source.</typeparam>
    /// <typeparam name="T">The type of the result.</typeparam>
    public class Result<S, T>
    {
        public S Source { get; set; }

        /// <summary>
        /// The flags track assignment rather than the stored value, so setting Value to null or
        /// default still counts as having a value.
        /// </summary>
        private bool _hasValue = false;
        private T _value;
        public T Value
        {
            get { return _value; }
            set
            {
                // Value and Exception are mutually exclusive; whichever is set first blocks the
                // other. The same one may be set again.
                if(_hasException)
                    throw new ArgumentException("Cannot have value and exception in same Result object");

                _value = value;
                _hasValue = true;
            }
        }

        public bool HasValue
        {
            get { return _hasValue; }
        }

        private bool _hasException = false;

        private Exception _exception;
        public Exception Exception
        {
            get { return _exception; }
            set
            {
                if (_hasValue)
                    throw new ArgumentException("Cannot have value and exception in same Result object");

                _exception = value;
                _hasException = true;
            }
        }

        public bool HasException
        {
            get { return _hasException;  }
        }
    }
}
