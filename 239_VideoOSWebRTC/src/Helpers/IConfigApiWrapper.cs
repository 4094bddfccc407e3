/*
 * Configuration lookups: a camera's privacy protection entries, selected by an isCorporate flag,
 * and a stream data source for a camera item.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.WebRTC.Helpers;

public interface IConfigApiWrapper
{
    ICollection<PrivacyProtection> GetPrivacyProtections(FQID cameraId, bool isCorporate);
    StreamDataSource streamDataSource(Item camera);
}
