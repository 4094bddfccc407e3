/*
 * Declares one method that takes no input and returns a System.Version.
 */
using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    public interface IVersionChecker
    {
        Version FromVersion();
    }
}
