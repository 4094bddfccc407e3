/*
 * Builds exceptions for the numeric error codes 61023 to 63007 and returns them without throwing.
 * Each static factory takes the resource text for its code, creates a VmoServerServiceException
 * (an ActiveDirectoryAccessException for 62017), and sets ErrorCode to the same number. Every code
 * comes as a pair of overloads: one plain, and one that attaches a caught exception as the inner
 * exception. Codes whose text takes arguments format it with the invariant culture and also store
 * each raw argument in MessageParameters under its placeholder index, so the values stay available
 * apart from the formatted message. The methods hold no state and need no call order, and the
 * caller decides whether and where to throw.
 */
namespace VideoOS.Management.Server
{
  using System;
  using System.Globalization;
  using VideoOS.Management.Server.Properties;

  internal static partial class VmoExceptionFactory
  {
    /// <summary>
    /// The factory returns the exception instead of throwing it, so the caller writes throw
    /// VmoExceptionFactory.VMO61023_VmoServerServiceException(); and the stack trace is captured at
    /// that throw rather than inside this class.
    /// </summary>
    public static VmoServerServiceException VMO61023_VmoServerServiceException()
    {
      // ErrorCode is set by the object initializer, which runs after the constructor returns, so
      // any use of ErrorCode inside the constructor would not yet see 61023.
      return new VmoServerServiceException(VmoResources.VMO61023)
      {
        ErrorCode = 61023
      };
    }

    /// <summary>
    /// This wrapping overload uses the same resource text and code as the parameterless form and
    /// passes the caught exception to the constructor, so the original failure stays attached as
    /// the inner exception.
    /// </summary>
    public static VmoServerServiceException VMO61023_VmoServerServiceException(Exception innerException)
    {
      // The message and ErrorCode here must stay identical to the plain overload above; editing
      // only one of the pair would let a single code carry two different messages.
      return new VmoServerServiceException(VmoResources.VMO61023, innerException)
      {
        ErrorCode = 61023
      };
    }

    /// <summary>
    /// The number 61024 appears in the method name, the resource key and the ErrorCode literal, and
    /// nothing ties them together, so renumbering must change all three in both overloads.
    /// </summary>
    public static VmoServerServiceException VMO61024_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61024)
      {
        ErrorCode = 61024
      };
    }

    /// <summary>
    /// Each call builds a new instance, so exceptions created for separate failures never share an
    /// inner exception.
    /// </summary>
    public static VmoServerServiceException VMO61024_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61024, innerException)
      {
        ErrorCode = 61024
      };
    }

    /// <summary>
    /// This code has fixed text: the resource is used directly as the message with no
    /// string.Format, so braces in that text stay as written and cannot raise a FormatException.
    /// </summary>
    public static VmoServerServiceException VMO61025_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61025)
      {
        ErrorCode = 61025
      };
    }

    /// <summary>
    /// This overload passes the resource text unchanged as the message; the inner exception's
    /// message is not merged into it.
    /// </summary>
    public static VmoServerServiceException VMO61025_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61025, innerException)
      {
        ErrorCode = 61025
      };
    }

    /// <summary>
    /// Same pattern for 61026: the resource text goes in, and ErrorCode 61026 is set on the
    /// returned object. Nothing is thrown until the caller throws.
    /// </summary>
    public static VmoServerServiceException VMO61026_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61026)
      {
        ErrorCode = 61026
      };
    }

    /// <summary>
    /// innerException is handed to the constructor without being inspected or unwrapped.
    /// </summary>
    public static VmoServerServiceException VMO61026_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61026, innerException)
      {
        ErrorCode = 61026
      };
    }

    /// <summary>
    /// Use the plain form for 61027 when a check fails without a caught cause, and the overload
    /// below when a cause exists.
    /// </summary>
    public static VmoServerServiceException VMO61027_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61027)
      {
        ErrorCode = 61027
      };
    }

    /// <summary>
    /// Passing the caught exception here, rather than calling the plain form, keeps its type and
    /// stack trace reachable through InnerException.
    /// </summary>
    public static VmoServerServiceException VMO61027_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61027, innerException)
      {
        ErrorCode = 61027
      };
    }

    /// <summary>
    /// Adding a new code follows the 61028 scheme: a resource entry plus both overloads with a
    /// matching ErrorCode literal.
    /// </summary>
    public static VmoServerServiceException VMO61028_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61028)
      {
        ErrorCode = 61028
      };
    }

    /// <summary>
    /// Only the outer exception receives ErrorCode 61028; the inner exception's own properties are
    /// left untouched.
    /// </summary>
    public static VmoServerServiceException VMO61028_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61028, innerException)
      {
        ErrorCode = 61028
      };
    }

    /// <summary>
    /// The return type is the concrete VmoServerServiceException rather than Exception, so callers
    /// can read ErrorCode on the result without a cast.
    /// </summary>
    public static VmoServerServiceException VMO61029_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61029)
      {
        ErrorCode = 61029
      };
    }

    /// <summary>
    /// The 61029 resource and code are written out again here instead of calling the plain
    /// overload, so each overload must be edited separately.
    /// </summary>
    public static VmoServerServiceException VMO61029_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61029, innerException)
      {
        ErrorCode = 61029
      };
    }

    /// <summary>
    /// A parameterless code such as 61030 cannot name the object involved; codes that need that
    /// take string arguments, starting at 61108 below.
    /// </summary>
    public static VmoServerServiceException VMO61030_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61030)
      {
        ErrorCode = 61030
      };
    }

    /// <summary>
    /// The constructor stores the inner exception first, and the initializer then sets ErrorCode
    /// 61030 on the same object.
    /// </summary>
    public static VmoServerServiceException VMO61030_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61030, innerException)
      {
        ErrorCode = 61030
      };
    }

    /// <summary>
    /// These are static methods on a static class with no fields, so calls from several threads
    /// share no state within this class.
    /// </summary>
    public static VmoServerServiceException VMO61031_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61031)
      {
        ErrorCode = 61031
      };
    }

    /// <summary>
    /// This overload wraps a caught cause under code 61031 and leaves its message as the resource
    /// text alone.
    /// </summary>
    public static VmoServerServiceException VMO61031_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61031, innerException)
      {
        ErrorCode = 61031
      };
    }

    /// <summary>
    /// Plain 61032 factory; the message is exactly the VMO61032 resource text.
    /// </summary>
    public static VmoServerServiceException VMO61032_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61032)
      {
        ErrorCode = 61032
      };
    }

    /// <summary>
    /// The wrapping form of 61032 keeps the same message and code as the plain form.
    /// </summary>
    public static VmoServerServiceException VMO61032_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61032, innerException)
      {
        ErrorCode = 61032
      };
    }

    /// <summary>
    /// Plain 61033 factory, following the same resource-plus-code shape.
    /// </summary>
    public static VmoServerServiceException VMO61033_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61033)
      {
        ErrorCode = 61033
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61033.
    /// </summary>
    public static VmoServerServiceException VMO61033_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61033, innerException)
      {
        ErrorCode = 61033
      };
    }

    /// <summary>
    /// Plain 61034 factory.
    /// </summary>
    public static VmoServerServiceException VMO61034_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61034)
      {
        ErrorCode = 61034
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61034.
    /// </summary>
    public static VmoServerServiceException VMO61034_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61034, innerException)
      {
        ErrorCode = 61034
      };
    }

    /// <summary>
    /// 61035 ends the consecutive run that starts at 61023; the next factory in this class is
    /// 61100.
    /// </summary>
    public static VmoServerServiceException VMO61035_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61035)
      {
        ErrorCode = 61035
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61035.
    /// </summary>
    public static VmoServerServiceException VMO61035_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61035, innerException)
      {
        ErrorCode = 61035
      };
    }

    /// <summary>
    /// The 61100 factory uses fixed resource text like the codes before it.
    /// </summary>
    public static VmoServerServiceException VMO61100_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61100)
      {
        ErrorCode = 61100
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61100.
    /// </summary>
    public static VmoServerServiceException VMO61100_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61100, innerException)
      {
        ErrorCode = 61100
      };
    }

    /// <summary>
    /// After 61100 the codes here continue at 61103.
    /// </summary>
    public static VmoServerServiceException VMO61103_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61103)
      {
        ErrorCode = 61103
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61103.
    /// </summary>
    public static VmoServerServiceException VMO61103_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61103, innerException)
      {
        ErrorCode = 61103
      };
    }

    /// <summary>
    /// Plain 61104 factory.
    /// </summary>
    public static VmoServerServiceException VMO61104_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61104)
      {
        ErrorCode = 61104
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61104.
    /// </summary>
    public static VmoServerServiceException VMO61104_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61104, innerException)
      {
        ErrorCode = 61104
      };
    }

    /// <summary>
    /// Plain 61105 factory.
    /// </summary>
    public static VmoServerServiceException VMO61105_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61105)
      {
        ErrorCode = 61105
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61105.
    /// </summary>
    public static VmoServerServiceException VMO61105_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61105, innerException)
      {
        ErrorCode = 61105
      };
    }

    /// <summary>
    /// Plain 61106 factory.
    /// </summary>
    public static VmoServerServiceException VMO61106_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61106)
      {
        ErrorCode = 61106
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61106.
    /// </summary>
    public static VmoServerServiceException VMO61106_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61106, innerException)
      {
        ErrorCode = 61106
      };
    }

    /// <summary>
    /// Plain 61107 factory, the last fixed-text code before the first parameterized one.
    /// </summary>
    public static VmoServerServiceException VMO61107_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61107)
      {
        ErrorCode = 61107
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61107.
    /// </summary>
    public static VmoServerServiceException VMO61107_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61107, innerException)
      {
        ErrorCode = 61107
      };
    }

    /// <summary>
    /// name is used twice: it is formatted into the message and also stored raw. For example, name
    /// "Door A" fills placeholder {0} of the VMO61108 text, and MessageParameters gets key 0 →
    /// MessageParameter(0, "Name", "Door A"). The parameter label is "Name" with a capital N, as
    /// written.
    /// </summary>
    public static VmoServerServiceException VMO61108_VmoServerServiceException(string name)
    {
      // string.Format renders a null name as empty text, while MessageParameters still receives
      // the null itself. A placeholder above {0} in the resource would make string.Format throw
      // FormatException here.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61108, name))
      {
        ErrorCode = 61108,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
        }
      };
    }

    /// <summary>
    /// The name is formatted and stored exactly as in the one-argument overload; only the inner
    /// exception is added.
    /// </summary>
    public static VmoServerServiceException VMO61108_VmoServerServiceException(string name, Exception innerException)
    {
      // MessageParameters = { ... } has no new, so it calls Add on the collection the property
      // already returns; that getter must return a non-null collection or the initializer throws
      // NullReferenceException.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61108, name), innerException)
      {
        ErrorCode = 61108,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
        }
      };
    }

    /// <summary>
    /// 61109 goes back to fixed text, with no arguments and no MessageParameters entries.
    /// </summary>
    public static VmoServerServiceException VMO61109_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61109)
      {
        ErrorCode = 61109
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61109.
    /// </summary>
    public static VmoServerServiceException VMO61109_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61109, innerException)
      {
        ErrorCode = 61109
      };
    }

    /// <summary>
    /// Plain 61110 factory.
    /// </summary>
    public static VmoServerServiceException VMO61110_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO61110)
      {
        ErrorCode = 61110
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 61110.
    /// </summary>
    public static VmoServerServiceException VMO61110_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO61110, innerException)
      {
        ErrorCode = 61110
      };
    }

    /// <summary>
    /// The 62xxx series starts with plain fixed-text codes, 62001 through 62008.
    /// </summary>
    public static VmoServerServiceException VMO62001_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62001)
      {
        ErrorCode = 62001
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62001.
    /// </summary>
    public static VmoServerServiceException VMO62001_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62001, innerException)
      {
        ErrorCode = 62001
      };
    }

    /// <summary>
    /// Plain 62002 factory.
    /// </summary>
    public static VmoServerServiceException VMO62002_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62002)
      {
        ErrorCode = 62002
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62002.
    /// </summary>
    public static VmoServerServiceException VMO62002_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62002, innerException)
      {
        ErrorCode = 62002
      };
    }

    /// <summary>
    /// Plain 62003 factory.
    /// </summary>
    public static VmoServerServiceException VMO62003_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62003)
      {
        ErrorCode = 62003
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62003.
    /// </summary>
    public static VmoServerServiceException VMO62003_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62003, innerException)
      {
        ErrorCode = 62003
      };
    }

    /// <summary>
    /// Plain 62004 factory.
    /// </summary>
    public static VmoServerServiceException VMO62004_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62004)
      {
        ErrorCode = 62004
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62004.
    /// </summary>
    public static VmoServerServiceException VMO62004_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62004, innerException)
      {
        ErrorCode = 62004
      };
    }

    /// <summary>
    /// Plain 62005 factory.
    /// </summary>
    public static VmoServerServiceException VMO62005_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62005)
      {
        ErrorCode = 62005
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62005.
    /// </summary>
    public static VmoServerServiceException VMO62005_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62005, innerException)
      {
        ErrorCode = 62005
      };
    }

    /// <summary>
    /// Plain 62006 factory.
    /// </summary>
    public static VmoServerServiceException VMO62006_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62006)
      {
        ErrorCode = 62006
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62006.
    /// </summary>
    public static VmoServerServiceException VMO62006_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62006, innerException)
      {
        ErrorCode = 62006
      };
    }

    /// <summary>
    /// Plain 62007 factory.
    /// </summary>
    public static VmoServerServiceException VMO62007_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62007)
      {
        ErrorCode = 62007
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62007.
    /// </summary>
    public static VmoServerServiceException VMO62007_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62007, innerException)
      {
        ErrorCode = 62007
      };
    }

    /// <summary>
    /// Plain 62008 factory.
    /// </summary>
    public static VmoServerServiceException VMO62008_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62008)
      {
        ErrorCode = 62008
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62008.
    /// </summary>
    public static VmoServerServiceException VMO62008_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62008, innerException)
      {
        ErrorCode = 62008
      };
    }

    /// <summary>
    /// Takes two arguments: argumentName fills {0} and sid fills {1}. For example, ("owner", "abc")
    /// gives MessageParameters keys 0 and 1, each holding a MessageParameter whose index matches
    /// its key.
    /// </summary>
    public static VmoServerServiceException VMO62010_VmoServerServiceException(string argumentName, string sid)
    {
      // The argument order in string.Format must match the placeholder order in the resource text;
      // swapping argumentName and sid would swap them in the message but not in MessageParameters.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62010, argumentName, sid))
      {
        ErrorCode = 62010,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// Same two parameters and the same indexes as the overload above, plus the chained inner
    /// exception.
    /// </summary>
    public static VmoServerServiceException VMO62010_VmoServerServiceException(string argumentName, string sid, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62010, argumentName, sid), innerException)
      {
        ErrorCode = 62010,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// For 62011 the second argument is action and sits at index 1 under the label "action";
    /// argumentName stays at index 0.
    /// </summary>
    public static VmoServerServiceException VMO62011_VmoServerServiceException(string argumentName, string action)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62011, argumentName, action))
      {
        ErrorCode = 62011,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "action", action) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception while keeping both 62011 parameters in the same
    /// positions.
    /// </summary>
    public static VmoServerServiceException VMO62011_VmoServerServiceException(string argumentName, string action, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62011, argumentName, action), innerException)
      {
        ErrorCode = 62011,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "action", action) }
        }
      };
    }

    /// <summary>
    /// For 62012, classId takes index 1 and argumentName index 0; both are stored as the strings
    /// passed in, without conversion.
    /// </summary>
    public static VmoServerServiceException VMO62012_VmoServerServiceException(string argumentName, string classId)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62012, argumentName, classId))
      {
        ErrorCode = 62012,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "classId", classId) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62012 with the same two parameters.
    /// </summary>
    public static VmoServerServiceException VMO62012_VmoServerServiceException(string argumentName, string classId, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62012, argumentName, classId), innerException)
      {
        ErrorCode = 62012,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "classId", classId) }
        }
      };
    }

    /// <summary>
    /// 62013 takes the same (argumentName, sid) pair as 62010 but uses its own resource and code,
    /// so the code number is what tells the two apart.
    /// </summary>
    public static VmoServerServiceException VMO62013_VmoServerServiceException(string argumentName, string sid)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62013, argumentName, sid))
      {
        ErrorCode = 62013,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62013 with argumentName at index 0 and sid at
    /// index 1.
    /// </summary>
    public static VmoServerServiceException VMO62013_VmoServerServiceException(string argumentName, string sid, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62013, argumentName, sid), innerException)
      {
        ErrorCode = 62013,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// The 62014 parameter label is lowercase "name", while 61108 and 63007 use "Name"; lookups by
    /// label see the exact case written here.
    /// </summary>
    public static VmoServerServiceException VMO62014_VmoServerServiceException(string name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62014, name))
      {
        ErrorCode = 62014,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62014 and stores name at index 0.
    /// </summary>
    public static VmoServerServiceException VMO62014_VmoServerServiceException(string name, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62014, name), innerException)
      {
        ErrorCode = 62014,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
        }
      };
    }

    /// <summary>
    /// For 62015 the single argument is formatted into {0} and stored under key 0 with the label
    /// "name".
    /// </summary>
    public static VmoServerServiceException VMO62015_VmoServerServiceException(string name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62015, name))
      {
        ErrorCode = 62015,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62015.
    /// </summary>
    public static VmoServerServiceException VMO62015_VmoServerServiceException(string name, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62015, name), innerException)
      {
        ErrorCode = 62015,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
        }
      };
    }

    /// <summary>
    /// Here sid is the only argument, so it sits at index 0, unlike 62010 and 62013 where sid is at
    /// index 1.
    /// </summary>
    public static VmoServerServiceException VMO62016_VmoServerServiceException(string sid)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62016, sid))
      {
        ErrorCode = 62016,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62016 with sid at index 0.
    /// </summary>
    public static VmoServerServiceException VMO62016_VmoServerServiceException(string sid, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62016, sid), innerException)
      {
        ErrorCode = 62016,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "sid", sid) }
        }
      };
    }

    /// <summary>
    /// This is the only factory here that returns ActiveDirectoryAccessException, so a handler must
    /// catch that type, or a base of it, to intercept this code.
    /// </summary>
    public static ActiveDirectoryAccessException VMO62017_ActiveDirectoryAccessException()
    {
      // The message is fixed resource text; no directory details are formatted in or stored as
      // parameters.
      return new ActiveDirectoryAccessException(VmoResources.VMO62017)
      {
        ErrorCode = 62017
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62017 and keeps the
    /// ActiveDirectoryAccessException type.
    /// </summary>
    public static ActiveDirectoryAccessException VMO62017_ActiveDirectoryAccessException(Exception innerException)
    {
      return new ActiveDirectoryAccessException(VmoResources.VMO62017, innerException)
      {
        ErrorCode = 62017
      };
    }

    /// <summary>
    /// For 62018, domain fills {0} and is stored raw under key 0 with the label "domain".
    /// </summary>
    public static VmoServerServiceException VMO62018_VmoServerServiceException(string domain)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62018, domain))
      {
        ErrorCode = 62018,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "domain", domain) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62018 with domain at index 0.
    /// </summary>
    public static VmoServerServiceException VMO62018_VmoServerServiceException(string domain, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62018, domain), innerException)
      {
        ErrorCode = 62018,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "domain", domain) }
        }
      };
    }

    /// <summary>
    /// 62019 is the first of several codes whose only argument is argumentName, placed at index 0.
    /// </summary>
    public static VmoServerServiceException VMO62019_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62019, argumentName))
      {
        ErrorCode = 62019,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62019.
    /// </summary>
    public static VmoServerServiceException VMO62019_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62019, argumentName), innerException)
      {
        ErrorCode = 62019,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62020 has the same single-argument shape as 62019 with its own resource text.
    /// </summary>
    public static VmoServerServiceException VMO62020_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62020, argumentName))
      {
        ErrorCode = 62020,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62020.
    /// </summary>
    public static VmoServerServiceException VMO62020_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62020, argumentName), innerException)
      {
        ErrorCode = 62020,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62021 has the single-argument argumentName shape.
    /// </summary>
    public static VmoServerServiceException VMO62021_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62021, argumentName))
      {
        ErrorCode = 62021,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62021.
    /// </summary>
    public static VmoServerServiceException VMO62021_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62021, argumentName), innerException)
      {
        ErrorCode = 62021,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62022 has the single-argument argumentName shape.
    /// </summary>
    public static VmoServerServiceException VMO62022_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62022, argumentName))
      {
        ErrorCode = 62022,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62022.
    /// </summary>
    public static VmoServerServiceException VMO62022_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62022, argumentName), innerException)
      {
        ErrorCode = 62022,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// For 62023, argumentName is at index 0 and name at index 1 with the label "name", so the
    /// message can refer to both the argument and the object's name.
    /// </summary>
    public static VmoServerServiceException VMO62023_VmoServerServiceException(string argumentName, string name)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62023, argumentName, name))
      {
        ErrorCode = 62023,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62023 and keeps both parameters.
    /// </summary>
    public static VmoServerServiceException VMO62023_VmoServerServiceException(string argumentName, string name, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62023, argumentName, name), innerException)
      {
        ErrorCode = 62023,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) },
          { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) }
        }
      };
    }

    /// <summary>
    /// 62024 has the single-argument argumentName shape.
    /// </summary>
    public static VmoServerServiceException VMO62024_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62024, argumentName))
      {
        ErrorCode = 62024,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62024.
    /// </summary>
    public static VmoServerServiceException VMO62024_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62024, argumentName), innerException)
      {
        ErrorCode = 62024,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62025 has the single-argument argumentName shape.
    /// </summary>
    public static VmoServerServiceException VMO62025_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62025, argumentName))
      {
        ErrorCode = 62025,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62025.
    /// </summary>
    public static VmoServerServiceException VMO62025_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62025, argumentName), innerException)
      {
        ErrorCode = 62025,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62026 has the single-argument argumentName shape.
    /// </summary>
    public static VmoServerServiceException VMO62026_VmoServerServiceException(string argumentName)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62026, argumentName))
      {
        ErrorCode = 62026,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62026.
    /// </summary>
    public static VmoServerServiceException VMO62026_VmoServerServiceException(string argumentName, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62026, argumentName), innerException)
      {
        ErrorCode = 62026,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "argumentName", argumentName) }
        }
      };
    }

    /// <summary>
    /// 62027 goes back to fixed text, so its MessageParameters are left as the property provides
    /// them.
    /// </summary>
    public static VmoServerServiceException VMO62027_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62027)
      {
        ErrorCode = 62027
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62027.
    /// </summary>
    public static VmoServerServiceException VMO62027_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62027, innerException)
      {
        ErrorCode = 62027
      };
    }

    /// <summary>
    /// Plain 62500 factory.
    /// </summary>
    public static VmoServerServiceException VMO62500_VmoServerServiceException()
    {
      return new VmoServerServiceException(VmoResources.VMO62500)
      {
        ErrorCode = 62500
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 62500.
    /// </summary>
    public static VmoServerServiceException VMO62500_VmoServerServiceException(Exception innerException)
    {
      return new VmoServerServiceException(VmoResources.VMO62500, innerException)
      {
        ErrorCode = 62500
      };
    }

    /// <summary>
    /// 63007 uses the capitalized label "Name", like 61108, for its single argument at index 0.
    /// </summary>
    public static VmoServerServiceException VMO63007_VmoServerServiceException(string name)
    {
      // For example, name "Zone 1" replaces {0} in the VMO63007 text, and the same string is
      // stored unformatted under key 0.
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63007, name))
      {
        ErrorCode = 63007,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
        }
      };
    }

    /// <summary>
    /// This overload wraps a caught exception under 63007 with the same "Name" parameter at index
    /// 0.
    /// </summary>
    public static VmoServerServiceException VMO63007_VmoServerServiceException(string name, Exception innerException)
    {
      return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63007, name), innerException)
      {
        ErrorCode = 63007,
        MessageParameters =
        {
          { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
        }
      };
    }
  }
}
