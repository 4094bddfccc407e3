namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    /// <summary>
    /// Per-product hooks: at detection, before the plan is applied and after it was.
    /// </summary>
    public interface IProcessAction
    {
        ProductName Product { get; }

        void DetectionProcessAction();

        void PreProcessAction();

        void PostProcessAction();
    }

    /// <summary>
    /// A product whose database gets the patch's hotfixes (or, with bringRTM, its release state
    /// back) from the zip of scripts beside the bootstrapper.
    /// </summary>
    public interface IDatabaseFixer
    {
        void DatabaseHotfixApplier(string tempExtractFolder, bool bringRTM, string DBZipName, string DBZipDestinationName, ProductName product);
    }
}
