/*
 * Task success response with an optional result string.
 */
namespace VideoOS.Common.Integration.Command
{
    public class TaskSuccessResponse : TaskResponseBase
    {
        public string Result { get; private set; }

        public TaskSuccessResponse()
        { 
            // The parameterless constructor leaves Result null.
            Result = null;
        }

        public TaskSuccessResponse(string result)
        {
            Result = result;
        }
    }
}
