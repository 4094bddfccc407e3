using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map 
{
    /// <summary>
    /// Manages the Access for getting and storing an access modell for 
    /// subsets of map objects.
    /// </summary>
    public interface IVisualElementAccessManager
    {
        /// <summary>
        /// Close the visual element manager
        /// </summary>
        void Close();
        /// <summary>
        /// Check if the user has read access to the Visual Element
        /// </summary>
        /// <param name="userIds">The user id's</param>
        /// <param name="visualElementStorage">The Visual Element Details</param>
        /// <returns>True if the user has read access, else false.</returns>
        bool CheckElementAccessControl(UserId[] userIds, IVisualElementStorage visualElementStorage);
    }
}
