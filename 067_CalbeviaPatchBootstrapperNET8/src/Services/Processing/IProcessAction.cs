/*
 * Per-product hooks for before processing, after processing and detection.
 */
namespace Calbevia.Patch.Bootstrapper.NET8.Services.Processing;

public interface IProcessAction
{
    ProductName Product { get; }

    void PreProcessAction();
    void PostProcessAction();
    void DetectionProcessAction();
}
