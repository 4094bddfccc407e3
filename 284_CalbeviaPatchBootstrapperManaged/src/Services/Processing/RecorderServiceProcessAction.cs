/*
 * Process action for the recording server: nothing is detected or prepared, and after processing
 * ApplicationService.ProcessFileName is launched when set.
 */
using System;
using System.Diagnostics;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public class RecorderServiceProcessAction : IProcessAction
    {
        public ProductName Product { get; }

        public RecorderServiceProcessAction() : base()
        {
            this.Product = ProductName.RecordingServer;
        }
        
        public void DetectionProcessAction()
        {
            //Nothing to detect
        }
        
        public void PreProcessAction()
        {
        }
        
        public void PostProcessAction()
        {
            // A blank name skips the launch, and a failed start is only traced, so setup
            // continues.
            if (!string.IsNullOrWhiteSpace(ApplicationService.ProcessFileName))
            {
                try
                {
                    Process.Start(ApplicationService.ProcessFileName);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Unable to start process " + ApplicationService.ProcessFileName + ". Error: " + ex.ToString());
                }
            }
        }
    }
}
