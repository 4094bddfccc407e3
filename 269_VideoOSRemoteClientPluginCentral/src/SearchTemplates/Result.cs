/*
 * Outcome of an operation as a success flag plus an error message, both fixed at construction,
 * with one shared instance for success that carries an empty message.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    public class Result : IResult
    {
        public static Result SuccessResult = new Result(true, string.Empty);

        public bool Success { get; }
        public string ErrorMessage { get; }

        public Result(bool success, string errorMessage)
        {
            Success = success;
            ErrorMessage = errorMessage;
        }
    }
}
