/*
 * Task failure response carrying a fatal flag, a description and status details. Each constructor
 * first copies the description into StatusDetails, and the two richer overloads then replace it
 * when their extra argument is not null.
 */
using VideoOS.Management.Common.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public class TaskFailedResponse : TaskResponseBase
    {
        public bool IsFatal { get; private set; }

        public string Description { get; private set; }

        public string StatusDetails { get; private set; }

        public TaskFailedResponse(bool isFatal, string description)
        {
            IsFatal = isFatal;
            Description = description;
            StatusDetails = description;
        }


        public TaskFailedResponse(bool isFatal, string description, TaskError taskError)
            : this(isFatal, description)
        {
            // If taskError is null, StatusDetails stays equal to the description; otherwise its
            // XML form replaces it.
            if (taskError != null)
                StatusDetails = taskError.ToXml();
        }

        public TaskFailedResponse(bool isFatal, string description, System.Exception exception)
            : this(isFatal, description)
        {
            // Only the exception message is kept, not the stack trace or any inner exception.
            if (exception != null)
                StatusDetails = exception.Message;
        }
    }
}
