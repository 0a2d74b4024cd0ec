// Stand-in for Emgu CV 2.x: MemStorage, Seq<T> and Contour<T> (Emgu.CV) as the program uses them,
// holding contour points as a managed array (T is always System.Drawing.Point here).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// Storage that sequences are said to live in. Managed memory needs no block pool, so it only
    /// keeps the tree of child storages; Clear and Dispose empty that tree.
    /// </summary>
    public class MemStorage : IDisposable
    {
        private readonly List<MemStorage> _children = new List<MemStorage>();

        public MemStorage CreateChildMemStorage()
        {
            MemStorage child = new MemStorage();
            _children.Add(child);
            return child;
        }

        public void Clear()
        {
            foreach (MemStorage child in _children)
            {
                child.Clear();
            }
            _children.Clear();
        }

        public void Dispose()
        {
            Clear();
        }
    }

    /// <summary>
    /// A sequence of points.
    /// </summary>
    public class Seq<T> where T : struct
    {
        internal readonly Point[] Points;

        internal Seq(Point[] points, MemStorage storage)
        {
            if (typeof(T) != typeof(Point))
                throw new NotSupportedException("Only sequences of System.Drawing.Point are supported.");
            Points = points;
            Storage = storage ?? new MemStorage();
        }

        /// <summary>
        /// The storage the sequence was made in.
        /// </summary>
        public MemStorage Storage { get; private set; }

        public int Total
        {
            get { return Points.Length; }
        }

        /// <summary>
        /// Smallest upright rectangle holding every point (edges inclusive, so one point gives 1 by 1).
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                if (Points.Length == 0)
                    return Rectangle.Empty;
                int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
                foreach (Point p in Points)
                {
                    minX = Math.Min(minX, p.X);
                    minY = Math.Min(minY, p.Y);
                    maxX = Math.Max(maxX, p.X);
                    maxY = Math.Max(maxY, p.Y);
                }
                return new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);
            }
        }

        public T[] ToArray()
        {
            return (T[])(object)Points.Clone();
        }
    }

    /// <summary>
    /// A closed contour; contours found together are linked through HNext and HPrev.
    /// </summary>
    public class Contour<T> : Seq<T> where T : struct
    {
        internal Contour(Point[] points, MemStorage storage)
            : base(points, storage)
        {
        }

        public Contour<T> HNext { get; internal set; }

        public Contour<T> HPrev { get; internal set; }

        /// <summary>
        /// Area enclosed by the polygon through the points (shoelace formula, always positive).
        /// </summary>
        public double Area
        {
            get
            {
                double twice = 0;
                for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
                {
                    twice += (double)Points[j].X * Points[i].Y - (double)Points[i].X * Points[j].Y;
                }
                return Math.Abs(twice) * 0.5;
            }
        }

        /// <summary>
        /// Length of the closed polygon through the points.
        /// </summary>
        public double Perimeter
        {
            get
            {
                double length = 0;
                for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
                {
                    length += Length(Points[j], Points[i]);
                }
                return length;
            }
        }

        /// <summary>
        /// Signed distance from the point to the outline: positive inside, negative outside, 0 on it.
        /// </summary>
        public double Distance(PointF point)
        {
            if (Points.Length == 0)
                return double.MinValue;
            double best = double.MaxValue;
            bool inside = false;
            for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
            {
                Point a = Points[j], b = Points[i];
                best = Math.Min(best, SegmentDistance(point, a, b));
                // Even-odd rule: count crossings of the ray going right from the point.
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < a.X + (double)(b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            if (best == 0)
                return 0;
            return inside ? best : -best;
        }

        /// <summary>
        /// Douglas-Peucker approximation of the closed contour: no dropped point lies farther than
        /// accuracy from the result.
        /// </summary>
        public Contour<T> ApproxPoly(double accuracy, MemStorage storage)
        {
            int n = Points.Length;
            if (n < 3)
                return new Contour<T>((Point[])Points.Clone(), storage);
            // The closed outline is cut at point 0 and at the point farthest from it; each of the
            // two chains is then simplified on its own.
            int far = 0;
            double farDist = -1;
            for (int i = 1; i < n; i++)
            {
                double d = Length(Points[0], Points[i]);
                if (d > farDist)
                {
                    farDist = d;
                    far = i;
                }
            }
            bool[] keep = new bool[n];
            keep[0] = true;
            keep[far] = true;
            Simplify(0, far, accuracy, keep);
            Simplify(far, n, accuracy, keep);
            List<Point> result = new List<Point>();
            for (int i = 0; i < n; i++)
            {
                if (keep[i])
                    result.Add(Points[i]);
            }
            return new Contour<T>(result.ToArray(), storage);
        }

        /// <summary>
        /// Marks the points to keep between indexes first and last (last may equal the count,
        /// meaning point 0 again).
        /// </summary>
        private void Simplify(int first, int last, double accuracy, bool[] keep)
        {
            int n = Points.Length;
            Point a = Points[first], b = Points[last % n];
            int index = -1;
            double max = accuracy;
            for (int i = first + 1; i < last; i++)
            {
                double d = SegmentDistance(Points[i], a, b);
                if (d > max)
                {
                    max = d;
                    index = i;
                }
            }
            if (index < 0)
                return;
            keep[index] = true;
            Simplify(first, index, accuracy, keep);
            Simplify(index, last, accuracy, keep);
        }

        private static double Length(Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static double SegmentDistance(PointF p, Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2;
            t = Math.Max(0, Math.Min(1, t));
            double ex = a.X + t * dx - p.X, ey = a.Y + t * dy - p.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
