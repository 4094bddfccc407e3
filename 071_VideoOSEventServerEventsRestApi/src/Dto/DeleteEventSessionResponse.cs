/*
 * Declares a type with no members, so Newtonsoft serializes it as an empty JSON object.
 */
namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class DeleteEventSessionResponse
    {
    }
}
