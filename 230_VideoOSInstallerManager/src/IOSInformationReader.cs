/*
 * Declares contracts for reading OS information and for finding the types in an assembly file that
 * implement a given interface.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Manager
{
    public interface IOSInformationReader
    {
        OSInformation Read();
    }

    public interface IPluginTypeLoader
    {
        IEnumerable<Type> GetSpecificTypes(string assemblyFileName, Type interfaceType);
    }
}
