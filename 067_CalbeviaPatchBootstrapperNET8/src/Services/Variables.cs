namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// The branding that the windows show: the brand and its company colour (ARGB).
/// </summary>
public static class Variables
{
    public static BrandName BrandName { get; internal set; } = BrandName.Calbevia;

    public static string ColorCode { get; internal set; } = "#FF329AE4";
}
