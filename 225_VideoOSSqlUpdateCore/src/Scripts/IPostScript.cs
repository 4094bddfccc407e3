/*
 * A script tied to a version, run by calling Execute.
 */
using System;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public interface IPostScript
    {
        Version Version { get; }
        void Execute();
    }
}
