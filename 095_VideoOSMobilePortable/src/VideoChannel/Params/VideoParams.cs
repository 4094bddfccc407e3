/*
 * Holds the settings of a video stream request on top of the StreamParams fields: output size,
 * frame rate, source rectangle and strides, several request flags and a fragment duration. It
 * tracks in _paramMask which of them have been given. Each property setter and each parsed command
 * key sets that field's VideoParamMask bit, and InitFromCommand first clears the mask, so the bits
 * show what came from the latest command or was set after it. InitFromCommand, InitFromDict and
 * ConvertToCommand map the same keys in both directions. InitFromAnother passes each field with
 * its bit to SetField, and CompareTo passes each field, its bit and the caller's mask to
 * CompareCheck in a fixed order.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Log;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    using static StreamParamsHelper;

    /// <summary>
    /// One of possible parameters that channel requests could got
    /// Will propelry help in command creation and parsing
    /// </summary>
    public class VideoParams : StreamParams, IComparable, IComparable<VideoParams>
    {
        /// <summary>
        /// Internal fields -- will be checked before usage
        /// </summary>
        protected int _destWidth;
        protected int _destHeight;
        protected double _fps;
        protected IntRect _srcRect;
        /// <summary>
        /// Starts at 1 (see InitInternal). No command key carries it in this class; it moves only
        /// through its setter, InitFromAnother, Clone and CompareTo.
        /// </summary>
        protected UInt32 _resamplingTag;
        /// <summary>
        /// The two strides travel under the keys "SrcWidth" and "SrcHeight", both when reading and
        /// when writing a command.
        /// </summary>
        protected int _srcStrideX;
        protected int _srcStrideY;
        protected bool _keyFramesOnly;
        protected bool _requestPrevNextSyncTime;
        protected bool _requestMotionAndSequenceId;
        protected bool _requestSignatures;
        /// <summary>
        /// Travels under the key "UserInitiatedDownsampling" in both directions, not under its own
        /// name.
        /// </summary>
        protected bool _requiresDownsampling;
        protected bool _requestSize;
        protected TimeSpan _fragmentDuration;

        /// <summary>
        /// The static constructor runs once, before the first instance is created or any static
        /// member is used, so StreamIdUsed is already VideoId when any constructor runs.
        /// </summary>
        static VideoParams()
        {
            // Prepare StreamId correctly for VideoParams 
            StreamIdUsed = StreamIdUsed.VideoId;
        }

        /// <summary>
        /// Correct request parameters that are incorrect: a given source rectangle gets its edges in
        /// order, as ValidateParams then checks them.
        /// </summary>
        public void CorrectRequestParams()
        {
            // When the rectangle's bits are not all set, nothing changes, so a rectangle that was
            // never given stays as InitInternal made it.
            if (CheckForMask(VideoParamMask.SrcRect))
            {
                _srcRect.CorrectParams();
            }
        }

        /// <summary>
        /// Except for the stream type, the checks read the fields whether or not their bits are
        /// set. An unset field at its default of 0 passes, while one set to -1 fails even if its
        /// bit was later cleared.
        /// </summary>
        public ErrorCodes ValidateParams()
        {
            // Negative sizes, rates or strides are rejected, and zero is accepted. An Unknown stream
            // type is an error only when the StreamType bit is set, so leaving the stream type
            // unset passes.
            if (_destWidth < 0 || _destHeight < 0 || _fps < 0 || _srcStrideX < 0 || _srcStrideY < 0
                || !_srcRect.ValidateRectParams() ||
                (CheckForMask(StreamParamMask.StreamType) && _streamType == StreamType.Unknown))
                return ErrorCodes.WrongInputParameter;
            return ErrorCodes.Ok;
        }

        /// <summary>
        /// Reads and writes the base ItemId and sets no VideoParamMask bit of its own.
        /// </summary>
        public Guid CameraId 
        {
            get { return ItemId; }
            set { ItemId = value; }
        }
        /// <summary>
        /// Each setter below stores the value and ORs its bit into _paramMask. No setter clears a
        /// bit, so a value set back to its default still counts as given; only InitFromCommand's
        /// reset of the whole mask to 0 clears bits here.
        /// </summary>
        public int DestWidth
        {
            get { return _destWidth; }
            set 
            { 
                _destWidth = value; 
                _paramMask |= (uint)VideoParamMask.DstWidth; 
            }
        }
        public int DestHeight
        {
            get { return _destHeight; }
            set 
            { 
                _destHeight = value; 
                _paramMask |= (uint)VideoParamMask.DstHeight; 
            }
        }
        public double FPS
        {
            get { return _fps; }
            set 
            { 
                _fps = value; 
                _paramMask |= (uint)VideoParamMask.FPS; 
            }
        }
        /// <summary>
        /// The rectangle is stored as passed, and CorrectRequestParams can later put its edges in
        /// order. InitFromCommand assigns through this setter, so parsing also sets the SrcRect
        /// bits.
        /// </summary>
        public IntRect SrcRect
        {
            get { return _srcRect; }
            set 
            { 
                _srcRect = value; 
                _paramMask |= (uint)VideoParamMask.SrcRect; 
            }
        }

        public UInt32 ResamplingTag
        {
            get { return _resamplingTag; }
            set 
            { 
                _resamplingTag = value; 
                _paramMask |= (uint)VideoParamMask.ResamplingTag;
            }
        }

        public int SrcStrideX
        {
            get { return _srcStrideX; }
            set 
            { 
                _srcStrideX = value; 
                _paramMask |= (uint)VideoParamMask.SrcStrideX; 
            }
        }
        public int SrcStrideY
        {
            get { return _srcStrideY; }
            set 
            { 
                _srcStrideY = value; 
                _paramMask |= (uint)VideoParamMask.SrcStrideY; 
            }
        }
        public bool KeyFramesOnly
        {
            get { return _keyFramesOnly; }
            set 
            { 
                _keyFramesOnly = value; 
                _paramMask |= (uint)VideoParamMask.KeyFramesOnly; 
            }
        }
        public bool RequestPrevNextSyncTime
        {
            get { return _requestPrevNextSyncTime; }
            set 
            { 
                _requestPrevNextSyncTime = value; 
                _paramMask |= (uint)VideoParamMask.RequestPrevNextSyncTime; 
            }
        }
        public bool RequestMotionAndSequenceId
        {
            get { return _requestMotionAndSequenceId; }
            set
            {
                _requestMotionAndSequenceId = value;
                _paramMask |= (uint)VideoParamMask.RequestMotionAndSequenceId;
            }
        }
        public bool RequestSignatures
        {
            get { return _requestSignatures; }
            set
            {
                _requestSignatures = value;
                _paramMask |= (uint)VideoParamMask.RequestSignatures;
            }
        }
        public bool RequestSize
        {
            get { return _requestSize; }
            set
            {
                _requestSize = value;
                _paramMask |= (uint)VideoParamMask.RequestSize;
            }
        }
        public bool RequiresDownsampling
        {
            get { return _requiresDownsampling; }
            set 
            { 
                _requiresDownsampling = value; 
                _paramMask |= (uint)VideoParamMask.RequiresDownsampling; 
            }
        }
        public bool CloseOldControllers
        {
            get { return _closeOldControllers; }
            set 
            {
                _closeOldControllers = value;
                _paramMask |= (uint)VideoParamMask.CloseOldControllers; 
            }
        }

        /// <summary>
        /// Sent and read under the key "FragmentDurationMs" with the TimeSpan converters.
        /// </summary>
        public TimeSpan FragmentDuration
        {
            get { return _fragmentDuration; }
            set 
            {
                _fragmentDuration = value;
                _paramMask |= (uint)VideoParamMask.FragmentDurationMs;
            }
        }
        
        /// <summary>
        /// Only the mask is reset, not the fields, so afterwards the mask bits tell which values
        /// came from this command; a field left untouched keeps whatever value it held before.
        /// </summary>
        public override void InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)VideoParamMask.All, bool bRequest = true) 
        {
            try
            {
                /// parameters from command (frontpart )
                _paramMask = 0;
                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // The mask is cleared before the base call, not after it, which leaves in place
                // any bits the base sets while reading its own fields.
                base.InitFromCommand(tCommand, unMaskToCheck, bRequest);

                /// Check Video params -- that's need for H264Request
                ConvertParameter<int>(dictInputParams,
                                      "DestWidth",
                                      ref _destWidth,
                                      (uint)VideoParamMask.DstWidth,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      bRequest);
                // DestWidth, DestHeight, Fps, CloseOldControllers and FragmentDurationMs pass the
                // caller's bRequest as the last argument; every other key here passes false.
                ConvertParameter<int>(dictInputParams,
                                      "DestHeight",
                                      ref _destHeight,
                                      (uint)VideoParamMask.DstHeight,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      bRequest);
                ConvertParameter<double>(dictInputParams,
                                         "Fps",
                                         ref _fps,
                                         (uint)VideoParamMask.FPS,
                                         ParamsHelper.DoubleConvertion,
                                         unMaskToCheck,
                                         bRequest);

                /// Check SubSampling params
                ConvertParameter<int>(dictInputParams,
                                      "SrcWidth",
                                      ref _srcStrideX,
                                      (uint)VideoParamMask.SrcStrideX,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                ConvertParameter<int>(dictInputParams,
                                      "SrcHeight",
                                      ref _srcStrideY,
                                      (uint)VideoParamMask.SrcStrideY,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                // The flags are read with BoolConvertion and written in ConvertToCommand with
                // BoolConvertionTo (likewise DoubleConvertion and DoubleConvertionTo for Fps).
                // Changing one side of a pair alone would stop a command written by this class
                // from reading back the same.
                ConvertParameter<bool>(dictInputParams,
                                       "KeyFramesOnly",
                                       ref _keyFramesOnly,
                                       (uint)VideoParamMask.KeyFramesOnly,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);
                ConvertParameter<bool>(dictInputParams,
                                       "RequestPrevNextSyncTime",
                                       ref _requestPrevNextSyncTime,
                                       (uint)VideoParamMask.RequestPrevNextSyncTime,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);
                ConvertParameter<bool>(dictInputParams,
                                       "RequestMotionAndSequenceId",
                                       ref _requestMotionAndSequenceId,
                                       (uint)VideoParamMask.RequestMotionAndSequenceId,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);
                ConvertParameter<bool>(dictInputParams,
                                       "RequestSignatures",
                                       ref _requestSignatures,
                                       (uint)VideoParamMask.RequestSignatures,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);
                ConvertParameter<bool>(dictInputParams,
                                       "RequestSize",
                                       ref _requestSize,
                                       (uint)VideoParamMask.RequestSize,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);
                ConvertParameter<bool>(dictInputParams,
                                       "UserInitiatedDownsampling",
                                       ref _requiresDownsampling,
                                       (uint)VideoParamMask.RequiresDownsampling,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       false);

                // The edges go into locals, each under its own bit, and become _srcRect only
                // below. For example, SrcLeft=10, SrcTop=20, SrcRight=110 and SrcBottom=220 give
                // IntRect(10, 20, 110, 220) once the SrcRect check passes.
                int srcLeft = 0;
                int srcTop = 0;
                int srcRight = 0;
                int srcBottom = 0;
                ConvertParameter<int>(dictInputParams,
                                      "SrcLeft",
                                      ref srcLeft,
                                      (uint)VideoParamMask.SrcLeft,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                ConvertParameter<int>(dictInputParams,
                                      "SrcTop",
                                      ref srcTop,
                                      (uint)VideoParamMask.SrcTop,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                ConvertParameter<int>(dictInputParams,
                                      "SrcRight",
                                      ref srcRight,
                                      (uint)VideoParamMask.SrcRight,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                ConvertParameter<int>(dictInputParams,
                                      "SrcBottom",
                                      ref srcBottom,
                                      (uint)VideoParamMask.SrcBottom,
                                      Convert.ToInt32,
                                      unMaskToCheck,
                                      false);
                // When CheckForMask(SrcRect) fails after the edge reads, the locals are dropped
                // and _srcRect keeps its previous value.
                if (CheckForMask(VideoParamMask.SrcRect))
                    SrcRect = new VideoOS.Mobile.Portable.Utilities.Rects.IntRect(srcLeft, srcTop, srcRight, srcBottom);
                
                ConvertParameter<bool>(dictInputParams,
                                       "CloseOldControllers",
                                       ref _closeOldControllers,
                                       (uint)VideoParamMask.CloseOldControllers,
                                       ParamsHelper.BoolConvertion,
                                       unMaskToCheck,
                                       bRequest);

                // TimeSpanConvertion here and TimeSpanConvertionTo in ConvertToCommand form the
                // matching pair for this key.
                ConvertParameter<TimeSpan>(dictInputParams,
                                        "FragmentDurationMs",
                                        ref _fragmentDuration,
                                        (uint)VideoParamMask.FragmentDurationMs,
                                        ParamsHelper.TimeSpanConvertion,
                                        unMaskToCheck,
                                        bRequest);
            }
            catch (Exception except)
            {
                // Any exception ends parsing at the failing key. Values and bits read before it
                // remain and later keys are skipped. The message is logged, not thrown, so a
                // caller can see the failure only through the mask.
                Logger.Instance.Log(LogContent.Error, "VideoParams.InitFromDict", except.Message);
            }
        }

        /// <summary>
        /// Reads the parameters from a dictionary of input parameters, as InitFromCommand reads
        /// those of a command.
        /// </summary>
        public void InitFromDict(Dictionary<string, string> dictInputParams, uint unMaskToCheck = (uint)VideoParamMask.All, bool bRequest = true)
        {
            // Copies each pair into the input dictionary of a new Command, so that InitFromCommand
            // is the one parsing path for both entry points. A null dictionary throws at the
            // foreach, outside InitFromCommand's try block.
            var command = new Command();
            var input = command.GetDictionary(Command.ParamsType.Input);
            foreach (var pair in dictInputParams)
                input[pair.Key] = pair.Value;
            InitFromCommand(command, unMaskToCheck, bRequest);
        }

        public bool CheckForMask(VideoParamMask tMask)
        {
            // True only if every bit of tMask is set. With a mask of 0b0101, a tMask of 0b0100
            // gives true and 0b0110 gives false; a zero tMask always gives true.
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }

        /// <summary>
        /// Writes the base fields first, then each video value into the command's input dictionary
        /// under the same keys InitFromCommand reads. Errors are only logged, so the caller gets no
        /// signal that writing stopped early.
        /// </summary>
        public override void ConvertToCommand(ref Command tCommand)
        {
            try
            {
                base.ConvertToCommand(ref tCommand);

                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                
                ConvertParameterTo<int>(dictInputParams,
                                        "DestWidth",
                                        _destWidth, 
                                        (uint)VideoParamMask.DstWidth);
                ConvertParameterTo<int>(dictInputParams, 
                                        "DestHeight", 
                                        _destHeight,
                                        (uint)VideoParamMask.DstHeight);
                // Fps and the flags pass explicit converters (DoubleConvertionTo,
                // BoolConvertionTo, TimeSpanConvertionTo); the int values pass none.
                ConvertParameterTo<double>(dictInputParams,
                                        "Fps",
                                        _fps,
                                        (uint)VideoParamMask.FPS,
                                        ParamsHelper.DoubleConvertionTo);

                ConvertParameterTo<int>(dictInputParams,
                                        "SrcWidth",
                                        _srcStrideX,
                                        (uint)VideoParamMask.SrcStrideX);
                ConvertParameterTo<int>(dictInputParams,
                                        "SrcHeight",
                                        _srcStrideY,
                                        (uint)VideoParamMask.SrcStrideY);
                
                ConvertParameterTo<bool>(dictInputParams,
                                         "KeyFramesOnly",
                                         _keyFramesOnly,
                                         (uint)VideoParamMask.KeyFramesOnly, 
                                         ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<bool>(dictInputParams,
                                         "RequestPrevNextSyncTime",
                                         _requestPrevNextSyncTime,
                                         (uint)VideoParamMask.RequestPrevNextSyncTime,
                                         ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<bool>(dictInputParams,
                                         "RequestMotionAndSequenceId",
                                         _requestMotionAndSequenceId,
                                         (uint)VideoParamMask.RequestMotionAndSequenceId,
                                         ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<bool>(dictInputParams,
                                         "RequestSignatures",
                                         _requestSignatures,
                                         (uint)VideoParamMask.RequestSignatures,
                                         ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<bool>(dictInputParams,
                                         "RequestSize",
                                         _requestSize,
                                         (uint)VideoParamMask.RequestSize,
                                         ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<bool>(dictInputParams,
                                         "UserInitiatedDownsampling",
                                         _requiresDownsampling,
                                         (uint)VideoParamMask.RequiresDownsampling, 
                                         ParamsHelper.BoolConvertionTo);
                
                // Each edge is written under its own bit, so a rectangle set through
                // InitFromAnother (the SrcRect bits) is emitted under the same edge
                // bits.
                ConvertParameterTo<int>(dictInputParams,
                                        "SrcLeft",
                                        _srcRect.Left,
                                        (uint)VideoParamMask.SrcLeft);
                ConvertParameterTo<int>(dictInputParams,
                                        "SrcTop",
                                        _srcRect.Top,
                                        (uint)VideoParamMask.SrcTop);
                ConvertParameterTo<int>(dictInputParams,
                                        "SrcRight",
                                        _srcRect.Right,
                                        (uint)VideoParamMask.SrcRight);
                ConvertParameterTo<int>(dictInputParams,
                                        "SrcBottom",
                                        _srcRect.Bottom,
                                        (uint)VideoParamMask.SrcBottom);

                ConvertParameterTo<bool>(dictInputParams,
                                         "CloseOldControllers",
                                         _closeOldControllers,
                                         (uint)VideoParamMask.CloseOldControllers,
                                         ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<TimeSpan>(dictInputParams,
                                         "FragmentDurationMs",
                                         _fragmentDuration,
                                         (uint)VideoParamMask.FragmentDurationMs,
                                         ParamsHelper.TimeSpanConvertionTo);

                // Called once, after every key has been written to the dictionary obtained after
                // ConvertToDictionary.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception except)
            {
                Logger.Instance.Log(LogContent.Error, "VideoParams.ConvertToCommand", except.Message);
            }
        }
        /// <summary>
        /// The call below binds to the VideoParams overload because another has that static type,
        /// so it is not a recursive call. A source of any other StreamParams type copies only the
        /// base fields.
        /// </summary>
        public override void InitFromAnother(StreamParams tAnother)
        {
            VideoParams another = tAnother as VideoParams;
            if (another != null)
                InitFromAnother(another);
            else
                base.InitFromAnother(tAnother);
        }
        /// <summary>
        /// tAnother must not be null, because SetField is called on it without a check. The base
        /// fields are copied first. Then each video field goes to the source's SetField with this
        /// object's field and _paramMask by ref, so the bits land in this object's mask.
        /// </summary>
        public void InitFromAnother(VideoParams tAnother)
        {
            /// Copy base field 
            base.InitFromAnother(tAnother);

            // Copy field of channel
            tAnother.SetField(ref _destWidth,
                              ref tAnother._destWidth,
                              (uint)VideoParamMask.DstWidth,
                              ref _paramMask);
            tAnother.SetField(ref _destHeight,
                              ref tAnother._destHeight,
                              (uint)VideoParamMask.DstHeight,
                              ref _paramMask);
            tAnother.SetField(ref _fps,
                              ref tAnother._fps,
                              (uint)VideoParamMask.FPS,
                              ref _paramMask);
            tAnother.SetField(ref _keyFramesOnly,
                              ref tAnother._keyFramesOnly,
                              (uint)VideoParamMask.KeyFramesOnly,
                              ref _paramMask);
            tAnother.SetField(ref _requestPrevNextSyncTime,
                              ref tAnother._requestPrevNextSyncTime,
                              (uint)VideoParamMask.RequestPrevNextSyncTime,
                              ref _paramMask);
            tAnother.SetField(ref _requestMotionAndSequenceId,
                              ref tAnother._requestMotionAndSequenceId,
                              (uint)VideoParamMask.RequestMotionAndSequenceId,
                              ref _paramMask);
            tAnother.SetField(ref _requestSignatures,
                              ref tAnother._requestSignatures,
                              (uint)VideoParamMask.RequestSignatures,
                              ref _paramMask);
            tAnother.SetField(ref _requestSize,
                              ref tAnother._requestSize,
                              (uint)VideoParamMask.RequestSize,
                              ref _paramMask);
            tAnother.SetField(ref _requiresDownsampling,
                              ref tAnother._requiresDownsampling,
                              (uint)VideoParamMask.RequiresDownsampling,
                              ref _paramMask);
            tAnother.SetField(ref _srcStrideX,
                              ref tAnother._srcStrideX,
                              (uint)VideoParamMask.SrcStrideX,
                              ref _paramMask);
            tAnother.SetField(ref _srcStrideY,
                              ref tAnother._srcStrideY,
                              (uint)VideoParamMask.SrcStrideY,
                              ref _paramMask);
            // The rectangle goes through CopyRects and uses the SrcRect bits.
            tAnother.SetField(ref _srcRect,
                              ref tAnother._srcRect,
                              (uint)VideoParamMask.SrcRect,
                              ref _paramMask,
                              ParamsHelper.CopyRects);
            tAnother.SetField(ref _closeOldControllers,
                              ref tAnother._closeOldControllers,
                              (uint)VideoParamMask.CloseOldControllers,
                              ref _paramMask);
            tAnother.SetField(ref _fragmentDuration,
                              ref tAnother._fragmentDuration,
                              (uint)VideoParamMask.FragmentDurationMs,
                              ref _paramMask);
            // ResamplingTag is copied here even though no command key carries it.
            tAnother.SetField(ref _resamplingTag,
                              ref tAnother._resamplingTag,
                              (uint)VideoParamMask.ResamplingTag,
                              ref _paramMask);
        }
        /// <summary>
        /// Defaults are written straight to the fields, not through the setters, so none of them
        /// sets a bit. A fresh instance has ResamplingTag 1, FragmentDuration TimeSpan.MaxValue and
        /// a default-constructed IntRect, with none of those marked as given.
        /// </summary>
        protected override void InitInternal()
        {
            base.InitInternal();
            _srcRect = new IntRect();
            _resamplingTag = 1;
            _fragmentDuration = TimeSpan.MaxValue;
        }

        public VideoParams()
        {
            InitInternal();
        }

        /// <summary>
        /// The base constructor runs first, then InitInternal sets the defaults and InitFromCommand
        /// reads the command. The reverse order would let the defaults overwrite parsed values.
        /// Because InitFromCommand also calls base.InitFromCommand, any base fields that
        /// base.InitInternal resets are read again.
        /// </summary>
        public VideoParams(Command tCommand, uint unMaskToCheck = (uint) VideoParamMask.All, bool bRequest = true) 
            : base(tCommand, unMaskToCheck, bRequest)
        {
            InitInternal();
            InitFromCommand(tCommand, unMaskToCheck, bRequest);
        }

        /// <summary>
        /// IComparable interface required for channel to pus it into SDK
        /// </summary>
        /// <param name="other">the other object for comparison</param>
        /// <param name="unMaskToCheck">Flags for check</param>
        /// <returns></returns>
        public int CompareTo(VideoParams other, uint unMaskToCheck)
        {
            // A null other sorts this instance after it. CompareTo(Object) also produces null here
            // for any argument that is not a VideoParams.
            if (other == null)
                return 1;

            // iCompared starts from the base result and goes by ref through each CompareCheck, and
            // a nonzero value is returned right after each step. For example, if the base and
            // DestWidth steps give 0 but DestHeight differs, the result comes from DestHeight and
            // FPS is never compared.
            int iCompared = base.CompareTo(other, unMaskToCheck);

            ParamsHelper.CompareCheck<int>(ref iCompared,
                     DestWidth,
                     other.DestWidth,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.DstWidth);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<int>(ref iCompared,
                     DestHeight,
                     other.DestHeight,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.DstHeight);
            if (iCompared != 0)
                return iCompared;

            // FPS is the only field compared with DoubleChecker rather than Math.CompareE.
            ParamsHelper.CompareCheck<double>(ref iCompared,
                     FPS,
                     other.FPS,
                     DoubleChecker,
                     unMaskToCheck,
                     (uint)VideoParamMask.FPS);
            if (iCompared != 0)
                return iCompared;

            // The rectangle is compared under SrcRect, the same bit InitFromAnother uses for it.
            ParamsHelper.CompareCheck<IntRect>(ref iCompared,
                     SrcRect,
                     other.SrcRect,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.SrcRect);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<UInt32>(ref iCompared,
                     ResamplingTag,
                     other.ResamplingTag,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.ResamplingTag);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     KeyFramesOnly,
                     other.KeyFramesOnly,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.KeyFramesOnly);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<int>(ref iCompared,
                     SrcStrideX,
                     other.SrcStrideX,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.SrcStrideX);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<int>(ref iCompared,
                     SrcStrideY,
                     other.SrcStrideY,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.SrcStrideY);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     RequestMotionAndSequenceId,
                     other.RequestMotionAndSequenceId,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.RequestMotionAndSequenceId);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     RequestPrevNextSyncTime,
                     other.RequestPrevNextSyncTime,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.RequestPrevNextSyncTime);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     RequestSignatures,
                     other.RequestSignatures,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.RequestSignatures);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     RequestSize,
                     other.RequestSize,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.RequestSize);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     RequiresDownsampling,
                     other.RequiresDownsampling,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.RequiresDownsampling);
            if (iCompared != 0)
                return iCompared;

            ParamsHelper.CompareCheck<bool>(ref iCompared,
                     CloseOldControllers,
                     other.CloseOldControllers,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.CloseOldControllers);
            if (iCompared != 0)
                return iCompared;

            // As the last step, FragmentDuration's result is returned whether it is zero or not; 0
            // overall means every step left iCompared at 0.
            ParamsHelper.CompareCheck<TimeSpan>(ref iCompared,
                     FragmentDuration,
                     other.FragmentDuration,
                     Math.CompareE,
                     unMaskToCheck,
                     (uint)VideoParamMask.FragmentDurationMs);

            return iCompared;
        }

        public int CompareTo(VideoParams other)
        {
            // Compares under VideoParamMask.All.
            return CompareTo(other, (uint)VideoParamMask.All);
        }
        public int CompareTo(Object other)
        {
            // Anything that is not a VideoParams becomes null through as and therefore compares as
            // 1.
            return CompareTo(other as VideoParams);
        }
        public override Object Clone()
        {
            // MemberwiseClone copies each field as it is. _srcRect is then replaced with a new
            // IntRect built from the four edges, so changing one copy's rectangle in place, for
            // example with CorrectRequestParams, leaves the other's alone.
            VideoParams tClone = MemberwiseClone() as VideoParams;
            tClone._srcRect = new IntRect(SrcRect.Left,
                                          SrcRect.Top,
                                          SrcRect.Right,
                                          SrcRect.Bottom);
            return tClone;
        }
    }
}
