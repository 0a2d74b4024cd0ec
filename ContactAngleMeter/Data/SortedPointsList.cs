/*
 * Holds the drop-outline points on one side of a surface line, kept in order of each point's angle
 * to that line. A parallel AnglePoints list stores those angles. Add finds the slot with a
 * recursive binary search and rejects points on the other side of the line's midpoint.
 * SplineRebuild resamples the points along a Catmull-Rom spline and re-adds them. GetTangent
 * evaluates a cubic B-spline derivative over the first four points. Every method that inserts or
 * removes points updates both lists at the same index, so the lists stay the same length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using System.Drawing;

namespace ContactAngleMeter.Data
{
    public class SortedPointsList
    {
        /// <summary>
        /// Chooses the side: Left sorts angles in ascending order, Right in descending order, and
        /// Add also uses it to filter by X.
        /// </summary>
        private Position CurrentPosition;
        private List<MyPoint> Points;
        private Matrix bMatrix;
        private Matrix tMatrix;
        /// <summary>
        /// Scratch matrices reused by the spline code: bMatrix is the basis, tMatrix the 1x4 row of
        /// powers of t, and PtMatrix the 4x2 control-point coordinates.
        /// </summary>
        private Matrix PtMatrix;

        /// <summary>
        /// The four control points that setPtMatrix copies into PtMatrix, in the order prev, cur,
        /// next, next2.
        /// </summary>
        private MyPoint prev;
        private MyPoint cur;
        private MyPoint next;
        private MyPoint next2;

        private MyLine SurfaceLine;
        private Pen dropPen;
        private List<Double> AnglePoints;

        public void Paint(Graphics g)
        {
            foreach (MyPoint point in Points)
            {
                // Each point is drawn as a rectangle through MyPoint's conversion; the curve uses
                // tension 0.5 and needs at least two points.
                g.DrawRectangle(dropPen, point);
            }

            if (Points.Count > 1)
            {
                Point[] pointsArray = Points.Select(obj => (Point)(obj)).ToArray();

                g.DrawCurve(dropPen, pointsArray, 0.5f);
            }
        }

        public static implicit operator List<MyPoint>(SortedPointsList list)
        {
            // Returns the live list, not a copy; changes made through it do not update
            // AnglePoints.
            return list.Points;
        }

        private void setCubicBSplineBMatrix()
        {
            //Set up bMatrix
            if (bMatrix == null)
                bMatrix = new Matrix(4, 4);

            // The uniform cubic B-spline basis, which carries a 1/6 factor; with setTangentTMatrix
            // it yields a derivative rather than a position.
            bMatrix = new Matrix(new double[][]{new double[]{-1, 3, -3, 1},  new double[] { 3, -6, 3, 0}, 
            new double[]{-3, 0, 3, 0}, new double[]{ 1, 4, 1,0}});
            bMatrix.Multiply(1.0 / 6.0);
        }

        private void setCatMullRomBMatrix()
        {
            //Set up bMatrix
            if (bMatrix == null)
                bMatrix = new Matrix(4, 4);

            // The Catmull-Rom basis with tension 0.5, which passes through cur at t=0 and through
            // next at t=1.
            bMatrix = new Matrix(new double[][]{new double[]{-0.5, 1.5, -1.5, 0.5},  new double[] { 1, -2.5, 2, -0.5}, 
            new double[]{-0.5, 0, 0.5, 0}, new double[]{ 0, 1, 0, 0}});
        }

        private void setTMatrix(Double t)
        {
            if (tMatrix == null)
                tMatrix = new Matrix(1, 4);

            //Set up tMatrix
            tMatrix[0, 3] = 1; //t^0
            tMatrix[0, 2] = t; //t^1
            tMatrix[0, 1] = tMatrix[0, 2] * t; //t^2
            // Column 0 holds t cubed, which matches the first row of the basis matrices.
            tMatrix[0, 0] = tMatrix[0, 1] * t;
        }

        private void setTangentTMatrix(Double t)
        {
            if (tMatrix == null)
                tMatrix = new Matrix(1, 4);

            tMatrix[0, 3] = 0; //t'^0
            tMatrix[0, 2] = 1; //t'^1
            tMatrix[0, 1] = 2.0*t ; //t'^2
            // Derivative of the power row [t³, t², t, 1], which gives a tangent direction instead
            // of a point.
            tMatrix[0, 0] = 3.0*t*t;
        }

        private void setPtMatrix()
        {
            //Set up Pt
            if (PtMatrix == null)
                PtMatrix = new Matrix(4, 2);

            // x and y coordinates in the the first and second column, respectively
            PtMatrix[0, 0] = prev.X; PtMatrix[1, 0] = cur.X; PtMatrix[2, 0] = next.X; PtMatrix[3, 0] = next2.X;
            PtMatrix[0, 1] = prev.Y; PtMatrix[1, 1] = cur.Y; PtMatrix[2, 1] = next.Y; PtMatrix[3, 1] = next2.Y;
        }

        public void SplineRebuild()
        {
            // Fewer than four points cannot supply the four control points each sample needs.
            if (Points.Count < 4)
                return;

            //Check distance so we don't eat all of our memory
            Double maxDistBetweenPix = 10.0;

            setCatMullRomBMatrix();

            List<MyPoint> Points2 = Points;

            // dt holds cumulative chord lengths, for example (0,0),(3,4),(6,8),(9,12) give 0, 5,
            // 10, 15, so TotalLength is 15.
            double[] dt = new double[Points2.Count];
            dt[0] = 0;

            for (int c = 0; c < Points2.Count - 1; c++)
            {
                MyPoint p = Points2[c];
                MyPoint n = Points2[c + 1];
                dt[c + 1] = dt[c] + MyPoint.DistanceBetween(p, n);
            }
            Double TotalLength = dt[Points2.Count - 1];

            List<MyPoint> tmpSplinePoints = new List<MyPoint>();

            do
            {
                // Each pass widens the spacing by 5, starting at 15. A pass yields samples+1
                // points, and the loop ends once that is 8 or fewer. With TotalLength 15, samples
                // is (int)(0.5+1)=1 and only the first and last points remain.
                maxDistBetweenPix += 5;

                int samples = (int)(0.5 + TotalLength / maxDistBetweenPix);

                tmpSplinePoints.Clear();
                tmpSplinePoints.Add(Points.First());

                int whichT = 0;
                //Find kt from [0...totalLength]
                for (int nSample = 1; nSample < samples; nSample++)
                {
                    //Known Position on spline points for the location in thr newly generated spline
                    //LaTeXit: kt = k(Tmax / numofsamples)    
                    Double kt = nSample * (TotalLength / samples);
                    // Advances to the segment with dt[whichT] ≤ kt < dt[whichT+1]. It resumes from
                    // the previous sample because kt only grows. Zero-length segments from
                    // repeated points never match and are skipped.
                    for (; !(dt[whichT] <= kt && kt < dt[whichT + 1]); whichT++) ; //Empty loop

                    int p_1, p0, p1, p2;
                    // Neighbours are clamped at both ends, so the first and last segments reuse an
                    // end point as their missing control point.
                    if (whichT - 1 < 0)
                        p_1 = whichT;
                    else
                        p_1 = whichT - 1;

                    p0 = whichT;

                    if (whichT + 2 >= Points2.Count) //Bounds Check
                    {
                        if (whichT + 1 >= Points2.Count)
                        {
                            p1 = p0;
                            p2 = p0;
                        }
                        else                     //END of Bounds Check
                        {
                            p1 = whichT + 1;
                            p2 = p1;
                        }
                    }
                    else
                    {
                        p1 = whichT + 1;
                        p2 = whichT + 2;
                    }

                    prev = Points2[p_1];
                    cur = Points2[p0];
                    next = Points2[p1];
                    next2 = Points2[p2];

                    Double t = 0.0;
                    if (kt != 0)
                        t = (kt - dt[p0]) / (dt[p1] - dt[p0]);
                    setTMatrix(t);

                    setPtMatrix();

                    Matrix ResultMatrix = tMatrix.Multiply(bMatrix).Multiply(PtMatrix);

                    tmpSplinePoints.Add(new MyPoint((int)Math.Round(ResultMatrix[0, 0]), (int)Math.Round(ResultMatrix[0, 1]))); //set x = x   y = y
                }
                tmpSplinePoints.Add(Points.Last());
            } while (tmpSplinePoints.Count > 8);

            // Re-adding through Add sorts the samples by angle again, drops duplicates created by
            // rounding and filters them by side.
            Clear();
            foreach (MyPoint p in tmpSplinePoints)
                Add(p);

        }

        public MyLine GetTangent()
        {
            MyLine lineToBeDrawn;

            // With two or three points the line follows the chord between the first two points;
            // with fewer than two, an empty line is returned.
            if (Points.Count < 4)
            {
                if (Points.Count >= 2)
                {
                    lineToBeDrawn = new MyLine(Points[0], Points[1]);
                    return new MyLine(MyLine.endPointAtDistance(Points[0], lineToBeDrawn.mSlope, 150.0)[1], MyLine.endPointAtDistance(Points[0], lineToBeDrawn.mSlope, 150.0)[0]);
                }
                else
                    return MyLine.EmptyLine;
            }

            setCubicBSplineBMatrix();
            // At t=-1 the derivative row is [3,-2,1,0], which gives a direction of -2·P0 + 3.5·P1
            // - 2·P2 + 0.5·P3 (weights summing to zero), extrapolated one segment before the first
            // point.
            setTangentTMatrix(-1);

            prev = Points[0];
            cur = Points[1];
            next = Points[2];
            next2 = Points[3];

            setPtMatrix();
            Matrix ResultMatrix = tMatrix.Multiply(bMatrix).Multiply(PtMatrix);

            // The slope is dy/dx; a zero x-derivative gives an infinite ratio, which is replaced
            // by 90.
            double slope = ResultMatrix[0, 1] / ResultMatrix[0, 0];
            if (double.IsInfinity(slope))
                slope = 90;

            return new MyLine(MyLine.endPointAtDistance(prev, slope, 150.0)[1], MyLine.endPointAtDistance(prev, slope, 150.0)[0]);

        }

        public void Reduce()
        {
            // Thinning keeps the points' order, so AnglePoints is taken again from the kept points.
            List<MyPoint> redPoints = UtilityClass.DouglasPeuckerReduction(Points, 0.5);

            // Douglas-Peucker returns null for fewer than three points, and the list is then left
            // unchanged.
            if (redPoints != null)
            {
                Points = redPoints;
                AnglePoints = Points.Select(p => SurfaceLine.AngleBetweenLineAndPoint(p)).ToList();
            }
        }

        public SortedPointsList(MyLine surfaceLine, Position ps)
        {
            CurrentPosition = ps;
            // Left points are drawn in violet and Right points in tomato.
            if (CurrentPosition == Position.Left)
                dropPen = new System.Drawing.Pen(System.Drawing.Color.Violet);
            else
                dropPen = new System.Drawing.Pen(System.Drawing.Color.Tomato);

            SurfaceLine = surfaceLine;
            Points = new List<MyPoint>();
            AnglePoints = new List<double>();

        }

        /// <summary>
        /// Recursive binary search over AnglePoints in the side's sort order. It returns an exact
        /// match or the index where the range closes, which may equal Count. For example, with Left
        /// angles [10,20,30] and search 25: mid=1 (20&lt;25) gives (2,3); mid=2 (30&gt;25) gives
        /// (2,1); the result is 2.
        /// </summary>
        private int BSearchIndex(int min, int max, double search)
        {
            if (min >= max)
            {
                return min;
            }
            else
            {
                int mid = (min + max) / 2;
                if (CurrentPosition == Position.Left)
                {
                    if (AnglePoints[mid] > search)
                        return BSearchIndex(min, mid - 1, search);
                    else if (AnglePoints[mid] < search)
                        return BSearchIndex(mid + 1, max, search);
                    else
                        return mid;

                }
                else
                {
                    if (AnglePoints[mid] < search)
                        return BSearchIndex(min, mid - 1, search);
                    else if (AnglePoints[mid] > search)
                        return BSearchIndex(mid + 1, max, search);
                    else
                        return mid;
                }
            }

        }

        public void Add(MyPoint insertionPoint)
        {
            if (Points.Contains(insertionPoint))
                return;

            Double angleFromAxis = SurfaceLine.AngleBetweenLineAndPoint(insertionPoint);

            // Right keeps points with X at or beyond the midpoint's X, Left keeps points at or
            // before it; a point exactly at the midpoint's X is accepted by either side.
            if (CurrentPosition == Position.Right)
                if (insertionPoint.X < SurfaceLine.MidPoint.X)
                    return;
                else { }
            else
                if (insertionPoint.X > SurfaceLine.MidPoint.X)
                return;
            else { }

            //Common divide and confer algorithms to determine where to put in ordered list
            int index = 0;
            if (Points.Count == 0)
                index = 0;
            else
                index = BSearchIndex(0, Points.Count, angleFromAxis);

            // The search can stop one slot early, so an index whose angle still belongs before the
            // new one is moved on by one. An index equal to Count already means append.
            if (index >= 0 && index < AnglePoints.Count)
                if (CurrentPosition == Position.Left)
                {
                    if (AnglePoints[index] < angleFromAxis)
                        index++;
                }
                else
                {
                    if (AnglePoints[index] > angleFromAxis)
                        index++;
                }

            // Both lists are inserted at the same index to keep them parallel.
            Points.Insert(index, insertionPoint);
            AnglePoints.Insert(index, angleFromAxis);
        }

        public void Remove(MyPoint point)
        {
            // Matching uses MyPoint's == operator; a point that is not found is ignored.
            int index = Points.FindIndex(x => x == point);

            if (index == -1) return;

            Points.RemoveAt(index);
            AnglePoints.RemoveAt(index);
        }

        public void Clear()
        {
            Points.Clear();
            AnglePoints.Clear();
        }

        public MyPoint this[int index]
        {
            get { return Points[index]; }
        }

        public bool Contains(MyPoint checkPoint)
        {
            if (Points.Contains(checkPoint))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the first point whose own bounds test matches checkPoint, or null.
        /// </summary>
        public MyPoint CheckBounds(MyPoint checkPoint)
        {
            foreach (MyPoint p in Points)
            {
                if (p.CheckBounds(checkPoint))
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Returns EmptyPoint when the list is empty; on ties the earlier point wins because the
        /// comparison is strict.
        /// </summary>
        public MyPoint NearestDistance(MyPoint chkPoint)
        {
            Double MinDistance = Double.MaxValue;
            MyPoint NearestPoint = MyPoint.EmptyPoint;

            foreach (MyPoint p in Points)
            {
                Double tmpVal = MyPoint.DistanceBetween(p, chkPoint);
                if (tmpVal < MinDistance)
                {
                    MinDistance = tmpVal;
                    NearestPoint = p;
                }
            }
            return NearestPoint;
        }

        public void Trim(MyLine line)
        {
            // Points are collected first and removed afterwards, because removing inside the
            // foreach would change the list while it is being enumerated.
            List<MyPoint> pointsToBeRemoved = new List<MyPoint>();
            foreach (MyPoint p in Points)
            {
                // Keeps only points strictly on the positive side of the line.
                if (line.PointPositionwrtLine(p) <= 0)
                    pointsToBeRemoved.Add(p);
            }
            foreach (MyPoint p in pointsToBeRemoved)
            {
                Remove(p);
            }
        }

        /// <summary>
        /// Enumerates the points in list order, so callers can walk a side with foreach.
        /// </summary>
        public IEnumerator<MyPoint> GetEnumerator()
        {
            return Points.GetEnumerator();
        }

        public int Count
        {
            get { return Points.Count; }
        }

    }
}
