// Stand-in for Emgu CV 2.x: Emgu.CV.RotationMatrix2D<TDepth>, the 2x3 affine matrix of a rotation
// about a centre (positive angles turn counter-clockwise on screen) with a scale.
using System;
using System.Drawing;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// Maps (x, y) to (a x + b y + c, -b x + a y + f) with a = scale cos(angle), b = scale sin(angle),
    /// chosen so that the centre stays in place.
    /// </summary>
    public class RotationMatrix2D<TDepth> : IDisposable
    {
        internal readonly double[] M = new double[6];

        public RotationMatrix2D(PointF center, double angle, double scale)
        {
            double radians = angle * Math.PI / 180.0;
            double a = scale * Math.Cos(radians), b = scale * Math.Sin(radians);
            M[0] = a;
            M[1] = b;
            M[2] = (1 - a) * center.X - b * center.Y;
            M[3] = -b;
            M[4] = a;
            M[5] = b * center.X + (1 - a) * center.Y;
        }

        /// <summary>
        /// Applies the matrix to both ends of every segment, in place.
        /// </summary>
        public void RotateLines(LineSegment2DF[] lineSegments)
        {
            for (int i = 0; i < lineSegments.Length; i++)
            {
                lineSegments[i] = new LineSegment2DF(Apply(lineSegments[i].P1), Apply(lineSegments[i].P2));
            }
        }

        private PointF Apply(PointF p)
        {
            return new PointF((float)(M[0] * p.X + M[1] * p.Y + M[2]), (float)(M[3] * p.X + M[4] * p.Y + M[5]));
        }

        public void Dispose()
        {
        }
    }
}
