using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// Implemented by <see cref="ExportDataWriter"/>.
    /// </summary>
    public interface IDataWriter
    {
        void WriteSystemInformation(XmlWriter writer, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion);

        void WriteExportProperties(XmlWriter writer);
    }
}
