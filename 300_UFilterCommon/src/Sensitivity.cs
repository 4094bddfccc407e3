/*
 * Sensitivity levels in rising order, with OFF as ordinal 0 and VERY_HIGH as 5.
 */
namespace UFilterCommon
{
    public enum Sensitivity
    {
        OFF, VERY_LOW, LOW, MEDIUM, HIGH, VERY_HIGH
    }
}
