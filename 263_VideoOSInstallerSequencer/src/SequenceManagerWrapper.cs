/*
 * Pairs a sequence manager with the task sequencer it uses. The full constructor creates a new
 * TaskSequencer first and hands that same instance to the SequenceManager, so both properties
 * point at one sequencer. The parameterless constructor leaves both properties null until they are
 * assigned.
 */
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using Microsoft.Extensions.Logging;

namespace VideoOS.Installer.Sequencer
{
    public class SequenceManagerWrapper : ISequenceManagerWrapper
    {
        public ISequenceManager SequenceManager { get; set; }

        public ITaskSequencer TaskSequencer {get; set;}

        public SequenceManagerWrapper() {}

        public SequenceManagerWrapper(IClMsiHandler handler, InstallationParams currentInstallation,
			InstallationParams oldInstallation, ILogger log, PlatformType platform, int websitePort, bool isDebugMode)
        {
            TaskSequencer = new TaskSequencer();
            SequenceManager = new SequenceManager(handler, currentInstallation, oldInstallation, log, platform, websitePort, TaskSequencer, isDebugMode);
        }
    }    
}
