/*
 * Builds a grid layout whose shape is worked out at run time from a requested item count. The
 * constructor derives one grid side, and the name, size and rectangle getters branch on the same
 * two cases: exactly two items become a one-by-two grid, and any other count is rounded up to a
 * full square.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class DynamicViewLayout : ViewLayoutBase
    {
        private int _dimention;
        private int _viewItemCount;
        private System.Guid _id;

        protected static ResourceManager _stringResourceManager;

        public DynamicViewLayout(int viewItemCount)
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            // The field is static, so each new instance replaces the manager that all instances
            // share.
            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // Each instance gets a new random Id, so two layouts built with the same count still
            // differ.
            _id = System.Guid.NewGuid();
            _viewItemCount = viewItemCount;
            // This is the smallest square that holds every item: 5 items give a root of 2.24,
            // which rounds up to a 3x3 grid of 9 cells; 9 items stay 3x3; 0 items give 0.
            _dimention = (int)System.Math.Ceiling(System.Math.Sqrt(viewItemCount));
            if (_viewItemCount == 1)
                _dimention = 1;
        }

        public override string DisplayName
        {
            get
            {
                if (_viewItemCount == 2)
                {
                    return _stringResourceManager.GetString("DynamicViewLayout1x2Name");
                }

                return string.Format(_stringResourceManager.GetString("DynamicViewLayoutNxNName"), _dimention);
            }
        }

        public override int Size
        {
            get
            {
                if (_viewItemCount == 2) return 2;
                return _dimention * _dimention;
            }
        }

        public override System.Drawing.Rectangle[] ViewLayoutArray
        {
            get
            {
                if (_viewItemCount == 2) return GenerateSquareViewLayout(1, 2);
                return GenerateSquareViewLayout(_dimention, _dimention);
            }
        }

        public override System.Guid Id => _id;
    }
}
