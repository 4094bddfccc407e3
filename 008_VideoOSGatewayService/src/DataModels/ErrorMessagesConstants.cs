/*
 * Holds the fixed error texts that the gateway's request handlers can return, kept as public
 * constants so every caller shares one wording.
 */
namespace VideoOS.GatewayService.DataModels
{
    public class ErrorMessagesConstants
    {
        public const string GetNotSupported = "Only HTTP POST method is supported on this operation";

        public const string TokenValidationFailed = "Token validation failed";

        public const string TaskNotFound = "Task not found";

        public const string BadRequestMissingParameter = "Bad request: parameters missing";

        public const string BadRequestInvalidParameterValue = "Bad request: invalid parameter value";

        /// <summary>
        /// As a const, this text is copied into each caller's compiled code, so a caller in another
        /// assembly keeps the old wording until that assembly is rebuilt.
        /// </summary>
        public const string InvalidAuxNumber = "Bad request: auxiliary number must be between 1 and 8";

        public const string InvalidPatrollingProfileId = "Bad request: invalid patrolling profile id";

        public const string InvalidFormat = "Invalid format of request data";
    }
}
