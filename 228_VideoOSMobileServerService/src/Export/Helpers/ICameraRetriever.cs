using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// Finds the cameras of an export until it is closed.
    /// </summary>
    public interface ICameraRetriever
    {
        Item ItemRetriever(Guid itemId, Guid itemType);

        void Close();
    }
}
