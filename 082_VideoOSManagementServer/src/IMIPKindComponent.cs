/*
 * Disposable contract for DRARIVELKind records keyed by Guid, with separate CreateKind, UpdateKind
 * and SaveKind writes that all take a whole kind, plus lookups by plugin id or by parent kind id.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface IMIPKindComponent : IDisposable
    {
        void CreateKind(DRARIVELKind kind);

        void DeleteKind(Guid id);

        DRARIVELKind QueryKind(Guid id);

        void UpdateKind(DRARIVELKind kind);

        void SaveKind(DRARIVELKind kind);

        DRARIVELKind[] QueryKinds();

        DRARIVELKind[] QueryKindsByPluginId(Guid pluginId);

        DRARIVELKind[] QueryKindsByParentKindId(Guid parentKindId);

        Dictionary<Guid, string> QueryPlugins(); // Plugin Guid as key, Plugin Name as value
    }
}
