/*
 * Entry point that wires every dependency by hand, runs the main controller once and turns the
 * outcome into an exit code: 0 when the controller reports success, and 1 when it reports failure
 * or when anything inside the try block throws. Single instances such as the config provider, file
 * system wrapper and VMS operations are shared among all their consumers.
 */
using System;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Connection;
using VideoOS.SqlUpdate.Core.Logger;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.SqlUpdate.PostScripts;

namespace VideoOS.SqlUpdate
{
    public class Program
    {
        public static int Main(string[] args)
        {
            var temporaryConsoleLogger = new ConsoleLogger(LogLevel.None); // needed to log LogLevelArgumentParser errors
            var environmentWrapper = new EnvironmentWrapper(args);
            // The parser and both loggers are created outside the try block, so a failure here is
            // not turned into exit code 1.
            var logLevelArgumentParser = new LogLevelArgumentParser(environmentWrapper, temporaryConsoleLogger);
            // Built only after the level has been parsed; everything from here on logs through
            // this instance.
            var consoleLogger = new ConsoleLogger(logLevelArgumentParser.Get());

            consoleLogger.LogInformation("Sql Update initialized...");
            consoleLogger.LogInformation(string.Empty);

            try
            {
                var fileSystemWrapper = new FileSystemWrapper(consoleLogger);
                var windowsIdentity = new WindowsIdentityWrapper();
                var assemblyWrapper = new AssemblyWrapper(consoleLogger);
                var appConfigProvider = new AppConfigProvider(consoleLogger, environmentWrapper, fileSystemWrapper, windowsIdentity, assemblyWrapper);
                var connectionStringHelper = new ConnectionStringHelper();
                var databaseConnectionFactory = new DatabaseConnectionFactory();
                var masterDbOperations = new MasterDbOperations(consoleLogger);
                var vmsDbOperations = new VmsDbOperations(consoleLogger, appConfigProvider, databaseConnectionFactory);
                var dbOperations = new DbOperations(consoleLogger);
                // Created before the script factory, which takes it as a dependency; it shares
                // vmsDbOperations and appConfigProvider with the controller.
                var postScriptRegistrator = new PostScriptRegistration(vmsDbOperations, appConfigProvider);
                var scriptFactory = new ScriptFactory(fileSystemWrapper, postScriptRegistrator, assemblyWrapper);
                var scriptValidator = new ScriptValidator();
                var scriptsCollector = new ScriptsCollector(consoleLogger, scriptFactory, fileSystemWrapper, scriptValidator);
                var scriptsExecutor = new ScriptsExecutor(consoleLogger, dbOperations);
                var databaseVersionProviderFactory = new DatabaseVersionProviderFactory();

                var mainController = new MainController
                (
                    consoleLogger, 
                    appConfigProvider, 
                    masterDbOperations,
                    dbOperations,
                    vmsDbOperations,
                    scriptsCollector, 
                    scriptsExecutor,
                    databaseConnectionFactory,
                    databaseVersionProviderFactory);

                // The returned flag alone picks the exit code; exceptions thrown from Execute are
                // caught below, logged, and also give 1.
                var executed = mainController.Execute();

                return executed ? 0 : 1;
            }
            catch (Exception ex)
            {
                consoleLogger.LogInformation("SqlUpdate initialization has failed!");
                consoleLogger.LogError(ex);

                return 1;
            }
        }
    }
}
