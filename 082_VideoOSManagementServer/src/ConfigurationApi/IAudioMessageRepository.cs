/*
 * Manages audio messages by string id. Callers can list them, read one, create one with a name,
 * description, original file name and base64 content, update name and description, delete it, and
 * read or replace its content.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface IAudioMessageRepository
    {
        AudioMessage QueryAudioMessageById(IGeminiRequestContext requestContext, string id);

        AudioMessage[] QueryAudioMessages(IGeminiRequestContext requestContext);

        AudioMessage UpdateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description);

        /// <summary>
        /// Takes the same values as UpdateAudioMessage but returns nothing.
        /// </summary>
        void UpdateAudioMessageValidation(IGeminiRequestContext requestContext, string id, string name, string description);

        AudioMessage CreateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description, string originalFileName,
            string base64Content);

        void DeleteAudioMessage(
            IGeminiRequestContext requestContext,
            string id);

        string GetMessageContent(
            IGeminiRequestContext requestContext,
            string id);

        void SetMessageContent(
            IGeminiRequestContext requestContext,
            string id,
            string originalFileName,
            string base64Content);
    }
}
