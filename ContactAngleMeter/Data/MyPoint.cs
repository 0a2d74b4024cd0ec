using System;
using System.Drawing;

namespace ContactAngleMeter.Data
{
    /// <summary>
    /// MyPoint class to make Comparisons between two Points based on their
    /// X and Y Co-ordinates.
    /// </summary>
    public class MyPoint : IComparable
    {
        #region Instance variables

        //4 Sides of the Point
        private Point _point;

        /// <summary>
        /// Inclusive hit-test edges two pixels either side of the centre, kept in step with the
        /// point by UpdatePoint.
        /// </summary>
        private int UpperY;
        private int LeftX;
        private int DownY;
        private int RightX;

        /// <summary>
        /// A public field rather than a property, so UpdatePoint can set its members in place. For
        /// centre (10, 20) it is X=8, Y=18, 4 by 4, covering x 8..11.
        /// </summary>
        public Rectangle BoundingRectangle;

        #endregion

        #region Properties

        public Point CenterPoint
        {
            get
            {
                return _point;
            }
            private set
            {
                _point = value;
            }
        }

        /// <summary>
        /// Setting X or Y moves the bounding rectangle and the hit-test edges with it.
        /// </summary>
        public int X
        {
            get
            {
                return _point.X;
            }
            set
            {
                _point.X = value;
                UpdatePoint(); // well updates Rectangle
            }
        }

        public int Y
        {
            get
            {
                return _point.Y;
            }
            set
            {
                _point.Y = value;
                UpdatePoint(); // well updates Rectangle
            }
        }

        #endregion

        #region Implicit Operators
        /// <summary>
        /// Returns the rectangle with Atleast 3, 3 Pixels for point
        /// </summary>
        /// <param name="pt">MyPoint</param>
        /// <returns>Rectangle</returns>
        public static implicit operator System.Drawing.Rectangle(MyPoint pt)
        {
            return pt.BoundingRectangle;
        }

        /// <summary>
        /// To get Point as Point
        /// </summary>
        /// <param name="pt">MyPoint</param>
        /// <returns>Point</returns>
        public static implicit operator System.Drawing.Point(MyPoint pt)
        {
            return pt.CenterPoint;
        }

        /// <summary>
        /// Converting a null MyPoint to string throws NullReferenceException.
        /// </summary>
        public static implicit operator string(MyPoint x)
        {
            return x.ToString();
        }

        #endregion
        #region Constants

        private readonly int BOUNDINGBOXSIZE = 2;

        #endregion

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="ptX">X Axis value</param>
        /// <param name="ptY">Y Axis value</param>
        public MyPoint(int ptX, int ptY)
        {
            // The rectangle starts empty so that UpdatePoint builds it from the new centre.
            _point = new Point(ptX, ptY);
            BoundingRectangle = Rectangle.Empty;

            UpdatePoint();
        }

        /// <summary>
        /// CTor: Making Point from an Existing Point
        /// </summary>
        /// <param name="pt">Origin pt</param>
        public MyPoint(Point pt) : this(pt.X, pt.Y)
        {}

        /// <summary>
        /// the MyPoint as string X, Y
        /// </summary>
        /// <returns>"X=, Y=" String</returns>
        public override string ToString()
        {
            return "X=" + X + " Y=" + Y;
        }

        /// <summary>
        /// Returns Integer value representing a relation between this point and passed point
        /// </summary>
        /// <param name="obj">Point object</param>
        /// <returns>relation value. 0 = same, -1 = X is lesser,-1 = Y is lesser</returns>
        public int CompareTo(Object obj)
        {
            // Orders by X, then by Y, so (1, 9) sorts before (2, 0). Null or any other type throws
            // ArgumentException.
            if (obj is MyPoint)
            {
                MyPoint pt = (MyPoint)obj;

                int retVal = this.X.CompareTo(pt.X);

                if (retVal == 0)
                    return this.Y.CompareTo(pt.Y);
                else
                    return retVal;
            }
            else
                throw new ArgumentException("Object Passed to the function not a Point.");
        }

        /// <summary>
        /// To updated underlying Rectangle when a change in point is happened
        /// </summary>
        private void UpdatePoint()
        {
            LeftX = X - BOUNDINGBOXSIZE;
            RightX = X + BOUNDINGBOXSIZE;
            UpperY = Y - BOUNDINGBOXSIZE;
            DownY = Y + BOUNDINGBOXSIZE;

            if (BoundingRectangle == Rectangle.Empty)
            {
                BoundingRectangle = new Rectangle(
                    X - BOUNDINGBOXSIZE,
                    Y - BOUNDINGBOXSIZE,
                    BOUNDINGBOXSIZE + BOUNDINGBOXSIZE,
                    BOUNDINGBOXSIZE + BOUNDINGBOXSIZE);
            }
            else
            {
                BoundingRectangle.X = X - BOUNDINGBOXSIZE;
                BoundingRectangle.Y = Y - BOUNDINGBOXSIZE;
                BoundingRectangle.Width = BOUNDINGBOXSIZE + BOUNDINGBOXSIZE;
                BoundingRectangle.Height = BOUNDINGBOXSIZE + BOUNDINGBOXSIZE;
            }
        }
               
        /// <summary>
        /// To check if the passed point is on this point
        /// </summary>
        /// <param name="chkPt">Point that is to be checked</param>
        /// <returns>if Passed point is on this (formed BoundingBox) then true</returns>
        public bool CheckBounds(Point chkPt)
        {
            // Both edges are inclusive, so the hit area is 5 by 5 pixels: centre (10, 20) accepts
            // x 8..12 and y 18..22.
            if ((chkPt.X >= LeftX) && (chkPt.X <= RightX))
            {
                if ((chkPt.Y >= UpperY) && (chkPt.Y <= DownY))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shortest Distance between two points
        /// </summary>
        /// <param name="pt1">MyPoint</param>
        /// <param name="pt2">MyPoint</param>
        /// <returns>Actual Distance</returns>
        public static double DistanceBetween(MyPoint pt1, MyPoint pt2)
        {
            // Each difference is squared as a double, so large coordinates do not overflow int
            // when squared. For example, (0, 0) to (3, 4) gives 5.
            return System.Math.Sqrt((double)(pt2.Y - pt1.Y) * (double)(pt2.Y - pt1.Y) + (double)(pt2.X - pt1.X) * (double)(pt2.X - pt1.X));
        }

        /// <summary>
        /// Shortest Distance between two points
        /// </summary>
        /// <param name="pt1">Point</param>
        /// <param name="pt2">Point</param>
        /// <returns>Actual Distance</returns>
        public static double DistanceBetween(Point pt1, Point pt2)
        {
            return System.Math.Sqrt((double)(pt2.Y - pt1.Y) * (double)(pt2.Y - pt1.Y) + (double)(pt2.X - pt1.X) * (double)(pt2.X - pt1.X));
        }

        /// <summary>
        /// Provide FR - The Inherited Class <see cref="System.Object.Equals(object)" /> method
        /// </summary>
        /// <param name="obj"><see cref="System.Object"/> to test</param>
        /// <returns>returns true if inputs are euqal</returns>
        public override bool Equals(Object obj)
        {
            MyPoint pt = obj as MyPoint;
            // Equality uses only the centre coordinates, since the rectangle follows from them.
            return (pt != null) && (pt.X == X) && (pt.Y == Y);
        }

        /// <summary>
        /// Provide FR - The Inherited Class <see cref="System.Object.GetHashCode" /> method
        /// </summary>
        /// <returns>Hash Code</returns>
        public override int GetHashCode()
        {
            // Equal points give equal hashes; swapped coordinates also collide, as with (1, 2) and
            // (2, 1).
            return (X ^ Y);
        }

        /// <summary>
        /// Instance of Empty Point
        /// </summary>
        public static MyPoint EmptyPoint = new MyPoint(-1, -1);
    }
}
