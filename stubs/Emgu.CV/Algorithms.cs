// Stand-in for Emgu CV 2.x: the image algorithms behind the stand-in Image class (Canny, outer
// contours, greedy snake, probabilistic Hough, affine warp), in plain C# on one byte channel.
using System;
using System.Collections.Generic;
using System.Drawing;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    internal static class Algorithms
    {
        /// <summary>
        /// The eight neighbour steps, counter-clockwise on screen starting east.
        /// </summary>
        private static readonly int[] DirX = { 1, 1, 0, -1, -1, -1, 0, 1 };
        private static readonly int[] DirY = { 0, -1, -1, -1, 0, 1, 1, 1 };

        #region Gradient and Canny

        /// <summary>
        /// 3x3 Sobel derivatives with the border replicated, as row-major arrays.
        /// </summary>
        internal static void Sobel(byte[,,] src, out int[] gx, out int[] gy)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            gx = new int[w * h];
            gy = new int[w * h];
            for (int y = 0; y < h; y++)
            {
                int y0 = Math.Max(y - 1, 0), y1 = Math.Min(y + 1, h - 1);
                for (int x = 0; x < w; x++)
                {
                    int x0 = Math.Max(x - 1, 0), x1 = Math.Min(x + 1, w - 1);
                    gx[y * w + x] = (src[y0, x1, 0] + 2 * src[y, x1, 0] + src[y1, x1, 0])
                        - (src[y0, x0, 0] + 2 * src[y, x0, 0] + src[y1, x0, 0]);
                    gy[y * w + x] = (src[y1, x0, 0] + 2 * src[y1, x, 0] + src[y1, x1, 0])
                        - (src[y0, x0, 0] + 2 * src[y0, x, 0] + src[y0, x1, 0]);
                }
            }
        }

        /// <summary>
        /// Canny edges (255 on an edge, 0 elsewhere): Sobel gradient with the L1 magnitude,
        /// non-maximum suppression across the edge, then hysteresis that starts at magnitudes above
        /// high and follows connected maxima above low.
        /// </summary>
        internal static byte[,,] Canny(byte[,,] src, double high, double low)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            int[] gx, gy;
            Sobel(src, out gx, out gy);
            int[] mag = new int[w * h];
            for (int i = 0; i < mag.Length; i++)
            {
                mag[i] = Math.Abs(gx[i]) + Math.Abs(gy[i]);
            }
            const double tan22 = 0.41421356, tan67 = 2.41421356;
            bool[] candidate = new bool[w * h];
            Stack<int> strong = new Stack<int>();
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x, m = mag[i];
                    if (m <= low)
                        continue;
                    int ax = Math.Abs(gx[i]), ay = Math.Abs(gy[i]);
                    int bx, by;
                    if (ay <= ax * tan22)
                    {
                        bx = -1; by = 0;
                    }
                    else if (ay >= ax * tan67)
                    {
                        bx = 0; by = -1;
                    }
                    else if ((gx[i] > 0) == (gy[i] > 0))
                    {
                        bx = -1; by = -1;
                    }
                    else
                    {
                        bx = 1; by = -1;
                    }
                    // Strictly above the neighbour before and at least the one after, so a ridge
                    // two pixels wide keeps exactly one of them.
                    if (m > MagAt(mag, w, h, x + bx, y + by) && m >= MagAt(mag, w, h, x - bx, y - by))
                    {
                        candidate[i] = true;
                        if (m > high)
                            strong.Push(i);
                    }
                }
            }
            byte[,,] dst = new byte[h, w, 1];
            while (strong.Count > 0)
            {
                int i = strong.Pop();
                int x = i % w, y = i / w;
                if (dst[y, x, 0] != 0)
                    continue;
                dst[y, x, 0] = 255;
                for (int d = 0; d < 8; d++)
                {
                    int nx = x + DirX[d], ny = y + DirY[d];
                    if (nx >= 0 && ny >= 0 && nx < w && ny < h && candidate[ny * w + nx] && dst[ny, nx, 0] == 0)
                        strong.Push(ny * w + nx);
                }
            }
            return dst;
        }

        private static int MagAt(int[] mag, int w, int h, int x, int y)
        {
            return (x < 0 || y < 0 || x >= w || y >= h) ? 0 : mag[y * w + x];
        }

        #endregion

        #region Contours

        /// <summary>
        /// Outer borders of the 8-connected groups of nonzero pixels that are not inside a hole of
        /// another group, in raster order of their first pixel, linked through HNext and HPrev.
        /// Pixels outside the image count as zero. Returns null when there is no group.
        /// </summary>
        internal static Contour<Point> FindExternalContours(byte[,,] src, CHAIN_APPROX_METHOD method, MemStorage storage)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            int[] label = new int[w * h];
            int labels = 0;
            Stack<int> stack = new Stack<int>();
            for (int i = 0; i < label.Length; i++)
            {
                if (label[i] != 0 || src[i / w, i % w, 0] == 0)
                    continue;
                labels++;
                label[i] = labels;
                stack.Push(i);
                while (stack.Count > 0)
                {
                    int p = stack.Pop(), x = p % w, y = p / w;
                    for (int d = 0; d < 8; d++)
                    {
                        int nx = x + DirX[d], ny = y + DirY[d];
                        if (nx < 0 || ny < 0 || nx >= w || ny >= h)
                            continue;
                        int q = ny * w + nx;
                        if (label[q] == 0 && src[ny, nx, 0] != 0)
                        {
                            label[q] = labels;
                            stack.Push(q);
                        }
                    }
                }
            }
            // Zero pixels 4-connected to the frame around the image are the outside; a group is
            // outermost when it touches the frame or that outside.
            bool[] outside = new bool[w * h];
            for (int i = 0; i < label.Length; i++)
            {
                int x = i % w, y = i / w;
                if (label[i] == 0 && (x == 0 || y == 0 || x == w - 1 || y == h - 1) && !outside[i])
                {
                    outside[i] = true;
                    stack.Push(i);
                }
            }
            while (stack.Count > 0)
            {
                int p = stack.Pop(), x = p % w, y = p / w;
                for (int d = 0; d < 8; d += 2)
                {
                    int nx = x + DirX[d], ny = y + DirY[d];
                    if (nx < 0 || ny < 0 || nx >= w || ny >= h)
                        continue;
                    int q = ny * w + nx;
                    if (label[q] == 0 && !outside[q])
                    {
                        outside[q] = true;
                        stack.Push(q);
                    }
                }
            }
            bool[] external = new bool[labels + 1];
            for (int i = 0; i < label.Length; i++)
            {
                if (label[i] == 0 || external[label[i]])
                    continue;
                int x = i % w, y = i / w;
                if (x == 0 || y == 0 || x == w - 1 || y == h - 1)
                {
                    external[label[i]] = true;
                    continue;
                }
                for (int d = 0; d < 8; d += 2)
                {
                    if (outside[(y + DirY[d]) * w + x + DirX[d]])
                    {
                        external[label[i]] = true;
                        break;
                    }
                }
            }
            Contour<Point> first = null, last = null;
            bool[] traced = new bool[labels + 1];
            for (int i = 0; i < label.Length; i++)
            {
                int l = label[i];
                if (l == 0 || traced[l] || !external[l])
                    continue;
                traced[l] = true;
                List<Point> border = TraceOuterBorder(src, i % w, i / w);
                if (method == CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE)
                    border = CompressRuns(border);
                Contour<Point> contour = new Contour<Point>(border.ToArray(), storage);
                if (first == null)
                {
                    first = contour;
                }
                else
                {
                    last.HNext = contour;
                    contour.HPrev = last;
                }
                last = contour;
            }
            return first;
        }

        /// <summary>
        /// Follows the outer border of the group whose first raster pixel is (sx, sy), as in
        /// Suzuki and Abe's border following; the points go once round the group.
        /// </summary>
        private static List<Point> TraceOuterBorder(byte[,,] src, int sx, int sy)
        {
            List<Point> border = new List<Point>();
            Point start = new Point(sx, sy);
            // Clockwise from the west neighbour, which is zero, to the last border pixel.
            int d1 = -1;
            for (int k = 0; k < 8; k++)
            {
                int d = (4 - k + 8) % 8;
                if (IsSet(src, sx + DirX[d], sy + DirY[d]))
                {
                    d1 = d;
                    break;
                }
            }
            border.Add(start);
            if (d1 < 0)
                return border;
            Point p1 = new Point(sx + DirX[d1], sy + DirY[d1]);
            Point previous = p1, current = start;
            while (true)
            {
                // Counter-clockwise round the current pixel, starting just after the previous one.
                int back = Direction(current, previous), dn = back;
                for (int k = 1; k <= 8; k++)
                {
                    dn = (back + k) % 8;
                    if (IsSet(src, current.X + DirX[dn], current.Y + DirY[dn]))
                        break;
                }
                Point next = new Point(current.X + DirX[dn], current.Y + DirY[dn]);
                if (next == start && current == p1)
                    break;
                previous = current;
                current = next;
                border.Add(current);
            }
            return border;
        }

        private static bool IsSet(byte[,,] src, int x, int y)
        {
            return x >= 0 && y >= 0 && x < src.GetLength(1) && y < src.GetLength(0) && src[y, x, 0] != 0;
        }

        private static int Direction(Point from, Point to)
        {
            for (int d = 0; d < 8; d++)
            {
                if (from.X + DirX[d] == to.X && from.Y + DirY[d] == to.Y)
                    return d;
            }
            return 0;
        }

        /// <summary>
        /// Keeps only the points where the step direction changes, so straight runs keep their ends.
        /// </summary>
        private static List<Point> CompressRuns(List<Point> points)
        {
            int n = points.Count;
            if (n < 3)
                return points;
            List<Point> kept = new List<Point>();
            for (int i = 0; i < n; i++)
            {
                Point a = points[(i + n - 1) % n], b = points[i], c = points[(i + 1) % n];
                if (b.X - a.X != c.X - b.X || b.Y - a.Y != c.Y - b.Y)
                    kept.Add(b);
            }
            if (kept.Count == 0)
                kept.Add(points[0]);
            return kept;
        }

        #endregion

        #region Snake

        /// <summary>
        /// Greedy active contour (Williams and Shah): each pass moves every point of the closed
        /// contour to the place in its window with the least weighted sum of continuity (distance
        /// to the previous point against the mean spacing), curvature and image energy, each scaled
        /// to 0..1 over the window. The image energy is minus the gradient magnitude when
        /// calcGradient is set, else the intensity. Stops after max_iter passes, or when fewer than
        /// epsilon points moved.
        /// </summary>
        internal static void Snake(byte[,,] src, Point[] points, float alpha, float beta, float gamma, Size window,
            MCvTermCriteria criteria, bool calcGradient)
        {
            int n = points.Length;
            if (n < 2)
                return;
            int h = src.GetLength(0), w = src.GetLength(1);
            double[] energy = new double[w * h];
            if (calcGradient)
            {
                int[] gx, gy;
                Sobel(src, out gx, out gy);
                for (int i = 0; i < energy.Length; i++)
                {
                    energy[i] = -Math.Sqrt((double)gx[i] * gx[i] + (double)gy[i] * gy[i]);
                }
            }
            else
            {
                for (int i = 0; i < energy.Length; i++)
                {
                    energy[i] = src[i / w, i % w, 0];
                }
            }
            int hw = Math.Max(window.Width, 1) / 2, hh = Math.Max(window.Height, 1) / 2;
            int cells = (2 * hw + 1) * (2 * hh + 1);
            double[] eCont = new double[cells], eCurv = new double[cells], eImg = new double[cells];
            bool useIter = (criteria.type & TERMCRIT.CV_TERMCRIT_ITER) != 0 || criteria.type == 0;
            bool useEps = (criteria.type & TERMCRIT.CV_TERMCRIT_EPS) != 0;
            int maxIter = useIter ? Math.Max(criteria.max_iter, 1) : int.MaxValue;
            for (int iter = 0; iter < maxIter; iter++)
            {
                double mean = 0;
                for (int i = 0; i < n; i++)
                {
                    mean += Distance(points[i], points[(i + 1) % n]);
                }
                mean /= n;
                int moved = 0;
                for (int i = 0; i < n; i++)
                {
                    Point prev = points[(i + n - 1) % n], next = points[(i + 1) % n], cur = points[i];
                    int c = 0;
                    for (int dy = -hh; dy <= hh; dy++)
                    {
                        for (int dx = -hw; dx <= hw; dx++, c++)
                        {
                            int x = cur.X + dx, y = cur.Y + dy;
                            if (x < 0 || y < 0 || x >= w || y >= h)
                            {
                                eImg[c] = double.NaN;
                                continue;
                            }
                            eCont[c] = Math.Abs(mean - Distance(prev, new Point(x, y)));
                            double cx = prev.X - 2 * x + next.X, cy = prev.Y - 2 * y + next.Y;
                            eCurv[c] = cx * cx + cy * cy;
                            eImg[c] = energy[y * w + x];
                        }
                    }
                    Normalize(eCont, eImg);
                    Normalize(eCurv, eImg);
                    Normalize(eImg, eImg);
                    int best = -1;
                    double bestE = double.MaxValue;
                    int centre = hh * (2 * hw + 1) + hw;
                    for (c = 0; c < cells; c++)
                    {
                        if (double.IsNaN(eImg[c]))
                            continue;
                        double e = alpha * eCont[c] + beta * eCurv[c] + gamma * eImg[c];
                        // The current place wins ties, so a settled point stays put.
                        if (e < bestE || (e == bestE && c == centre))
                        {
                            bestE = e;
                            best = c;
                        }
                    }
                    if (best >= 0 && best != centre)
                    {
                        points[i] = new Point(cur.X + best % (2 * hw + 1) - hw, cur.Y + best / (2 * hw + 1) - hh);
                        moved++;
                    }
                }
                if ((useEps && moved < criteria.epsilon) || moved == 0)
                    break;
            }
        }

        /// <summary>
        /// Scales the values to 0..1 over the window cells that lie in the image (mask not NaN).
        /// </summary>
        private static void Normalize(double[] values, double[] mask)
        {
            double min = double.MaxValue, max = double.MinValue;
            for (int i = 0; i < values.Length; i++)
            {
                if (double.IsNaN(mask[i]))
                    continue;
                min = Math.Min(min, values[i]);
                max = Math.Max(max, values[i]);
            }
            double range = max - min;
            for (int i = 0; i < values.Length; i++)
            {
                if (!double.IsNaN(mask[i]))
                    values[i] = range > 1e-12 ? (values[i] - min) / range : 0;
            }
        }

        private static double Distance(Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        #endregion

        #region Hough

        /// <summary>
        /// Progressive probabilistic Hough transform on the nonzero pixels: pixels are taken in a
        /// random (fixed-seed) order and vote; once a line's votes pass threshold, the line is walked
        /// both ways from the pixel, bridging at most gap missing pixels, and a walk at least
        /// minLength long is returned as a segment whose pixels are then taken out of the vote.
        /// </summary>
        internal static LineSegment2D[] HoughLinesP(byte[,,] src, double rho, double theta, int threshold,
            double minLength, double gap)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            int numAngle = Math.Max(1, (int)Math.Round(Math.PI / theta));
            int numRho = (int)Math.Round(((w + h) * 2 + 1) / rho);
            double[] cos = new double[numAngle], sin = new double[numAngle];
            for (int n = 0; n < numAngle; n++)
            {
                cos[n] = Math.Cos(n * theta) / rho;
                sin[n] = Math.Sin(n * theta) / rho;
            }
            int[,] acc = new int[numAngle, numRho];
            bool[] alive = new bool[w * h], voted = new bool[w * h];
            List<int> order = new List<int>();
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (src[y, x, 0] != 0)
                    {
                        alive[y * w + x] = true;
                        order.Add(y * w + x);
                    }
                }
            }
            Random random = new Random(12345);
            for (int i = order.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1), t = order[i];
                order[i] = order[j];
                order[j] = t;
            }
            List<LineSegment2D> lines = new List<LineSegment2D>();
            int rhoOffset = (numRho - 1) / 2;
            foreach (int p in order)
            {
                if (!alive[p])
                    continue;
                int px = p % w, py = p / w;
                int bestVotes = 0, bestAngle = 0;
                for (int n = 0; n < numAngle; n++)
                {
                    int r = (int)Math.Round(px * cos[n] + py * sin[n]) + rhoOffset;
                    if (r < 0 || r >= numRho)
                        continue;
                    int v = ++acc[n, r];
                    if (v > bestVotes)
                    {
                        bestVotes = v;
                        bestAngle = n;
                    }
                }
                voted[p] = true;
                if (bestVotes < threshold)
                    continue;
                // Steps along the line (perpendicular to its normal), one pixel at a time on the
                // longer axis.
                double lx = -Math.Sin(bestAngle * theta), ly = Math.Cos(bestAngle * theta);
                double major = Math.Max(Math.Abs(lx), Math.Abs(ly));
                double sx = lx / major, sy = ly / major;
                Point[] ends = new Point[2];
                for (int k = 0; k < 2; k++)
                {
                    int sign = k == 0 ? -1 : 1, missing = 0;
                    ends[k] = new Point(px, py);
                    for (int step = 1; ; step++)
                    {
                        int x = (int)Math.Round(px + sign * step * sx), y = (int)Math.Round(py + sign * step * sy);
                        if (x < 0 || y < 0 || x >= w || y >= h)
                            break;
                        if (alive[y * w + x])
                        {
                            ends[k] = new Point(x, y);
                            missing = 0;
                        }
                        else if (++missing > gap)
                        {
                            break;
                        }
                    }
                }
                double length = Math.Max(Math.Abs(ends[1].X - ends[0].X), Math.Abs(ends[1].Y - ends[0].Y));
                if (length < minLength)
                    continue;
                int steps = (int)Math.Round(length);
                for (int step = 0; step <= steps; step++)
                {
                    int x = (int)Math.Round(ends[0].X + step * sx), y = (int)Math.Round(ends[0].Y + step * sy);
                    if (x < 0 || y < 0 || x >= w || y >= h || !alive[y * w + x])
                        continue;
                    int q = y * w + x;
                    alive[q] = false;
                    if (voted[q])
                    {
                        for (int n = 0; n < numAngle; n++)
                        {
                            int r = (int)Math.Round(x * cos[n] + y * sin[n]) + rhoOffset;
                            if (r >= 0 && r < numRho)
                                acc[n, r]--;
                        }
                        voted[q] = false;
                    }
                }
                lines.Add(new LineSegment2D(ends[0], ends[1]));
            }
            return lines.ToArray();
        }

        #endregion

        #region Warp and drawing

        /// <summary>
        /// dst(M p) = src(p) for the 2x3 matrix M: each destination pixel is sampled from the source
        /// through the inverse of M, bilinearly (nearest for CV_INTER_NN). Destination pixels that
        /// come from outside the source get fill when CV_WARP_FILL_OUTLIERS is set, else stay 0.
        /// </summary>
        internal static byte[,,] WarpAffine(byte[,,] src, double[] m, INTER interpolation, WARP warp, double fill)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            double det = m[0] * m[4] - m[1] * m[3];
            if (Math.Abs(det) < 1e-12)
                throw new ArgumentException("The warp matrix cannot be inverted.");
            double i0 = m[4] / det, i1 = -m[1] / det, i3 = -m[3] / det, i4 = m[0] / det;
            double i2 = -(i0 * m[2] + i1 * m[5]), i5 = -(i3 * m[2] + i4 * m[5]);
            byte outlier = (warp & WARP.CV_WARP_FILL_OUTLIERS) != 0 ? ClampByte(fill) : (byte)0;
            byte[,,] dst = new byte[h, w, 1];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    double fx = i0 * x + i1 * y + i2, fy = i3 * x + i4 * y + i5;
                    if (fx < -0.5 || fy < -0.5 || fx > w - 0.5 || fy > h - 0.5)
                    {
                        dst[y, x, 0] = outlier;
                        continue;
                    }
                    if (interpolation == INTER.CV_INTER_NN)
                    {
                        dst[y, x, 0] = src[Clamp((int)Math.Round(fy), h), Clamp((int)Math.Round(fx), w), 0];
                        continue;
                    }
                    int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
                    double ax = fx - x0, ay = fy - y0;
                    int xa = Clamp(x0, w), xb = Clamp(x0 + 1, w), ya = Clamp(y0, h), yb = Clamp(y0 + 1, h);
                    double v = (1 - ay) * ((1 - ax) * src[ya, xa, 0] + ax * src[ya, xb, 0])
                        + ay * ((1 - ax) * src[yb, xa, 0] + ax * src[yb, xb, 0]);
                    dst[y, x, 0] = ClampByte(v);
                }
            }
            return dst;
        }

        /// <summary>
        /// Sets the pixels of the segment from p1 to p2 (Bresenham), each as a square of
        /// thickness pixels.
        /// </summary>
        internal static void DrawLine(byte[,,] dst, Point p1, Point p2, byte value, int thickness)
        {
            int h = dst.GetLength(0), w = dst.GetLength(1);
            int r0 = -(Math.Max(thickness, 1) - 1) / 2, r1 = r0 + Math.Max(thickness, 1) - 1;
            int dx = Math.Abs(p2.X - p1.X), dy = -Math.Abs(p2.Y - p1.Y);
            int sx = p1.X < p2.X ? 1 : -1, sy = p1.Y < p2.Y ? 1 : -1, err = dx + dy;
            int x = p1.X, y = p1.Y;
            while (true)
            {
                for (int oy = r0; oy <= r1; oy++)
                {
                    for (int ox = r0; ox <= r1; ox++)
                    {
                        if (x + ox >= 0 && y + oy >= 0 && x + ox < w && y + oy < h)
                            dst[y + oy, x + ox, 0] = value;
                    }
                }
                if (x == p2.X && y == p2.Y)
                    break;
                int e2 = 2 * err;
                if (e2 >= dy)
                {
                    err += dy;
                    x += sx;
                }
                if (e2 <= dx)
                {
                    err += dx;
                    y += sy;
                }
            }
        }

        internal static byte ClampByte(double v)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
        }

        private static int Clamp(int v, int size)
        {
            return Math.Max(0, Math.Min(size - 1, v));
        }

        #endregion
    }
}
