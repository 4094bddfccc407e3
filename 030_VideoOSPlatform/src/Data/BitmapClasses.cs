/*
 * Fetches decoded frames for one camera as raw plane data and turns them into GDI+ or WPF images.
 * BitmapVideoSource is a public facade that forwards each call to a BitmapVideoSourceImplementer.
 * That implementer's generic base gets frames through the delegates
 * InternalCommandServiceImplementerBitmap takes from InternalCommandService.Instance. One
 * SizeAndCropInfo object is shared by the implementer's base and the delegate provider, so OnData
 * copies the source's crop settings into each arriving BitmapData. The generic code sees frames
 * wrapped in SourceDataOnBitmapDataProxy, which reads and writes the frame's own fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Supplies the generic video source with bitmap-producing delegates; each getter reads
    /// InternalCommandService.Instance when it is accessed, not when this object is created.
    /// </summary>
    internal class InternalCommandServiceImplementerBitmap : IInternalCommandServiceImplementer<BitmapData>
    {
        public Func<object, FQID, DateTime, BitmapData> GetNearest
        {
            get
            {
                return InternalCommandService.Instance.ImageExporterBitmapGetNearest;
            }
        }

        public Func<object, FQID, DateTime, BitmapData> GetAt
        {
            get
            {
                return InternalCommandService.Instance.ImageExporterBitmapGetAt;
            }
        }

        public Func<object, FQID, DateTime, BitmapData> GetAtOrBefore
        {
            get
            {
                return InternalCommandService.Instance.ImageExporterBitmapGetAtOrBefore;
            }
        }

        /// <summary>
        /// GetAfter and GetBefore return null, so no delegate is supplied for these two lookups.
        /// </summary>
        public Func<object, FQID, DateTime, BitmapData> GetAfter
        {
            get
            {
                return null;
            }
        }

        public Func<object, FQID, DateTime, BitmapData> GetBefore
        {
            get
            {
                return null;
            }
        }

        public Func<object, string, BitmapData> Command
        {
            get
            {
                return InternalCommandService.Instance.ImageExporterBitmapCommand;
            }
        }

        /// <summary>
        /// Wraps a frame without copying its values: the proxy forwards each property to the same
        /// BitmapData, so a change made through either one is seen by both.
        /// </summary>
        public Func<BitmapData, ISourceData> Convertor
        {
            get
            {
                return bitmapData => new SourceDataOnBitmapDataProxy(bitmapData);
            }
        }

        /// <summary>
        /// Runs for each delivered frame and copies the current crop settings into it; the lambda
        /// reads SizeAndCropInfo when it runs, so a later reassignment of that property takes
        /// effect.
        /// </summary>
        public Action<BitmapData> OnData
        {
            get
            {
                return data => this.SizeAndCropInfo.FillCropInfo(data);
            }
        }

        /// <summary>
        /// BitmapVideoSourceImplementer's constructor sets this to the same instance it passes to
        /// its own base class.
        /// </summary>
        public SizeAndCropInfo SizeAndCropInfo { get; set; }
    }

    internal class BitmapVideoSourceImplementer : GenericTranscodedVideoSource<BitmapData>
    {
        /// <summary>
        /// Creates one SizeAndCropInfo and routes it through the private constructor, so the base
        /// class and the delegate provider hold the same object.
        /// </summary>
        public BitmapVideoSourceImplementer(Item item)
            : this(item, new SizeAndCropInfo())
        {
        }

        private BitmapVideoSourceImplementer(Item item, SizeAndCropInfo sizeAndCropInfo)
            : base(item, new InternalCommandServiceImplementerBitmap { SizeAndCropInfo = sizeAndCropInfo }, sizeAndCropInfo)
        {
        }

        public override void Init(int width, int height)
        {
            Init(width, height, BitmapFormat.BGR24);
        }

        public virtual void Init(int width, int height, BitmapFormat format)
        {
            // The connect delegate captures width, height and format now, but reads
            // KeepAspectRatio and FillWithBlack only when InitInternal invokes it, so those two
            // settings are taken at that moment.
            InitInternal(width, height, delegate { return InternalCommandService.Instance.ImageExporterConnect(Item.FQID, width, height, KeepAspectRatio, FillWithBlack, format); });
        }
    }

    /// <summary>
    /// Helper class to get pictures from playback or live source into a .Net Bitmap object.
    /// The class contains methods to navigate (time-wise) on a single camera.
    /// </summary>
    public class BitmapVideoSource : VideoSource
    {
        /// <summary>
        /// Every member below delegates to this implementer; the facade keeps no other state of its
        /// own.
        /// </summary>
        private readonly BitmapVideoSourceImplementer _implementer;

        public BitmapVideoSource(Item item)
            : base(item)
        {
            _implementer = new BitmapVideoSourceImplementer(item);
        }

        /// <summary>
        /// Calls Init(Width, Height). It is assumed that values for Width and Height are set before calling this method.
        /// </summary>
        public override void Init()
        {
            // Uses the implementer's current Width and Height, so both must be set first; for
            // example, Width = 640 and Height = 480 make Init() connect at 640 x 480.
            Init(Width, Height);
        }

        public override void Init(int width, int height)
        {
            // Calls the implementer's three-argument overload directly with BGR24, so an override
            // of this class's Init(int, int, BitmapFormat) is not reached from here.
            _implementer.Init(width, height, BitmapFormat.BGR24);
        }

        public virtual void Init(int width, int height, BitmapFormat format)
        {
            _implementer.Init(width, height, format);
        }

        public override void Close()
        {
            _implementer.Close();
        }

        /// <summary>
        /// Returns whatever session object the implementer currently holds.
        /// </summary>
        public Object SessionId
        {
            get { return _implementer.SessionId; }
        }

        /// <summary>
        /// Bitmap height
        /// </summary>
        public int Height
        {
            get => _implementer.Height;
            set => _implementer.Height = value;
        }

        /// <summary>
        /// Bitmap width
        /// </summary>
        public int Width
        {
            get => _implementer.Width;
            set
            {
                _implementer.Width = value;
            }
        }

        /// <summary>
        ///  Configure whether the image aspect ratio should be observed when resizing, or whether the bitmap 
        ///  should always fill the space specified by width x height.
        ///  </summary>
        ///  <param name="keepAspectRatio">Observe image aspect ration</param>
        ///  <param name="fillSpace">If true, fill the remaining space if aspect ratio is different. 
        ///  If keepAspectRatio is false, this parameter will not apply.</param>
        public void SetKeepAspectRatio(bool keepAspectRatio, bool fillSpace)
        {
            _implementer.SetKeepAspectRatio(keepAspectRatio, fillSpace);
        }

        /// <summary>
        /// Suspend updating of width and height setting, e.g. when a number of settings should be changed as an atomic operation.
        /// Remember to call <seealso cref="ResumeSettingsUpdate"/>
        /// </summary>
        public void SuspendSettingsUpdate()
        {
            _implementer.SuspendSettingsUpdate();
        }

        /// <summary>
        /// This method resumes the update of setting caused by a call to <seealso cref="SuspendSettingsUpdate"/> 
        /// </summary>
        public void ResumeSettingsUpdate()
        {
            _implementer.ResumeSettingsUpdate();
        }

        /// <summary>
        /// Send new width and height setting to the source
        /// </summary>
        public void SetWidthHeight()
        {
            _implementer.SetWidthHeight();
        }

        public void SetCropRectangle(double x, double y, double width, double height)
        {
            _implementer.SetCropRectangle(x, y, width, height);
        }

        public override object Get(DateTime dateTime)
        {
            return _implementer.Get(dateTime);
        }

        public override List<object> Get(DateTime dateTime, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            return _implementer.Get(dateTime, maxTimeAfter, maxCountAfter);
        }

        public override object GetNearest(DateTime dateTime)
        {
            return _implementer.GetNearest(dateTime);
        }

        public override object GetAtOrBefore(DateTime dateTime)
        {
            return _implementer.GetAtOrBefore(dateTime);
        }

        public bool GoToWithResult(DateTime timestamp, string playbackPlayModeData)
        {
            return _implementer.GoToWithResult(timestamp, playbackPlayModeData);
        }

        public void GoTo(DateTime timestamp, string playbackPlayModeData)
        {
            _implementer.GoTo(timestamp, playbackPlayModeData);
        }

        /// <summary>
        /// Returns object to match the VideoSource override, while the other navigation methods
        /// below return BitmapData.
        /// </summary>
        public override object GetNext()
        {
            return _implementer.GetNext();
        }

        public BitmapData GetPrevious()
        {
            return _implementer.GetPrevious();
        }

        public BitmapData GetPreviousSequence()
        {
            return _implementer.GetPreviousSequence();
        }

        public BitmapData GetNextSequence()
        {
            return _implementer.GetNextSequence();
        }

        public BitmapData GetBegin()
        {
            return _implementer.GetBegin();
        }

        public BitmapData GetEnd()
        {
            return _implementer.GetEnd();
        }
    }

    /// <summary>
    /// Base class of the return object from <seealso cref="BitmapVideoSource"/>
    /// </summary>
    public abstract class BitmapData : CroppingInfo, IDisposable
    {
        /// <summary>
        /// Frame timestamp; the four fields after it tell a caller whether a next or previous frame
        /// exists and at what time.
        /// </summary>
        public DateTime DateTime;

        public bool IsNextAvailable;
        
        public DateTime NextDateTime;

        public bool IsPreviousAvailable;

        public DateTime PreviousDateTime;
        
        public abstract BitmapFormat Format
        {
            get;
        }

        public abstract BitmapColorSpace ColorSpace
        {
            get;
        }

        /// <summary>
        /// Plane-indexed accessors supplied by subclasses; GetBitmap uses only plane 0.
        /// </summary>
        public abstract byte[] GetPlaneBytes(int plane);

        public abstract int GetPlaneHeight(int plane);

        public abstract int GetPlaneWidth(int plane);

        public abstract int GetPlaneStride(int plane);

        public abstract double PixelAspectRatio
        {
            get;
        }

        public abstract IntPtr GetPlanePointer(int plane);

        /// <summary>
        /// Default status string until a setter changes it; VideoSourceDataOnBitmapDataProxy reads
        /// and writes it through this property.
        /// </summary>
        private string _hardwareDecodingStatus = "ipp";
        public virtual string HardwareDecodingStatus
        {
            get => _hardwareDecodingStatus;
            set => _hardwareDecodingStatus = value;
        }

        /// <summary>
        /// Builds a Bitmap over plane 0 from its width, height, stride and pointer, always as 24
        /// bits per pixel; GDI+ uses the given memory rather than copying it, so the Bitmap is
        /// usable only while that plane buffer stays alive.
        /// </summary>
        public Bitmap GetBitmap()
        {
            int width = GetPlaneWidth(0);
            int height = GetPlaneHeight(0);
            int stride = GetPlaneStride(0);
            IntPtr pointer = GetPlanePointer(0);
            var bitmap = new Bitmap(width, height, stride, PixelFormat.Format24bppRgb, pointer);
            return bitmap;
        }

        public BitmapSource ConvertToBitmapSource()
        {
            // The Bitmap wrapper is disposed once the encoded copy below is made.
            using (var bitmap = GetBitmap())
            {
                using (var ms = new MemoryStream())
                {
                    // Encoding to BMP in memory gives WPF a stream it can decode into an image
                    // that no longer points at the frame's buffer.
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    ms.Seek(0, SeekOrigin.Begin);

                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // OnLoad makes EndInit read the whole stream, so the returned image still
                    // works after the using block disposes the MemoryStream.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                    bitmapImage.StreamSource = ms;
                    bitmapImage.EndInit();
                    // Freezing makes the image read-only, which lets threads other than the
                    // creating one use it.
                    bitmapImage.Freeze();
                    return bitmapImage;
                }
            }
        }

        /// <summary>
        /// Object that is disposed when this instance is disposed.
        /// </summary>
        public IDisposable ObjectToDispose
        {
            get;
            set;
        }

        internal BitmapVideoSource BitmapPlaybackSource
        {
            get;
            set;
        }

        /// <summary>
        /// Disposes ObjectToDispose at most once; clearing it after disposal turns repeated Dispose
        /// calls into no-ops.
        /// </summary>
        public void Dispose(bool native)
        {
            if (ObjectToDispose != null)
            {
                ObjectToDispose.Dispose();
                ObjectToDispose = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// Adapts BitmapData to ISourceData by forwarding every property to the wrapped frame's public
    /// fields, so the proxy holds no values of its own.
    /// </summary>
    public class SourceDataOnBitmapDataProxy : ISourceData
    {
        private readonly BitmapData _bitmapData;

        public SourceDataOnBitmapDataProxy(BitmapData bitmapData)
        {
            _bitmapData = bitmapData;
        }

        /// <summary>
        /// Lets derived proxies reach the wrapped frame to forward further properties.
        /// </summary>
        protected BitmapData BitmapData => _bitmapData;

        public DateTime DateTime
        {
            get => _bitmapData.DateTime; 
            set => _bitmapData.DateTime = value;
        }

        public bool IsNextAvailable
        {
            get => _bitmapData.IsNextAvailable;
            set => _bitmapData.IsNextAvailable = value;
        }

        public DateTime NextDateTime
        {
            get => _bitmapData.NextDateTime;
            set => _bitmapData.NextDateTime = value;
        }

        public bool IsPreviousAvailable
        {
            get => _bitmapData.IsPreviousAvailable;
            set => _bitmapData.IsPreviousAvailable = value;
        }

        public DateTime PreviousDateTime 
        {
            get => _bitmapData.PreviousDateTime;
            set => _bitmapData.PreviousDateTime = value;
        }
    }

    /// <summary>
    /// Adds the hardware decoding status to the forwarded members, reading and writing the frame's
    /// HardwareDecodingStatus property.
    /// </summary>
    public class VideoSourceDataOnBitmapDataProxy : SourceDataOnBitmapDataProxy, IVideoSourceData
    {
        public VideoSourceDataOnBitmapDataProxy(BitmapData bitmapData) : base(bitmapData)
        {
        }

        public string HardwareDecodingStatus 
        { 
            get => BitmapData.HardwareDecodingStatus;
            set => BitmapData.HardwareDecodingStatus = value;
        }
    }
}
