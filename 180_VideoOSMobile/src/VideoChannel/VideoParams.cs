/*
 * Holds the input parameters of a video stream command as typed fields, plus a bit mask,
 * _paramMask, that records which parameters have been set. Every property setter ORs its own bit
 * into the mask. InitFromCommand clears the mask and parses string values from the command's input
 * dictionary through utils.ParamsHelper, and ConvertToCommand writes them back as strings gated by
 * the same bits. InitFromAnother copies the fields whose bits are set in another instance,
 * CompareTo orders two instances over the fields a mask selects, and Clone produces a member copy.
 * The mask is the shared state that every conversion, copy, check and comparison reads.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Drawing;
using System.Collections.Generic;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Enums;
using utils = VideoOS.Mobile.Utilities;
using portable = VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
  /// <summary>
  /// This class is a participant of Command class that represents "Input" parameters of entire command.
  /// </summary>
  public class VideoParams : ICloneable, IComparable<VideoParams>, IComparable
  {
    // This mask works just for params that will
    // change video stream.
    // Which means that streams without
    // one from this params are different streams.
    // To represent entire stream is need srcWidth,
    // srcHeight, srcRect ,dstWidth, dstHeight, FPS,
    // ComprLevel,SignalType and spectaculary
    // StreamType. Every attempt to change some
    // from this parameters turns on one of the
    // bits (see VideoParamsHelper.ParamMask).
    // These bits indicates the change in one of
    // params. Their state tell us if to make request
    // for new stream or to provide stream with old
    // identifier. 

    #region Members

    // don't forget to clone members

    private Guid _videoId;
    private Guid _cameraId;
    private int _destWidth;
    private int _destHeight;
    /// <summary>
    /// The fps and compression level are doubles, so CompareTo compares them through comparerFloat
    /// with a 0.1 tolerance argument instead of the plain CompareE used for the other fields.
    /// </summary>
    private double _fps;
    private double _compressionLvl;
    /// <summary>
    /// Stored as X, Y, Width and Height, but it crosses the command boundary as four edge keys:
    /// SrcLeft, SrcTop, SrcRight and SrcBottom. Clone rebuilds it, and InitFromAnother copies it
    /// with CopyRects.
    /// </summary>
    private Rectangle _srcRect; // copy
    private Rectangle _dstRect; // information for resizer, noy important for uniqueness
    /// <summary>
    /// Set to 1 by InitInternal without marking its mask bit. InitFromCommand and ConvertToCommand
    /// have no key for it, so it changes only through the property, InitFromAnother or Clone.
    /// </summary>
    private int _resamplingTag;
    /// <summary>
    /// The two strides travel under the keys SrcWidth and SrcHeight, not under names matching the
    /// fields.
    /// </summary>
    private int _srcStrideX;
    private int _srcStrideY;
    /// <summary>
    /// Enum fields are written with EnumsHelper.GetDescription, parsed with
    /// EnumsHelper.EnumConverter, and compared as their int values.
    /// </summary>
    private VideoParamsHelper.SignalType _signalType;
    private VideoParamsHelper.MethodType _methodType;
    private bool _keyFramesOnly;
    private VideoParamsHelper.StreamType _streamType;
    private VideoParamsHelper.ByteOrder _byteOrder;

    // Time restrictions are starting and ending time of seek
    // All frames around these times will be sent within some time
    // around mentioned ones
    private DateTime _timeRestrictionStart;
    /// <summary>
    /// Both time bounds are parsed with TimeConverter.FromString and written with
    /// TimeConverter.ToMilisecString.
    /// </summary>
    private DateTime _timeRestrictionEnd;

    /// <summary>
    /// The three request flags are optional keys: they are parsed with logging off and written with
    /// BoolConvertionTo.
    /// </summary>
    private bool _requestPrevNextSyncTime;
    private bool _requestMotionAndSequenceId;

    private bool _requestSignatures;

    // This parameters represnent which
    // params are set to use
    // see VideoParamsHelper.ParamMask
    private uint _paramMask;

    #endregion

    #region Properties

    /// <summary>
    /// Every setter below follows one pattern: store the value, then OR the matching ParamMask bit.
    /// Bits are only added, never removed, so assigning a default such as Guid.Empty still marks
    /// the parameter as set. Only InitInternal and InitFromCommand reset the mask to zero.
    /// </summary>
    public Guid VideoId
    {
      get
      {
        return _videoId;
      }
      set
      {
        _videoId = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.VideoID;
      }
    }

    public Guid CameraId
    {
      get
      {
        return _cameraId;
      }
      set
      {
        _cameraId = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.CameraId;
      }
    }

    public int DestWidth
    {
      get
      {
        return _destWidth;
      }
      set
      {
        _destWidth = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.DstWidth;
      }
    }

    public int DestHeight
    {
      get
      {
        return _destHeight;
      }
      set
      {
        _destHeight = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.DstHeight;
      }
    }

    public double FPS
    {
      get
      {
        return _fps;
      }
      set
      {
        _fps = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.FPS;
      }
    }

    public double CompressionLvl
    {
      get
      {
        return _compressionLvl;
      }
      set
      {
        _compressionLvl = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.ComprLvl;
      }
    }

    /// <summary>
    /// Assigning a whole Rectangle marks only the SrcRect bit. ConvertToCommand gates the four edge
    /// keys on the SrcLeft, SrcTop, SrcRight and SrcBottom bits instead.
    /// </summary>
    public Rectangle SrcRect
    {
      get
      {
        return _srcRect;
      }
      set
      {
        _srcRect = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.SrcRect;
      }
    }

    public int ResamplingTag
    {
      get
      {
        return _resamplingTag;
      }
      set
      {
        _resamplingTag = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.ResamplingTag;
      }
    }

    public int SrcStrideX
    {
      get
      {
        return _srcStrideX;
      }
      set
      {
        _srcStrideX = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.SrcStrideX;
      }
    }

    public int SrcStrideY
    {
      get
      {
        return _srcStrideY;
      }
      set
      {
        _srcStrideY = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.SrcStrideY;
      }
    }

    public VideoParamsHelper.SignalType SignalType
    {
      get
      {
        return _signalType;
      }
      set
      {
        _signalType = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.SignalType;
      }
    }

    public VideoParamsHelper.MethodType MethodType
    {
      get
      {
        return _methodType;
      }
      set
      {
        _methodType = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.MethodType;
      }
    }

    public bool KeyFramesOnly
    {
      get
      {
        return _keyFramesOnly;
      }
      set
      {
        _keyFramesOnly = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.KeyFramesOnly;
      }
    }

    public VideoParamsHelper.StreamType StreamType
    {
      get
      {
        return _streamType;
      }
      set
      {
        _streamType = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.StreamType;
      }
    }

    public VideoParamsHelper.ByteOrder ByteOrder
    {
      get
      {
        return _byteOrder;
      }
      set
      {
        _byteOrder = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.ByteOrder;
      }
    }

    public DateTime TimeRestrictionStart
    {
      get
      {
        return _timeRestrictionStart;
      }
      set
      {
        _timeRestrictionStart = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.TimeRestrictionStart;
      }
    }

    public DateTime TimeRestrictionEnd
    {
      get
      {
        return _timeRestrictionEnd;
      }
      set
      {
        _timeRestrictionEnd = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.TimeRestrictionEnd;
      }
    }

    public bool RequestPrevNextSyncTime
    {
      get
      {
        return _requestPrevNextSyncTime;
      }
      set
      {
        _requestPrevNextSyncTime = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.RequestPrevNextSyncTime;
      }
    }

    public bool RequestMotionAndSequenceId
    {
      get
      {
        return _requestMotionAndSequenceId;
      }
      set
      {
        _requestMotionAndSequenceId = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.RequestMotionAndSequenceId;
      }
    }

    public bool RequestSignatures
    {
      get
      {
        return _requestSignatures;
      }
      set
      {
        _requestSignatures = value;
        _paramMask |= (uint)VideoParamsHelper.ParamMask.RequestSignatures;
      }
    }

    /// <summary>
    /// Read-only view of the mask. It changes only through the setters, the Init methods or Clone.
    /// </summary>
    public uint ParamMask
    {
      get
      {
        return _paramMask;
      }
    }

      #endregion

      #region Convertions

    /// <summary>
    /// Thin wrapper that casts the bit to uint and passes _paramMask by reference, so the helper
    /// works on this instance's mask. szKey selects the dictionary entry and convFunc parses its
    /// string; unMaskToCheck and bLog are forwarded unchanged.
    /// </summary>
    private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, VideoParamsHelper.ParamMask tSuccMask, utils.ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
    {
      utils.ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
    }

    /// <summary>
    /// Parses the command's input dictionary into this instance and returns this for chaining. The
    /// mask is cleared first, so afterwards it reflects only what this command supplied, not
    /// earlier setter calls. Any exception is logged and swallowed. Fields converted before the
    /// failure keep their new values, and the rest keep their prior ones.
    /// </summary>
    public VideoParams InitFromCommand(Command tCommand, uint unMaskToCheck = 67044351u, bool bRequest = true)
    {      
      try
      {
        _paramMask = 0;
        Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
        // bRequest is forwarded as the bLog flag for the core stream keys. The optional keys
        // further down pass false, so bRequest affects logging only for these keys.
        ConvertParameter(dictInputParams, "CameraId", ref _cameraId, 
          VideoParamsHelper.ParamMask.CameraId, utils.ParamsHelper.GuidConvertion, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "DestWidth", ref _destWidth, 
          VideoParamsHelper.ParamMask.DstWidth, Convert.ToInt32, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "DestHeight", ref _destHeight, 
          VideoParamsHelper.ParamMask.DstHeight, Convert.ToInt32, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "Fps", ref _fps, 
          VideoParamsHelper.ParamMask.FPS, utils.ParamsHelper.DoubleConvertion, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "ComprLevel", ref _compressionLvl, 
          VideoParamsHelper.ParamMask.ComprLvl, utils.ParamsHelper.DoubleConvertion, unMaskToCheck, bRequest);
        // VideoId leaves bLog at its default of true whatever bRequest is.
        ConvertParameter(dictInputParams, "VideoId", ref _videoId, 
          VideoParamsHelper.ParamMask.VideoID, utils.ParamsHelper.GuidConvertion, unMaskToCheck);
        ConvertParameter<VideoParamsHelper.SignalType>(dictInputParams, "SignalType", ref _signalType,
          VideoParamsHelper.ParamMask.SignalType, EnumsHelper.EnumConverter<VideoParamsHelper.SignalType>, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "MethodType", ref _methodType,
          VideoParamsHelper.ParamMask.MethodType, EnumsHelper.EnumConverter<VideoParamsHelper.MethodType>, unMaskToCheck, bRequest);
        // The SrcWidth and SrcHeight keys fill the stride fields, not the source rectangle.
        ConvertParameter(dictInputParams, "SrcWidth", ref _srcStrideX,
          VideoParamsHelper.ParamMask.SrcStrideX, Convert.ToInt32, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "SrcHeight", ref _srcStrideY,
          VideoParamsHelper.ParamMask.SrcStrideY, Convert.ToInt32, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "KeyFramesOnly", ref _keyFramesOnly,
          VideoParamsHelper.ParamMask.KeyFramesOnly, utils.ParamsHelper.BoolConvertion, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "StreamType", ref _streamType,
          VideoParamsHelper.ParamMask.StreamType, EnumsHelper.EnumConverter<VideoParamsHelper.StreamType>, unMaskToCheck, bRequest);
        ConvertParameter(dictInputParams, "ByteOrder", ref _byteOrder,
          VideoParamsHelper.ParamMask.ByteOrder, EnumsHelper.EnumConverter<VideoParamsHelper.ByteOrder>, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "TimeRestrictionStart", ref _timeRestrictionStart,
          VideoParamsHelper.ParamMask.TimeRestrictionStart, portable.TimeConverter.FromString, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "TimeRestrictionEnd", ref _timeRestrictionEnd,
          VideoParamsHelper.ParamMask.TimeRestrictionEnd, portable.TimeConverter.FromString, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "RequestPrevNextSyncTime", ref _requestPrevNextSyncTime,
          VideoParamsHelper.ParamMask.RequestPrevNextSyncTime, utils.ParamsHelper.BoolConvertion, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "RequestMotionAndSequenceId", ref _requestMotionAndSequenceId,
          VideoParamsHelper.ParamMask.RequestMotionAndSequenceId, utils.ParamsHelper.BoolConvertion, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "RequestSignatures", ref _requestSignatures,
                  VideoParamsHelper.ParamMask.RequestSignatures, utils.ParamsHelper.BoolConvertion, unMaskToCheck, false);

        // left, top, right, bottom are ints forming the source rectangle

        int nLeft = 0, nTop = 0, nRight = 0, nBottom = 0;

        // The edges are parsed into locals that start at 0, not into fields. Each one carries its
        // own mask bit: SrcLeft, SrcTop, SrcRight or SrcBottom.
        ConvertParameter(dictInputParams, "SrcLeft", ref nLeft, VideoParamsHelper.ParamMask.SrcLeft, Convert.ToInt32, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "SrcTop", ref nTop, VideoParamsHelper.ParamMask.SrcTop, Convert.ToInt32, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "SrcRight", ref nRight, VideoParamsHelper.ParamMask.SrcRight, Convert.ToInt32, unMaskToCheck, false);
        ConvertParameter(dictInputParams, "SrcBottom", ref nBottom, VideoParamsHelper.ParamMask.SrcBottom, Convert.ToInt32, unMaskToCheck, false);

        // The rectangle is built only when CheckForMask finds every bit of the SrcRect mask set
        // after the edge conversions. Width and height are absolute differences: left 10, right
        // 330, top 20, bottom 260 give Rectangle(10, 20, 320, 240). Swapped edges, left 330 and
        // right 10, still give width 320 but keep X at 330.
        if (CheckForMask(VideoParamsHelper.ParamMask.SrcRect))
        {
          // Going through the SrcRect property rather than the field also ORs the SrcRect bit.
          SrcRect = new Rectangle(nLeft, nTop, Math.Abs(nRight - nLeft), Math.Abs(nBottom - nTop));
        }
      }
      catch (Exception tEx)
      {
        // Only the exception message is logged, and the partly filled object is still returned.
        Log.Log.Error("VideoParams.InitFromCommand", tEx.Message);
      }

      return this;
    }

    /// <summary>
    /// Output counterpart of ConvertParameter. It passes the current _paramMask by value together
    /// with the bit to check, so writing depends on the mask and never alters it. The converter is
    /// left null for numbers and Guids and is supplied for enums, bools and times.
    /// </summary>
    private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, VideoParamsHelper.ParamMask eCheckMask, utils.ParamsHelper.ConvToString<T> converter = null)
    {
      utils.ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
    }

    /// <summary>
    /// Writes the parameters whose bits are set into tCommand's input dictionary as strings and
    /// returns this. Exceptions are logged and swallowed, so a failure part-way skips the remaining
    /// keys and the closing ConvertFromDictionary call.
    /// </summary>
    public VideoParams ConvertToCommand(ref Command tCommand)
    {      
      try
      {
        // ConvertToDictionary runs before GetDictionary, and ConvertFromDictionary runs after all
        // edits. Any new key must be written between these two calls.
        tCommand.ConvertToDictionary(Command.ParamsType.Input);
        Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
        ConvertParameterTo(dictInputParams, "CameraId", CameraId, VideoParamsHelper.ParamMask.CameraId);
        ConvertParameterTo(dictInputParams, "DestWidth", DestWidth, VideoParamsHelper.ParamMask.DstWidth);
        ConvertParameterTo(dictInputParams, "DestHeight", DestHeight, VideoParamsHelper.ParamMask.DstHeight);
        ConvertParameterTo(dictInputParams, "Fps", FPS, VideoParamsHelper.ParamMask.FPS);
        ConvertParameterTo(dictInputParams, "ComprLevel", CompressionLvl, VideoParamsHelper.ParamMask.ComprLvl);
        ConvertParameterTo(dictInputParams, "VideoId", VideoId, VideoParamsHelper.ParamMask.VideoID);
        ConvertParameterTo(dictInputParams, "SignalType", SignalType, VideoParamsHelper.ParamMask.SignalType,
          x => EnumsHelper.GetDescription(x));
        ConvertParameterTo(dictInputParams, "MethodType", MethodType, VideoParamsHelper.ParamMask.MethodType,
          x => EnumsHelper.GetDescription(x));
        ConvertParameterTo(dictInputParams, "SrcWidth", SrcStrideX, VideoParamsHelper.ParamMask.SrcStrideX);
        ConvertParameterTo(dictInputParams, "SrcHeight", SrcStrideY, VideoParamsHelper.ParamMask.SrcStrideY);
        ConvertParameterTo(dictInputParams, "KeyFramesOnly", KeyFramesOnly, VideoParamsHelper.ParamMask.KeyFramesOnly,
          utils.ParamsHelper.BoolConvertionTo);
        ConvertParameterTo(dictInputParams, "StreamType", StreamType,
          VideoParamsHelper.ParamMask.StreamType, x => EnumsHelper.GetDescription(x));
        ConvertParameterTo(dictInputParams, "ByteOrder", ByteOrder,
          VideoParamsHelper.ParamMask.ByteOrder, x => EnumsHelper.GetDescription(x));
        ConvertParameterTo(dictInputParams, "TimeRestrictionStart", TimeRestrictionStart,
          VideoParamsHelper.ParamMask.TimeRestrictionStart, portable.TimeConverter.ToMilisecString);
        ConvertParameterTo(dictInputParams, "TimeRestrictionEnd", TimeRestrictionEnd,
          VideoParamsHelper.ParamMask.TimeRestrictionEnd, portable.TimeConverter.ToMilisecString);
        ConvertParameterTo(dictInputParams, "RequestPrevNextSyncTime", RequestPrevNextSyncTime,
          VideoParamsHelper.ParamMask.RequestPrevNextSyncTime, utils.ParamsHelper.BoolConvertionTo);
        ConvertParameterTo(dictInputParams, "RequestMotionAndSequenceId", RequestMotionAndSequenceId,
          VideoParamsHelper.ParamMask.RequestMotionAndSequenceId, utils.ParamsHelper.BoolConvertionTo);
        ConvertParameterTo(dictInputParams, "RequestSignatures", RequestSignatures,
          VideoParamsHelper.ParamMask.RequestSignatures, utils.ParamsHelper.BoolConvertionTo);

        // Rectangle.Right and Bottom are X+Width and Y+Height, so Rectangle(10, 20, 320, 240) is
        // written as 10, 20, 330, 260. InitFromCommand turns those values back into the same
        // rectangle.
        ConvertParameterTo(dictInputParams, "SrcLeft", SrcRect.Left, VideoParamsHelper.ParamMask.SrcLeft);
        ConvertParameterTo(dictInputParams, "SrcTop", SrcRect.Top, VideoParamsHelper.ParamMask.SrcTop);
        ConvertParameterTo(dictInputParams, "SrcRight", SrcRect.Right, VideoParamsHelper.ParamMask.SrcRight);
        ConvertParameterTo(dictInputParams, "SrcBottom", SrcRect.Bottom, VideoParamsHelper.ParamMask.SrcBottom);

        tCommand.ConvertFromDictionary(Command.ParamsType.Input);
      }
      catch (Exception tEx)
      {
        Log.Log.Error("VideoParams.ConvertToCommand", tEx.Message);
      }

      return this;
    }

    #endregion
    #region Other
    /// <summary>
    /// Called on the source object, so it passes the receiver's _paramMask as the mask to test.
    /// tSetMask is the destination's mask, passed by reference. copyFunc is given only for the
    /// rectangle.
    /// </summary>
    private void SetField<T>(ref T tToSet, ref T tField, VideoParamsHelper.ParamMask tCheckMask, ref uint tSetMask, utils.ParamsHelper.CopyMethod<T> copyFunc = null)
    {
      utils.ParamsHelper.SetField<T>(ref tToSet, ref tField, _paramMask, (uint)tCheckMask, ref tSetMask, copyFunc);
    }

    /// <summary>
    /// Copies into this instance the fields selected by tAnother's mask and returns this. Every
    /// call goes through tAnother.SetField, so the check reads tAnother._paramMask while this
    /// instance's mask is passed as tSetMask. This mask is not cleared first, so bits and fields
    /// already set here stay unless overwritten.
    /// </summary>
    public VideoParams InitFromAnother(VideoParams tAnother)
    {
      tAnother.SetField(ref _cameraId, ref tAnother._cameraId, VideoParamsHelper.ParamMask.CameraId, ref _paramMask);
      tAnother.SetField(ref _destWidth, ref tAnother._destWidth, VideoParamsHelper.ParamMask.DstWidth, ref _paramMask);
      tAnother.SetField(ref _destHeight, ref tAnother._destHeight, VideoParamsHelper.ParamMask.DstHeight, ref _paramMask);
      tAnother.SetField(ref _fps, ref tAnother._fps, VideoParamsHelper.ParamMask.FPS, ref _paramMask);
      tAnother.SetField(ref _compressionLvl, ref tAnother._compressionLvl, VideoParamsHelper.ParamMask.ComprLvl, ref _paramMask);
      tAnother.SetField(ref _videoId, ref tAnother._videoId, VideoParamsHelper.ParamMask.VideoID, ref _paramMask);
      tAnother.SetField(ref _signalType, ref tAnother._signalType, VideoParamsHelper.ParamMask.SignalType, ref _paramMask);
      tAnother.SetField(ref _methodType, ref tAnother._methodType, VideoParamsHelper.ParamMask.MethodType, ref _paramMask);
      tAnother.SetField(ref _keyFramesOnly, ref tAnother._keyFramesOnly, VideoParamsHelper.ParamMask.KeyFramesOnly, ref _paramMask);
      tAnother.SetField(ref _streamType, ref tAnother._streamType, VideoParamsHelper.ParamMask.StreamType, ref _paramMask);
      tAnother.SetField(ref _byteOrder, ref tAnother._byteOrder, VideoParamsHelper.ParamMask.ByteOrder, ref _paramMask);
      tAnother.SetField(ref _timeRestrictionStart, ref tAnother._timeRestrictionStart, VideoParamsHelper.ParamMask.TimeRestrictionStart, ref _paramMask);
      tAnother.SetField(ref _timeRestrictionEnd, ref tAnother._timeRestrictionEnd, VideoParamsHelper.ParamMask.TimeRestrictionEnd, ref _paramMask);
      tAnother.SetField(ref _requestPrevNextSyncTime, ref tAnother._requestPrevNextSyncTime, VideoParamsHelper.ParamMask.RequestPrevNextSyncTime, ref _paramMask);
      tAnother.SetField(ref _requestMotionAndSequenceId, ref tAnother._requestMotionAndSequenceId, VideoParamsHelper.ParamMask.RequestMotionAndSequenceId, ref _paramMask);
      tAnother.SetField(ref _requestSignatures, ref tAnother._requestSignatures, VideoParamsHelper.ParamMask.RequestSignatures, ref _paramMask);
      tAnother.SetField(ref _srcStrideX, ref tAnother._srcStrideX, VideoParamsHelper.ParamMask.SrcStrideX, ref _paramMask);
      tAnother.SetField(ref _srcStrideY, ref tAnother._srcStrideY, VideoParamsHelper.ParamMask.SrcStrideY, ref _paramMask);
      // The rectangle goes through the CopyRects delegate instead of the plain copy used for the
      // other fields.
      tAnother.SetField(ref _srcRect, ref tAnother._srcRect, VideoParamsHelper.ParamMask.SrcRect, ref _paramMask, utils.ParamsHelper.CopyRects);
      tAnother.SetField(ref _resamplingTag, ref tAnother._resamplingTag, VideoParamsHelper.ParamMask.ResamplingTag, ref _paramMask);

      return this;
    }
    #endregion
    #region ctro-ers

    /// <summary>
    /// Shared reset for both constructors: an empty mask, empty rectangles, and ResamplingTag set
    /// to 1 on the field directly, so that default does not mark its bit.
    /// </summary>
    private void InitInternal()
    {
      _paramMask = 0;
      _srcRect = new Rectangle();
      _dstRect = new Rectangle();
      _resamplingTag = 1;
    }

    public VideoParams()
    {
      InitInternal();
    }

    /// <summary>
    /// InitInternal runs first, so fields the command lacks still hold its defaults. unMaskToCheck
    /// and bRequest are passed on to InitFromCommand unchanged.
    /// </summary>
    public VideoParams(Command tCommand, uint unMaskToCheck = 67044351u, bool bRequest = true)
    {
      InitInternal();
      InitFromCommand(tCommand, unMaskToCheck, bRequest);
    }

    #endregion

    #region Checking Parameters
    /// <summary>
    /// Tests tMaskToCheck against the bits currently set and returns the helper's ErrorCodes. The
    /// lambda turns a single bit into its ParamMask description for the helper to use.
    /// </summary>
    public ErrorCodes CheckVideoStreamParams(uint tMaskToCheck)
    {
      return utils.ParamsHelper.CheckParams(tMaskToCheck, _paramMask, (uint x) => EnumsHelper.GetDescription((VideoParamsHelper.ParamMask)x));
    }

    /// <summary>
    /// Casts the bit to uint and forwards everything else, with nResult passed by reference so each
    /// step can update the running result.
    /// </summary>
    private void CompareCheck<T>(ref int nResult, T first, T second, utils.ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, VideoParamsHelper.ParamMask tMask)
    {
      utils.ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
    }
    #endregion
    #region IComparable Memberses
    /// <summary>
    /// Compares field by field in the fixed order below, each step gated by unMaskToCheck and the
    /// field's bit, with the result accumulated by reference. A null other gives 1.
    /// utils.EndOfComparationException thrown inside the chain ends it, and the result reached so
    /// far is returned; other exception types propagate.
    /// </summary>
    public int CompareTo(VideoParams other, uint unMaskToCheck)
    {
      if (other == null)
      {
        return 1;
      }
      int result = 0;
      // Adapter that passes 0.1 to CompareE as the tolerance for FPS and CompressionLvl.
      utils.ParamsHelper.CompareFunc<double> comparerFloat = delegate(ref int nResult, double first, double second)
      {
        portable.Math.CompareE(ref nResult, first, second, 0.1);
      };
      try
      {
        CompareCheck(ref result, VideoId, other.VideoId, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.VideoID);
        CompareCheck(ref result, CameraId, other.CameraId, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.CameraId);
        CompareCheck(ref result, DestWidth, other.DestWidth, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.DstWidth);
        CompareCheck(ref result, DestHeight, other.DestHeight, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.DstHeight);
        CompareCheck(ref result, FPS, other.FPS, comparerFloat, unMaskToCheck, VideoParamsHelper.ParamMask.FPS);
        CompareCheck(ref result, CompressionLvl, other.CompressionLvl, comparerFloat, unMaskToCheck, VideoParamsHelper.ParamMask.ComprLvl);
        // Both rectangles are turned into IntRect from X, Y, Width and Height, with a last
        // argument of 0 on both sides, so CompareE can compare them.
        CompareCheck(ref result, new portable.Rects.IntRect(SrcRect.X, SrcRect.Y, SrcRect.Width, SrcRect.Height, 0), new portable.Rects.IntRect(other.SrcRect.X, other.SrcRect.Y, other.SrcRect.Width, other.SrcRect.Height, 0), portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.SrcRect);
        CompareCheck(ref result, ResamplingTag, other.ResamplingTag, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.ResamplingTag);
        CompareCheck(ref result, KeyFramesOnly, other.KeyFramesOnly, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.KeyFramesOnly);
        CompareCheck(ref result, SrcStrideX, other.SrcStrideX, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.SrcStrideX);
        CompareCheck(ref result, SrcStrideY, other.SrcStrideY, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.SrcStrideY);
        // Enums are cast to int, so the order follows their numeric values, not their
        // descriptions.
        CompareCheck(ref result, (int)SignalType, (int)other.SignalType, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.SignalType);
        CompareCheck(ref result, (int)MethodType, (int)other.MethodType, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.MethodType);
        CompareCheck(ref result, (int)StreamType, (int)other.StreamType, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.StreamType);
        CompareCheck(ref result, (int)ByteOrder, (int)other.ByteOrder, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.ByteOrder);
        CompareCheck(ref result, TimeRestrictionStart, other.TimeRestrictionStart, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.TimeRestrictionStart);
        CompareCheck(ref result, TimeRestrictionEnd, other.TimeRestrictionEnd, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.TimeRestrictionEnd);
        CompareCheck(ref result, RequestMotionAndSequenceId, other.RequestMotionAndSequenceId, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.RequestMotionAndSequenceId);
        CompareCheck(ref result, RequestPrevNextSyncTime, other.RequestPrevNextSyncTime, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.RequestPrevNextSyncTime);
        CompareCheck(ref result, RequestSignatures, other.RequestSignatures, portable.Math.CompareE, unMaskToCheck, VideoParamsHelper.ParamMask.RequestSignatures);
      }
      catch (utils.EndOfComparationException)
      {

      }
      return result;
    }

    /// <summary>
    /// Uses the same mask constant as the defaults of the constructor and InitFromCommand.
    /// </summary>
    public int CompareTo(VideoParams other)
    {
      return CompareTo(other, 67044351u);
    }

    /// <summary>
    /// An object that is not a VideoParams becomes null through the as cast, so it compares as 1,
    /// the same as null.
    /// </summary>
    public int CompareTo(Object obj)
    {
      return CompareTo(obj as VideoParams);
    }

        #endregion


        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone carries over every field, _paramMask included. _srcRect is then
        /// reassigned from a new Rectangle built from its four components.
        /// </summary>
        public object Clone()
    {
      VideoParams outValue = (VideoParams)this.MemberwiseClone();
      // copy rects manually
      outValue._srcRect = new Rectangle(SrcRect.X, SrcRect.Y, SrcRect.Width, SrcRect.Height);

      return outValue;
    }

    #endregion

    #region other

    /// <summary>
    /// True only when every bit of tMask is set in ParamMask, not just some of them. With a mask of
    /// 0b0101, checking 0b0100 gives true and checking 0b0110 gives false.
    /// </summary>
    public bool CheckForMask(VideoParamsHelper.ParamMask tMask)
    {
      return ((ParamMask & (uint)tMask) == (uint)tMask);

    }
    #endregion
  }
}
