/*
 * Declares hotspot layout styles and the contract for an item placed in a MatrixView: its size,
 * location and name, and whether it is maximized. IMatrixItemConnecter adds a setter for
 * MatrixView.
 */
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Config;

namespace VideoOS.Central.Client.Windows.VideoView
{
    enum HotspotViewStyles
    {
        None = 0,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        DoubleTop,
        DoubleLeft,
        DoubleRight,
        DoubleBottom
    }

    interface IMatrixViewItem
    {
        MatrixView MatrixView { get; }

        bool IsMaximized { get; }
        Size Size { get; }
        Point Location { get; }

        void Maximize();

        void Restore();

        string Name { get; }
    }

    interface IMatrixItemConnecter : IMatrixViewItem
    {
        /// <summary>
        /// Redeclares MatrixView with a setter, hiding the read-only property it inherits.
        /// </summary>
        MatrixView MatrixView {set; get; }
    }
}
