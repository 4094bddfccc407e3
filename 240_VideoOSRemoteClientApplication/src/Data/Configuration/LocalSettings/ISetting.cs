/*
 * A local setting identified by SettingId, holding its data in a replaceable XmlDocument and
 * written out through Serialize, where exporting is false unless the caller passes true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using VideoOS.Common.Interfaces;

namespace VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings
{
    /// <summary>
    /// Implemented by <see cref="SettingBase"/>.
    /// </summary>
    public interface ISetting
    {
        string SettingId { get; }

        XmlDocument SettingData { get; set; }

        void Serialize(XmlTextWriter xmlTextWriter, bool exporting = false);
    }
}
