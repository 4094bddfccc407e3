using System.Collections.Generic;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Session
{
    /// <summary>
    /// Transforms a list of <see cref="UserId"/>s into another list of <see cref="UserId"/>s based on a specific rule.
    /// </summary>
    public interface IUserIdTransformer
    {
        /// <summary>
        /// Do the transformation.
        /// </summary>
        /// <param name="userIds">the list of <see cref="UserId"/>s to be transformed.</param>
        /// <param name="inSession">indicate whether the session to be created is a mobile session or a client session.</param>
        /// <returns>A new list of <see cref="UserId"/> to replace the original one.</returns>
        IEnumerable<UserId> Transform(IEnumerable<UserId> userIds, bool inSession);
    }
}
