/*
 * A line segment stored as two point slots that both start as MyPoint.EmptyPoint. Once neither
 * slot is empty the line counts as locked, and doCalculation recomputes midpoint, slope,
 * intercept, length and angle, reordering the slots so StartPoint has the smaller or equal X.
 * Points enter through the StartPoint and EndPoint setters, which also raise LockedEvent, or
 * through the internal AddPoint, ReplacePoint and RemovePoint, which do not. Later queries such as
 * XgivenY, isCloserTo and DistanceFromPoint read the stored deltas, slope and intercept, so they
 * reflect the last completed calculation.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;


namespace ContactAngleMeter.Data
{
    public class MyLine
    {
        /// <summary>
        /// Shared instance with both slots empty, so its Locked is false.
        /// </summary>
        public static MyLine EmptyLine = new MyLine();

        public delegate void LockedEventHandler(object sender, LockedEventArgs e);
        /// <summary>
        /// Raised after every StartPoint or EndPoint assignment, whether or not the locked state
        /// changed; AddPoint, ReplacePoint, RemovePoint and Clear do not raise it.
        /// </summary>
        public event LockedEventHandler LockedEvent;
        protected virtual void OnLocked()
        {
            if (LockedEvent != null)
            {
                LockedEvent(this, new LockedEventArgs(Locked));
            }
        }

        /// <summary>
        /// True only when neither slot equals MyPoint.EmptyPoint; a new line becomes locked once
        /// both ends have been set.
        /// </summary>
        public bool Locked
        {
            get
            {
                if (Line.Exists(pt => pt.Equals(MyPoint.EmptyPoint)))
                {
                    return false;
                }
                return true;
            }
        }
        public System.Drawing.Color myColor;
        public List<MyPoint> Line;
        public MyPoint MidPoint { get; private set; }

        double xDelta = 0.0;
        double yDelta = 0.0;

        double _angle;
        /// <summary>
        /// Reads as double.MinValue while unlocked; the setter keeps two decimals, so 26.5651 is
        /// stored as 26.57.
        /// </summary>
        public double Angle { 
            get
            {
                if (Locked)
                {
                    return _angle;
                }
                return double.MinValue;
            }
            private set
            {
                _angle = Math.Round(value, 2);
            }
        }
        public double Length { get; private set; }
        public double mSlope { get; private set; }
        public double bIntercept { get; private set; }
        public MyPoint StartPoint { 
            get
            {
                return Line.First();
            }
            set
            {
                // An empty slot is written directly because ReplacePoint ignores EmptyPoint as a
                // target; a filled slot goes through ReplacePoint.
                if (Line.First() == MyPoint.EmptyPoint)
                {
                    Line[0] = value;
                }
                else
                {
                    ReplacePoint(Line.First(), value);
                }
                if (Locked)
                {
                    doCalculation();
                }
                // Fires with the current Locked value, so on a fresh line the first assignment
                // reports false and the second true.
                OnLocked();
            }
        }
        public MyPoint EndPoint
        {
            get
            {
                return Line.Last();
            }
            set
            {
                if (Line.Last() == MyPoint.EmptyPoint)
                {
                    Line[1] = value;
                }
                else 
                {
                    ReplacePoint(Line.Last(), value);
                }
                if (Locked)
                {
                    doCalculation();
                }
                OnLocked();
            }
        }
        public MyLine()
        {
            Initialize();
        }
        /// <summary>
        /// The second assignment locks the line and runs the calculation, which may swap the ends:
        /// (5,1) then (2,3) leaves StartPoint at (2,3).
        /// </summary>
        public MyLine(MyPoint startPoint, MyPoint endPoint)
        {
            Initialize();
            StartPoint = startPoint;
            EndPoint = endPoint;
        }
        /// <summary>
        /// Builds a new two-slot list and restores the default tangent direction, so anyone holding
        /// the previous Line list no longer sees this line's points.
        /// </summary>
        public void Initialize()
        {
            TangentDirection = AngleDirection.Top2Bottom | AngleDirection.Right2Left;
            Line = new List<MyPoint>();
            Line.Add(MyPoint.EmptyPoint);
            Line.Add(MyPoint.EmptyPoint);
            Line.Capacity = 2;
        }
        /// <summary>
        /// Fills only the first empty slot; if both are filled the point is dropped without error.
        /// </summary>
        internal void AddPoint(MyPoint toAdd)
        {
            for (int i = 0; i < Line.Count; i++)
            {
                if (Line[i] == MyPoint.EmptyPoint)
                {
                    Line[i] = toAdd;
                    break;
                }
            }
            if (Locked)
            {
                doCalculation();
            }
            
        }
        /// <summary>
        /// The point must be present: a miss makes FindIndex return -1 and the indexer throw
        /// ArgumentOutOfRangeException. Derived values are not recomputed.
        /// </summary>
        internal void RemovePoint(MyPoint toRemove)
        {
            Line[Line.FindIndex(pt => pt.Equals(toRemove))] = MyPoint.EmptyPoint;
        }
        internal void ReplacePoint(MyPoint toRemove, MyPoint toReplace)
        {
            // Empty slots cannot be targeted here; they are filled by AddPoint or the setters'
            // direct write.
            if (toRemove == MyPoint.EmptyPoint)
                return;
            int index = Line.FindIndex(pt => pt.Equals(toRemove));
            if (index != -1)
            {
                Line[index] = toReplace;
            }
            if (Locked)
            {
                doCalculation();
            }
        }
        /// <summary>
        /// Example: ends (0,0) and (4,2) give xDelta 4, yDelta 2, slope 0.5, intercept 0 and
        /// midpoint (2,1). Slope must be set before the intercept, which reads it.
        /// </summary>
        private void doCalculation()
        {
            if (StartPoint.X > EndPoint.X)
            {
                Swap();
            }
            xDelta = EndPoint.X - StartPoint.X;
            yDelta = EndPoint.Y - StartPoint.Y;

            // Coincident ends leave every derived value from the previous calculation unchanged.
            if (xDelta == 0 && yDelta == 0)
            {
                Console.WriteLine("Cannot Create Line!");
                return;
            }
            // Integer division: ends at X 3 and 4 give a midpoint X of 3.
            this.MidPoint = new MyPoint((StartPoint.X + EndPoint.X) / 2, (StartPoint.Y + EndPoint.Y) / 2);
            CalculateSlope();
            CalculateIntercept();
            CalculateLength();
            AngleBetweenLineAndXaxis();
        }
        //CalculateSlope() should be called first.
        private void CalculateIntercept()
        {
            bIntercept = StartPoint.Y - mSlope * StartPoint.X;
        }
        private void CalculateSlope()
        {
            // A vertical line, with xDelta 0 and yDelta nonzero, gives an infinite slope under
            // double division.
            mSlope = yDelta / xDelta;
        }
        /// <summary>
        /// A horizontal line has slope 0, so this divides by zero and yields an infinite or NaN
        /// result.
        /// </summary>
        public double XgivenY(double Y)
        {
            return (Y - bIntercept) / mSlope;
        }
        public double YgivenX(double X)
        {
            return mSlope * X + bIntercept;
        }
        /// <summary>
        /// Returns the two points at the given distance either side along the slope, minus side
        /// first, truncated toward zero: (10,10), slope 0.75, distance 5 gives deltas 4 and 3, so
        /// (6,7) and (14,13).
        /// </summary>
        public static List<MyPoint> endPointAtDistance(MyPoint point, double slope, double distance)
        {
            List<MyPoint> retList = new List<MyPoint>();

            int x1 = point.X;
            int y1 = point.Y;
            double r = distance;
            double m = slope;

            double deltaX = r / Math.Sqrt(Math.Pow(m, 2) + 1);
            double deltaY = m * r / Math.Sqrt(Math.Pow(m, 2) + 1);

            retList.Add(new MyPoint((int)(-deltaX) + x1, (int)(-deltaY) + y1));
            retList.Add(new MyPoint((int)(deltaX) + x1, (int)(deltaY) + y1));

            return retList;
        }
        /// <summary>
        /// Cross-multiplied collinearity test on the infinite line, not the segment; identical line
        /// points make both products zero and always return true.
        /// </summary>
        public static bool PointOnLine(Point LinePoint1, Point LinePoint2, Point testPoint)
        {
            int gradient = (LinePoint1.Y - LinePoint2.Y) * (LinePoint1.X - testPoint.X);
            int gradient2 = (LinePoint1.Y - testPoint.Y) * (LinePoint1.X - LinePoint2.X);

            return (gradient == gradient2);
        }
        /// <summary>
        /// Swaps in place without raising LockedEvent; keeps StartPoint at the smaller X.
        /// </summary>
        private void Swap()
        {
            MyPoint temp = Line[0];
            Line[0] = Line[1];
            Line[1] = temp;
        }

        private void CalculateLength()
        {
            Length = MyPoint.DistanceBetween(StartPoint, EndPoint);
        }
        [Flags]
        public enum AngleDirection
        {
            Top2Bottom = (1 << 0),
            Bottom2Top = (1 << 1),
            Right2Left = (1 << 2),
            Left2Right = (1 << 3)
        }
        public AngleDirection TangentDirection { get; set; }
        /// <summary>
        /// Only Bottom2Top and Left2Right are tested, so Top2Bottom and Right2Left just mean those
        /// flags are absent. With defaults and ends (0,0)-(4,2), y is -2 and x is 4, so Atan2 gives
        /// about -0.4636 before scaling by UtilityClass.Rad2Deg.
        /// </summary>
        private void AngleBetweenLineAndXaxis()
        {
            int x, y;
            if ((TangentDirection & AngleDirection.Bottom2Top) == AngleDirection.Bottom2Top)
            {
                y = EndPoint.Y - StartPoint.Y;
            }
            else
            {
                y = StartPoint.Y - EndPoint.Y;
            }
            if ((TangentDirection & AngleDirection.Left2Right) == AngleDirection.Left2Right)
            {
                x = StartPoint.X - EndPoint.X;
            }
            else
            {
                x = EndPoint.X - StartPoint.X;
            }
            Angle = Math.Atan2(y,x) * UtilityClass.Rad2Deg;
        }
        /// <summary>
        /// Dot product over the product of lengths, then Acos, giving 0 to 180 degrees; directions
        /// (1,0) and (0,1) give 90. A zero-length line makes this 0/0, so NaN.
        /// </summary>
        public static double AngleBetweenLines(MyLine Line1, MyLine Line2)
        {
            double lineAX, lineAY, lineBX, lineBY;

            lineAX = Line1.EndPoint.X - Line1.StartPoint.X;
            lineAY = Line1.EndPoint.Y - Line1.StartPoint.Y;

            lineBX = Line2.EndPoint.X - Line2.StartPoint.X;
            lineBY = Line2.EndPoint.Y - Line2.StartPoint.Y;

            double cosValue =  (lineAX * lineBX + lineAY * lineBY)/(Math.Sqrt(lineAX * lineAX + lineAY * lineAY) * Math.Sqrt(lineBX * lineBX + lineBY * lineBY));
            double angle =  (Math.Acos(cosValue) * 180 / Math.PI);

            return angle;
        }
        /// <summary>
        /// Angle at MidPoint between the start-to-midpoint vector and the pt-to-midpoint vector; it
        /// uses MidPoint, so it depends on a completed calculation.
        /// </summary>
        public double AngleBetweenLineAndPoint(Point pt)
        {
            double lineAX = MidPoint.X - StartPoint.X;            
            double lineAY = MidPoint.Y - StartPoint.Y;

            double lineBX = MidPoint.X - pt.X;
            double lineBY = MidPoint.Y - pt.Y;

            double cosValue = (lineAX * lineBX + lineAY * lineBY) / (Math.Sqrt(lineAX * lineAX + lineAY * lineAY) * Math.Sqrt(lineBX * lineBX + lineBY * lineBY));
            double angle = (Math.Acos(cosValue) * 180 / Math.PI);

            return angle;
        }
        /// <summary>
        /// Projection parameter of pt3 onto the segment: below 0 lies before StartPoint, above 1
        /// beyond EndPoint. For (0,0)-(10,0) and pt3 (4,3) it is 40/100 = 0.4.
        /// </summary>
        public double isCloserTo(MyPoint pt3)
        {
            return (((pt3.X - StartPoint.X) * xDelta + (pt3.Y - StartPoint.Y) * yDelta) / (xDelta * xDelta + yDelta * yDelta));
        }
        /// <summary>
        /// Clamps the projection to the segment, so distance is measured to the nearest end or to
        /// the foot point; the previous example measures from (4,0).
        /// </summary>
        public double DistanceFromPoint(MyPoint pt3)
        {
            double u = isCloserTo(pt3);
            MyPoint pt;
            if (u < 0)
                pt = StartPoint;
            else if (u > 1)
                pt = EndPoint;
            else
                pt = new MyPoint((int)(StartPoint.X + u * xDelta), (int)(StartPoint.Y + u * yDelta));
            return MyPoint.DistanceBetween(pt, pt3);
        }
        /// <summary>
        /// Cross product: zero for collinear points, opposite signs on opposite sides; (0,0)-(10,0)
        /// with (0,5) gives 50.
        /// </summary>
        public int PointPositionwrtLine(MyPoint pt)
        {
            Point A = this.StartPoint;
            Point B = this.EndPoint;
            return ((B.X - A.X) * (pt.Y - A.Y) - (B.Y - A.Y) * (pt.X - A.X));
        }
        public int PointPositionwrtLine(Point pt)
        {
            Point A = this.StartPoint;
            Point B = this.EndPoint;
            return ((B.X - A.X) * (pt.Y - A.Y) - (B.Y - A.Y) * (pt.X - A.X));
        }
        /// <summary>
        /// Initialize also resets TangentDirection to its default; no LockedEvent is raised.
        /// </summary>
        internal void Clear()
        {
            this.Initialize();
            this.MidPoint = MyPoint.EmptyPoint;
            this.xDelta = 0;
            this.yDelta = 0;
            this.Length = 0;
            this.Angle = 0;
            this.mSlope = 0;
        }
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            foreach (MyPoint pt in Line)
                sb.Append("\tX:" + pt.X + " , Y:" + pt.Y);
            // Uses _angle rather than Angle, so the stored value prints even while unlocked.
            sb.Append("\n y = " + mSlope + " * x + " + bIntercept + " : Angle= " + _angle);
            return sb.ToString();
        }
        public void OnPaint(PaintEventArgs e)
        {

        }

        /// <summary>
        /// Twice the shoelace triangle area over the base length gives the distance to the infinite
        /// line: (0,0)-(4,0) and (1,3) give area 6, base 4, height 3.
        /// </summary>
        public double PerpendicularDistanceFromLine(MyPoint Point)
        {
            double area = Math.Abs(.5 * (StartPoint.X * EndPoint.Y + EndPoint.X * Point.Y + Point.X * StartPoint.Y - EndPoint.X * StartPoint.Y - Point.X * EndPoint.Y - StartPoint.X * Point.Y));
            double bottom = Math.Sqrt(Math.Pow(StartPoint.X - EndPoint.X, 2) + Math.Pow(StartPoint.Y - EndPoint.Y, 2));

            double height = area / bottom * 2;
            return height;
        }
    }
}
