/*
 * Defines the masking methods of a privacy mask. Each method holds a fixed id, a kind and two
 * flags, and edits its owning mask's cell collection by forwarding cell adds and removes tagged
 * with its own id. Solid and blur variants differ only in kind and, for blur, a level. Their
 * constructors are internal, and PrivacyMask creates them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace VideoOS.Management.Common
{
    public abstract class MaskingMethod
    {
        public MaskType MaskType { get; }

        public int Id { get; }

        public bool IncludedInMotionDetection { get; }
        
        public bool Removable { get; }

        /// <summary>
        /// The mask whose CellList receives this method's cells, so every cell edit raises the
        /// owner's Changed event through it.
        /// </summary>
        private PrivacyMask _parent;

        protected MaskingMethod(PrivacyMask parent, int methodId, MaskType maskType, bool includeInMotionDetection, bool removable)
        {
            _parent = parent;
            Id = methodId;
            MaskType = maskType;
            IncludedInMotionDetection = includeInMotionDetection;
            Removable = removable;
        }
        
        public void AddCell(Point point)
        {
            AddCell(point.X, point.Y);
        }

        public void AddCell(int x, int y)
        {
            // Throws if this method's id is unknown to the owner, if (x, y) is outside the grid,
            // or if that position already has a cell under any method.
            _parent.CellList.Add(x, y, Id);
        }

        public void AddCells(IEnumerable <Point> cellCoordinates)
        {
            _parent.CellList.AddRange(cellCoordinates, Id);
        }

        public void RemoveCell(Point point)
        {
            RemoveCell(point.X, point.Y);
        }

        public void RemoveCell(int x, int y)
        {
            // Removes the cell only when it is assigned to this method's id; a cell owned by
            // another method is left in place.
            _parent.CellList.Remove(x, y, Id);
        }

        public IEnumerable<PrivacyMask.Cell> Cells
        {
            get
            {
                // Filters the owner's cells by this id and copies them to an array, so the result
                // does not follow later edits.
                return _parent.Cells.Where(c => c.MethodId == Id).ToArray();
            }
        }
    }

    public class SolidMaskingMethod : MaskingMethod
    {
        internal SolidMaskingMethod(PrivacyMask parent, int methodId, bool includeInMotionDetection, bool removable) : base(parent, methodId, MaskType.Solid, includeInMotionDetection, removable)
        {
        }
    }

    public class BlurMaskingMethod : MaskingMethod
    {
        public int Level { get; }

        internal BlurMaskingMethod(PrivacyMask parent, int methodId, bool includeInMotionDetection, bool removable, int level) : base(parent, methodId, MaskType.Blurring, includeInMotionDetection, removable)
        {
            Level = level;
        }
    }
}
