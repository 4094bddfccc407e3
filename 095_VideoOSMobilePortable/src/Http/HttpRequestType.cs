/*
 * Names the POST method, the only method constant defined here.
 */
namespace VideoOS.Mobile.Portable.Http
{
    public class HttpRequestType
    {
        public const string Post = "POST";
    }
}
