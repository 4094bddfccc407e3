/*
 * Data for a button shown beside a flyout row: an image resource key, a tooltip and a command, all
 * fixed at construction. The settable Tag carries extra data, such as the layer the navigate
 * command reads.
 */
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public class LayerVisibilityItemCommandData
    {
        public LayerVisibilityItemCommandData(string imageResourceKey, string toolTip, ICommand command)
        {
            ImageResourceKey = imageResourceKey;
            ToolTip = toolTip;
            Command = command;
        }

        public string ImageResourceKey { get; }
        public string ToolTip { get; }
        public ICommand Command { get; }

        public object Tag { get; set; }
    }
}
