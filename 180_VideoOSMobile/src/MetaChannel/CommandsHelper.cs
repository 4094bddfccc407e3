/*
 * Checks incoming channel commands against a per-kind table of required input parameters.
 * CommandsMetaData maps each command kind to the parameter names it needs and to whether the user
 * expects output. GetCommandMetaData falls back to an empty entry for kinds not in the table.
 * CheckCommandCommonParams looks only at the first command of an entry and marks it as an error up
 * front. It switches the command to success only after type, kind, connection ID and required
 * inputs all pass, and otherwise returns the ErrorCodes value of the first failed check.
 * SetAuthorization and GetAuthorization store flags as the strings "Yes" and "No".
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.MetaChannel
{
	public class CommandsHelper
	{
		/// <summary>
		/// MustHave current integer definition of each command
		/// MustHave Available params of each command
		/// </summary>
		public static Dictionary<Command.CommandKinds, CommandMetaData> CommandsMetaData = new Dictionary<Command.CommandKinds, CommandMetaData>()
			{
				{Command.CommandKinds.Connect, new CommandMetaData(){RequiredInputParams = new string[]{}, UserNeedsOutput = true}},
				{Command.CommandKinds.LogIn, new CommandMetaData(){RequiredInputParams=new[]{"Username","Password"},UserNeedsOutput = true}},
				{Command.CommandKinds.RequestStream, new CommandMetaData(){RequiredInputParams=new[]{"SignalType"},UserNeedsOutput = true}},
				{Command.CommandKinds.ChangeStream, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.CloseStream, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.PauseStream, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.ResumeStream, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.NextStreamFrame, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.GetViews, new CommandMetaData(){RequiredInputParams=new[]{"ViewId"},UserNeedsOutput = true}},
				{Command.CommandKinds.GetThumbnail, new CommandMetaData(){RequiredInputParams=new[]{"CameraId","DestWidth","DestHeight","ComprLevel"},UserNeedsOutput = true}},
				{Command.CommandKinds.GetServerStatus, new CommandMetaData(){RequiredInputParams=new string[]{},UserNeedsOutput = true}},
				{Command.CommandKinds.GetSequences, new CommandMetaData(){RequiredInputParams=new[]{"CameraId"},UserNeedsOutput = true}},
				{Command.CommandKinds.GetPtzPresets, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = true}},
				{Command.CommandKinds.GetOutputsAndEvents, new CommandMetaData(){RequiredInputParams=new[]{"CameraId"},UserNeedsOutput = true}},
				{Command.CommandKinds.RequestActivation, new CommandMetaData(){RequiredInputParams=new[]{"ObjectId","TriggerType"},UserNeedsOutput = false}},
				{Command.CommandKinds.CreateBookmark, new CommandMetaData(){RequiredInputParams=new[]{"VideoId"},UserNeedsOutput = false}},
				{Command.CommandKinds.StartExport, new CommandMetaData(){RequiredInputParams=new string[]{},UserNeedsOutput = true}},
				{Command.CommandKinds.GetExport, new CommandMetaData(){RequiredInputParams=new[]{"ExportId"},UserNeedsOutput = true}},
				{Command.CommandKinds.DeleteExport, new CommandMetaData(){RequiredInputParams=new[]{"ExportId"},UserNeedsOutput = false}},
				{Command.CommandKinds.GetConfiguration, new CommandMetaData(){RequiredInputParams=new string[]{},UserNeedsOutput = true}},
			};

		public static CommandMetaData GetCommandMetaData(Command.CommandKinds commandKind)
		{
			// A kind not in the table requires no inputs and reports no output, so it passes the
			// input check.
			return CommandsMetaData.ContainsKey(commandKind) ? CommandsMetaData[commandKind] : new CommandMetaData(){RequiredInputParams = new string[] { }, UserNeedsOutput = false};
		}

		public static ErrorCodes CheckCommandCommonParams(CommunicationEntry tComEntry, string szChannelID)
		{
			try
			{
				// An entry with no commands returns Unknown, and nothing is marked because there
				// is no command to mark.
				if (tComEntry.Commands.Count == 0)
				{
					return ErrorCodes.Unknown;
				}

				var cmd = tComEntry.Commands[0];
				// The result is set to error first, so every early return below leaves the command
				// marked failed.
				cmd.SetCommandResult(Command.CommandResultTypes.ResultError);
				if (cmd.GetCommandType() != Command.CommandTypes.Command)
					return ErrorCodes.BadCommandType;

				if (cmd.GetCommandKind() == Command.CommandKinds.Unknown)
					return ErrorCodes.BadCommandKind;

				// Check session ID - No check for Connect
				if (cmd.GetCommandKind() != Command.CommandKinds.Connect)
				{
					// The comparison is ordinal and case-sensitive.
					if (tComEntry.ConnectionID != szChannelID)
					{
						cmd.ErrorString = "Wrong connection ID";
						return ErrorCodes.WrongConnectionID;
					}
				}

				var inputParams =  cmd.GetDictionary(Command.ParamsType.Input);
				var requiredInputs = GetCommandMetaData(cmd.GetCommandKind()).RequiredInputParams;

				foreach (var requiredInput in requiredInputs)
				{
					try
					{
						// Reading each required name from the input parameters is the presence
						// test. Any exception is reported as that parameter missing, and checking
						// stops at the first one.
						var _ = inputParams[requiredInput];
					}
					catch (System.Exception er)
					{
						cmd.ErrorString = "Missing mandatory input parameter:  : " + requiredInput;
						Log.Log.Error("CommunicationCommands.CheckCommandCommonParams - foreach (string szMadratoryFld) : ", er.Message);

						return ErrorCodes.MissingInputParameter;
					}
				}
				cmd.SetCommandResult(Command.CommandResultTypes.ResultOk);
				return ErrorCodes.Ok;
			}

			catch (Exception er)
			{
                // Any other exception is logged and reported as Unknown, and the command keeps its
                // error result.
                Log.Log.Error("CommunicationCommands.CheckCommandCommonParams", er.Message);
                return ErrorCodes.Unknown;
			}
		}

		public static void SetAuthorization(Dictionary<string, string> dictionary, string param, bool enabled)
		{
			dictionary[param] = enabled ? "Yes" : "No";
		}

		public static bool GetAuthorization(Dictionary<string, string> dictionary, string param)
		{
			// A missing key or any value other than exactly "Yes" reads as false; for example,
			// "yes" gives false.
			var auth = false;
			if (dictionary.ContainsKey(param))
			{
				auth = dictionary[param] == "Yes";
			}
			return auth;
		}
	}

	public class CommandMetaData
	{
		/// <summary>
		/// CheckCommandCommonParams requires each of these names to be present in a command's input
		/// parameters.
		/// </summary>
		public IEnumerable<string> RequiredInputParams { get; set; }
		public bool UserNeedsOutput { get; set;}
	}
}
