/*
 * Carries one access change as an immutable value: an add flag plus the id, visual owner id and
 * user name it applies to, all fixed by the constructor.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    /// <summary>
    /// As a struct, default(AccessChange) has Add false and all three strings null.
    /// </summary>
    public struct AccessChange
    {
        private bool _add;
        private string _id;
        private string _visualOwnerId;
        private string _userName;

        public AccessChange(bool add, string id, string visualOwnerId, string userName)
        {
            _add = add;
            _id = id;
            _visualOwnerId = visualOwnerId;
            _userName = userName;
        }

        public bool Add { get { return _add; } }

        public string Id { get { return _id; } }

        public string VisualOwnerId { get { return _visualOwnerId; } }

        public string UserName { get { return _userName; } }
    }
}
