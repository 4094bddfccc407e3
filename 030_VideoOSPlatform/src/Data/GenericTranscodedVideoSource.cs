using System;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Generic class for all video source (transcoded) implementations
    /// </summary>
    abstract class GenericTranscodedVideoSource<TDataType> : GenericVideoSource<TDataType> where TDataType : class
    {
        /// <summary>
        /// CustomData is stored here rather than in the size and crop info; the flag marks it as
        /// not yet sent to the toolkit session.
        /// </summary>
        private object _customData;
        private bool _setCustomData;
        /// <summary>
        /// Holds requested settings plus pending flags, so values set before Init or while updates
        /// are suspended are sent once a session exists.
        /// </summary>
        private readonly SizeAndCropInfo _sizeAndCropInfo;

        protected GenericTranscodedVideoSource(Item item, IInternalCommandServiceImplementer<TDataType> implementer, SizeAndCropInfo sizeAndCropInfo)
            : base(item, new[] {Kind.Camera}, implementer)
        {
            // The size and crop info comes from the caller, so any other holder of the same object
            // sees and changes the same settings.
            _sizeAndCropInfo = sizeAndCropInfo;
        }

        /// <summary>
        /// If not set, will use original height of Item
        /// </summary>
        public virtual int Height
        {
            // Reads the requested height, not what the toolkit last applied; a new value takes
            // effect only after SetWidthHeight is called.
            get { return _sizeAndCropInfo.Height; }
            set { _sizeAndCropInfo.Height = value; }
        }

        /// <summary>
        /// If not set, will use original width of Item
        /// </summary>
        public virtual int Width
        {
            // Setting Width alone sends nothing to the toolkit; SetWidthHeight marks the pair for
            // sending.
            get { return _sizeAndCropInfo.Width; }
            set { _sizeAndCropInfo.Width = value; }
        }

        /// <summary>
        /// Allow set width and height above original Item size
        /// </summary>
        public bool AllowUpscaling
        {
            get { return _sizeAndCropInfo.AllowUpscaling; }
            set { _sizeAndCropInfo.AllowUpscaling = value; }
        }

        /// <summary>
        /// If width and height are set, will keep the original aspect ratio!
        /// Combining that with AllowUpScalik
        /// </summary>
        public bool KeepAspectRatio { get { return _sizeAndCropInfo.KeepAspectRatio; } }

        /// <summary>
        /// As the GetKeepAspectRatio, but for crop rectangle
        /// </summary>
        public bool FillWithBlack { get { return _sizeAndCropInfo.FillWithBlack; } }

        /// <summary>
        /// Allow set width and height above original Item size with the option to keep the original aspect ratio
        /// </summary>
        /// <param name="keepAspectRatio"></param>
        /// <param name="fillSpace"></param>
        public virtual void SetKeepAspectRatio(bool keepAspectRatio, bool fillSpace)
        {
            // Only stored here; nothing is sent to the toolkit from this method.
            _sizeAndCropInfo.KeepAspectRatio = keepAspectRatio;
            _sizeAndCropInfo.FillWithBlack = fillSpace;
        }

        /// <summary>
        /// Must be called before any other video source methods are called.
        /// 
        /// Will set default Width and Height settings
        /// </summary>
        public override void Init()
        {
            // Re-applies the stored size, so values set before Init survive it.
            Init(_sizeAndCropInfo.Width, _sizeAndCropInfo.Height);
        }

        /// <summary>
        /// Controls subscription to events for when a Client User presses the Lift PrivacyMasks button and local settings are changed.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="imageExporterConnect"></param>
        protected void InitInternal(int width, int height, Func<object> imageExporterConnect)
        {
            // The SetWidthHeight flag is cleared because the connect delegate is expected to take
            // width and height from these fields.
            _sizeAndCropInfo.Width = width;
            _sizeAndCropInfo.Height = height;
            _sizeAndCropInfo.SetWidthHeight = false;

            // Runs under the sync lock once the session exists: crop first, so the decoder size
            // below can be zeroed when a crop is defined, then compression and custom data that
            // were set before Init.
            InitInternal(imageExporterConnect, () =>
            {
                CheckSetCrop();
                SetDecoderWidthHeight();
                CheckSetCompression();
                CheckSetCustomData();

                SubscribePrivacyMaskLiftChanged();
            });

        }

        /// <summary>
        /// Returns true only when a width and height were sent, telling callers the decoder size
        /// must be recomputed.
        /// </summary>
        private bool CheckSetWidthHeight()
        {
            bool rv = false;
            if (_sizeAndCropInfo.SetWidthHeight)
            {
                InternalCommandService.Instance.SetWidthHeight(SessionId, _sizeAndCropInfo.Width, _sizeAndCropInfo.Height, _sizeAndCropInfo.AllowUpscaling);
                _sizeAndCropInfo.SetWidthHeight = false;
                rv = true;
            }
            return rv;
        }

        /// <summary>
        /// Records the crop actually sent in the ...Set fields and returns true so callers
        /// recompute the decoder size.
        /// </summary>
        private bool CheckSetCrop()
        {
            bool rv = false;
            if (_sizeAndCropInfo.SetCrop)
            {
                InternalCommandService.Instance.SetCropRectangle(SessionId, _sizeAndCropInfo.CropX, _sizeAndCropInfo.CropY, _sizeAndCropInfo.CropWidth, _sizeAndCropInfo.CropHeight);
                _sizeAndCropInfo.CropXSet = _sizeAndCropInfo.CropX;
                _sizeAndCropInfo.CropYSet = _sizeAndCropInfo.CropY;
                _sizeAndCropInfo.CropWidthSet = _sizeAndCropInfo.CropWidth;
                _sizeAndCropInfo.CropHeightSet = _sizeAndCropInfo.CropHeight;
                _sizeAndCropInfo.SetCrop = false;
                rv = true;
            }
            return rv;
        }

        private void CheckSetCompression()
        {
            if (_sizeAndCropInfo.ChangeCompression)
            {
                InternalCommandService.Instance.SetCompression(SessionId, _sizeAndCropInfo.Compression);
                _sizeAndCropInfo.ChangeCompression = false;
            }
        }

        private void CheckSetCustomData()
        {
            if (_setCustomData)
            {
                InternalCommandService.Instance.SetCustomData(SessionId, _customData);
                _setCustomData = false;
            }
        }

        /// <summary>
        /// With a crop defined the decoder gets 0 x 0 instead of the requested size, e.g. 640 x 480
        /// becomes 0 x 0.
        /// </summary>
        private void SetDecoderWidthHeight()
        {
            int width = _sizeAndCropInfo.Width;
            int height = _sizeAndCropInfo.Height;

            if (_sizeAndCropInfo.CropDefined)
            {
                width = height = 0;
            }

            InternalCommandService.Instance.SetDecoderWidthHeight(SessionId, width, height);
        }

        private void SubscribePrivacyMaskLiftChanged()
        {
            // No UserContext means no subscription; UnsubscribePrivacyMaskLiftChanged makes the
            // same check, so the two stay paired.
            if (Item.FQID.ServerId.UserContext != null)
                Item.FQID.ServerId.UserContext.PrivacyMaskLiftChanged += RemovableMasksLiftedChangedHandler;
        }

        private void UnsubscribePrivacyMaskLiftChanged()
        {
            if (Item.FQID.ServerId.UserContext != null)
                Item.FQID.ServerId.UserContext.PrivacyMaskLiftChanged -= RemovableMasksLiftedChangedHandler;
        }

        /// <summary>
        /// Setting with, height, compression etc are delayed until ResumeSettingsUpdate is called. In between multiple changes can be made.
        /// </summary>
        public void SuspendSettingsUpdate()
        {
            // Without a session nothing is sent immediately anyway, so the flag is not set.
            if (SessionId == null)
                return;

            lock (SyncObject)
            {
                _sizeAndCropInfo.SuspendSettingsUpdate = true;
            }
        }

        /// <summary>
        /// Acts as a commit for all setting made since SuspendSettingsUpdate was called.
        /// </summary>
        public void ResumeSettingsUpdate()
        {
            // Always false here; the result rests on the two Check calls.
            bool causeDecoderDefinitionChanged = false;
            if (SessionId == null)
                return;

            lock (SyncObject)
            {
                // Make sure that SuspendSettingsUpdate is not set on this,
                // as it has to be commited to the toolkit (causeDecoderDefinitionChanged).
                _sizeAndCropInfo.SuspendSettingsUpdate = false;

                // Force all local settings to be sent to the toolkit.
                if (causeDecoderDefinitionChanged | CheckSetWidthHeight() | CheckSetCrop())
                {
                    SetDecoderWidthHeight();
                }
                CheckSetCompression();
                CheckSetCustomData();

            }
        }

        /// <summary>
        /// Apply user specified width/height (by calling Width/Height first)
        /// </summary>
        public void SetWidthHeight()
        {
            lock (SyncObject)
            {
                bool causeDecoderDefinitionChanged = false;
                _sizeAndCropInfo.SetWidthHeight = true;
                // The flag stays set while suspended or before Init, so ResumeSettingsUpdate or
                // Init sends it later.
                if (SessionId != null && !_sizeAndCropInfo.SuspendSettingsUpdate)
                {
                    causeDecoderDefinitionChanged = CheckSetWidthHeight();
                }
                if (causeDecoderDefinitionChanged)
                    SetDecoderWidthHeight();
            }
        }

        /// <summary>
        /// Zoom / pan: Allow change the crop rectangle for the video source
        /// This is the same no matter the size setting
        /// </summary>
        public void SetCropRectangle(double x, double y, double width, double height)
        {
            lock (SyncObject)
            {
                bool causeDecoderDefinitionChanged = false;
                // Crop values are doubles handed to the toolkit unchanged; the coordinate system
                // is whatever the toolkit expects.
                _sizeAndCropInfo.CropX = x;
                _sizeAndCropInfo.CropY = y;
                _sizeAndCropInfo.CropWidth = width;
                _sizeAndCropInfo.CropHeight = height;
                _sizeAndCropInfo.SetCrop = true;
                if (SessionId != null && !_sizeAndCropInfo.SuspendSettingsUpdate)
                {
                    causeDecoderDefinitionChanged = CheckSetCrop();
                }
                if (causeDecoderDefinitionChanged)
                    SetDecoderWidthHeight();
            }
        }
        
        

        /// <summary>
        /// Set the compression for this specific video source only.
        /// 
        /// Initial value based on selected compression level in System Monitor
        /// </summary>
        public int Compression
        {
            get { return _sizeAndCropInfo.Compression; }
            set
            {
                lock (SyncObject)
                {
                    // Pending until a session exists and updates are not suspended.
                    _sizeAndCropInfo.Compression = value;
                    _sizeAndCropInfo.ChangeCompression = true;
                    if (SessionId != null && !_sizeAndCropInfo.SuspendSettingsUpdate)
                    {
                        CheckSetCompression();
                    }
                }
            }
        }

        /// <summary>
        /// This can be used to send custom information to the ImageExporter driver.
        /// 
        /// In release 9.1 no default object transfer from the toolkit and its implementer/driver is supported.
        /// This is your way to communicate between the implementer/driver and the toolkit.
        /// 
        /// This may be required for certain plugins.
        /// </summary>
        public object CustomData
        {
            get { return _customData; }
            set
            {
                lock (SyncObject)
                {
                    // The same object reference is kept and sent later if the session is not
                    // ready.
                    _customData = value;
                    _setCustomData = true;
                    if (SessionId != null && !_sizeAndCropInfo.SuspendSettingsUpdate)
                    {
                        CheckSetCustomData();
                    }
                }
            }
        }
        /// <summary>
        /// Inherited from <see cref="VideoSource.Close"/>
        /// </summary>
        public override void Close()
        {
            // Don't use ObjectDisposedException here, since callers don't differ between Object disposed or already closed
            // so just return to not break existing customer code

            base.Close();
            // Unsubscribes after the session is closed; the handler skips work once SessionId is
            // null.
            UnsubscribePrivacyMaskLiftChanged();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RemovableMasksLiftedChangedHandler(object sender, EventArgs e)
        {
            // Checked outside the lock, then the call runs under the lock; an exception from the
            // toolkit is swallowed so the event raiser is not affected.
            if (SessionId != null)
            {
                lock (SyncObject)
                {
                    try
                    {
                        if (Item.FQID.ServerId.UserContext != null)
                            InternalCommandService.Instance.SetRemovableMasksLifted(SessionId, Item.FQID.ServerId.UserContext.PrivacyMaskLifted);
                    }
                    catch (Exception)
                    {
                        // E.g. XpPlatform id not respond true will result in exception
                    }
                }
            }
        }
    }
}
