/*
 * Three outcomes of a tampering check: not possible, untampered or tampered.
 */
namespace VideoOS.Platform.Common;

internal enum TamperingValidation
{
    NotPossible,
    Untampered,
    Tampered
}
