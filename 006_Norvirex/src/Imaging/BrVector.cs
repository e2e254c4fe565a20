/*
 * Vector from src to dst stored as doubles, with Length as its Euclidean norm; (0,0) to (3,4)
 * gives 5.
 */
using System;
using Norvirex.Imaging;


namespace Norvirex.Imaging {
    class BrVector {
        public double X { get; set; }
        public double Y { get; set; }

        public double Length {
            get {
                return Math.Sqrt(X * X + Y * Y);
            }
        }

        public BrVector(BrPoint dst, BrPoint src) {
            X = dst.X - src.X;
            Y = dst.Y - src.Y;
        }
    }
}
