using System;
using System.Drawing;
using ContactAngleMeter;
using ContactAngleMeter.Data;

namespace ContactAngleMeter.Data
{
    /// <summary>
    /// Drop Shape
    /// </summary>
    public class DropShape : IDisposable
    {
        /// <summary>
        /// Left part of drop shape
        /// </summary>
        public SortedPointsList LeftPart;
        /// <summary>
        ///  right part Of drop shape
        /// </summary>
        public SortedPointsList RightPart;
        /// <summary>
        /// Left Tangent of drop shape left Part
        /// </summary>
        public MyLine LeftTangent;
        /// <summary>
        /// Right Tangent of RightPart
        /// </summary>
        public MyLine RightTangent;
        /// <summary>
        /// Surface line to drop shape sorting
        /// </summary>
        private MyLine SurfaceLine;
        /// <summary>
        /// Constructor to Drop Shape
        /// </summary>
        /// <param name="sl">Surface line</param>
        public DropShape(MyLine sl)
        {
            this.SurfaceLine = sl;
            // Subscribes to the surface line's lock event; Dispose unsubscribes.
            SurfaceLine.LockedEvent += new MyLine.LockedEventHandler(sl_LockedEvent);
            this.LeftPart = new SortedPointsList(SurfaceLine, Position.Left);
            this.RightPart = new SortedPointsList(SurfaceLine, Position.Right);
            this.LeftTangent = MyLine.EmptyLine;
            this.RightTangent = MyLine.EmptyLine;
            // Runs after LeftPart and RightPart are created, so both parts start empty and both
            // tangents are cleared before first use.
            this.ClearParts();
        }
        /// <summary>
        /// event handler when surface line is locked
        /// </summary>
        /// <param name="sender"> object that called the event</param>
        /// <param name="e"> parameter</param>
        private void sl_LockedEvent(object sender, LockedEventArgs e)
        {
        }

        /// <summary>
        /// Dispose drop shape
        /// </summary>
        public void Dispose()
        {
            // Clears the parts and sets them to null. After Dispose, Paint and the point methods
            // will throw on the null parts.
            if (LeftPart != null)
            {
                this.LeftPart.Clear();
                this.LeftPart = null;
            }
            if (RightPart != null)
            {
                this.RightPart.Clear();
                this.RightPart = null;
            }
            SurfaceLine.LockedEvent -= new MyLine.LockedEventHandler(sl_LockedEvent);
        }

        /// <summary>
        /// Paint the drop shapes and tangents
        /// </summary>
        /// <param name="g">grapgics to draw on</param>
        public void Paint(Graphics g)
        {
            // A tangent is drawn only when it is set and locked, so unlocked tangents stay hidden
            // while the user edits the outline.
            if (this.LeftTangent != MyLine.EmptyLine && this.LeftTangent.Locked)
            {
                using (Pen p = new Pen(ContactAngleMeter.Properties.Settings.Default.LeftTangentColor))
                {
                    g.DrawLine(p, new System.Drawing.Point(LeftTangent.StartPoint.X, LeftTangent.StartPoint.Y),
                        new System.Drawing.Point(LeftTangent.EndPoint.X, LeftTangent.EndPoint.Y));
                }
            }
            if (this.RightTangent != MyLine.EmptyLine && this.RightTangent.Locked)
            {
                using (Pen p = new Pen(ContactAngleMeter.Properties.Settings.Default.RightTangentColor))
                {
                    g.DrawLine(p, new System.Drawing.Point(RightTangent.StartPoint.X, RightTangent.StartPoint.Y),
                       new System.Drawing.Point(RightTangent.EndPoint.X, RightTangent.EndPoint.Y));
                }
            }
            // Outline points are painted after the tangents so that they stay visible on top of
            // the lines.
            LeftPart.Paint(g);
            RightPart.Paint(g);
        }

        /// <summary>
        /// Replaces point
        /// </summary>
        /// <param name="selectedPoint">old point</param>
        /// <param name="backtrackMousePoint">new point</param>
        internal void ReplacePoint(MyPoint selectedPoint, MyPoint backtrackMousePoint)
        {
            // Removing before adding lets the moved point be sorted into the side that matches its
            // new X, so a point dragged across the midpoint changes sides.
            RemovePoint(selectedPoint);
            AddPoint(backtrackMousePoint);
        }

        /// <summary>
        /// Add point to the drop shape
        /// </summary>
        /// <param name="newPoint">point to be added</param>
        public void AddPoint(MyPoint newPoint)
        {
            // Points on the positive side of the surface line are dropped silently, so the outline
            // only keeps points on the drop side of the baseline.
            if (SurfaceLine.PointPositionwrtLine(newPoint) > 0)
                return;
            // The side is chosen by the X of the surface line's midpoint. A point exactly at the
            // midpoint X goes to the right part.
            if (SurfaceLine.MidPoint.X > newPoint.X)
                LeftPart.Add(newPoint);
            else
                RightPart.Add(newPoint);
        }

        /// <summary>
        /// Rebuilds the spline
        /// </summary>
        public void SplineRebuild()
        {
            LeftPart.SplineRebuild();
            RightPart.SplineRebuild();
        }

        /// <summary>
        /// Fids the tangent
        /// </summary>
        public void FindTangent()
        {
            // Clears both tangents first so that a failed GetTangent cannot leave an older tangent
            // in place.
            ClearTangents();
            LeftTangent = LeftPart.GetTangent();
            RightTangent = RightPart.GetTangent();
        }

        /// <summary>
        /// Queries the teh point position
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public QueryResult QueryPointPosition(MyPoint pt)
        {
            QueryResult result = new QueryResult();
            {
                result.pos = Position.None;
                result.Pt = MyPoint.EmptyPoint;
            }
            MyPoint nearestLeft = LeftPart.NearestDistance(pt);
            MyPoint nearestRight = RightPart.NearestDistance(pt);
            // If either side has no nearest point, the result is None and EmptyPoint, even when
            // the other side has a match.
            if (nearestLeft == MyPoint.EmptyPoint || nearestRight == MyPoint.EmptyPoint)
                return result;
            // On equal distance the right side wins.
            if (MyPoint.DistanceBetween(nearestLeft, pt) < MyPoint.DistanceBetween(nearestRight, pt))
            {
                result.pos = Position.Left;
                result.Pt = nearestLeft;
            }
            else
            {
                result.pos = Position.Right;
                result.Pt = nearestRight;
            }
            return result;
        }

        public void RemovePoint(MyPoint point)
        {

            if (LeftPart.Contains(point))
                LeftPart.Remove(point);
            else if (RightPart.Contains(point))
                RightPart.Remove(point);

        }

        /// <summary>
        /// Hit test for editing: returns the outline point whose bounding box overlaps that of ep,
        /// or EmptyPoint. When both sides have points, only the single nearest point is tested.
        /// </summary>
        public MyPoint CheckPoint(MyPoint ep)
        {
            if (LeftPart.Count > 0 && RightPart.Count > 0)
            {
                QueryResult result = QueryPointPosition(ep);
                if (result.Pt.BoundingRectangle.IntersectsWith(ep.BoundingRectangle))
                    return result.Pt;
            }
            else
            {
                if (LeftPart.Count > 0)
                {
                    foreach (MyPoint l in LeftPart)
                        if (l.BoundingRectangle.IntersectsWith(ep.BoundingRectangle))
                            return l;
                }
                else if
                    (RightPart.Count > 0)
                {
                    foreach (MyPoint r in RightPart)
                        if (r.BoundingRectangle.IntersectsWith(ep.BoundingRectangle))
                            return r;
                }
            }
            return MyPoint.EmptyPoint;
        }
        /// <summary>
        /// Clear ALl teh points
        /// </summary>
        public void ClearParts()
        {
            if (LeftPart != null)
                LeftPart.Clear();
            if (RightPart != null)
                RightPart.Clear();
            ClearTangents();

        }

        private void ClearTangents()
        {
            // Clears tangents in place when they exist, and creates new lines only when they are
            // null, so shared references such as EmptyLine are cleared rather than replaced.
            if (LeftTangent != null)
                LeftTangent.Clear();
            else
                LeftTangent = new MyLine();
            if (RightTangent != null)
                RightTangent.Clear();
            else
                RightTangent = new MyLine();
        }
    }
}
