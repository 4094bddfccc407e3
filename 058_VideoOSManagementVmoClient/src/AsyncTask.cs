using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;
using TaskError = VideoOS.Management.Common.Tasks.TaskError;

namespace VideoOS.Management.VmoClient
{
    [EntityName("Task")]
    public abstract class AsyncTask : NonCachedVmoObject, IAsyncTask
    {
        private TaskError errorResultInstance;

        internal AsyncTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(objectProperties, repositories, internalId)
        {
            // The id is stored as a property too, so it takes part in the same property-based
            // reads as the other task fields.
            SetPropertyValue("Id", internalId);
        }

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the name of the entity (a <see cref="Device"/> etc) the task is operating on.
        /// </summary>
        public abstract string EntityName { get; }

        /// <summary>
        /// Gets the Guid of the entity (a <see cref="Device"/> etc) the task is operating on.
        /// </summary>
        public Guid Target => GetPropertyValue<Guid>("Target");

        /// <summary>
        /// Gets task completion estimation in percent.
        /// </summary>
        /// <remarks>
        /// This value should not be used to indicate whether the task has been finished, 
        /// only use the <see cref="AsyncTask.Status"/> value for that purpose.
        /// </remarks>
        public int PercentCompleted => GetPropertyValue<int>("PercentCompleted");

        /// <summary>
        /// Gets the time when the task was started.
        /// </summary>
        public DateTime StartTime => GetPropertyValue<DateTime>("StartTime");
        /// <summary>
        /// Gets the time when the task finished (regardless if it succeeded or failed for some reason). Or for a cancelled or removed task, the time when it was cancelled or removed.
        /// </summary>
        public DateTime EndTime => GetPropertyValue<DateTime>("EndTime");

        /// <summary>
        /// Gets the id of the task. The id is unique for each task.
        /// </summary>
        public int Id => GetPropertyValue<int>("Id");

        /// <summary>
        /// Gets the task status details. The type of information depends on the <see cref="AsyncTaskStatus"/> <see cref="Status"/>.
        /// </summary>
        /// <remarks>
        /// This can for example be progression information when task is running, error description when
        /// task has failed etc.
        /// </remarks>
        /// <value>Task status details. Can be null or empty.</value>
        public string StatusDetails => GetPropertyValue<string>("StatusDetails");

        /// <summary>
        /// Gets the state of the task at the time of when the task object was created.
        /// </summary>
        public AsyncTaskStatus Status
        {
            get
            {
                // Status is parsed from the cached string on every read; it changes only after
                // Refresh or Cleanup.
                if (System.Enum.TryParse(GetPropertyValue<string>("Status"), out AsyncTaskStatus status))
                    return status;

                return AsyncTaskStatus.Unknown;
            }
        }

        /// <summary>
        /// Get the latest task status. Calling this method deprecates cached entity information.
        /// </summary>
        public void Refresh()
        {
            string idString = Id.ToString(CultureInfo.InvariantCulture);
            AsyncTask updatedTask = GetObjectById<AsyncTask>(idString);

            // When the server can no longer find the task, it is marked Removed locally, so
            // callers polling with Refresh see the task end instead of getting an error.
            if (updatedTask == null)
            {
                // Task has been finished and removed from the storage. We need to explicitly apply this state.
                SetPropertyValue("Status", AsyncTaskStatus.Removed.ToString());
                return;
            }

            // The whole property set is swapped for the fresh one, so every cached value, status
            // included, reflects the latest server state.
            ObjectProperties = updatedTask.ObjectProperties;
        }

        /// <summary>
        /// Cleanup finished task. A task remains in the server wide task list after it is been finished. To decrease memory consumption we must manually tell the server when we are finished.
        /// </summary>
        public void Cleanup()
        {
            ThrowIfCheckVersionFail(ServerVersions.v7_0);

            // Cleanup returns early if the task is already Removed, so a second call does not
            // reach the server again.
            if (Status == AsyncTaskStatus.Removed)
                return;

            Repositories.ServerCommunication.CleanupTask(InternalId);
            SetPropertyValue("Status", AsyncTaskStatus.Removed.ToString());
        }

        /// <summary>
        /// Gets an input property within the InputParameters property
        /// </summary>
        protected T GetNestedInputPropertyValue<T>(string propertyName)
        {
            return GetNestedPropertyValue<T>("InputParameters", propertyName);
        }

        /// <summary>
        /// Gets an error result based on the the current status details.
        /// </summary>
        protected TaskError ErrorResultInstance
        {
            get
            {
                if (Status != AsyncTaskStatus.Failed)
                    throw new InvalidOperationException("Not possible to get error result if task status is not 'Failed'");

                // The parsed error is cached because localizing it involves resource lookups and
                // reformatting of the text.
                if (errorResultInstance != null)
                    return errorResultInstance;

                TaskError taskError;

                try
                {
                    taskError = TaskError.FromXml(StatusDetails);
                }
                catch (InvalidOperationException)
                {
                    // Not error result XML, use raw status details instead
                    taskError = new TaskError
                    {
                        ErrorCode = 0,
                        ErrorText = StatusDetails
                    };
                }

                PrepareLocalizedErrorMessage(taskError);
                errorResultInstance = taskError;

                return taskError;
            }
        }

        /// <summary>
        /// Replace parameterized error message with a localized message from ResourceManager.
        /// </summary>
        /// <param name="message">Original English error message</param>
        /// <param name="code">The VMO error code</param>
        /// <param name="arguments">Argument collection</param>
        /// <returns>Resolved localized error message.</returns>
        /// <exception cref="ArgumentNullException"><c>message</c> or <c>arguments</c> is null</exception>
        protected static string ResolveLocalizedErrorMessage(string message, int code, ArgumentCollection arguments)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));

            CultureInfo cultureInfo = VmoClient.Environment.ResolveUICulture();
            // Example: code 42 is looked up as the resource key "VMO42", without zero padding.
            string localizedUnformattedMessage = VmoResourcesLookup.GetErrorMessage(string.Format(CultureInfo.InvariantCulture, "VMO{0}", code), cultureInfo);

            if (!string.IsNullOrEmpty(localizedUnformattedMessage))
            {
                List<string> parameters = new List<string>();

                for (int i = 0; i < arguments.Count; i++)
                {
                    var argument = arguments[i];

                    // Arguments without a ResourceId are inserted as given; the others are
                    // localized, and the raw value is used when the lookup finds nothing.
                    if (string.IsNullOrEmpty(argument.ResourceId))
                    {
                        parameters.Add(argument.Value);
                    }
                    else
                    {
                        string localizedArgument = VmoResourcesLookup.GetMessageParameterString(argument.ResourceId, cultureInfo);

                        if (localizedArgument != null)
                            parameters.Add(localizedArgument);
                        else
                            parameters.Add(argument.Value);
                    }
                }

                var args = parameters.ToArray();

                try
                {
                    // Too few arguments for the placeholders throws FormatException; the English
                    // message is then returned instead.
                    return string.Format(CultureInfo.CurrentCulture, localizedUnformattedMessage, args);
                }
                catch (FormatException)
                {
                    // Something is wrong with the parameters, return unformatted message.
                }
            }

            return TryRemoveVmoErrorMessagePrefix(message);
        }

        private static void PrepareLocalizedErrorMessage(TaskError taskError)
        {
            if (taskError == null)
                return;

            taskError.ErrorText = ResolveLocalizedErrorMessage(taskError.ErrorText, taskError.ErrorCode, taskError.Arguments);
        }

        /// <summary>
        /// Remove VMO error message prefix if it is present.
        /// </summary>
        /// <param name="input">Error message that may have the prefix.</param>
        /// <returns>Input string without VMO error prefix, if there was a prefix. Otherwise the original input string.
        ///
        /// Example: "VMO00001: Missing required parameter: [paramName8]" => "Missing required parameter: [paramName8]".
        /// Example 2: "Missing required parameter: [paramName8]" => "Missing required parameter: [paramName8]".
        /// </returns>
        private static string TryRemoveVmoErrorMessagePrefix(string input)
        {
            // The prefix is exactly "VMO", five digits, a colon and one whitespace character, 10
            // characters in total, which is what Substring(10) removes.
            if (input != null && Regex.IsMatch(input, "^VMO\\d{5}:\\s"))
                input = input.Substring(10);

            return input;
        }
    }
}
