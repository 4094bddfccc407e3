/*
 * Typed wrappers that CommandAsyncResult builds from a successful command reply, one for each
 * command kind that returns data. Stream replies form a hierarchy: download replies (live and
 * playback) add the optional source size, while upload replies carry only the base fields. The
 * other classes each copy or convert one part of the command. Those that look up output parameters
 * by key rely on the dictionary CommandAsyncResult builds before constructing them.
 */
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    public class RequestStreamResponseDownload : RequestStreamResponse
    {
        public int SourceWidth { get; private set; }

        public int SourceHeight { get; private set; }

        public RequestStreamResponseDownload(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
            : base(tCommand, byteOrder)
        {
            var output = tCommand.GetDictionary(Command.ParamsType.Output);
            // Both sizes are optional and stay 0 when the reply omits them; a value that is
            // present but not numeric makes Convert.ToInt32 throw.
            if (output.ContainsKey("SrcWidth"))
                SourceWidth = System.Convert.ToInt32(output["SrcWidth"]);
            if (output.ContainsKey("SrcHeight"))
                SourceHeight = System.Convert.ToInt32(output["SrcHeight"]);
        }
    }

    /// <summary>
    /// Adds nothing over the download reply; its distinct type is what the LiveVideo constructor
    /// accepts.
    /// </summary>
    public class RequestStreamResponseLive : RequestStreamResponseDownload
    {
        public RequestStreamResponseLive(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
            : base(tCommand, byteOrder)
        {
        }
    }

    public class RequestStreamResponsePlayback : RequestStreamResponseDownload
    {
        public RequestStreamResponsePlayback(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
            : base(tCommand, byteOrder)
        {
        }
    }

    /// <summary>
    /// Derives from the base class directly, so upload replies never read SrcWidth or SrcHeight.
    /// </summary>
    public class RequestStreamResponseUpload : RequestStreamResponse
    {
        public RequestStreamResponseUpload(Command tCommand, VideoParamsHelper.ByteOrder byteOrder)
            : base(tCommand, byteOrder)
        {
        }
    }

    public class GetThumbnailResponse
    {
        public Bitmap Bitmap { get; private set; }

        public GetThumbnailResponse(Command tCommand)
        {
            Bitmap = tCommand.Thumbnail.ToBitmap();
        }
    }

    public class GetSubItemsResponse
    {
        public SubViews SubItems { get; private set; }

        public GetSubItemsResponse(Command tCommand)
        {
            SubItems = tCommand.SubViews;
        }
    }

    public class GetServerStatusResponse
    {
        public ServerStatus Status { get; private set; }

        public GetServerStatusResponse(Command tCommand)
        {
            Status = tCommand.SrvStatus;
        }
    }

    public class GetPtzPresetsResponse
    {
        public System.Collections.Generic.List<string> Presets { get; private set; }

        public GetPtzPresetsResponse(Command tCommand)
        {
            Presets = new List<string>();
            // Every output parameter named PtzPreset is collected in reply order, duplicates
            // included; with none, Presets is an empty list, not null.
            var esults = tCommand.OutputParams.FindAll(x => x.ParamName == "PtzPreset");
            foreach (var parameter in esults)
            {
                Presets.Add(parameter.ParamValue);
            }
        }
    }

    public class StartExportResponse
    {
        public System.Guid ExportId { get; private set; }

        public StartExportResponse(Command tCommand)
        {
            // ExportId must be present and a valid Guid string; otherwise construction throws and
            // CommandAsyncResult reports Error.
            ExportId = new System.Guid(tCommand.GetDictionary(Command.ParamsType.Output)["ExportId"]);
        }
    }

    public class GetExportResponse
    {
        public System.Collections.Generic.IEnumerable<Export> Exports { get; private set; }

        public GetExportResponse(Command tCommand)
        {
            Exports = tCommand.Exports.ExportsList;
        }
    }

    public class GetConfigurationResponse
    {
        public ConfigurationItem ConfigurationItem { get; private set; }

        public GetConfigurationResponse(Command tCommand)
        {
            ConfigurationItem = tCommand.Configuration;
        }
    }
}
