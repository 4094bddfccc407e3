using System;

namespace VideoOS.Mobile.TrayController.Common
{
    /// <summary>
    /// The two ports and the confirmation text that a product's tray hands to its change-port entry.
    /// </summary>
    public class ChangePortMenuItemResources : IChangePortMenuItemResources
    {
        public IChangePortMenuItemPortResources Port0 { get; set; }
        public IChangePortMenuItemPortResources Port1 { get; set; }
        public string ChangePortConfirmationMessage { get; set; }
    }

    /// <summary>One port: where its setting stands in the service's configuration file and how to read it.</summary>
    public class ChangePortMenuItemPortResources : IChangePortMenuItemPortResources
    {
        public string ConfigXmlNodeName { get; set; }
        public string ConfigXmlAttributeKey { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public Func<int> PortValueProvider { get; set; }
        public string LabelInPortChangeForm { get; set; }
    }
}
