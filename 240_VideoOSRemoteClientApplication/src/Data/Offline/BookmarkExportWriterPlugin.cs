/*
 * Export plugin that adds one BookmarkExportWriter to an export only when
 * settings.ExportingSmartClientPlayerFormat is set and the master server options enable bookmarks;
 * otherwise it contributes no exporter. It has a fixed id, always reports a valid license and
 * takes no configuration.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    class BookmarkExportWriterPlugin : IExportPlugin
    {
        public Guid Id => new Guid("DA2596A2-A307-4968-893D-77438E87908C");

        public bool PluginLicenseOk => true;

        public XmlDocument PluginConfiguration => null;

        public void SetPluginConfiguration(XmlDocument pluginConfigurationXml)
        {
        }

        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            if (settings.ExportingSmartClientPlayerFormat &&
                Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().Bookmark)
            {
                return new List<IExporter>() { new BookmarkExportWriter(settings) };
            }
            return null;
        }
    }
}
