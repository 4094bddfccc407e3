/*
 * Pairs an object id with a token string; the parameterless constructor leaves both null until
 * set.
 */
namespace VideoOS.Management.Server
{
    internal class ObjectToken
    {
        public string ObjectId { get; set; }

        public string Token { get; set; }

        public ObjectToken()
        {
        }

        public ObjectToken(string objectId, string token)
        {
            ObjectId = objectId;
            Token = token;
        }
    }
}
