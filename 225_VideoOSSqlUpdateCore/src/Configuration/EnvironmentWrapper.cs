/*
 * Supplies command-line arguments either from an array given at construction or, when none is
 * given, from the running process.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    public class EnvironmentWrapper : IEnvironmentWrapper
    {
        private readonly string[] _args;

        public EnvironmentWrapper() : this(null)
        {
        }

        public EnvironmentWrapper(string[] args)
        {
            _args = args;
        }

        public IEnumerable<string> GetCommandLineArgs()
        {
            // Skip(1) drops the first element of the process arguments, the program path, whereas
            // an injected array is returned as is.
            return _args ?? Environment.GetCommandLineArgs().Skip(1);
        }
    }

    public interface IEnvironmentWrapper
    {
        IEnumerable<string> GetCommandLineArgs();
    }
}
