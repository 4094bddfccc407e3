/*
 * Models one meta-channel command as an XML element. The enum-backed CommandType, CommandName and
 * CommandResult are written as text by indexing parallel string arrays, and their setters map text
 * back by scanning those arrays. Parameters travel in XML as Param lists, while code works with
 * them as dictionaries. ConvertToDictionary builds the private Input or Output dictionary from its
 * list, and ConvertFromDictionary rebuilds the list from that dictionary. GetDictionary therefore
 * returns null until ConvertToDictionary has run for that type. Each new Command takes the next
 * value of the static CommandNumberHelper counter.
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel.CommEnties;
using System.Xml;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.MetaChannel
{
    public class Command
    {
        /// <summary>
        /// Indexed by (int)CommandTypes, so its order must match that enum: index 0 is the empty
        /// text for Unknown, and "Request" is the text for CommandTypes.Command.
        /// </summary>
        public static readonly string[] CommandStrings = new string[] { "", 
                                        "Request", "Response", "Processing"};

		/// <summary>
		/// Extend to go higher than 23
		/// </summary>
		public enum CommandKinds
		{
			/// <summary>
			/// These values are indices into CommandKindStrings. A new kind goes before CommandLast
			/// and its name goes into that array at the same position. Otherwise the CommandName
			/// getter indexes past the array's end or returns another kind's name.
			/// </summary>
			Unknown = 0,
			Connect, LogIn, Disconnect,
			LiveMessage, RequestStream, ChangeStream, CloseStream, PauseStream,
			ResumeStream, NextStreamFrame,
			GetViews, GetThumbnail,
			GetServerStatus,
			GetSequences,
			GetPtzPresets,
			GetOutputsAndEvents,
			RequestActivation,
			CreateBookmark,
			StartExport,
			GetExport,
			DeleteExport,
			ApplySetting,
			GetConfiguration,

			// this one last
			CommandLast
		}

        public enum CommandTypes
        {
            /// <summary>
            /// The order lines up with CommandStrings: Unknown 0, Command 1, Response 2, Processing
            /// 3.
            /// </summary>
            Unknown, Command, Response, Processing
        }

        public enum ParamsType
        {
            Input, Output
        }

        public enum CommandResultTypes
        {
            /// <summary>
            /// ResultOk is 0, so a command whose result was never set reports "OK".
            /// </summary>
            ResultOk, ResultError
        }

        /// <summary>
        /// Holds one entry per CommandKinds value below CommandLast, 24 in all, with "" at index 0
        /// for Unknown and "GetConfiguration" at 23.
        /// </summary>
        public static readonly string[] CommandKindStrings = new string[]{"", 
                        "Connect", "LogIn", "Disconnect", "LiveMessage", "RequestStream", 
						"ChangeStream", "CloseStream", "PauseStream", "ResumeStream", 
						"NextStreamFrame", "GetViews", "GetThumbnail", "GetServerStatus",
						"GetSequences", "GetPtzPresets", "GetOutputsAndEvents", "RequestActivation", 
						"CreateBookmark", "StartExport", "GetExport", "DeleteExport", "ApplySetting", "GetConfiguration"};

        public static readonly string[] CommandResultStrings = new string[]{
            "OK", "Error"};

        /// <summary>
        /// this is automatically incremented with every new command, 
        /// and it allows response to be recognized
        /// </summary>
        public const string CommandNumberXmlAttribute = "SequenceId";
        /// <summary>
        /// The constructor sets this from CommandNumberHelper. Deserializing a command therefore
        /// consumes a counter value first and then replaces it with the SequenceId read from the
        /// XML.
        /// </summary>
        [XmlAttribute(AttributeName = CommandNumberXmlAttribute)]
        public uint CommandNumber;

		public const string CommandTypeXmlNode = "Type";
		public const string CommandNameXmlNode = "Name";
		public const string InputParamsArrayXmlNode = "InputParams";
		public const string OutputParamsArrayXmlNode = "OutputParams";
		public const string ParamsElementXmlNode = "Param";
		public const string ResultTypeXmlNode = "Result";
		public const string ErrorStringXmlNode = "ErrorString";
		public const string ErrorCodeXmlNode = "ErrorCode";
        public const string ServerStatusXmlNode = "ServerStatus";
		public const string SequencesXmlNode = "Sequences";
		public const string ExportsXmlNode = "Exports";
		public const string ConfigurationXmlNode = "ConfigurationItem";

		[XmlElement(ElementName = "SubItems")]
        public SubViews SubViews;

        /// <summary>
        /// The video shown during live video requests
        /// </summary>
        [XmlElement(ElementName = "Thumbnail")]
        public Thumbnail Thumbnail;

		/// <summary>
		/// XmlElement on a list writes each group as a repeated sibling element, with no wrapping
		/// container element.
		/// </summary>
		[XmlElement(ElementName = "OEHeaderGroup")]
		public List<OEHeaderGroup> OutputsAndEvents;
        
		/// <summary>
		/// Only CommandType's string form is serialized. The enum must stay within the four
		/// CommandTypes values, because the getter uses it directly as an index into
		/// CommandStrings.
		/// </summary>
		private CommandTypes _commandType;
		[XmlElement(ElementName = CommandTypeXmlNode)]
		public string CommandType { 
			get { return CommandStrings[(int)_commandType];}
            set { 
                // Matching is exact and case-sensitive, and text that matches nothing, including
                // null, leaves Unknown. For example, "Response" finds index 2 and sets
                // CommandTypes.Response, while "response" stays Unknown.
                _commandType = CommandTypes.Unknown;
                for (int i = 0; i < CommandStrings.Count(); i++)
                {
                    if (CommandStrings[i] == value)
                    {
                        _commandType = (CommandTypes)i;
                        break;
                    }
                }
            }
		}

        public CommandTypes GetCommandType()
        {
            return _commandType;
        }

        /// <summary>
        /// Returns the XML text for the new type; CommandTypes.Processing gives "Processing".
        /// </summary>
        public string SetCommandType(CommandTypes type)
        {
            _commandType = type;
            return CommandStrings[(int)_commandType];
        }

        private CommandKinds _commandKind;
		[XmlElement(ElementName = CommandNameXmlNode)]
		public string CommandName { 
			get { return CommandKindStrings[(int)_commandKind];}
            set { 
                // Unlike CommandType, names here match ignoring case, so "getviews" sets GetViews
                // (11). An unknown name stays Unknown, and its text reads back as "".
                _commandKind = CommandKinds.Unknown;
                for (int i = 0; i < CommandKindStrings.Count(); i++)
                {
                    if (string.Compare(CommandKindStrings[i], value, true) == 0)
                    {
                        _commandKind = (CommandKinds)i;
                        break;
                    }
                }
            }
		}

        public CommandKinds GetCommandKind()
        {
            return _commandKind;
        }

        public string SetCommandKind(CommandKinds kind)
        {
            _commandKind = kind;
            return CommandKindStrings[(int)_commandKind];
        }

        /// <summary>
        /// XmlArray plus XmlArrayItem writes an InputParams element that wraps one Param element
        /// per parameter.
        /// </summary>
        [XmlArray(ElementName = InputParamsArrayXmlNode)]
        [XmlArrayItem(ElementName = ParamsElementXmlNode)]
		public List<Parameter> InputParams { get; set; }

        [XmlArray(ElementName = OutputParamsArrayXmlNode)]
        [XmlArrayItem(ElementName = ParamsElementXmlNode)]
		public List<Parameter> OutputParams { get; set; }

        [XmlElement(ElementName = ServerStatusXmlNode)]
        public ServerStatus SrvStatus { get; set; }

        /// <summary>
        /// Sequences to be shown in playback mode
        /// </summary>
        [XmlElement(ElementName = SequencesXmlNode)]
        public Sequences Sequences { get; set; }

        [XmlElement(ElementName = ExportsXmlNode)]
        public Exports Exports { get; set; }

		[XmlElement(ElementName = ConfigurationXmlNode)]
		public ConfigurationItem Configuration { get; set; }


        private CommandResultTypes _commandResult;
        /// <summary>
        /// Indicates the overall command result (success or error)
        /// </summary>
        [XmlElement(ElementName = ResultTypeXmlNode)]
        public string CommandResult
        {
            get { return CommandResultStrings[(int)_commandResult]; }
            set
            {
                // Starts from ResultError, so any text other than an exact "OK" or "Error" reads
                // as an error; "ok" gives ResultError.
                _commandResult = CommandResultTypes.ResultError;
                for (int i = 0; i < CommandResultStrings.Count(); i++)
                {
                    if (string.Compare(CommandResultStrings[i], value) == 0)
                    {
                        _commandResult = (CommandResultTypes)i;
                        break;
                    }
                }
            }
        }

        public CommandResultTypes GetCommandResultType()
        {
            return _commandResult;
        }

        public string SetCommandResult(CommandResultTypes result)
        {
            _commandResult = result;
            return CommandResultStrings[(int)_commandResult];
        }

        /// <summary>
        /// In case of command error, the error string
        /// </summary>
        [XmlElement(ElementName = ErrorStringXmlNode)]
        public string ErrorString { get; set; }

        /// <summary>
        /// In case of command error, the error code
        /// </summary>
        [XmlElement(ElementName = ErrorCodeXmlNode)]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Sets error code into command
        /// </summary>
        /// <param name="code"></param>
        public void SetErrorCode(ErrorCodes code)
        {
            // The code is stored as its integer text, so an enum value of 5 becomes "5".
            ErrorCode = ((int)code).ToString();

            // NoError does not reset the result to OK; whatever result was set before is kept.
            if (code != ErrorCodes.NoError)
            {
                SetCommandResult(CommandResultTypes.ResultError);          // set to error if not OK
            }

        }
        /// <summary>
        /// Returns error code from command
        /// </summary>
        /// <returns></returns>
        public ErrorCodes GetErrorCode()
        {
            int errcode;
            // Unknown is returned whenever the number found is not a member of ErrorCodes. For
            // example, "abc" with an Error result becomes int.MaxValue, and that maps to Unknown
            // unless ErrorCodes defines that value.
            ErrorCodes retVal = ErrorCodes.Unknown;

            if (!int.TryParse(ErrorCode, out errcode))
            {
                // if parse does not succeed, and result is OK says NoError else an undefined code
                if (GetCommandResultType() == CommandResultTypes.ResultOk)
                    errcode = (int)ErrorCodes.NoError;
                else
                    errcode = int.MaxValue;

            }

            if (Enum.IsDefined(typeof(ErrorCodes), errcode))
                retVal = (ErrorCodes)errcode;

            return retVal;
        }

        public Command()
        {
            // Both lists start empty, so parameters can be added without null checks. XML that has
            // no InputParams or OutputParams element also leaves them empty.
            InputParams = new List<Parameter>();
            OutputParams = new List<Parameter>();
            // Every instance advances the shared counter, including the ones XmlSerializer creates
            // while reading.
            CommandNumber = CommandNumberHelper.CommandNumber;
            LogCommand = false;
        }

        /// <summary>
        /// Rebuilds the stored dictionary from scratch on every call, which drops any edits made
        /// earlier through GetDictionary.
        /// </summary>
        public Dictionary<string, string> ConvertToDictionary(ParamsType tType)
        {
            Dictionary<string, string> dict;
            List<Parameter> list;
            switch (tType)
            {
                case ParamsType.Input:
                    // The built dictionary is assigned to both the private property and the local.
                    // The property keeps it on the command for GetDictionary and
                    // ConvertFromDictionary.
                    dict = InputDictionary = new Dictionary<string, string>();
                    list = InputParams;
                    break;
                case ParamsType.Output:
                    dict = OutputDictionary = new Dictionary<string, string>();
                    list = OutputParams;
                    break;
                // Reached only for a value outside ParamsType; the result is an empty dictionary
                // that is not stored.
                default:
                    dict = new Dictionary<string, string>();
                    list = new List<Parameter>();
                    break;
            }
            foreach (var param in list)
            {
                // The indexer overwrites silently, so a repeated name keeps its last value: Fps=10
                // followed by Fps=15 gives Fps=15. A null ParamName makes the indexer throw.
                dict[param.ParamName] = param.ParamValue;
            }
            return dict;
        }

        /// <summary>
        /// Writes the chosen dictionary back into the list that XML serialization reads. Dictionary
        /// edits therefore reach the wire only after this call, and the parameters come out in the
        /// dictionary's enumeration order.
        /// </summary>
        public List<Parameter> ConvertFromDictionary(ParamsType tType)
        {
            List<Parameter> list;
            Dictionary<string, string> dict;
            switch (tType)
            {
                case ParamsType.Input:
                    // Both Input and Output are cleared first, so converting replaces the
                    // parameters already there.
                    InputParams.Clear();
                    list = InputParams;
                    dict = InputDictionary;
                    break;
                case ParamsType.Output:
                    OutputParams.Clear();
                    list = OutputParams;
                    dict = OutputDictionary;
                    break;
                default:
                    list = new List<Parameter>();
                    dict = new Dictionary<string, string>();
                    break;
            }
            // A dictionary that was never built leaves the list as is, which for either type
            // means empty.
            if (dict != null && list != null)
            {
                foreach (KeyValuePair<string, string> entry in dict)
                {
					// Optional text is not carried over, because the dictionary holds only names
					// and values.
					list.Add(new Parameter(entry.Key, entry.Value));
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so changes made to it are picked up by
        /// the next ConvertFromDictionary.
        /// </summary>
        public Dictionary<string, string> GetDictionary(ParamsType tType)
        {
            Dictionary<string, string> retVal;
            switch (tType)
            {
                case ParamsType.Input:
                    retVal = InputDictionary;
                    break;
                case ParamsType.Output:
                    retVal = OutputDictionary;
                    break;
                default:
                    retVal = new Dictionary<string, string>();
                    break;
            }
            return retVal;
        }

        private Dictionary<string, string> InputDictionary { get; set; }
        private Dictionary<string, string> OutputDictionary { get; set; }

        [XmlIgnore]
        public bool LogCommand { get; set; }

        [XmlIgnore]
        public IEnumerable<string> LogStrings { get; set; }
    }

    /// <summary>
    /// This gives a unique number to every command going through MobileServer, Gateway, ...
    /// </summary>
    public static class CommandNumberHelper
    {
        /// <summary>
        /// Shared by every Command in the process. The postfix increment hands out the current
        /// value and then advances it, so the first command gets 0 and the next gets 1.
        /// </summary>
        private static uint _currCommandNumber;
        /// <summary>
        /// Gets command number. MUST NOT be called by multiple treads
        /// </summary>
        public static uint CommandNumber { get { return _currCommandNumber++; } }
    }
}
