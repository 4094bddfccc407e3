// Stand-in for Infragistics.Win.UltraWinDock.UltraDockManager: the component that docks a form's
// panes. It holds no panes yet, so its saved layout is only the layout file's header; loading checks
// that the file is such a layout.
using System.ComponentModel;
using System.IO;

namespace Infragistics.Win.UltraWinDock
{
    public class UltraDockManager : Component
    {
        private const string LayoutHeader = "UltraDockManager layout";

        public void SaveAsBinary(string fileName)
        {
            using (var writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(LayoutHeader);
            }
        }

        public void LoadFromBinary(string fileName)
        {
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (reader.ReadString() != LayoutHeader)
                {
                    throw new InvalidDataException("Not a dock manager layout: " + fileName);
                }
            }
        }
    }
}
