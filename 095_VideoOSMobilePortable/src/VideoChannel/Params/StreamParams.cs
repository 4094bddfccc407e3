using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Represents a Params class for streams.
    /// </summary>
    public class StreamParams : DataParams, ICloneable, IComparable, IComparable<StreamParams>
    {
        #region private fields

        /// <summary>
        /// Backing field for Stream ID - the stream identifier (MediaID)
        /// </summary>
        protected Guid _streamId = Guid.Empty;
        /// <summary>
        /// This is static, so setting it changes which stream-id key every instance writes in
        /// ConvertToCommand. It is a flag set: with both VideoId and StreamId flags set, both keys
        /// are written.
        /// </summary>
        public static StreamParamsHelper.StreamIdUsed StreamIdUsed { get; set; }
        protected Guid _itemId = Guid.Empty;
        protected List<Guid> _itemsGuids;
        protected double _compressionLvl;
        protected StreamParamsHelper.SignalType _signalType;
        protected StreamParamsHelper.MethodType _methodType;
        protected StreamParamsHelper.StreamHeaders _streamHeaders;
        protected StreamParamsHelper.StreamDataType _streamDataType;
        protected StreamParamsHelper.StreamType _streamType;
        protected StreamParamsHelper.ByteOrder _byteOrder;
        protected bool _closeOldControllers;
        private bool _closeConnectionOnError;
        #endregion

        /// <summary>
        /// Static constructor. Using for initialisation StreamIdUsed differences
        /// </summary>
        static StreamParams()
        {
            // Defaults to writing only the "StreamId" key until someone changes the shared
            // setting.
            StreamIdUsed = StreamParamsHelper.StreamIdUsed.StreamId;
        }

        #region public properties
        /// <summary>
        /// Virtual method returns 'StreamId' value. Using for realisation 'StreamIdUsed' differences
        /// </summary>
        /// <return>Guid</return>
        public override Guid StreamId
        {
            // StreamId goes through VideoId, so setting either one sets the StreamId mask bit.
            get { return VideoId; }
            set { VideoId = value; }
        }

        /// <summary>
        /// Gets or sets the video Id the stream identifier (MediaID, AddressOfStreamProvider).
        /// </summary>
        /// <remarks>
        /// Mandatory field. This Id is returned from VSMetaChannel10.CameraRequestStreamInitiate response
        /// and used in Stream Channel (not in Meta channel)
        /// </remarks>
        /// <value>Guid</value>
        public Guid VideoId //Alias for StreamId
        {
            get { return _streamId; }
            set
            {
                _streamId = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.StreamID;
            }
        }
        /// <summary>
        /// Gets or sets the Camera identifier.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Fill it with CameraId value from VSMetaChannel10.CameraRequestStreamInitiate response
        /// </remarks>
        /// <value>Guid</value>
        public Guid ItemId
        {
            get { return _itemId; }
            set
            {
                _itemId = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.ItemId;
            }
        }

        /// <summary>
        /// Shares the CameraId mask bit with ItemId, so a set bit does not say which of the two was
        /// filled. ConvertToCommand writes only _itemId and never this list.
        /// </summary>
        public List<Guid> ItemsIds
        {
            get { return _itemsGuids; }
            set
            {
                _itemsGuids = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.ItemId;
            }
        }

        /// <summary>
        /// Gets or sets compression level
        /// </summary>
        /// <remarks>
        /// Optional field. If not filled server will set compression level to 0
        /// </remarks>
        /// <value>double</value>
        public double CompressionLvl
        {
            get { return _compressionLvl; }
            set
            {
                _compressionLvl = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.ComprLvl;
            }
        }
        /// <summary>
        /// Gets or sets the type of the signal.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.MJPEG"/> supported
        /// </remarks>
        /// <value><see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType"/></value>
        public StreamParamsHelper.SignalType SignalType
        {
            get { return _signalType; }
            set
            {
                _signalType = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.SignalType;
            }
        }
        /// <summary>
        /// Gets or sets the type of the method.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.MethodType.M3"/> supported
        /// </remarks>
        /// <value><see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.MethodType"/></value>
        public StreamParamsHelper.MethodType MethodType
        {
            get { return _methodType; }
            set
            {
                _methodType = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.MethodType;
            }
        }
        /// <summary>
        /// Gets or sets the stream headers.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamHeaders.NoHeaders"/> supported
        /// </remarks>
        /// <value><see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamHeaders"/></value>
        public StreamParamsHelper.StreamHeaders StreamHeaders
        {
            get { return _streamHeaders; }
            set
            {
                _streamHeaders = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.StreamHeaders;
            }
        }
        /// <summary>
        /// Gets or sets the type of the stream data.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamDataType.PlainDataPacket"/> supported
        /// </remarks>
        /// <value><see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamDataType"/></value>
        public StreamParamsHelper.StreamDataType StreamDataType
        {
            get { return _streamDataType; }
            set
            {
                _streamDataType = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.StreamDataType;
            }
        }
        /// <summary>
        /// Gets or sets the type of the stream.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType.Single"/> supported
        /// </remarks>
        /// <value><see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType"/></value>
        public StreamParamsHelper.StreamType StreamType
        {
            get { return _streamType; }
            set
            {
                _streamType = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.StreamType;
            }
        }
        /// <summary>
        /// Gets or sets the endianness.
        /// </summary>
        /// <remarks>
        /// Mandatory field. Currently only value <see cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.ByteOrder.BigEndian"/> supported
        /// </remarks>
        /// <seealso cref="VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.ByteOrder"/>
        public override StreamParamsHelper.ByteOrder ByteOrder
        {
            get { return _byteOrder; }
            set
            {
                _byteOrder = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.ByteOrder;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [close connection on error].
        /// </summary>
        /// <remarks>
        /// Optional field. If not provided server will set it to false, useful to provide true sometimes - to prevent
        /// overwhelming of errors stream. After success request all other request with the equal parameters will return success.
        /// For more information smooth with server developers.
        /// </remarks>
        /// <value><c>true</c> if [close connection on error]; otherwise, <c>false</c>.</value>
        public bool CloseConnectionOnError
        {
            get { return _closeConnectionOnError; }
            set
            {
                _closeConnectionOnError = value;
                _paramMask |= (int)StreamParamsHelper.StreamParamMask.CloseConnectionOnError;
            }
        }
        /// <summary>
        /// Gets the parameter mask.
        /// </summary>
        /// <value>The parameter mask.</value>
        public uint ParamMask { get { return _paramMask; } }

        #endregion

        #region init & conversion methods
        /// <summary>
        /// Converts input command parameter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictInputParams">The dictionary input params.</param>
        /// <param name="szKey">The sz key.</param>
        /// <param name="tOutput">The t output.</param>
        /// <param name="tSuccMask">The t succ mask.</param>
        /// <param name="convFunc">The conv func.</param>
        /// <param name="unMaskToCheck">The un mask to check.</param>
        /// <param name="bLog">if set to <c>true</c> [b log].</param>
        protected void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
            uint tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, tSuccMask, convFunc, unMaskToCheck,
                ref _paramMask, bLog);
        }

        /// <summary>
        /// Inits StreamParams from VSMetaChannel12 command
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        /// <param name="bRequest"></param>

        public virtual void InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)StreamParamsHelper.StreamParamMask.All, bool bRequest = true)
        {
            // Any exception from here on is logged and swallowed, so the mask keeps only the bits
            // set before the failure; callers should check it with CheckStreamParams.
            try
            {
                var dictInput = tCommand.GetDictionary(Command.ParamsType.Input);
                // The mask is cleared before reading, so bits set by earlier property setters or
                // an earlier call do not survive. Only keys that convert set their bits again.
                _paramMask = 0;
                ConvertParameter(dictInput, "CameraId", ref _itemId,
                    (uint)StreamParamsHelper.StreamParamMask.ItemId, ParamsHelper.GuidConvertion, unMaskToCheck, bRequest);

                // This must run after CameraId is read, because the "ItemId" branch puts a
                // non-empty _itemId at the front of the list and then resets _itemId from that
                // list.
                GetAllItemIdsFromInputParams(dictInput, tCommand, unMaskToCheck);

                ConvertParameter(dictInput, "ComprLevel", ref _compressionLvl,
                    (uint)StreamParamsHelper.StreamParamMask.ComprLvl, ParamsHelper.DoubleConvertion,
                    unMaskToCheck, bRequest);
                //StreamId and VideoId is parameters doing the same (StreamIdUsed)
                ConvertParameter(dictInput, "VideoId", ref _streamId,
                    (uint)StreamParamsHelper.StreamParamMask.StreamID, ParamsHelper.GuidConvertion, unMaskToCheck);

                // VideoId and StreamId both write _streamId and the same mask bit. StreamId is
                // read second, so when both keys convert, its value is the one kept.
                ConvertParameter(dictInput, "StreamId", ref _streamId,
                    (uint)StreamParamsHelper.StreamParamMask.StreamID, ParamsHelper.GuidConvertion, unMaskToCheck);

                ConvertParameter(dictInput, "SignalType", ref _signalType,
                    (uint)StreamParamsHelper.StreamParamMask.SignalType,
                    EnumsHelper.EnumConverter<StreamParamsHelper.SignalType>, unMaskToCheck, bRequest);
                ConvertParameter(dictInput, "MethodType", ref _methodType,
                    (uint)StreamParamsHelper.StreamParamMask.MethodType,
                    EnumsHelper.EnumConverter<StreamParamsHelper.MethodType>, unMaskToCheck, bRequest);
                ConvertParameter(dictInput, "StreamHeaders", ref _streamHeaders,
                    (uint)StreamParamsHelper.StreamParamMask.StreamHeaders,
                    EnumsHelper.EnumConverter<StreamParamsHelper.StreamHeaders>, unMaskToCheck, bRequest);
                ConvertParameter(dictInput, "StreamDataType", ref _streamDataType,
                    (uint)StreamParamsHelper.StreamParamMask.StreamDataType,
                    EnumsHelper.EnumConverter<StreamParamsHelper.StreamDataType>, unMaskToCheck, bRequest);
                ConvertParameter(dictInput, "StreamType", ref _streamType,
                    (uint)StreamParamsHelper.StreamParamMask.StreamType,
                    EnumsHelper.EnumConverter<StreamParamsHelper.StreamType>, unMaskToCheck, bRequest);
                // ByteOrder and CloseConnectionOnError pass false for logging whatever bRequest
                // is, so the caller cannot turn on logging for these two keys.
                ConvertParameter(dictInput, "ByteOrder", ref _byteOrder,
                    (uint)StreamParamsHelper.StreamParamMask.ByteOrder,
                    EnumsHelper.EnumConverter<StreamParamsHelper.ByteOrder>, unMaskToCheck, false);
                ConvertParameter(dictInput, "CloseConnectionOnError",
                    ref _closeConnectionOnError, (uint)StreamParamsHelper.StreamParamMask.CloseConnectionOnError,
                    ParamsHelper.BoolConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "StreamParams.InitFromCommand", ex.Message, null);
            }
        }

        /// <summary>
        /// Fills _itemsGuids from a single comma-separated "ItemIds" value or, if that key is
        /// absent, from every repeated "ItemId" input parameter. Either path sets the CameraId bit.
        /// </summary>
        void GetAllItemIdsFromInputParams(Dictionary<string, string> dictInputParams, Command tCommand, uint unMaskToCheck)
        {
            if (dictInputParams.ContainsKey("ItemIds"))
            {
                var csIds = string.Empty;
                ConvertParameter(dictInputParams, "ItemIds", ref csIds, (uint)StreamParamsHelper.StreamParamMask.ItemId, ParamsHelper.StringConvertion,
                                 unMaskToCheck, false);
                // In this branch _itemId is left as read from "CameraId" and is not added to the
                // list.
                _itemsGuids = CommaSeparatedItemIdsToList(csIds);
            }
            else
            {
                // The Select lambda sets the CameraId bit once for each "ItemId" parameter, while
                // ToList runs. A value that does not parse becomes Guid.Empty and still stays in
                // the list.
                _itemsGuids =
                            tCommand.InputParams.Where(p => string.CompareOrdinal(p.ParamName, "ItemId") == 0).Select(i =>
                            {
                                Guid idC = Guid.Empty;
                                Guid.TryParse(i.ParamValue, out idC);
                                _paramMask |= (int)StreamParamsHelper.StreamParamMask.ItemId;
                                return idC;
                            }).ToList();

                // Example: CameraId A with ItemId B and C gives [A, B, C] and _itemId A. With no
                // CameraId, ItemId B and C give [B, C] and _itemId B. With neither, the list is
                // empty and _itemId stays Guid.Empty.
                if (_itemId != Guid.Empty)
                    _itemsGuids.Insert(0, _itemId);

                _itemId = _itemsGuids.Count > 0 ? _itemsGuids.First() : _itemId;
            }
        }

        /// <summary>
        /// Empty pieces are dropped, so "a,,b" yields two entries. A piece that does not parse is
        /// kept as Guid.Empty rather than skipped.
        /// </summary>
        List<Guid> CommaSeparatedItemIdsToList(string csIds)
        {
            return csIds.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries).Select(i =>
            {
                var id = Guid.Empty;
                Guid.TryParse(i, out id);
                return id;
            }).ToList();
        }

        /// <summary>
        /// Converts param to input command
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictInputParams">The dictionary input params.</param>
        /// <param name="szKey">The sz key.</param>
        /// <param name="input">The input.</param>
        /// <param name="eCheckMask">The e check mask.</param>
        /// <param name="converter">The converter.</param>
        protected void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
             uint eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, eCheckMask, _paramMask, converter);
        }
        /// <summary>
        /// Converts to VSMetachannel command.
        /// </summary>
        /// <param name="tCommand">The t command.</param>

        public virtual void ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The input parameters are converted to a dictionary first and written back at the
                // end. Keys added in between reach the command only through the final
                // ConvertFromDictionary.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictInput = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameterTo(dictInput, "CameraId", _itemId,
                    (uint)StreamParamsHelper.StreamParamMask.ItemId, null);
                //"CameraId" differs between server versions, so "ItemId" is sent as well
                ConvertParameterTo(dictInput, "ItemId", _itemId,
                    (uint)StreamParamsHelper.StreamParamMask.ItemId, null);

                ConvertParameterTo(dictInput, "ComprLevel", _compressionLvl,
                    (uint)StreamParamsHelper.StreamParamMask.ComprLvl, ParamsHelper.DoubleConvertionTo);
                //StreamId and VideoId is using the same parameters (by server version), check what parameter we need to use
                if ((StreamIdUsed & StreamParamsHelper.StreamIdUsed.VideoId) == StreamParamsHelper.StreamIdUsed.VideoId)
                    ConvertParameterTo(dictInput, "VideoId", _streamId,
                        (uint)StreamParamsHelper.StreamParamMask.StreamID, null);
                if ((StreamIdUsed & StreamParamsHelper.StreamIdUsed.StreamId) == StreamParamsHelper.StreamIdUsed.StreamId)
                    ConvertParameterTo(dictInput, "StreamId", _streamId,
                        (uint)StreamParamsHelper.StreamParamMask.StreamID, null);

                ConvertParameterTo(dictInput, "SignalType", _signalType,
                    (uint)StreamParamsHelper.StreamParamMask.SignalType,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "MethodType", _methodType,
                    (uint)StreamParamsHelper.StreamParamMask.MethodType,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "StreamHeaders", _streamHeaders,
                    (uint)StreamParamsHelper.StreamParamMask.StreamHeaders,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "StreamDataType", _streamDataType,
                    (uint)StreamParamsHelper.StreamParamMask.StreamDataType,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "StreamType", _streamType,
                    (uint)StreamParamsHelper.StreamParamMask.StreamType,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "ByteOrder", _byteOrder,
                    (uint)StreamParamsHelper.StreamParamMask.ByteOrder,
                    x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInput, "CloseConnectionOnError",
                    _closeConnectionOnError, (uint)StreamParamsHelper.StreamParamMask.CloseConnectionOnError,
                    ParamsHelper.BoolConvertionTo);
                // If an exception is thrown above, this write-back is skipped and it is logged
                // only. The command may then hold the dictionary with only some of the keys added.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "StreamParams.ConvertToCommand", ex.Message, null);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the field.
        /// </summary>
        /// <param name="tToSet">The t to set.</param>
        /// <param name="tField">The t field.</param>
        /// <param name="tCheckMask">The check mask.</param>
        /// <param name="tSetMask">The t set mask.</param>
        /// <param name="copyFunc">The copy function.</param>
        protected void SetField<T>(ref T tToSet, ref T tField, UInt32 tCheckMask, ref UInt32 tSetMask,
             ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, tCheckMask, ref tSetMask, copyFunc);
        }
        /// <summary>
        /// Inits the non changeable fields.
        /// </summary>
        /// <param name="tAnother">The t another.</param>
        public void InitNonChangeableFields(StreamParams tAnother)
        {
            // SetField is called on tAnother, so it is tAnother's mask that decides whether each
            // field is copied. Each copied field sets its bit in this instance's _paramMask.
            tAnother.SetField(ref _itemId, ref tAnother._itemId, (uint)StreamParamsHelper.StreamParamMask.ItemId,
                ref _paramMask);
            tAnother.SetField(ref _streamId, ref tAnother._streamId, (uint)StreamParamsHelper.StreamParamMask.StreamID,
                ref _paramMask);
            tAnother.SetField(ref _signalType, ref tAnother._signalType,
                (uint)StreamParamsHelper.StreamParamMask.SignalType, ref _paramMask);
            tAnother.SetField(ref _methodType, ref tAnother._methodType,
                (uint)StreamParamsHelper.StreamParamMask.MethodType, ref _paramMask);
            tAnother.SetField(ref _streamHeaders, ref tAnother._streamHeaders,
                (uint)StreamParamsHelper.StreamParamMask.StreamHeaders, ref _paramMask);
            tAnother.SetField(ref _streamDataType, ref tAnother._streamDataType,
                (uint)StreamParamsHelper.StreamParamMask.StreamDataType, ref _paramMask);
            tAnother.SetField(ref _streamType, ref tAnother._streamType,
                (uint)StreamParamsHelper.StreamParamMask.StreamType, ref _paramMask);
            tAnother.SetField(ref _byteOrder, ref tAnother._byteOrder,
                (uint)StreamParamsHelper.StreamParamMask.ByteOrder, ref _paramMask);
        }
        /// <summary>
        /// Inits from another.
        /// </summary>
        /// <param name="tAnother">The t another.</param>

        public virtual void InitFromAnother(StreamParams tAnother)
        {
            // Compression level is the only field copied on top of the fixed ones.
            // CloseConnectionOnError and the item list are not copied from tAnother.
            InitNonChangeableFields(tAnother);
            tAnother.SetField(ref _compressionLvl, ref tAnother._compressionLvl,
                (uint)StreamParamsHelper.StreamParamMask.ComprLvl, ref _paramMask);
        }
        /// <summary>
        /// Inits the internal.
        /// </summary>
        protected virtual void InitInternal()
        {
            // This is called from the constructors, so a derived override runs before the derived
            // constructor body.
            _paramMask = (uint)StreamParamsHelper.StreamParamMask.Nothing;
        }
        #endregion

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamParams"/> class.
        /// </summary>
        public StreamParams()
        {
            InitInternal();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamParams"/> class.
        /// </summary>
        /// <param name="tCommand">The t command.</param>
        /// <param name="unMaskToCheck">The un mask to check.</param>
        /// <param name="bRequest"></param>

        public StreamParams(Command tCommand, UInt32 unMaskToCheck = (uint)StreamParamsHelper.StreamParamMask.All, bool bRequest = true)
        {
            InitInternal();
            InitFromCommand(tCommand, unMaskToCheck, bRequest);
        }



        /// <summary>
        /// Check stream params
        /// </summary>
        /// <returns>ErrorCode</returns>
        public ErrorCodes CheckStreamParams(uint tMaskToCheck)
        {
            // Passes only the mask, so a field counts as present when its setter ran, even with a
            // default value such as Guid.Empty.
            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask);
        }
        #endregion

        #region comparison methods

        /// <summary>
        /// Doubles the checker.
        /// </summary>
        /// <param name="nResult">The n result.</param>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        protected void DoubleChecker(ref int nResult, double first, double second)
        {
            // Compression levels within 0.1 of each other count as equal. For example, 0.55 and
            // 0.62 compare as the same.
            VideoOS.Mobile.Portable.Utilities.Math.CompareE(ref nResult, first, second, 0.1);
        }
        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="unMaskToCheck">The un mask to check.</param>
        /// <returns></returns>
        public int CompareTo(StreamParams other, uint unMaskToCheck)
        {
            // A null other, or any object that is not a StreamParams, sorts before this instance.
            if (other == null)
                return 1;
            int nResult = 0;
            // Fields are compared in a fixed priority order, and the first difference decides.
            // Only fields whose bits are in unMaskToCheck take part. CloseConnectionOnError is
            // never compared.
            ParamsHelper.CompareCheck(ref nResult, ItemId, other.ItemId, Utilities.Math.CompareE, unMaskToCheck,
                (uint)StreamParamsHelper.StreamParamMask.ItemId);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, StreamId, other.StreamId, Utilities.Math.CompareE, unMaskToCheck,
                (uint)StreamParamsHelper.StreamParamMask.StreamID);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, CompressionLvl, other.CompressionLvl, DoubleChecker, unMaskToCheck,
                (uint)StreamParamsHelper.StreamParamMask.ComprLvl);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)SignalType, (int)other.SignalType, Utilities.Math.CompareE,
                unMaskToCheck, (uint)StreamParamsHelper.StreamParamMask.SignalType);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)StreamDataType, (int)other.StreamDataType, Utilities.Math.CompareE,
                unMaskToCheck,
                (uint)StreamParamsHelper.StreamParamMask.StreamDataType);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)MethodType, (int)other.MethodType, Utilities.Math.CompareE,
                unMaskToCheck, (uint)StreamParamsHelper.StreamParamMask.MethodType);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)StreamHeaders, (int)other.StreamHeaders, Utilities.Math.CompareE,
                unMaskToCheck,
                (uint)StreamParamsHelper.StreamParamMask.StreamHeaders);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)StreamType, (int)other.StreamType, Utilities.Math.CompareE,
                unMaskToCheck, (uint)StreamParamsHelper.StreamParamMask.StreamType);
            if (nResult != 0)
                return nResult;
            ParamsHelper.CompareCheck(ref nResult, (int)ByteOrder, (int)other.ByteOrder, Utilities.Math.CompareE,
                unMaskToCheck, (uint)StreamParamsHelper.StreamParamMask.ByteOrder);
            return nResult;
        }
        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>

        public int CompareTo(StreamParams other)
        {
            return CompareTo(other, (uint)StreamParamsHelper.StreamParamMask.All);
        }
        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as StreamParams);
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>

        public virtual object Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the _itemsGuids list with the
            // original.
            return MemberwiseClone() as StreamParams;
        }
        #endregion

        /// <summary>
        /// Checks for mask.
        /// </summary>
        /// <param name="tMask">The t mask.</param>
        /// <returns></returns>

        public bool CheckForMask(StreamParamsHelper.StreamParamMask tMask)
        {
            // Returns true only when every bit of tMask is set. Passing a combined mask means all
            // of its fields are required.
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }
    }
}
