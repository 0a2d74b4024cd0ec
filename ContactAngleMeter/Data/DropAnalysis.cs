/*
 * Finds the outline of a drop in an image and turns it into the left and right parts of a drop
 * shape. AutoDropShape runs the steps in order: it analyses the needle and takes its image when a
 * needle is found, then finds the outer contours, walks them with the Reset/Next cursor and picks
 * one, simplifies it, and drops points above the needle end. The two sides are then refined with
 * an active-contour snake, closed with the surface-line end points and rebuilt as splines. The
 * contour cursor, the surface line and the drop shape are shared state that Paint and the tangent
 * step read afterwards. A separate static class sets up NLog with a network viewer target and a
 * debug-output target.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing.Drawing2D;
using ContactAngleMeter;
using ContactAngleMeter.Properties;

namespace ContactAngleMeter.Data
{
    public class DropAnalysis : IDisposable
    {
        #region delegates and events

        public delegate void ChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised only from FindSplineTangents. Dispose sets it to null, which removes all
        /// subscribers.
        /// </summary>
        public event ChangedEventHandler Changed;

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposing storage frees the memory behind AllContours, so contours must not be used
        /// after Dispose.
        /// </summary>
        public void Dispose()
        {
            if (Changed != null)
            {
                Changed = null;
            }
            if (storage != null)
            {
                storage.Dispose();
                storage = null;
            }
            if (DropImage != null)
            {
                DropImage.Dispose();
                DropImage = null;
            }
            if (WorkingDropShape != null)
            {
                WorkingDropShape.ClearParts();
                WorkingDropShape = null;
            }
        }

        #endregion

        #region Global Variables
        /// <summary>
        /// Holds the processed image that contours are searched in and the unprocessed image that
        /// the snake runs on.
        /// </summary>
        public ImageProcessing DropImage;
        public NeedleClass needle;
        public DropShape WorkingDropShape;
        public MyLine SurfaceLine;
        public System.Collections.Generic.List<Rectangle> ExcludedRegionList;
        // Below variable are used in auto detection mode.
        private Emgu.CV.MemStorage storage;
        /// <summary>
        /// A child of storage that owns the memory of the current AllContours. ProcessDrop disposes
        /// it and creates a new one before each search.
        /// </summary>
        private Emgu.CV.MemStorage contourStorage;
        public Emgu.CV.Contour<System.Drawing.Point> AllContours;
        /// <summary>
        /// Cursor into the sibling list of AllContours. Next and Previous move it, and Reset moves
        /// it back to the first contour.
        /// </summary>
        private Emgu.CV.Contour<System.Drawing.Point> _currentContour;

        #endregion

        #region User Methods

        /// <summary>
        /// Rotation changes where the needle sits in the image, so the needle is analysed again
        /// after the image is rotated.
        /// </summary>
        public void RotateImage()
        {
            DropImage.RotateImage(SurfaceLine);
            needle.AnalyzeNeedle();
        }

        public void ClearDropPoints()
        {
            WorkingDropShape.ClearParts();
        }

        public void ClearLinePoints()
        {
            SurfaceLine.Clear();
        }
        #endregion
        #region Methods

        public DropAnalysis(ImageProcessing image)
        {
            this.DropImage = image;
            SurfaceLine = new MyLine();
            WorkingDropShape = new DropShape(SurfaceLine);
            // The needle analyser works on the same ImageProcessing instance as the drop, so it
            // sees rotations done through DropImage.
            needle = new NeedleClass(image);
            storage = new MemStorage();
            ExcludedRegionList = new List<Rectangle>();
        }

        public void SetSurfaceLine(MyLine line)
        {
            SurfaceLine = line;
        }

        public void SetSurfaceLine(MyPoint p1, MyPoint p2)
        {
            SetSurfaceLine(new MyLine(p1, p2));
        }

        public void SetSurfaceLine(Point p1, Point p2)
        {
            SetSurfaceLine(new MyPoint(p1), new MyPoint(p2));
        }

        /// <summary>
        /// Automatically finds the water drop contour.
        /// </summary>
        public void AutoDropShape()
        {
            // When a needle is found, its analysed image replaces the processed image, so the
            // contour search runs on that image and not on the earlier one.
            needle.AnalyzeNeedle();
            if (needle.HasNeedle())
            {
                DropImage.ProcessedImage = needle.AnalyzedImage;
            }

            ProcessDrop();

            double maxP = (-1);
            double maxA = (-1);
            Emgu.CV.Contour<System.Drawing.Point> longest_contour = null;
            Emgu.CV.Contour<System.Drawing.Point> max_contour = null;
            Emgu.CV.Contour<System.Drawing.Point> min_contour = null;
            Emgu.CV.Contour<System.Drawing.Point> chosen_contour = null;

            // ProcessDrop replaced AllContours, so the cursor must move back to the first new
            // contour. If the search found nothing, CurrentContour is null and the drop shape is
            // left unchanged.
            Reset();
            if (CurrentContour == null)
            {
                return;
            }

            // Find the maximum perimeter and area contour. The DropShape is in general above the axis line (line separating surface and drop)
            double minLength = double.MaxValue;
            // Next moves the cursor as a side effect, so the loop visits every outer contour once
            // and stops when HNext runs out. The nearest, largest-area and longest contours are
            // each found over all contours.
            do
            {
                double tempLength = 0;
                foreach (MyPoint p in SurfaceLine.Line)
                {
                    // The unsigned distances to each surface-line point are summed. The contour
                    // with the smallest sum counts as the one lying nearest the baseline.
                    tempLength = tempLength + Math.Abs(CurrentContour.Distance((Point)p));
                }
                tempLength = Math.Abs(tempLength);
                // Each test uses strict comparison, so when two contours tie, the first one
                // visited is kept.
                if (tempLength < minLength)
                {
                    minLength = tempLength;
                    min_contour = CurrentContour;
                }
                if (maxA < CurrentContour.Area)
                {
                    maxA = CurrentContour.Area;
                    max_contour = CurrentContour;
                }
                if (maxP < CurrentContour.Perimeter)
                {
                    maxP = CurrentContour.Perimeter;
                    longest_contour = CurrentContour;
                }
            }
            while (Next != null);

            // Find matching contour from the three contours obtained by diff techniques
            if (min_contour != max_contour || min_contour != longest_contour)
            {
                if (longest_contour == max_contour) // The area has been evaluated such that the area of surface does not increase as per the phase of profile evolution.
                {
                    chosen_contour = max_contour;
                }
                else
                {
                    chosen_contour = min_contour;
                }
            }
            else
            {
                chosen_contour = max_contour;
            }

            List<Point> dropContour = UtilityClass.ContourToListConversion(chosen_contour);

                if (dropContour.Count == 0)
                {
                    return;
                }
            else
            {
                // Simplifies the outline with a tolerance of 0.5, which removes the many
                // near-collinear points that the contour search returns.
                dropContour = UtilityClass.DouglasPeuckerReduction(dropContour, 0.5);
            }


                // Earlier points are removed first, so the shape holds only the outline found in
                // this run.
                WorkingDropShape.ClearParts();
                foreach (Point p in dropContour)
                {
                    // It was observed that sometimes Needle points are also added
                    // Following code merges all points as left or right  part (sometimes inconsistency).
                    if (needle.HasNeedle())
                    {
                        // Image Y grows downward, so points with Y smaller than the needle end lie
                        // above it and are skipped.
                        if (p.Y < needle.GetNeedleEndPosition())
                            continue;
                    }

                    WorkingDropShape.AddPoint(new MyPoint(p));
                }

                // The snake and the closing points are only used when the points went into both
                // sides. The splines are rebuilt in either case.
                if (WorkingDropShape.LeftPart.Count > 0 && WorkingDropShape.RightPart.Count > 0)
                {
                   Snake();

                    // These are added to form a closed drop contour
                    WorkingDropShape.AddPoint(SurfaceLine.StartPoint);
                    WorkingDropShape.AddPoint(SurfaceLine.EndPoint);
                }
                WorkingDropShape.SplineRebuild();

        }

        /// <summary>
        /// Only to get min max points of x axis part.
        /// </summary>
        private MajorPoints GetMajorPoints(List<Point> Points)
        {
            // Keeps only the points for which PointPositionwrtLine returns 0. The extreme X values
            // are taken from these points alone.
            List<MyPoint> tempPoints = new List<MyPoint>();
            foreach (Point p in Points)
            {
                if (SurfaceLine.PointPositionwrtLine(p) != 0)
                {
                    continue;
                }
                tempPoints.Add(new MyPoint(p));
            }
            int minX = Int32.MaxValue;
            int maxX = Int32.MinValue;
            MyPoint leftMajorPoint = MyPoint.EmptyPoint;
            MyPoint rightMajorPoint = MyPoint.EmptyPoint;
            foreach (MyPoint p in tempPoints)
            {
                if (p.X < minX)
                {
                    minX = p.X;
                    leftMajorPoint = p;
                }
                if (p.X > maxX)
                {
                    maxX = p.X;
                    rightMajorPoint = p;
                }
            }
            MajorPoints mP;
            mP.LeftPoint = MyPoint.EmptyPoint;
            mP.RightPoint = MyPoint.EmptyPoint;

            // If no point passed the filter, or only one did, the left and right candidates are
            // the same point, and both results stay empty.
            if (leftMajorPoint != rightMajorPoint)
            {
                mP.LeftPoint = leftMajorPoint;
                mP.RightPoint = rightMajorPoint;
            }
            return mP;
        }

        /// <summary>
        /// The leftmost and rightmost filtered points. Both are MyPoint.EmptyPoint when no distinct
        /// pair exists.
        /// </summary>
        public struct MajorPoints
        {
            public MyPoint LeftPoint;
            public MyPoint RightPoint;
        }

        private void ProcessDrop()
        {
            // With RETR_EXTERNAL only outer contours are returned. Their memory comes from a child
            // of storage, which is disposed when the next search replaces these contours.
            if (contourStorage != null)
                contourStorage.Dispose();
            contourStorage = this.storage.CreateChildMemStorage();
            // CHAIN_APPROX_SIMPLE compresses straight runs of the outline to their end points, so
            // the contours hold fewer points than the pixel boundary.
            AllContours = DropImage.ProcessedImage.FindContours(Emgu.CV.CvEnum.CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE,
                Emgu.CV.CvEnum.RETR_TYPE.CV_RETR_EXTERNAL, contourStorage);
        }


        /// <summary>
        /// Moves back to the first of all contours.
        /// </summary>
        public void Reset()
        {
            _currentContour = AllContours;
        }

        public Emgu.CV.Contour<System.Drawing.Point> CurrentContour
        {
            get { return _currentContour; }
        }

        /// <summary>
        /// Reading this property moves the cursor. After the last contour it returns null. The next
        /// read after that starts again at the first contour, so reading it repeatedly cycles
        /// through the list.
        /// </summary>
        public Emgu.CV.Contour<System.Drawing.Point> Next
        {
            get
            {
                if (_currentContour != null)
                {
                    _currentContour = _currentContour.HNext;
                }
                else
                {
                    _currentContour = AllContours;
                }
                return _currentContour;
            }
        }

        /// <summary>
        /// Mirrors Next, but follows HPrev. From a null cursor it also starts again at the first
        /// contour, not at the last.
        /// </summary>
        public Emgu.CV.Contour<System.Drawing.Point> Previous
        {
            get
            {
                if (_currentContour != null)
                {
                    _currentContour = _currentContour.HPrev;
                }
                else
                {
                    _currentContour = AllContours;
                }
                return _currentContour;
            }
        }

        public void Rebuild()
        {
            WorkingDropShape.SplineRebuild();
        }

        public void GetNextContour()
        {
        }

        public void Paint(Graphics g, bool _dragging)
        {
            // The pen is created from the current colour setting on every paint and disposed when
            // the block ends.
            using (Pen linepen = new Pen(Settings.Default.LineColor))
            {
                if (SurfaceLine.StartPoint != MyPoint.EmptyPoint)
                {
                    g.DrawRectangle(linepen, SurfaceLine.StartPoint);
                }
                if (SurfaceLine.EndPoint != MyPoint.EmptyPoint)
                {

                    g.DrawRectangle(linepen, SurfaceLine.EndPoint);
                }

                //base line mode
                if (SurfaceLine.Locked)
                {
                    // The baseline runs across the whole image width, from x 0 at the start
                    // point's Y to the image width at the end point's Y. This shows the tilt of
                    // the two points extended to the image edges.
                    g.DrawLine(linepen
                        , new Point(0, SurfaceLine.StartPoint.Y)
                        , new Point(DropImage.Width, SurfaceLine.EndPoint.Y));
                    // While dragging, only the extended line is drawn, without the segment between
                    // the picked points.
                    if (!_dragging)
                    {
                        g.DrawLine(linepen, SurfaceLine.StartPoint, SurfaceLine.EndPoint);
                    }
                }
            }

            WorkingDropShape.Paint(g);


        }
        internal void FindSplineTangents()
        {
            // Listeners are told only after the tangents are computed, so handlers read the new
            // values.
            WorkingDropShape.FindTangent();
            OnChanged();
        }

        /// <summary>
        /// Refines the left and right drop parts with the snake algorithm.
        /// </summary>
        public void Snake()
        {
            // The weights are passed through unchanged to the image Snake call for both sides. The
            // stopping criterion set up in SnakeAlgo stops after 100 iterations or once the change
            // falls below Eps, whichever comes first.
            float Alpha = 0.5f;
            float Beta = 0.5f;
            float Gamma = 5;
            float Eps = 0.00001f;
            int Iterations = 100;
            SnakeAlgo(Alpha, Beta, Gamma, Eps, Iterations, WorkingDropShape.LeftPart);
            SnakeAlgo(Alpha, Beta, Gamma, Eps, Iterations, WorkingDropShape.RightPart);
        }

        /// <summary>
        /// Runs the snake on a copy of the points held in an array, then replaces the contents of
        /// the list with the moved points. An empty list is returned unchanged.
        /// </summary>
        private void SnakeAlgo(float alpha, float beta, float gamma, float Eps, int Iterations, SortedPointsList points)
        {
            int numPoints = points.Count;

            if (numPoints < 1)
            {
                return;
            }

            using (MemStorage storage = new MemStorage())
            {
                System.Drawing.Point[] CurrentPoints = new System.Drawing.Point[numPoints];

                int i = 0;
                foreach (MyPoint p in points)
                {
                    CurrentPoints[i++] = p;
                }
                // A 3 by 3 search window, so each point can move at most one pixel in any
                // direction per iteration.
                Size win = new Size(3, 3);
                MCvTermCriteria criteria = new MCvTermCriteria();
                criteria.max_iter = Iterations;
                criteria.epsilon = Eps;
                criteria.type = Emgu.CV.CvEnum.TERMCRIT.CV_TERMCRIT_ITER | Emgu.CV.CvEnum.TERMCRIT.CV_TERMCRIT_EPS;

                // The snake runs on the unprocessed image, not on the image the contour was found
                // in.
                DropImage.UnProcessedImage.Snake(CurrentPoints, alpha, beta, gamma, win, criteria, true);

                // The list is cleared and refilled, not updated point by point, so it reorders the
                // moved points in the same way as any other Add.
                points.Clear();
                foreach (Point p in CurrentPoints)
                {
                    points.Add(new MyPoint(p));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The static constructor runs once, before the first use of Instance, and adds two trace-level
    /// targets that catch every logger to the NLog configuration that is already active.
    /// </summary>
    static class CALoggerClass
    {
        public static NLog.Logger Instance { get; private set; }

        static CALoggerClass()
        {
            // Sends events to a log viewer over UDP, without NLog's extra data.
            var target = new NLog.Targets.NLogViewerTarget
            {
                Name = "sentinal",
                Address = "udp://127.0.0.1:9999",
                IncludeNLogData = false
            };
            var rule = new NLog.Config.LoggingRule("*", NLog.LogLevel.Trace, target);
            NLog.LogManager.Configuration.AddTarget("sentinal", target);
            NLog.LogManager.Configuration.LoggingRules.Add(rule);

            // Writes each event to the debug output in log4j XML format, so a debugger or
            // debug-output viewer can show the same events.
            var outputTarget = new NLog.Targets.OutputDebugStringTarget
            {
                Name = "harvester",
                Layout = @"${log4jxmlevent:includeNLogData=false}"
            };

            var outputRule = new NLog.Config.LoggingRule("*", NLog.LogLevel.Trace, outputTarget);
            NLog.LogManager.Configuration.AddTarget("harvester", outputTarget);
            NLog.LogManager.Configuration.LoggingRules.Add(outputRule);

            // Loggers that already exist keep their old rules until this call applies the added
            // targets to them.
            NLog.LogManager.ReconfigExistingLoggers();

            Instance = NLog.LogManager.GetCurrentClassLogger();
        }
    }
}
