/*
 * Copies client profile settings from an option manager onto an ExportData instance.
 * ApplyClientProfiles runs the export path applier, the privacy mask applier and four format
 * appliers in turn. Each one reads options by id and writes only its own part of ExportData.
 * Availability flags are set on every call and count as available when the option is missing or is
 * not an EnumOption. Most other settings are written only when the server forces the option or the
 * data was not loaded from cache, so unforced profile values never overwrite cached user choices.
 */
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export;

/// <summary>
/// Helper class to keep track of Client Profile settings related to the Export Data
/// </summary>
public class ClientProfileHelper
{
	/// <summary>
	/// Applies the settings to the provided Export Data and checks if the Client Profile settings are allowed or forced
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	public static void ApplyClientProfiles(IOptionManager optionManager, ExportData exportData)
	{
		// Each call writes a different set of ExportData members, so changing the order of these
		// calls does not change the result.
		ApplyExportPathSettings(optionManager, exportData);
		ApplyPrivacyMaskSettings(optionManager, exportData);

		ApplySmartClientPlayerFormatSettings(optionManager, exportData);
		ApplySmartClientMergeMediaFormatSettings(optionManager, exportData);
		ApplyVideoClipFormatSettings(optionManager, exportData);
		ApplyStillImageFormatSettings(optionManager, exportData);
	}

	/// <summary>
	/// Applies the export path to the Export Data per the client profile.
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	public static void ApplyExportPathSettings(IOptionManager optionManager, ExportData exportData)
	{
		// May be null if the option is missing or is not a StringOption; only the Custom branch
		// reads it, and that branch checks for null.
		StringOption optionExportPath = optionManager.GetOption(OptionId.ExportPath) as StringOption;
		// If the selection option is missing or is not an EnumOption, ExportPath keeps whatever
		// value it already had.
		if (optionManager.GetOption(OptionId.ExportPathSelection) is EnumOption optionExportPathSelection)
		{
			switch ((OptionExportPath)optionExportPathSelection.Value)
			{
				// In the Custom case, the forced check uses the path option's FollowServer, not
				// the selection option's.
				case OptionExportPath.Custom:
					// Example: with the path option not forced and LoadedFromCache true, the
					// cached ExportPath is kept; with LoadedFromCache false, the profile's path
					// replaces it.
					if (optionExportPath != null && 
					    (optionExportPath.FollowServer == OptionBase.FollowServerType.Forced || 
					     !exportData.LoadedFromCache))
						exportData.ExportPath = optionExportPath.Value; // Use the path specified in the Option
					break;
				// Any selection other than Custom, including values outside the enum, falls back
				// to the local default path; here the forced check uses the selection option
				// itself.
				case OptionExportPath.Default:
				default:
					if (optionExportPathSelection.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
						exportData.ExportPath = ExportDataHelper.GetDefaultExportPath(); // Use the local default path
					break;
			}
		}
	}

	/// <summary>
	/// Applies whether changing the privacy mask is allowed per the client profile.
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	private static void ApplyPrivacyMaskSettings(IOptionManager optionManager, ExportData exportData)
	{
		// A missing option counts as Available, so changing the privacy mask stays allowed unless
		// the profile gives some other value.
		OptionAvailable privacyMaskAvailable = GetOptionValue(optionManager, OptionId.PrivacyMaskAvailable, OptionAvailable.Available);
		exportData.ChangingPrivacyMaskIsAllowed = privacyMaskAvailable == OptionAvailable.Available;
	}

	#region Smart Client Player Format Settings

	/// <summary>
	/// Applies the Smart Client Player settings
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	private static void ApplySmartClientPlayerFormatSettings(IOptionManager optionManager, ExportData exportData)
	{
		// Only Available enables this format; any other value of the option disables it.
		OptionAvailable smartPlayerValuesAvailable = GetOptionValue(optionManager, OptionId.SmartClientPlayerFormatAvailable, OptionAvailable.Available);
		exportData.SmartClientPlayerFormatExportAvailable = smartPlayerValuesAvailable == OptionAvailable.Available;

		// The pattern match skips options that are missing or of the wrong type. A value of Yes
		// maps to true and any other value maps to false. The same test (forced, or not loaded
		// from cache) guards each of the following settings.
		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatIncludePlayer) is EnumOption includePlayer && (includePlayer.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.SmartClientPlayerFormatData.IncludePlayer = (OptionYesNo)includePlayer.Value == OptionYesNo.Yes;

		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatExportLockToRecordingServer) is EnumOption lockToServer && (lockToServer.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.SmartClientPlayerFormatData.LockForReExport = (OptionYesNo)lockToServer.Value == OptionYesNo.Yes;

		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatEncryptData) is EnumOption encryptData && (encryptData.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.SmartClientPlayerFormatData.EncryptData = (OptionYesNo)encryptData.Value == OptionYesNo.Yes;

		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatSignData) is EnumOption signData && (signData.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.SmartClientPlayerFormatData.SignData = (OptionYesNo)signData.Value == OptionYesNo.Yes;

		// Unlike the other settings in this method, this one is written only when forced, whether
		// or not the data came from cache.
		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatEncryptionStrength) is EnumOption encryptionStrength && encryptionStrength.FollowServer == OptionBase.FollowServerType.Forced)
		{
			OptionEncryptionStrength encryptionStrengthValue = (OptionEncryptionStrength)encryptionStrength.Value;

			exportData.SmartClientPlayerFormatData.EncryptionStrength = EncryptionStrength.AES256;
		}

		// Clearing first drops every existing comment, including device comments, so the list ends
		// up holding only the profile's project comment.
		if (optionManager.GetOption(OptionId.SmartClientPlayerFormatProjectComment) is StringOption projectComment && (projectComment.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			// Apply the Project Comment setting from the client profile
			exportData.SmartClientPlayerFormatData.Comments.Clear();
			// CreateProjectComment gives the comment the fixed project comment id, so
			// IsProjectComment is true for it.
			CommentData commentData = CommentData.CreateProjectComment(Export.resources.Strings.ExportJobProjectCommentDisplayName, projectComment.Value);
			exportData.SmartClientPlayerFormatData.Comments.Add(commentData);
			// This flag is only ever set to true here; when no profile comment is applied, it
			// keeps its previous value.
			exportData.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment = true;
		}
	}

	#endregion

	#region Smart Client Merge Format settings

	/// <summary>
	/// Applies the Smart Client Merge Media Flow Settings
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	private static void ApplySmartClientMergeMediaFormatSettings(IOptionManager optionManager, ExportData exportData)
	{
		// Same availability rule as the other formats: a missing option means available.
		OptionAvailable smartMergeValuesAvailable = GetOptionValue(optionManager, OptionId.MergeVideoFormatAvailable, OptionAvailable.Available);
		exportData.VideoClipMergedFormatExportAvailable = smartMergeValuesAvailable == OptionAvailable.Available;

		// The option read here is the padding option, and its value is written to AddPadding.
		if (optionManager.GetOption(OptionId.MergeVideoFormatIncludePadding) is EnumOption includePlayer && (includePlayer.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.VideoClipMergedFormatData.AddPadding = (OptionYesNo)includePlayer.Value == OptionYesNo.Yes;

		if (optionManager.GetOption(OptionId.MergeVideoFormatPreventAutomaticUpscale) is EnumOption preventUpscale && (preventUpscale.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.VideoClipMergedFormatData.PreventUpscaling = (OptionYesNo)preventUpscale.Value == OptionYesNo.Yes;

		// Each enum option below is cast to its profile enum and mapped to the merged-format value
		// by the ConvertOption overload for that enum type. This first one shares
		// OptionExportVideoClipType with the plain video clip format.
		if (optionManager.GetOption(OptionId.MergeVideoFormat) is EnumOption option01 && (option01.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportVideoClipType optionExportVideoClipType = (OptionExportVideoClipType)option01.Value;
			exportData.VideoClipMergedFormatData.SelectedFormat = MergeOptions.ConvertOption(optionExportVideoClipType);
		}

		// The quality preset, frame rate, resolution and output type that follow use the same
		// cast-then-convert pattern, each with its own enum.
		if (optionManager.GetOption(OptionId.MergeVideoFormatCRFPreset) is EnumOption option02 && (option02.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportMergeQualityType optionExportMergeQualityType = (OptionExportMergeQualityType)option02.Value;
			exportData.VideoClipMergedFormatData.SelectedCRFPreset = MergeOptions.ConvertOption(optionExportMergeQualityType);
		}

		if (optionManager.GetOption(OptionId.MergeVideoFormatFPS) is EnumOption option03 && (option03.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportMergeFpsType optionExportMergeFpsType = (OptionExportMergeFpsType)option03.Value;
			exportData.VideoClipMergedFormatData.SelectedFps = MergeOptions.ConvertOption(optionExportMergeFpsType);
		}

		if (optionManager.GetOption(OptionId.MergeVideoFormatResolution) is EnumOption option04 && (option04.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportMergeResolutionType optionExportMergeResolutionType = (OptionExportMergeResolutionType)option04.Value;
			exportData.VideoClipMergedFormatData.SelectedResolution = MergeOptions.ConvertOption(optionExportMergeResolutionType);
		}

		if (optionManager.GetOption(OptionId.MergeVideoFormatOutputType) is EnumOption option05 && (option05.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportMergeFormatType optionExportMergeFormatType = (OptionExportMergeFormatType)option05.Value;
			exportData.VideoClipMergedFormatData.SelectedOutputType = MergeOptions.ConvertOption(optionExportMergeFormatType);
		}

		// After a successful pattern match, option06 is non-null, so the condition comes down to
		// the same forced-or-not-cached test.
		if (optionManager.GetOption(OptionId.MergeVideoFormatIncludeCameraNames) is EnumOption option06 && (option06?.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.VideoClipMergedFormatData.IncludeCameraNames = (OptionYesNo)option06.Value == OptionYesNo.Yes;

		if (optionManager.GetOption(OptionId.MergeVideoFormatIncludeTimestamps) is EnumOption option07 && (option07?.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
			exportData.VideoClipMergedFormatData.IncludeTimestamps = (OptionYesNo)option07.Value == OptionYesNo.Yes;

		// Sequence type is converted like the other merged-format enums, under the same condition.
		if (optionManager.GetOption(OptionId.MergeVideoFormatVideoSequence) is EnumOption option08 && (option08?.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache))
		{
			OptionExportMergeSequenceType optionExportMergeSequenceType = (OptionExportMergeSequenceType)option08.Value;
			exportData.VideoClipMergedFormatData.SelectedSequenceType = MergeOptions.ConvertOption(optionExportMergeSequenceType);
		}
	}

	#endregion

	#region Video Clip Format Settings

	/// <summary>
	/// Apply the video clip setting from the client profile
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	private static void ApplyVideoClipFormatSettings(IOptionManager optionManager, ExportData exportData)
	{
		// This flag controls whether the plain video clip format is offered; it is set even when
		// the data was loaded from cache.
		OptionAvailable videoValuesAvailable = GetOptionValue(optionManager, OptionId.VideoClipFormatAvailable, OptionAvailable.Available);
		exportData.VideoClipFormatExportAvailable = videoValuesAvailable == OptionAvailable.Available;

		// Nested ifs that apply the same rule as the other settings: the option must be an
		// EnumOption, then forced or not loaded from cache.
		if (optionManager.GetOption(OptionId.VideoClipFormatExportReducedFrameRate) is EnumOption exportReducedFrameRate)
		{
			if (exportReducedFrameRate.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				OptionYesNo optionYesNo = (OptionYesNo)exportReducedFrameRate.Value;
				exportData.VideoClipFormatData.ReducedFrameRate = optionYesNo == OptionYesNo.Yes;
			}
		}

		if (optionManager.GetOption(OptionId.VideoClipFormatExportTimestamp) is EnumOption exportTimestamp)
		{
			if (exportTimestamp.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				OptionYesNo optionYesNo = (OptionYesNo)exportTimestamp.Value;
				exportData.VideoClipFormatData.AddTimeStamp = optionYesNo == OptionYesNo.Yes;
			}
		}

		// Maps the profile's clip type as follows: Video gives VideoOnly, Audio gives AudioOnly,
		// and Both or any unrecognised value gives VideoAudio.
		if (optionManager.GetOption(OptionId.VideoClipFormatType) is EnumOption exportOptions)
		{
			if (exportOptions.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				switch ((OptionExportVideoClipType)exportOptions.Value)
				{
					case OptionExportVideoClipType.Video:
						exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoOnly;
						break;
					case OptionExportVideoClipType.Audio:
						exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.AudioOnly;
						break;
					case OptionExportVideoClipType.Both:
					default:
						exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoAudio;
						break;
				}
			}
		}

		if (optionManager.GetOption(OptionId.VideoClipFormatOutputType) is EnumOption exportOutputType)
		{
			if (exportOutputType.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				// MKV is chosen only when the option says MKV exactly; AVI and any other value
				// produce AVI.
				switch ((OptionExportVideoClipOutputType)exportOutputType.Value)
				{
					case OptionExportVideoClipOutputType.AVI:
					default:
						exportData.VideoClipFormatData.SelectedOutputType = VideoClipFormatData.OutputTypes.AVI;
						break;
					case OptionExportVideoClipOutputType.MKV:
						exportData.VideoClipFormatData.SelectedOutputType = VideoClipFormatData.OutputTypes.MKV;
						break;
				}
			}
		}

		// Slides
		if (optionManager.GetOption(OptionId.VideoClipFormatSlides) is StringOption exportSlides)
		{
			// Both lists are cleared before deserializing, so the profile's slides replace the
			// existing ones instead of being added after them. One serialized string fills both
			// the pre and post lists.
			if (exportSlides.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				// Clear both lists
				exportData.VideoClipFormatData.PreSlides.Clear();
				exportData.VideoClipFormatData.PostSlides.Clear();

				// Populate both lists in one call
				SlideSerializer.DeserializeSlides(
					exportSlides.Value,
					exportData.VideoClipFormatData.PreSlides,
					exportData.VideoClipFormatData.PostSlides);
			}
		}
	}

	#endregion

	#region Still Image Format Setting

	/// <summary>
	/// Apply the still image setting from the client profile
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="exportData"></param>
	private static void ApplyStillImageFormatSettings(IOptionManager optionManager, ExportData exportData)
	{
		// Availability for still image export follows the same rule: missing means available, and
		// any value other than Available disables it.
		OptionAvailable imageValuesAvailable = GetOptionValue(optionManager, OptionId.StillFormatAvailable, OptionAvailable.Available);
		exportData.StillImageFormatExportAvailable = imageValuesAvailable == OptionAvailable.Available;


		// The timestamp setting is applied under the same forced-or-not-cached condition as the
		// video clip timestamp.
		if (optionManager.GetOption(OptionId.StillFormatExportTimestamp) is EnumOption exportTimestamp)
		{
			if (exportTimestamp.FollowServer == OptionBase.FollowServerType.Forced || !exportData.LoadedFromCache)
			{
				OptionYesNo optionYesNo = (OptionYesNo)exportTimestamp.Value;
				exportData.StillImageFormatData.AddTimeStamp = optionYesNo == OptionYesNo.Yes;
			}
		}
	}

	#endregion

	#region Helper Methods

	/// <summary>
	/// Helper method to get the option value
	/// </summary>
	/// <param name="optionManager"></param>
	/// <param name="id"></param>
	/// <param name="defaultValue"></param>
	/// <returns></returns>
	private static OptionAvailable GetOptionValue(IOptionManager optionManager, OptionId id, OptionAvailable defaultValue)
	{
		// Returns defaultValue when the option is missing or is not an EnumOption. Otherwise it
		// returns the option's value cast to OptionAvailable, with no range check.
		OptionAvailable optionValueAvailable = defaultValue;
		if (optionManager.GetOption(id) is EnumOption imageValuesAvailable)
		{
			optionValueAvailable = (OptionAvailable)imageValuesAvailable.Value;
		}

		return optionValueAvailable;
	}
	#endregion
}
