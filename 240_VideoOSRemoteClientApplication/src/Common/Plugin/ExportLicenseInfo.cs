/*
 * Plain data holders for export licensing: an info object owns a list of features, each feature
 * carries a fixed name and its own list of parameters, and each parameter is identified only by a
 * Guid.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    internal class ExportLicenseInfo
    {
        internal List<ExportLicenseFeature> Features { get; } = new List<ExportLicenseFeature>();
    }

    internal class ExportLicenseFeature
    {
        internal string Name { get; }

        internal List<ExportLicenseParameter> Parameters { get; } = new List<ExportLicenseParameter>();

        internal ExportLicenseFeature(string name)
        {
            Name = name;
        }
    }

    internal class ExportLicenseParameter
    {
        internal Guid Id { get; }

        internal ExportLicenseParameter(Guid id)
        {
            Id = id;
        }
    }
}
