/*
 * Holds a drawing point as X and Y on a 1-based PDF page number. The coordinates can be changed
 * after construction, and equality treats coordinates less than 0.001 apart as equal while
 * requiring the same page.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport {
    public class DrawingPosition : IEquatable<DrawingPosition> {
        const float _comparingPrecision = .001f;

        public DrawingPosition(float x, float y, int page) {
            X = x;
            Y = y;
            Page = page;
        }

        public float Y {
            get; set;
        }

        public float X {
            get; set;
        }

        public int Page {
            get; set;
        }

        /// <summary>
        /// For example, two positions 0.0005 apart in X on the same page compare as equal.
        /// </summary>
        public bool Equals(DrawingPosition other) {
            return Math.Abs(X - other.X) < _comparingPrecision &&
                   Math.Abs(Y - other.Y) < _comparingPrecision &&
                   Page == other.Page;
        }
    }
}
