using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Interface used for factories for access authentication storage.
    /// </summary>
    public interface IAccessListStorageFactory
    {
        /// <summary>
        /// Gets a new Access Authentication List Storage.
        /// </summary>
        /// <returns></returns>
        IAccessListStorage newObject();
    }
}
