/*
 * Holds a layout built at runtime from a rectangle array and icon passed in through
 * SetViewLayoutArray and SetViewLayoutIcon, with no Id or name of its own. ViewLayoutType is only
 * stored and read back.
 */
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    internal class ViewLayoutRuntimeView : ViewLayoutBase
    {
        private string _viewLayoutType;
        private Image _icon = null;
        protected Rectangle[] _viewLayoutArray;

        static ViewLayoutRuntimeView()
        {
        }

        internal ViewLayoutRuntimeView()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                // With Id empty, the inherited CustomId is Guid.Empty as well.
                return System.Guid.Empty;
            }
        }

        public override string DisplayName
        {
            get
            {
                return "";
            }
        }

        public override Image Icon
        {
            get
            {
                // Because Icon is overridden, it is null until SetViewLayoutIcon runs, not the
                // base default bitmap.
                return _icon;
            }
        }

        public override int Size
        {
            get
            {
                // A layout with no array yet counts as 0 cells.
                if (_viewLayoutArray != null)
                    return _viewLayoutArray.Length;
                else
                    return 0;
            }
        }

        public override Rectangle[] ViewLayoutArray
        {
            get
            {
                return _viewLayoutArray;
            }
        }

        internal string ViewLayoutType
        {
            get { return _viewLayoutType; }
            set { _viewLayoutType = value; }
        }

        internal void SetViewLayoutArray(Rectangle[] viewLayoutArray)
        {
            // The array is kept by reference, so later changes by the caller show through
            // ViewLayoutArray.
            _viewLayoutArray = viewLayoutArray;
        }

        internal void SetViewLayoutIcon(Image icon)
        {
            _icon = icon;
        }
    }
}
