using System;

namespace VideoOS.Common.Integration.Plugins
{
    /// <summary>
    /// Ids of the recorder plug-ins that the servers know by id: the motion detection plug-in's
    /// rows in RecorderPluginDevice (the id the recorder's configuration holder looks its rows up by).
    /// </summary>
    public static class WellKnownPluginIds
    {
        public static readonly Guid MotionPluginId = new Guid("F020C881-72BF-4014-8504-2B4A5A658F1A");
    }
}
