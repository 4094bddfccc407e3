/*
 * Declares GuidHelper, a public class that has no members.
 */
namespace VideoOS.DirectXMW.DirectInputMW;

public class GuidHelper
{
}
