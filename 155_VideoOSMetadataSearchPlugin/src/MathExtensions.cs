/*
 * Extension that converts degrees to radians; for example, 180 becomes Math.PI.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin;

public static class MathExtensions
{
    private const double DegreesToRadiantsFactor = Math.PI / 180;

    public static double ToRadians(this double angle)
    {
        return angle * DegreesToRadiantsFactor;
    }
}
