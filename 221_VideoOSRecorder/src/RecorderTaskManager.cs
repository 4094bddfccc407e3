/*
 * Assembles the recorder's task manager by handing the shared TaskManagerBase a task accessor, a
 * command factory and a processor that all use one logger. It then binds every database and edge
 * command type this recorder supports to its handler, so that commands built by the factory have
 * somewhere to run.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Telemetry;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Recorder
{
    internal sealed class RecorderTaskManager : TaskManagerBase
    {
        /// <summary>
        /// The public constructor creates a logger in the "TaskManager" category and chains to the
        /// internal one, which also accepts a logger passed in directly.
        /// </summary>
        public RecorderTaskManager() : this(Telemetry.ProcessLoggerFactoryInstance.CreateLogger("TaskManager"))
        {
        }

        /// <summary>
        /// The same logger feeds the accessor and the factory, and the base receives it through a
        /// legacy adapter, so all task logging ends up in one place.
        /// </summary>
        internal RecorderTaskManager(ILogger logger)
            : base(new RecorderTaskAccessor(logger),
                 new RecorderTaskCommandFactory(logger),
                 new RecorderTaskProcessor(),
                 new VideoOS.Utilities.Telemetry.LegacyILogAdapter(logger))
        {
            // Database task command handlers
            var databaseTaskCommandHandler = new DatabaseTaskCommandHandler(RecorderEnvironment.Instance);

            // All ten database command types share one handler instance and the Thread executor
            // type. Adding a new database command needs its own Register line here.
            CommandProcessor.Register(typeof(DatabaseDeleteStorageCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseMoveStorageCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseDeleteArchiveCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseUnmountArchiveCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseMountArchiveCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseMoveArchiveCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseEmptyDeviceCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseMoveDeviceCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseSetEncryptionMethodCommand), databaseTaskCommandHandler, ExecutorType.Thread);
            CommandProcessor.Register(typeof(DatabaseSetEncryptionPasswordCommand), databaseTaskCommandHandler, ExecutorType.Thread);

            // Edge task command handler
            var edgeTaskCommandHandler = new EdgeTaskCommandHandler(RecorderEnvironment.Instance);

            // The edge retrieval command uses the Dedicated1 executor type instead of Thread. Its
            // handler is also added to StartStopCommandHandlers, which none of the database
            // handlers are.
            CommandProcessor.Register(typeof(EdgeStorageRetrievalCommand), edgeTaskCommandHandler, ExecutorType.Dedicated1);
            StartStopCommandHandlers.Add(edgeTaskCommandHandler);
        }
    }
}
