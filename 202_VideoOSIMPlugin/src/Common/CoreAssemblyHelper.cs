/*
 * Exposes the assembly containing IncidentManagerPluginDefinition and its version, both read once
 * at type initialization.
 */
using System;
using System.Reflection;

namespace VideoOS.IM.Plugin.Common
{
    public static class CoreAssemblyHelper
    {
        public static readonly Assembly Reference = typeof(IncidentManagerPluginDefinition).Assembly;
        public static readonly Version Version = Reference.GetName().Version;
    }
}
