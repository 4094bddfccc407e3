/*
 * Builds, without throwing, the exception objects for a block of numbered server errors from 63008
 * to 64060, each labeled with a numeric ErrorCode and carrying a message taken from the
 * VmoResources resource class. Every code gets a pair of static methods: one that takes only the
 * message arguments and one that also accepts an inner exception to chain. Where a message has
 * placeholders, the method formats the resource text with string.Format under the invariant
 * culture and also records each argument as an indexed MessageParameter, so the raw value sits
 * beside the formatted text. Two result types are produced: LicenseActivationException for 64007
 * to 64009 and 64050 to 64059, and VmoServerServiceException for the rest. The methods share no
 * state and need no call order, and callers throw the returned object themselves.
 */
namespace VideoOS.Management.Server
{
    using System.Globalization;

    internal static partial class VmoExceptionFactory
    {
       #region VmoServerServiceException

       /// <summary>
       /// Returns the exception rather than throwing it, so the caller writes throw in front of the
       /// call and the stack trace is recorded where that throw runs, not inside this factory. Each
       /// call builds a new object, and nothing is cached or shared between calls.
       /// </summary>
       public static VmoServerServiceException VMO63008_VmoServerServiceException(string file, string error)
       {
          // Arguments fill placeholders by position, with file as {0} and error as {1}.
          // string.Format writes a null argument as an empty string, and if the resource text
          // named a placeholder above {1} it would throw FormatException here, before any
          // exception object is built. String values render the same in every culture, so passing
          // the invariant culture changes nothing in how these two values appear.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63008, file, error))
          { ErrorCode = 63008, MessageParameters = { { 0, new Common.MessageParameter(0, "file", file) }, { 1, new Common.MessageParameter(1, "error", error) } } };
       }

       /// <summary>
       /// Same message and code as the two-argument overload, plus an existing exception handed to
       /// the constructor as the cause. Both overloads repeat the resource member, the code and the
       /// parameter names, so a change to one must be copied to the other.
       /// </summary>
       public static VmoServerServiceException VMO63008_VmoServerServiceException(string file, string error, System.Exception innerException)
       {
          // Worked example: ("a.xml", "denied", ex) yields ErrorCode 63008 and two
          // MessageParameters entries: key 0 holds a parameter named "file" with value "a.xml",
          // and key 1 holds one named "error" with value "denied". The braces form calls Add on
          // the collection the new object already holds instead of assigning a new one, so that
          // property must be non-null once construction finishes or the initializer throws
          // NullReferenceException. Each key equals the first MessageParameter argument and the
          // placeholder number.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63008, file, error), innerException)
          { ErrorCode = 63008, MessageParameters = { { 0, new Common.MessageParameter(0, "file", file) }, { 1, new Common.MessageParameter(1, "error", error) } } };
       }

       /// <summary>
       /// Without message arguments the resource text becomes the message as it is. There is no
       /// string.Format pass, so any braces in that text stay literal, and no MessageParameters
       /// entries are added.
       /// </summary>
       public static VmoServerServiceException VMO63009_VmoServerServiceException()
       {
          // The object initializer sets ErrorCode after the constructor has run, so the
          // constructor sees only the message. The number here and the digits in the method name
          // are separate literals, so a copied method needs both changed to keep them equal.
          return new VmoServerServiceException(Properties.VmoResources.VMO63009)
          { ErrorCode = 63009 };
       }

       /// <summary>
       /// Overload resolution picks this version whenever an Exception argument is supplied.
       /// Message and ErrorCode match the parameterless form, so the two differ only in the
       /// attached cause.
       /// </summary>
       public static VmoServerServiceException VMO63009_VmoServerServiceException(System.Exception innerException)
       {
          // innerException goes to the constructor as given, including null; how a null cause is
          // handled is up to VmoServerServiceException, not this method.
          return new VmoServerServiceException(Properties.VmoResources.VMO63009, innerException)
          { ErrorCode = 63009 };
       }

       /// <summary>
       /// Codes 63009 to 63014 use their resource texts without formatting. A placeholder added to
       /// one of those texts would show up literally until the method gains a parameter, a
       /// string.Format call and a MessageParameters entry like those of 63015.
       /// </summary>
       public static VmoServerServiceException VMO63010_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63010)
          { ErrorCode = 63010 };
       }

       public static VmoServerServiceException VMO63010_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63010, innerException)
          { ErrorCode = 63010 };
       }

       public static VmoServerServiceException VMO63011_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63011)
          { ErrorCode = 63011 };
       }

       public static VmoServerServiceException VMO63011_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63011, innerException)
          { ErrorCode = 63011 };
       }

       public static VmoServerServiceException VMO63012_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63012)
          { ErrorCode = 63012 };
       }

       public static VmoServerServiceException VMO63012_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63012, innerException)
          { ErrorCode = 63012 };
       }

       /// <summary>
       /// Changing the wording of this message means editing the VMO63013 entry in VmoResources;
       /// this method only names that entry and sets the matching code.
       /// </summary>
       public static VmoServerServiceException VMO63013_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63013)
          { ErrorCode = 63013 };
       }

       public static VmoServerServiceException VMO63013_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63013, innerException)
          { ErrorCode = 63013 };
       }

       /// <summary>
       /// Both 63014 overloads return the concrete VmoServerServiceException type rather than
       /// Exception, so a caller can still read or set its members, such as ErrorCode, before
       /// throwing.
       /// </summary>
       public static VmoServerServiceException VMO63014_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63014)
          { ErrorCode = 63014 };
       }

       public static VmoServerServiceException VMO63014_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO63014, innerException)
          { ErrorCode = 63014 };
       }

       /// <summary>
       /// One message argument: eventTypeName fills placeholder {0} and is also kept as parameter 0
       /// named "eventTypeName", so the raw value is available apart from the formatted text.
       /// </summary>
       public static VmoServerServiceException VMO63015_VmoServerServiceException(string eventTypeName)
       {
          // For eventTypeName "abc" the result carries ErrorCode 63015 and a single
          // MessageParameters entry: key 0, name "eventTypeName", value "abc". A null name leaves
          // that spot in the message empty.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63015, eventTypeName))
          { ErrorCode = 63015, MessageParameters = { { 0, new Common.MessageParameter(0, "eventTypeName", eventTypeName) } } };
       }

       /// <summary>
       /// The (string, Exception) overload is chosen only when a second argument is passed; a call
       /// with just the name binds to the one-argument version above.
       /// </summary>
       public static VmoServerServiceException VMO63015_VmoServerServiceException(string eventTypeName, System.Exception innerException)
       {
          // The message is formatted before the constructor is called. An error from string.Format
          // therefore surfaces as that FormatException, and the innerException passed in is never
          // attached.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63015, eventTypeName), innerException)
          { ErrorCode = 63015, MessageParameters = { { 0, new Common.MessageParameter(0, "eventTypeName", eventTypeName) } } };
       }

       /// <summary>
       /// featureName fills {0}, and the parameter name recorded below is "FeatureName" with a
       /// capital F, stored exactly as written. The other names differ in casing, for example
       /// "eventTypeName" in 63015.
       /// </summary>
       public static VmoServerServiceException VMO63016_VmoServerServiceException(string featureName)
       {
          // Example: featureName "abc" yields ErrorCode 63016 and one entry at key 0, named
          // "FeatureName" and holding "abc".
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63016, featureName))
          { ErrorCode = 63016, MessageParameters = { { 0, new Common.MessageParameter(0, "FeatureName", featureName) } } };
       }

       /// <summary>
       /// Keep this overload's name string and index identical to the ones above so both forms of
       /// 63016 report the same parameter.
       /// </summary>
       public static VmoServerServiceException VMO63016_VmoServerServiceException(string featureName, System.Exception innerException)
       {
          // The existing exception rides along as the cause; the text passed as the message is
          // only the formatted resource string.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO63016, featureName), innerException)
          { ErrorCode = 63016, MessageParameters = { { 0, new Common.MessageParameter(0, "FeatureName", featureName) } } };
       }

       #endregion // VmoServerServiceException

       #region VmoServerServiceException

       /// <summary>
       /// Codes 64000 to 64006 sit in their own region but produce the same
       /// VmoServerServiceException type as 63008 to 63016. The new region marks the move to the
       /// 64000 numbers, not a change of type.
       /// </summary>
       public static VmoServerServiceException VMO64000_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64000)
          { ErrorCode = 64000 };
       }

       /// <summary>
       /// As with every pair here, the version taking innerException differs only by passing it
       /// through; message text and ErrorCode 64000 are shared.
       /// </summary>
       public static VmoServerServiceException VMO64000_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64000, innerException)
          { ErrorCode = 64000 };
       }

       public static VmoServerServiceException VMO64001_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64001)
          { ErrorCode = 64001 };
       }

       public static VmoServerServiceException VMO64001_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64001, innerException)
          { ErrorCode = 64001 };
       }

       public static VmoServerServiceException VMO64002_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64002)
          { ErrorCode = 64002 };
       }

       public static VmoServerServiceException VMO64002_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64002, innerException)
          { ErrorCode = 64002 };
       }

       public static VmoServerServiceException VMO64003_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64003)
          { ErrorCode = 64003 };
       }

       public static VmoServerServiceException VMO64003_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64003, innerException)
          { ErrorCode = 64003 };
       }

       /// <summary>
       /// 64004 takes no arguments, so two calls give exceptions with equal message and ErrorCode,
       /// differing only in any cause attached through the second overload.
       /// </summary>
       public static VmoServerServiceException VMO64004_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64004)
          { ErrorCode = 64004 };
       }

       public static VmoServerServiceException VMO64004_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64004, innerException)
          { ErrorCode = 64004 };
       }

       public static VmoServerServiceException VMO64005_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64005)
          { ErrorCode = 64005 };
       }

       public static VmoServerServiceException VMO64005_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64005, innerException)
          { ErrorCode = 64005 };
       }

       public static VmoServerServiceException VMO64006_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64006)
          { ErrorCode = 64006 };
       }

       public static VmoServerServiceException VMO64006_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64006, innerException)
          { ErrorCode = 64006 };
       }

       #endregion // VmoServerServiceException

       #region LicenseActivationException

       /// <summary>
       /// The return type switches to LicenseActivationException for 64007 to 64009 even though the
       /// numbering runs straight on from the server codes. The type a code yields therefore comes
       /// from its method, not from its number.
       /// </summary>
       public static LicenseActivationException VMO64007_LicenseActivationException()
       {
          // LicenseActivationException accepts the same ErrorCode initializer as the server
          // exception, so the code is stored the same way on both types.
          return new LicenseActivationException(Properties.VmoResources.VMO64007)
          { ErrorCode = 64007 };
       }

       /// <summary>
       /// Chained form of 64007: the inner exception is passed after the resource text, in the same
       /// order as in the server-exception overloads.
       /// </summary>
       public static LicenseActivationException VMO64007_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64007, innerException)
          { ErrorCode = 64007 };
       }

       public static LicenseActivationException VMO64008_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64008)
          { ErrorCode = 64008 };
       }

       public static LicenseActivationException VMO64008_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64008, innerException)
          { ErrorCode = 64008 };
       }

       /// <summary>
       /// 64009 ends the first license block, and the next method, 64010, returns
       /// VmoServerServiceException again.
       /// </summary>
       public static LicenseActivationException VMO64009_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64009)
          { ErrorCode = 64009 };
       }

       public static LicenseActivationException VMO64009_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64009, innerException)
          { ErrorCode = 64009 };
       }

       #endregion // LicenseActivationException

       #region VmoServerServiceException

       /// <summary>
       /// From 64010 the methods return VmoServerServiceException again and follow the same
       /// constructor and initializer pattern up to 64043.
       /// </summary>
       public static VmoServerServiceException VMO64010_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64010)
          { ErrorCode = 64010 };
       }

       /// <summary>
       /// For 64010 the attached cause is the only data that varies between calls, because the
       /// message and code are fixed.
       /// </summary>
       public static VmoServerServiceException VMO64010_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64010, innerException)
          { ErrorCode = 64010 };
       }

       public static VmoServerServiceException VMO64011_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64011)
          { ErrorCode = 64011 };
       }

       public static VmoServerServiceException VMO64011_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64011, innerException)
          { ErrorCode = 64011 };
       }

       public static VmoServerServiceException VMO64012_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64012)
          { ErrorCode = 64012 };
       }

       public static VmoServerServiceException VMO64012_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64012, innerException)
          { ErrorCode = 64012 };
       }

       public static VmoServerServiceException VMO64013_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64013)
          { ErrorCode = 64013 };
       }

       public static VmoServerServiceException VMO64013_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64013, innerException)
          { ErrorCode = 64013 };
       }

       public static VmoServerServiceException VMO64014_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64014)
          { ErrorCode = 64014 };
       }

       public static VmoServerServiceException VMO64014_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64014, innerException)
          { ErrorCode = 64014 };
       }

       public static VmoServerServiceException VMO64015_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64015)
          { ErrorCode = 64015 };
       }

       public static VmoServerServiceException VMO64015_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64015, innerException)
          { ErrorCode = 64015 };
       }

       public static VmoServerServiceException VMO64016_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64016)
          { ErrorCode = 64016 };
       }

       public static VmoServerServiceException VMO64016_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64016, innerException)
          { ErrorCode = 64016 };
       }

       public static VmoServerServiceException VMO64017_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64017)
          { ErrorCode = 64017 };
       }

       public static VmoServerServiceException VMO64017_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64017, innerException)
          { ErrorCode = 64017 };
       }

       public static VmoServerServiceException VMO64018_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64018)
          { ErrorCode = 64018 };
       }

       public static VmoServerServiceException VMO64018_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64018, innerException)
          { ErrorCode = 64018 };
       }

       public static VmoServerServiceException VMO64019_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64019)
          { ErrorCode = 64019 };
       }

       public static VmoServerServiceException VMO64019_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64019, innerException)
          { ErrorCode = 64019 };
       }

       public static VmoServerServiceException VMO64020_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64020)
          { ErrorCode = 64020 };
       }

       public static VmoServerServiceException VMO64020_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64020, innerException)
          { ErrorCode = 64020 };
       }

       public static VmoServerServiceException VMO64021_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64021)
          { ErrorCode = 64021 };
       }

       public static VmoServerServiceException VMO64021_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64021, innerException)
          { ErrorCode = 64021 };
       }

       /// <summary>
       /// VMO64022 is read as a member of VmoResources rather than looked up by a string key.
       /// Removing or renaming that member breaks this method at build time instead of at run time.
       /// </summary>
       public static VmoServerServiceException VMO64022_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64022)
          { ErrorCode = 64022 };
       }

       public static VmoServerServiceException VMO64022_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64022, innerException)
          { ErrorCode = 64022 };
       }

       /// <summary>
       /// smartClientOEMName fills {0} of VMO64023 and is stored as parameter 0 named
       /// "SmartClientOEMName". 64034 uses the same argument and the same name, so both codes
       /// expose the value under one key and name.
       /// </summary>
       public static VmoServerServiceException VMO64023_VmoServerServiceException(string smartClientOEMName)
       {
          // Example: smartClientOEMName "abc" gives ErrorCode 64023 and one MessageParameters
          // entry with key 0, name "SmartClientOEMName" and value "abc". A null value formats as
          // an empty string in the message.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64023, smartClientOEMName))
          { ErrorCode = 64023, MessageParameters = { { 0, new Common.MessageParameter(0, "SmartClientOEMName", smartClientOEMName) } } };
       }

       /// <summary>
       /// Chained form of 64023. Keep its name string and index equal to those of the
       /// single-argument overload so both report the parameter the same way.
       /// </summary>
       public static VmoServerServiceException VMO64023_VmoServerServiceException(string smartClientOEMName, System.Exception innerException)
       {
          // string.Format runs before construction here as well, so a FormatException caused by
          // the resource text would replace the exception being built and drop innerException.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64023, smartClientOEMName), innerException)
          { ErrorCode = 64023, MessageParameters = { { 0, new Common.MessageParameter(0, "SmartClientOEMName", smartClientOEMName) } } };
       }

       /// <summary>
       /// From 64024 to 64033 every method takes no message arguments, and each pair differs from
       /// its neighbors only in the resource member and the code number.
       /// </summary>
       public static VmoServerServiceException VMO64024_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64024)
          { ErrorCode = 64024 };
       }

       public static VmoServerServiceException VMO64024_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64024, innerException)
          { ErrorCode = 64024 };
       }

       public static VmoServerServiceException VMO64025_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64025)
          { ErrorCode = 64025 };
       }

       public static VmoServerServiceException VMO64025_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64025, innerException)
          { ErrorCode = 64025 };
       }

       public static VmoServerServiceException VMO64026_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64026)
          { ErrorCode = 64026 };
       }

       public static VmoServerServiceException VMO64026_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64026, innerException)
          { ErrorCode = 64026 };
       }

       public static VmoServerServiceException VMO64027_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64027)
          { ErrorCode = 64027 };
       }

       public static VmoServerServiceException VMO64027_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64027, innerException)
          { ErrorCode = 64027 };
       }

       public static VmoServerServiceException VMO64028_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64028)
          { ErrorCode = 64028 };
       }

       public static VmoServerServiceException VMO64028_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64028, innerException)
          { ErrorCode = 64028 };
       }

       public static VmoServerServiceException VMO64029_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64029)
          { ErrorCode = 64029 };
       }

       public static VmoServerServiceException VMO64029_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64029, innerException)
          { ErrorCode = 64029 };
       }

       public static VmoServerServiceException VMO64030_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64030)
          { ErrorCode = 64030 };
       }

       public static VmoServerServiceException VMO64030_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64030, innerException)
          { ErrorCode = 64030 };
       }

       public static VmoServerServiceException VMO64031_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64031)
          { ErrorCode = 64031 };
       }

       public static VmoServerServiceException VMO64031_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64031, innerException)
          { ErrorCode = 64031 };
       }

       public static VmoServerServiceException VMO64032_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64032)
          { ErrorCode = 64032 };
       }

       public static VmoServerServiceException VMO64032_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64032, innerException)
          { ErrorCode = 64032 };
       }

       public static VmoServerServiceException VMO64033_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64033)
          { ErrorCode = 64033 };
       }

       public static VmoServerServiceException VMO64033_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64033, innerException)
          { ErrorCode = 64033 };
       }

       /// <summary>
       /// 64034 takes the same smartClientOEMName argument as 64023 and records it under the same
       /// name at key 0, but formats it into the VMO64034 text and sets code 64034.
       /// </summary>
       public static VmoServerServiceException VMO64034_VmoServerServiceException(string smartClientOEMName)
       {
          // With the value "abc", the message is the VMO64034 text with "abc" at {0}, and
          // ErrorCode reads 64034.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64034, smartClientOEMName))
          { ErrorCode = 64034, MessageParameters = { { 0, new Common.MessageParameter(0, "SmartClientOEMName", smartClientOEMName) } } };
       }

       public static VmoServerServiceException VMO64034_VmoServerServiceException(string smartClientOEMName, System.Exception innerException)
       {
          // Chained 64034: the cause is passed after the formatted message, and the parameter
          // entry matches the overload above.
          return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64034, smartClientOEMName), innerException)
          { ErrorCode = 64034, MessageParameters = { { 0, new Common.MessageParameter(0, "SmartClientOEMName", smartClientOEMName) } } };
       }

       public static VmoServerServiceException VMO64035_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64035)
          { ErrorCode = 64035 };
       }

       public static VmoServerServiceException VMO64035_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64035, innerException)
          { ErrorCode = 64035 };
       }

       public static VmoServerServiceException VMO64036_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64036)
          { ErrorCode = 64036 };
       }

       public static VmoServerServiceException VMO64036_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64036, innerException)
          { ErrorCode = 64036 };
       }

       public static VmoServerServiceException VMO64037_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64037)
          { ErrorCode = 64037 };
       }

       public static VmoServerServiceException VMO64037_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64037, innerException)
          { ErrorCode = 64037 };
       }

       public static VmoServerServiceException VMO64038_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64038)
          { ErrorCode = 64038 };
       }

       public static VmoServerServiceException VMO64038_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64038, innerException)
          { ErrorCode = 64038 };
       }

       public static VmoServerServiceException VMO64039_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64039)
          { ErrorCode = 64039 };
       }

       public static VmoServerServiceException VMO64039_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64039, innerException)
          { ErrorCode = 64039 };
       }

       /// <summary>
       /// 64040 takes no arguments. Adding a placeholder to its resource text would need a new
       /// parameter here, plus a string.Format call and a MessageParameters entry in both
       /// overloads.
       /// </summary>
       public static VmoServerServiceException VMO64040_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64040)
          { ErrorCode = 64040 };
       }

       public static VmoServerServiceException VMO64040_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64040, innerException)
          { ErrorCode = 64040 };
       }

       public static VmoServerServiceException VMO64041_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64041)
          { ErrorCode = 64041 };
       }

       public static VmoServerServiceException VMO64041_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64041, innerException)
          { ErrorCode = 64041 };
       }

       public static VmoServerServiceException VMO64042_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64042)
          { ErrorCode = 64042 };
       }

       public static VmoServerServiceException VMO64042_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64042, innerException)
          { ErrorCode = 64042 };
       }

       /// <summary>
       /// 64043 ends the second server block, and the codes from 64050 on return
       /// LicenseActivationException.
       /// </summary>
       public static VmoServerServiceException VMO64043_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64043)
          { ErrorCode = 64043 };
       }

       public static VmoServerServiceException VMO64043_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64043, innerException)
          { ErrorCode = 64043 };
       }

       #endregion // VmoServerServiceException

       #region LicenseActivationException

       /// <summary>
       /// From 64050 to 64059 every method returns LicenseActivationException, and all of them
       /// except 64053 use the resource text unformatted.
       /// </summary>
       public static LicenseActivationException VMO64050_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64050)
          { ErrorCode = 64050 };
       }

       public static LicenseActivationException VMO64050_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64050, innerException)
          { ErrorCode = 64050 };
       }

       public static LicenseActivationException VMO64051_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64051)
          { ErrorCode = 64051 };
       }

       public static LicenseActivationException VMO64051_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64051, innerException)
          { ErrorCode = 64051 };
       }

       public static LicenseActivationException VMO64052_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64052)
          { ErrorCode = 64052 };
       }

       public static LicenseActivationException VMO64052_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64052, innerException)
          { ErrorCode = 64052 };
       }

       /// <summary>
       /// 64053 is the one license code here that takes a message argument. oemIcpName fills {0} of
       /// VMO64053 and is recorded as parameter 0 named "OemIcpName".
       /// </summary>
       public static LicenseActivationException VMO64053_LicenseActivationException(string oemIcpName)
       {
          // Example: oemIcpName "abc" yields ErrorCode 64053 and a single MessageParameters entry
          // with key 0, name "OemIcpName" and value "abc". LicenseActivationException thus takes
          // MessageParameters entries in the same form as the server exception.
          return new LicenseActivationException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64053, oemIcpName))
          { ErrorCode = 64053, MessageParameters = { { 0, new Common.MessageParameter(0, "OemIcpName", oemIcpName) } } };
       }

       /// <summary>
       /// Chained 64053: overload resolution picks it when the second argument is an Exception.
       /// </summary>
       public static LicenseActivationException VMO64053_LicenseActivationException(string oemIcpName, System.Exception innerException)
       {
          // As with the other formatted codes, formatting comes before construction, so
          // innerException is attached only if string.Format succeeds.
          return new LicenseActivationException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO64053, oemIcpName), innerException)
          { ErrorCode = 64053, MessageParameters = { { 0, new Common.MessageParameter(0, "OemIcpName", oemIcpName) } } };
       }

       public static LicenseActivationException VMO64054_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64054)
          { ErrorCode = 64054 };
       }

       public static LicenseActivationException VMO64054_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64054, innerException)
          { ErrorCode = 64054 };
       }

       public static LicenseActivationException VMO64055_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64055)
          { ErrorCode = 64055 };
       }

       public static LicenseActivationException VMO64055_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64055, innerException)
          { ErrorCode = 64055 };
       }

       public static LicenseActivationException VMO64056_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64056)
          { ErrorCode = 64056 };
       }

       public static LicenseActivationException VMO64056_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64056, innerException)
          { ErrorCode = 64056 };
       }

       public static LicenseActivationException VMO64057_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64057)
          { ErrorCode = 64057 };
       }

       public static LicenseActivationException VMO64057_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64057, innerException)
          { ErrorCode = 64057 };
       }

       /// <summary>
       /// 64058 and 64059 follow the plain license pattern. Each pair shares one resource member
       /// and one code, so an edit to either belongs in both overloads.
       /// </summary>
       public static LicenseActivationException VMO64058_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64058)
          { ErrorCode = 64058 };
       }

       public static LicenseActivationException VMO64058_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64058, innerException)
          { ErrorCode = 64058 };
       }

       public static LicenseActivationException VMO64059_LicenseActivationException()
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64059)
          { ErrorCode = 64059 };
       }

       public static LicenseActivationException VMO64059_LicenseActivationException(System.Exception innerException)
       {
          return new LicenseActivationException(Properties.VmoResources.VMO64059, innerException)
          { ErrorCode = 64059 };
       }

       #endregion // LicenseActivationException

       #region VmoServerServiceException

       /// <summary>
       /// 64060 returns VmoServerServiceException again and is the only server code here after the
       /// second license block. It uses the plain pattern with no arguments.
       /// </summary>
       public static VmoServerServiceException VMO64060_VmoServerServiceException()
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64060)
          { ErrorCode = 64060 };
       }

       /// <summary>
       /// Chained 64060: same message and code, with the existing exception attached as the cause.
       /// </summary>
       public static VmoServerServiceException VMO64060_VmoServerServiceException(System.Exception innerException)
       {
          return new VmoServerServiceException(Properties.VmoResources.VMO64060, innerException)
          { ErrorCode = 64060 };
       }

       #endregion // VmoServerServiceException
    }
}
