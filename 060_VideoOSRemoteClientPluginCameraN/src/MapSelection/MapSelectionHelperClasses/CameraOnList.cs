using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.MapSelectionHelperClasses
{
    /// <summary>
    /// Simple class to hold data for a camera found on a map in the camera search feature.
    /// </summary>
    internal class CameraOnList
    {
        internal Guid Id { get; }

        public string CameraName { get; set; }

        public CameraOnList(string name, string id)
        {
            CameraName = name;
            // new Guid(string) throws FormatException on a malformed id and ArgumentNullException
            // on null, so a bad id fails the constructor rather than yielding an empty Guid.
            Id = new Guid(id);
        }
    }
}
