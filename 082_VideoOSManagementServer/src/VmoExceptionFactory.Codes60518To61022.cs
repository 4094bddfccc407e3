/*
 * Builds VmoServerServiceException objects for a range of numeric error codes, one static method
 * per code and overload, and returns each object to the caller instead of throwing it. Every
 * method pairs a VmoResources message with an ErrorCode that equals the number in both the method
 * name and the resource key. Methods that take arguments format the resource text with the
 * invariant culture. They also record each argument in MessageParameters under its placeholder
 * index, so the raw value travels alongside the rendered text. Where a code has two overloads,
 * they differ only in whether an inner exception goes to the constructor, and no call shares state
 * with another.
 */
using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
  static partial class VmoExceptionFactory
  {
    /// <summary>
    /// Code 60518 has only the form that takes an inner exception, so a cause must always be
    /// supplied. The resource text becomes the message unchanged, and ErrorCode is set by the
    /// object initializer after the constructor has run.
    /// </summary>
    public static VmoServerServiceException VMO60518_VmoServerServiceException(System.Exception innerException)
    {
      // Nothing is thrown here. A caller writes throw
      // VmoExceptionFactory.VMO60518_VmoServerServiceException(ex), so the stack trace the runtime
      // records at the throw starts in the caller, not in this factory.
      return new VmoServerServiceException(VmoResources.VMO60518, innerException) { ErrorCode = 60518 };
    }
    /// <summary>
    /// Wraps a caught exception under code 60519. The message is the raw resource text, and the
    /// original failure stays reachable through the inner exception for logging.
    /// </summary>
    public static VmoServerServiceException VMO60519_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60519, innerException) { ErrorCode = 60519 };
    }
    /// <summary>
    /// The parameterless form of 60519 passes the resource string straight to the constructor, with
    /// no string.Format step. Any braces in that text therefore appear literally instead of being
    /// treated as placeholders.
    /// </summary>
    public static VmoServerServiceException VMO60519_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60519) { ErrorCode = 60519 };
    }
    /// <summary>
    /// The resource text for 60520 is run through string.Format with error as argument {0}. If
    /// error is null, string.Format renders an empty string at the placeholder, while the recorded
    /// parameter keeps the null value as it was passed.
    /// </summary>
    public static VmoServerServiceException VMO60520_VmoServerServiceException(System.String error)
    {
      // MessageParameters = { ... } is a nested collection initializer. It calls Add(0, parameter)
      // on the collection the property already returns and does not assign a new one. The key 0
      // matches both the index given to MessageParameter and the {0} placeholder in the formatted
      // text.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60520, error)) { ErrorCode = 60520, MessageParameters = { { 0, new MessageParameter(0, nameof(error),  error) }, } };
    }
    /// <summary>
    /// Produces the same formatted message and the same single parameter as the overload above, and
    /// adds the inner exception. Consumers therefore see identical message data whether or not a
    /// cause is attached.
    /// </summary>
    public static VmoServerServiceException VMO60520_VmoServerServiceException(System.String error, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60520, error), innerException) { ErrorCode = 60520, MessageParameters = { { 0, new MessageParameter(0, nameof(error),  error) }, } };
    }
    /// <summary>
    /// Code 60521 follows the fixed-text pattern: no arguments, so the resource string is used as
    /// is and only the optional inner exception varies between the two overloads.
    /// </summary>
    public static VmoServerServiceException VMO60521_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60521, innerException) { ErrorCode = 60521 };
    }
    public static VmoServerServiceException VMO60521_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60521) { ErrorCode = 60521 };
    }
    /// <summary>
    /// Codes 60530 and 60531 carry no message parameters; ErrorCode alone distinguishes them, and
    /// MessageParameters is left as the constructor created it.
    /// </summary>
    public static VmoServerServiceException VMO60530_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60530, innerException) { ErrorCode = 60530 };
    }
    public static VmoServerServiceException VMO60530_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60530) { ErrorCode = 60530 };
    }
    public static VmoServerServiceException VMO60531_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60531, innerException) { ErrorCode = 60531 };
    }
    public static VmoServerServiceException VMO60531_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60531) { ErrorCode = 60531 };
    }
    /// <summary>
    /// For code 60601, name fills {0}, and the recorded parameter name comes from nameof(name).
    /// That is the literal text "name", fixed at compile time, so renaming this C# parameter would
    /// also change the name seen by anything reading MessageParameters.
    /// </summary>
    public static VmoServerServiceException VMO60601_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60601, name)) { ErrorCode = 60601, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60601_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60601, name), innerException) { ErrorCode = 60601, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    /// <summary>
    /// Code 60602 has the same shape as 60601: one string argument, formatted into {0} with the
    /// invariant culture and stored under key 0 with the name "name".
    /// </summary>
    public static VmoServerServiceException VMO60602_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60602, name)) { ErrorCode = 60602, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60602_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60602, name), innerException) { ErrorCode = 60602, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    /// <summary>
    /// Code 60603 takes its identifier as a string, so the value passes through unchanged into both
    /// the message and the parameter, with no numeric formatting involved, unlike 60604 below,
    /// which takes an Int32.
    /// </summary>
    public static VmoServerServiceException VMO60603_VmoServerServiceException(System.String pkid)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60603, pkid)) { ErrorCode = 60603, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid) }, } };
    }
    public static VmoServerServiceException VMO60603_VmoServerServiceException(System.String pkid, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60603, pkid), innerException) { ErrorCode = 60603, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid) }, } };
    }
    /// <summary>
    /// The Int32 is formatted twice with the invariant culture: once by string.Format into the
    /// message, and once by ToString for the stored parameter. For pkid = -1234, both give "-1234",
    /// with the same sign and no group separators, whatever the current thread culture is.
    /// </summary>
    public static VmoServerServiceException VMO60604_VmoServerServiceException(System.Int32 pkid)
    {
      // The parameter stores the text form of pkid rather than the number. Because it uses the
      // same invariant culture as the message, the digits in the parameter always match those
      // shown in the rendered text.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60604, pkid)) { ErrorCode = 60604, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    public static VmoServerServiceException VMO60604_VmoServerServiceException(System.Int32 pkid, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60604, pkid), innerException) { ErrorCode = 60604, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    /// <summary>
    /// Codes 60605, 60611 and 60612 repeat the single-string pattern: the argument fills {0}, and
    /// the parameter is recorded under index 0 with the name "name".
    /// </summary>
    public static VmoServerServiceException VMO60605_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60605, name)) { ErrorCode = 60605, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60605_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60605, name), innerException) { ErrorCode = 60605, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60611_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60611, name)) { ErrorCode = 60611, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60611_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60611, name), innerException) { ErrorCode = 60611, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60612_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60612, name)) { ErrorCode = 60612, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60612_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60612, name), innerException) { ErrorCode = 60612, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    /// <summary>
    /// Codes 60613 and 60614 repeat the Int32 pattern of 60604. For example, pkid = 1000000 appears
    /// as "1000000" in both the message and the parameter, with no culture-specific separators.
    /// </summary>
    public static VmoServerServiceException VMO60613_VmoServerServiceException(System.Int32 pkid)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60613, pkid)) { ErrorCode = 60613, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    public static VmoServerServiceException VMO60613_VmoServerServiceException(System.Int32 pkid, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60613, pkid), innerException) { ErrorCode = 60613, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    public static VmoServerServiceException VMO60614_VmoServerServiceException(System.Int32 pkid)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60614, pkid)) { ErrorCode = 60614, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    public static VmoServerServiceException VMO60614_VmoServerServiceException(System.Int32 pkid, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60614, pkid), innerException) { ErrorCode = 60614, MessageParameters = { { 0, new MessageParameter(0, nameof(pkid),  pkid.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    /// <summary>
    /// Unlike the nameof-based methods, code 60615 records its parameter under the string literal
    /// "Id" with a capital I. A consumer that looks up parameters by name finds "Id" rather than
    /// the C# parameter name id; id = 42 is recorded as "42".
    /// </summary>
    public static VmoServerServiceException VMO60615_VmoServerServiceException(System.Int32 id)
    {
      // The message and the parameter are formatted separately but with the same invariant
      // culture, so the number in the rendered text and the stored value stay identical.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60615, id)) { ErrorCode = 60615, MessageParameters = { { 0, new MessageParameter(0, "Id",  id.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    public static VmoServerServiceException VMO60615_VmoServerServiceException(System.Int32 id, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60615, id), innerException) { ErrorCode = 60615, MessageParameters = { { 0, new MessageParameter(0, "Id",  id.ToString(CultureInfo.InvariantCulture)) }, } };
    }
    /// <summary>
    /// Code 60616 and the block of codes from 60630 through 60638 that follows are all fixed-text
    /// errors. Each has one overload that attaches an inner exception and one that does not, and
    /// none sets MessageParameters.
    /// </summary>
    public static VmoServerServiceException VMO60616_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60616, innerException) { ErrorCode = 60616 };
    }
    public static VmoServerServiceException VMO60616_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60616) { ErrorCode = 60616 };
    }
    /// <summary>
    /// For code 60630, the overload with a cause comes first; the parameterless one below builds
    /// the same message and code without an inner exception.
    /// </summary>
    public static VmoServerServiceException VMO60630_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60630, innerException) { ErrorCode = 60630 };
    }
    public static VmoServerServiceException VMO60630_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60630) { ErrorCode = 60630 };
    }
    public static VmoServerServiceException VMO60631_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60631, innerException) { ErrorCode = 60631 };
    }
    public static VmoServerServiceException VMO60631_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60631) { ErrorCode = 60631 };
    }
    public static VmoServerServiceException VMO60632_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60632, innerException) { ErrorCode = 60632 };
    }
    public static VmoServerServiceException VMO60632_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60632) { ErrorCode = 60632 };
    }
    public static VmoServerServiceException VMO60633_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60633, innerException) { ErrorCode = 60633 };
    }
    public static VmoServerServiceException VMO60633_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60633) { ErrorCode = 60633 };
    }
    /// <summary>
    /// Code 60634 follows the same pair pattern; choosing between its overloads changes only
    /// whether InnerException is populated on the returned object.
    /// </summary>
    public static VmoServerServiceException VMO60634_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60634, innerException) { ErrorCode = 60634 };
    }
    public static VmoServerServiceException VMO60634_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60634) { ErrorCode = 60634 };
    }
    public static VmoServerServiceException VMO60635_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60635, innerException) { ErrorCode = 60635 };
    }
    public static VmoServerServiceException VMO60635_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60635) { ErrorCode = 60635 };
    }
    public static VmoServerServiceException VMO60636_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60636, innerException) { ErrorCode = 60636 };
    }
    public static VmoServerServiceException VMO60636_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60636) { ErrorCode = 60636 };
    }
    public static VmoServerServiceException VMO60637_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60637, innerException) { ErrorCode = 60637 };
    }
    public static VmoServerServiceException VMO60637_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60637) { ErrorCode = 60637 };
    }
    /// <summary>
    /// Code 60638 closes this run of fixed-text codes; its message is never formatted, so the
    /// resource string reaches the exception exactly as stored.
    /// </summary>
    public static VmoServerServiceException VMO60638_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60638, innerException) { ErrorCode = 60638 };
    }
    public static VmoServerServiceException VMO60638_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60638) { ErrorCode = 60638 };
    }
    /// <summary>
    /// Codes 60650 and 60651 are fixed-text pairs like those above, and ErrorCode is the only value
    /// that tells them apart for a caller that handles errors by number.
    /// </summary>
    public static VmoServerServiceException VMO60650_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60650, innerException) { ErrorCode = 60650 };
    }
    public static VmoServerServiceException VMO60650_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60650) { ErrorCode = 60650 };
    }
    public static VmoServerServiceException VMO60651_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60651, innerException) { ErrorCode = 60651 };
    }
    public static VmoServerServiceException VMO60651_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60651) { ErrorCode = 60651 };
    }
    /// <summary>
    /// Codes 60660 and 60661 also take no arguments, so nothing the caller passes can alter their
    /// message text.
    /// </summary>
    public static VmoServerServiceException VMO60660_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60660, innerException) { ErrorCode = 60660 };
    }
    public static VmoServerServiceException VMO60660_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60660) { ErrorCode = 60660 };
    }
    public static VmoServerServiceException VMO60661_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60661, innerException) { ErrorCode = 60661 };
    }
    public static VmoServerServiceException VMO60661_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60661) { ErrorCode = 60661 };
    }
    /// <summary>
    /// Code 60701 formats name into {0} and records it as parameter 0 with the nameof-derived name
    /// "name"; a null name renders as empty text in the message.
    /// </summary>
    public static VmoServerServiceException VMO60701_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60701, name)) { ErrorCode = 60701, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60701_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60701, name), innerException) { ErrorCode = 60701, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    /// <summary>
    /// Code 60702 takes no arguments, so it sets only ErrorCode and, in the first overload, the
    /// inner exception.
    /// </summary>
    public static VmoServerServiceException VMO60702_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60702, innerException) { ErrorCode = 60702 };
    }
    public static VmoServerServiceException VMO60702_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60702) { ErrorCode = 60702 };
    }
    /// <summary>
    /// Code 60703 mirrors 60701: one string argument, formatted with the invariant culture and
    /// stored under key 0.
    /// </summary>
    public static VmoServerServiceException VMO60703_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60703, name)) { ErrorCode = 60703, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    public static VmoServerServiceException VMO60703_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60703, name), innerException) { ErrorCode = 60703, MessageParameters = { { 0, new MessageParameter(0, nameof(name),  name) }, } };
    }
    /// <summary>
    /// Codes 60704 and 60705 are fixed-text pairs, each returning a new exception object on every
    /// call.
    /// </summary>
    public static VmoServerServiceException VMO60704_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60704, innerException) { ErrorCode = 60704 };
    }
    public static VmoServerServiceException VMO60704_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60704) { ErrorCode = 60704 };
    }
    public static VmoServerServiceException VMO60705_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO60705, innerException) { ErrorCode = 60705 };
    }
    public static VmoServerServiceException VMO60705_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO60705) { ErrorCode = 60705 };
    }
    /// <summary>
    /// Codes 61000 through 61005 form a run of fixed-text pairs. Each uses its resource string as
    /// is and sets ErrorCode to the matching number.
    /// </summary>
    public static VmoServerServiceException VMO61000_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61000, innerException) { ErrorCode = 61000 };
    }
    public static VmoServerServiceException VMO61000_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61000) { ErrorCode = 61000 };
    }
    public static VmoServerServiceException VMO61001_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61001, innerException) { ErrorCode = 61001 };
    }
    public static VmoServerServiceException VMO61001_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61001) { ErrorCode = 61001 };
    }
    public static VmoServerServiceException VMO61002_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61002, innerException) { ErrorCode = 61002 };
    }
    public static VmoServerServiceException VMO61002_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61002) { ErrorCode = 61002 };
    }
    public static VmoServerServiceException VMO61003_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61003, innerException) { ErrorCode = 61003 };
    }
    public static VmoServerServiceException VMO61003_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61003) { ErrorCode = 61003 };
    }
    /// <summary>
    /// Code 61004 follows the same pattern; as everywhere in this class, the object is returned to
    /// the caller rather than thrown.
    /// </summary>
    public static VmoServerServiceException VMO61004_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61004, innerException) { ErrorCode = 61004 };
    }
    public static VmoServerServiceException VMO61004_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61004) { ErrorCode = 61004 };
    }
    public static VmoServerServiceException VMO61005_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61005, innerException) { ErrorCode = 61005 };
    }
    public static VmoServerServiceException VMO61005_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61005) { ErrorCode = 61005 };
    }
    /// <summary>
    /// Code 61006 records its parameter under the literal "Name", with a capital N, not
    /// nameof(name), so readers of MessageParameters see "Name" even though the C# parameter is
    /// name.
    /// </summary>
    public static VmoServerServiceException VMO61006_VmoServerServiceException(System.String name)
    {
      // string.Format places name at {0}. If the resource text used a higher placeholder such as
      // {1}, string.Format would throw FormatException while the error was being built, because
      // only one argument is supplied.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61006, name)) { ErrorCode = 61006, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    public static VmoServerServiceException VMO61006_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61006, name), innerException) { ErrorCode = 61006, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    /// <summary>
    /// Code 61007 also uses the capitalised literal "Name" for its single parameter, formatted into
    /// {0} with the invariant culture.
    /// </summary>
    public static VmoServerServiceException VMO61007_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61007, name)) { ErrorCode = 61007, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    public static VmoServerServiceException VMO61007_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61007, name), innerException) { ErrorCode = 61007, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    /// <summary>
    /// Code 61008 is a fixed-text pair with no message parameters.
    /// </summary>
    public static VmoServerServiceException VMO61008_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61008, innerException) { ErrorCode = 61008 };
    }
    public static VmoServerServiceException VMO61008_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61008) { ErrorCode = 61008 };
    }
    /// <summary>
    /// Code 61009 repeats the "Name" literal pattern of 61006 and 61007, with one string argument
    /// stored under key 0.
    /// </summary>
    public static VmoServerServiceException VMO61009_VmoServerServiceException(System.String name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61009, name)) { ErrorCode = 61009, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    public static VmoServerServiceException VMO61009_VmoServerServiceException(System.String name, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61009, name), innerException) { ErrorCode = 61009, MessageParameters = { { 0, new MessageParameter(0, "Name",  name) }, } };
    }
    /// <summary>
    /// For code 61010, the domain text fills {0}, and the parameter is named "domain" through
    /// nameof; the value is passed through without any culture-specific conversion.
    /// </summary>
    public static VmoServerServiceException VMO61010_VmoServerServiceException(System.String domain)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61010, domain)) { ErrorCode = 61010, MessageParameters = { { 0, new MessageParameter(0, nameof(domain),  domain) }, } };
    }
    public static VmoServerServiceException VMO61010_VmoServerServiceException(System.String domain, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61010, domain), innerException) { ErrorCode = 61010, MessageParameters = { { 0, new MessageParameter(0, nameof(domain),  domain) }, } };
    }
    /// <summary>
    /// Codes 61011, 61012, 61013, 61015 and 61021 are fixed-text pairs; each differs from the
    /// others only in its resource key and ErrorCode.
    /// </summary>
    public static VmoServerServiceException VMO61011_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61011, innerException) { ErrorCode = 61011 };
    }
    public static VmoServerServiceException VMO61011_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61011) { ErrorCode = 61011 };
    }
    public static VmoServerServiceException VMO61012_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61012, innerException) { ErrorCode = 61012 };
    }
    public static VmoServerServiceException VMO61012_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61012) { ErrorCode = 61012 };
    }
    public static VmoServerServiceException VMO61013_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61013, innerException) { ErrorCode = 61013 };
    }
    public static VmoServerServiceException VMO61013_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61013) { ErrorCode = 61013 };
    }
    /// <summary>
    /// For code 61015, the overload with an inner exception comes first, and the parameterless form
    /// below builds the same message and code without a cause.
    /// </summary>
    public static VmoServerServiceException VMO61015_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61015, innerException) { ErrorCode = 61015 };
    }
    public static VmoServerServiceException VMO61015_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61015) { ErrorCode = 61015 };
    }
    public static VmoServerServiceException VMO61021_VmoServerServiceException(System.Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61021, innerException) { ErrorCode = 61021 };
    }
    public static VmoServerServiceException VMO61021_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61021) { ErrorCode = 61021 };
    }
    /// <summary>
    /// Code 61022 takes two arguments, and their order matters: command fills {0} and status fills
    /// {1}. With command "start" and status "denied", key 0 holds command = "start" and key 1 holds
    /// status = "denied"; swapping the arguments swaps both the text and the recorded parameters.
    /// </summary>
    public static VmoServerServiceException VMO61022_VmoServerServiceException(System.String command, System.String status)
    {
      // Both parameters are added through one collection initializer, as key 0 and then key 1. The
      // keys match the placeholder indexes, so a consumer can rebuild the message from the
      // parameters in the same order.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61022, command, status)) { ErrorCode = 61022, MessageParameters = { { 0, new MessageParameter(0, nameof(command),  command) }, { 1, new MessageParameter(1, nameof(status),  status) }, } };
    }
    /// <summary>
    /// Produces the same two-parameter message and data as the overload above and adds the inner
    /// exception; a null command or status renders as empty text but is stored as null.
    /// </summary>
    public static VmoServerServiceException VMO61022_VmoServerServiceException(System.String command, System.String status, System.Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61022, command, status), innerException) { ErrorCode = 61022, MessageParameters = { { 0, new MessageParameter(0, nameof(command),  command) }, { 1, new MessageParameter(1, nameof(status),  status) }, } };
    }
  }
}
