/*
 * Supplies the JPEG-typed delegates a generic transcoded video source uses. Time lookups and
 * commands route to the shared InternalCommandService image-exporter methods. Each result is
 * wrapped as an ISourceData proxy. Each received frame gets crop information filled in from the
 * assigned SizeAndCropInfo.
 */
using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    internal class InternalCommandServiceImplementerJpegData : IInternalCommandServiceImplementer<JPEGData>
    {
        /// <summary>
        /// Each getter reads InternalCommandService.Instance when it is called, so the delegate is
        /// bound to whatever instance exists at that moment.
        /// </summary>
        public Func<object, FQID, DateTime, JPEGData> GetNearest
        {
            get
            {
                return VideoOS.Platform.Util.InternalCommandService.Instance.ImageExporterJPEGGetNearest;
            }
        }

        public Func<object, FQID, DateTime, JPEGData> GetAt
        {
            get
            {
                return VideoOS.Platform.Util.InternalCommandService.Instance.ImageExporterJPEGGetAt;
            }
        }

        public Func<object, FQID, DateTime, JPEGData> GetAtOrBefore
        {
            get
            {
                return VideoOS.Platform.Util.InternalCommandService.Instance.ImageExporterJPEGGetAtOrBefore;
            }
        }

        /// <summary>
        /// This implementer offers no after or before lookup, so these two getters return null.
        /// </summary>
        public Func<object, FQID, DateTime, JPEGData> GetAfter
        {
            get { return null; }
        }

        public Func<object, FQID, DateTime, JPEGData> GetBefore
        {
            get { return null; }
        }

        public Func<object, string, JPEGData> Command
        {
            get
            {
                return VideoOS.Platform.Util.InternalCommandService.Instance.ImageExporterCommand;
            }
        }

        public Func<JPEGData, ISourceData> Convertor
        {
            get { return jpegData => new SourceDataOnJpegDataProxy(jpegData); }
        }

        public Action<JPEGData> OnData
        {
            get
            {
                return data =>
                {
                    // SizeAndCropInfo must be assigned before OnData runs, because the lambda
                    // dereferences it. JPEGVideoSourceImplementer assigns it in its constructor.
                    SizeAndCropInfo.FillCropInfo(data);
                };
            }
        }

        public SizeAndCropInfo SizeAndCropInfo { get; set; }
    }
}
