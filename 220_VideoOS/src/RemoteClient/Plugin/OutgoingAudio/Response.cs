/*
 * Status codes that replies are compared against; ReadResponse reads headers and body only for
 * 200, 401, 404, 409 and 500.
 */
namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
internal class Response
    {
        #region Error Codes

        public const int BadRequest = 400;
        public const int Unauthorized = 401;
        public const int NotFound = 404;
        public const int Conflict = 409;

        public const int InternalServerError = 500;
        public const int NotImplemented = 501;

        #endregion

        #region Success Codes

        public const int OK = 200;
        public const int PartialOK = 201;

        #endregion
    }

}
