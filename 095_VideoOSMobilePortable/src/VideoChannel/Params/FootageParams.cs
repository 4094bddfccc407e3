using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary> Helper class for FootageParams. </summary>
    public class FootageParamsHelper
    {
        /// <summary> Mask of FootageParams.  </summary>
        public enum ParamMask : uint
        {
            /// <summary>  Nothing parameter. </summary>
            Nothing = 0,
            /// <summary>  FootageName parameter. </summary>
            [Description("FootageName")]
            FootageName = 0x1,
            /// <summary>  FileName parameter. </summary>
            [Description("FileName")]
            FileName = 0x2,
            /// <summary>  FileSize parameter. </summary>
            [Description("FileSize")]
            FileSize = 0x4,
            /// <summary>  StreamId parameter. </summary>
            [Description("StreamId")]
            StreamId = 0x8,
            /// <summary>  ByteOrder parameter. </summary>
            [Description("ByteOrder")]
            ByteOrder = 0x10,
            /// <summary>  ExportId parameter. <see cref="ExportParams.ExportId"/> </summary>
            [Description("ExportId")]
            ExportId = 0x20,
            /// <summary>  RequestStream mandatory params. </summary>
            RequestStreamMandatory = FileName | FileSize,
            /// <summary>  All parameters from mask. </summary>
            All = FootageName | FileName | FileSize | StreamId | ByteOrder | ExportId
        }
    }

    /// <summary>
    /// Downloading footage from the server - RequestStream/CloseStream, Input parameter for RequestStream method.
    /// </summary>
    public class FootageParams : DataParams
    {
        /// <summary>
        /// Parameters for RequestStream/CloseStream. Every setter also marks its bit in _paramMask.
        /// </summary>
        private   Guid  _streamId;
        private   string   _footageName = null;
        private   string   _fileName = null;
        private   long  _fileSize;
        private   StreamParamsHelper.ByteOrder _byteOrder;
        private   Guid _exportId;

        #region Public properties
        /// <summary>
        /// Gests and sets footage name - source name for which we are preparing a footage file.  This parameter is for informative purpose only.
        /// </summary>
        /// <value>
        /// The name of the footage.
        /// </value>
        public string FootageName
        {
            get { return _footageName; }
            set
            {
                _footageName = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.FootageName;
            }
        }

        /// <summary>
        /// Gets and sets the name of the footage file that it will be returned to the user (some sugested name)
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.FileName;
            }
        }

        /// <summary>
        /// Gets the size of the file as known before starting the request.
        /// <remarks>
        /// If the exact size of the file is known before downloadng, this parameter can be set to the acctual size of the file.
        /// If the file size is not known before starting the download, this parameter is not mandatory. In this case all responses that are going to be returned will have FileSize parameter equal to zero.
        /// </remarks>
        /// </summary>
        /// <value>
        /// The size of the file.
        /// </value>
        public long FileSize
        {
            get { return _fileSize; }
            set
            {
                _fileSize = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.FileSize;
            }
        }

        /// <summary>
        /// Gets the stream id.
        /// </summary>
        /// <value>
        /// The stream id.
        /// </value>
        public override Guid StreamId
        {
            get
            { return _streamId; }
            set
            {
                _streamId = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.StreamId;
            }
        }

        /// <summary>
        /// Gets and sets the byte ordering on which data streaming is going to be delivered.
        /// </summary>
        /// <value>
        /// The byte ordering on which data streaming is going to be delivered.
        /// </value>
        public override StreamParamsHelper.ByteOrder ByteOrder
        {
            get { return _byteOrder; }
            set
            {
                _byteOrder = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.ByteOrder;
            }
        }

        /// <summary>
        /// Gets or sets the footage export identifier.
        /// </summary>
        /// <value>
        /// The export identifier.
        /// </value>
        public Guid ExportId
        {
            get
            {
                return _exportId;
            }
            set
            {
                _exportId = value;
                _paramMask |= (uint)FootageParamsHelper.ParamMask.ExportId;
            }
        }

        /// <summary>
        /// Gets the param mask.
        /// </summary>
        /// <value>
        /// The param mask.
        /// </value>
        public uint ParamMask
        {
            get { return _paramMask; }
        }
        #endregion


        #region Constructors, Initialization
        /// <summary> Initializes a new instance of the <see cref="FootageParams" /> class. </summary>
        public FootageParams()
        {
            InternalInit();
        }

        /// <summary> Initializes a new instance of the <see cref="FootageParams" /> class. </summary>
        /// <param name="tCommand"> The command. </param>
        /// <param name="unMaskToCheck"> The mask to check. </param>
        public FootageParams(Command tCommand, uint unMaskToCheck = (uint)FootageParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// Internals the initialize.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = 0;
        }

        #endregion
        #region Input Parameters
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
                                        FootageParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        
        /// <summary> Initialize parameters from command. </summary>
        /// <param name="tCommand"> The command. </param>
        /// <param name="unMaskToCheck"> The mask to check. </param>
        /// <returns>  The <see cref="FootageParams" /> object. </returns>
        public FootageParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)FootageParamsHelper.ParamMask.All)
        {
            try
            {
                // Resets the mask so that only keys found in this command count as supplied.
                // Fields not found keep their earlier values.
                _paramMask = 0;
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams, "FootageName", ref _footageName, FootageParamsHelper.ParamMask.FootageName, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "FileName", ref _fileName, FootageParamsHelper.ParamMask.FileName, ParamsHelper.StringConvertion, unMaskToCheck, false);
                // FileSize is optional. When it is absent the field stays at 0, and responses
                // report a size of 0.
                ConvertParameter(dictInputParams, "FileSize", ref _fileSize, FootageParamsHelper.ParamMask.FileSize, ParamsHelper.LongConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "StreamId", ref _streamId, FootageParamsHelper.ParamMask.StreamId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ByteOrder", ref _byteOrder, FootageParamsHelper.ParamMask.ByteOrder, EnumsHelper.EnumConverter<StreamParamsHelper.ByteOrder>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ExportId", ref _exportId, FootageParamsHelper.ParamMask.ExportId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, so the returned object may be only partly
                // filled. Callers should check the mask.
                Logger.Instance.Log(LogContent.Error, "FootageParams.InitFromCommand", e.Message);
            }
            return this;
        }
        #endregion
        #region Output Parameters
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey,
                                           T input, FootageParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }
        /// <summary> Converts to command. </summary>
        /// <param name="tCommand"> The command. </param>
        /// <returns>  The <see cref="FootageParams" /> object. </returns>
        public FootageParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dict = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dict, "FootageName", _footageName, FootageParamsHelper.ParamMask.FootageName);
                ConvertParameterTo(dict, "FileName", _fileName, FootageParamsHelper.ParamMask.FileName);
                ConvertParameterTo(dict, "FileSize", _fileSize, FootageParamsHelper.ParamMask.FileSize, ParamsHelper.LongConvertionTo);
                ConvertParameterTo(dict, "StreamId", _streamId, FootageParamsHelper.ParamMask.StreamId);
                // ByteOrder is written with the default converter, while InitFromCommand reads it
                // through EnumConverter. The text forms on each side must agree.
                ConvertParameterTo(dict, "ByteOrder", _byteOrder, FootageParamsHelper.ParamMask.ByteOrder);
                ConvertParameterTo(dict, "ExportId", _exportId, FootageParamsHelper.ParamMask.ExportId);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "FootageParams.ConvertToCommand", e.Message);
            }
            return this;
        }

        #endregion
        #region Params Validation and Correction

        /// <summary> Check parameters for mask. </summary>
        /// <param name="tMask"> The mask to check. </param>
        /// <returns>
        ///   true if param mask is setup.
        /// </returns>
        public bool CheckForMask(FootageParamsHelper.ParamMask tMask)
        {
            // True only when every bit of tMask is set. Passing the Nothing value always returns
            // true.
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }

        /// <summary> Check the configuration for required parameters. </summary>
        /// <param name="tMaskToCheck"> Mask to check. </param>
        /// <returns>  The <see cref="ErrorCodes" /> object. </returns>
        public ErrorCodes CheckFootageParams(uint tMaskToCheck)
        {
            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask);
        }

        /// <summary> Correct parameters that are incorrect. </summary>
        public void CorrectParams()
        {
            if (CheckForMask(FootageParamsHelper.ParamMask.FootageName))
            {
                // Removes XSS characters first, then URL-reserved characters. Changing the order
                // changes the result when one replacement introduces characters the other targets.
                _footageName = StringHelper.ReplaceXssAttackChars(_footageName);
                _footageName = StringHelper.ReplaceUrlReservedChars(_footageName);
            }

            if (CheckForMask(FootageParamsHelper.ParamMask.FileName))
            {
                _fileName = StringHelper.ReplaceXssAttackChars(_fileName);
                _fileName = StringHelper.ReplaceUrlReservedChars(_fileName);
            }

            // When no byte order was supplied, little-endian is used. The mask bit stays clear, so
            // CheckFootageParams still treats the value as not supplied.
            if (!CheckForMask(FootageParamsHelper.ParamMask.ByteOrder))
            {
                _byteOrder = StreamParamsHelper.ByteOrder.LittleEndian;
            }
        }

        /// <summary> Generate the name where is not setup. </summary>
        public void GenerateName()
        {
            if (!CheckForMask(FootageParamsHelper.ParamMask.FootageName))
            {
                // Copies FileName even when FileName was never set and is null. The FootageName
                // setter still marks the bit as supplied.
                FootageName = FileName;
            }
        }
        #endregion
    }
}
