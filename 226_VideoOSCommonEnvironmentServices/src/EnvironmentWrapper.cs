/*
 * Ends the current process with the given exit code behind IEnvironmentService.
 */
using System;

namespace VideoOS.Common.EnvironmentServices
{
    public class EnvironmentWrapper : IEnvironmentService
    {
        public void Exit(int exitCode)
        {
            System.Environment.Exit(exitCode);
        }
    }
}
