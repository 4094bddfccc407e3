/*
 * Checks command parameters for length limits and forbidden characters before a command is
 * processed. ParamsValidatorHelper supplies a default limit of 150, per-name limits, and the names
 * that skip the character check. ParamsValidator merges these with per-command metadata from
 * CommandsHelper for the command kind fixed at construction. Each check copies the offending pairs
 * into the caller's dictionary and returns an error code, or returns Ok when nothing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel
{
  internal class ParamsValidatorHelper
  {
    public static int MaxParameterLength => 150;
    
    /// <summary>
    /// These limits apply to every command and are merged with the command-specific limits in
    /// ValidateParamsLength.
    /// </summary>
    public static readonly Dictionary<string, int> CommandIndependentMaxParameterLengths = new Dictionary<string, int>
    {
      { "PublicKey" , 400},
      { "Password" , 400},
      { "State" , 1000},
      { "Priority" , 1000},
      { "ExcludedAccessControlSystemIds" , 700},
      { "ExcludedAccessControlDoorIds" , 1600},
      { "ExcludedAccessControlDoorCategoryIds" , 400},
      { "ExcludedAccessControlDoorTypeIds" , 700},
      { "ExcludedAccessControlEventCategoryIds" , 1600},
      { "Thumbnail", 500000},
      { "SearchCameraIds", 10000},
      { "AccessToken", 5000},
      { "IdentityToken", 5000},
    };

    public static readonly List<string> CommandIndependentParametersWhichShouldNotBeSanitized = new List<string>
    {
      "PublicKey",
      "Challenge",
      "ChalAnswer",
      "Password",
      "Description",
      "MobileName",
    };
  }

  public class ParamsValidator
  {
    private Command.CommandKinds _commandKind;

    public ParamsValidator(Command.CommandKinds commandKind)
    {
      _commandKind = commandKind;
    }

    /// <summary>
    /// Returns an error code if any of the parameters exceeds the maximum length
    /// </summary>
    /// <param name="parametersToBeChecked">The parameters to be checked</param>
    /// <param name="parametersNotValid"> The parameters which exceed the maximum length</param>
    /// <returns></returns>
    public ErrorCodes ValidateParamsLength(Dictionary<string, string> parametersToBeChecked, Dictionary<string, string> parametersNotValid)
    {
      var result = ErrorCodes.Ok;
      
      // A fresh dictionary is built on each call, so the shared static table is never modified by
      // the merge.
      var maxLengths =
        new Dictionary<string, int>(ParamsValidatorHelper.CommandIndependentMaxParameterLengths).AddRange(
          CommandsHelper.GetCommandMetaData(_commandKind).MaxParameterLengths, true);

      // For a named parameter, a key longer than 150 characters always fails; otherwise the value
      // fails when it exceeds its limit. A null value compares as false, so it passes. Example:
      // "Password" with a 401-character value fails against its limit of 400.
      var parametersWithLenghtLargerThanConfigured = parametersToBeChecked.Where(kvp =>
          maxLengths.ContainsKey(kvp.Key)).Where
      (kvp =>
          kvp.Key.Length <= ParamsValidatorHelper.MaxParameterLength ? kvp.Value?.Length > maxLengths[kvp.Key] : true);

      // The unknown-name check below runs only when no parameter with a configured limit failed.
      if (parametersWithLenghtLargerThanConfigured.Any())
      {
        parametersNotValid.AddRange(parametersWithLenghtLargerThanConfigured, true);
        return ErrorCodes.InputParameterTooLong;
      }

      // Parameters without a configured limit get the 150 default: a 151-character value fails and
      // a 150-character value passes. parametersToBeChecked must not be null here.
      var unknownParametersWithLenghtLargerThanGlobal = parametersToBeChecked.Where(kvp =>
          !maxLengths.ContainsKey(kvp.Key)).Where
        (kvp =>
          kvp.Key.Length <= ParamsValidatorHelper.MaxParameterLength ? kvp.Value?.Length > ParamsValidatorHelper.MaxParameterLength : true);

      if (unknownParametersWithLenghtLargerThanGlobal.Any())
      {
        parametersNotValid.AddRange(unknownParametersWithLenghtLargerThanGlobal, true);

        return ErrorCodes.InputParameterTooLong;
      }

      return result;
    }

    /// <summary>
    /// Returns an error if any of the parameters is invalid 
    /// </summary>
    /// <param name="parametersToBeChecked">The parameters to be checked</param>
    /// <param name="parametersNotValid"> The parameters which are invalid</param>
    /// <returns></returns>
    public ErrorCodes SanitizeCommandParams(Dictionary<string, string> parametersToBeChecked, Dictionary<string, string> parametersNotValid)
    {
      var result = ErrorCodes.Ok;

      // Only these three characters are rejected: less-than, greater-than and the single quote.
      var invalidChars = new HashSet<char>("<>'");

      // Exempt names are matched case-insensitively against the keys.
      var notSanitizedParams =
          ParamsValidatorHelper.CommandIndependentParametersWhichShouldNotBeSanitized.Concat(CommandsHelper.GetCommandMetaData(_commandKind).UnsanitizedParameters);
      
      // Both the key and the value are scanned, but pairs with a null value are skipped entirely.
      // A null input dictionary leaves this null, and the method returns Ok.
      var parametersContainingChar =
        parametersToBeChecked?.Where(kvp =>
            !notSanitizedParams.Contains(kvp.Key,StringComparer.OrdinalIgnoreCase)).Where
          (kvp =>
            kvp.Value != null && (kvp.Key.Any(ch => invalidChars.Contains(ch)) || kvp.Value.Any(ch => invalidChars.Contains(ch))));

      if (parametersContainingChar?.Any() == true)
      {
        parametersNotValid?.AddRange(parametersContainingChar, true);
        // Rejected characters are reported as CommandProcessingError rather than as a length
        // error.
        return ErrorCodes.CommandProcessingError;
      }

      return result;
    }
  }
}
