using System;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    /// <summary>
    /// A metadata device listed in the bounding box providers dialog, and whether the camera shows its bounding boxes.
    /// </summary>
    public class BoundingBoxProviderData
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsIncluded { get; set; }
    }
}
