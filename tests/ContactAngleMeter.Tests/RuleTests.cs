/*
 * Runs xUnit tests that fix the expected behaviour of the geometry types, drop outline lists,
 * image processing, forms and camera resolution ordering. The static Rig helper builds the shared
 * fixtures: point lists from flat coordinate arrays, a level surface line at y 100, and 200x200
 * grey bitmaps drawn by a callback. The test classes share no state except the ProjectSettings
 * singleton, and that test removes its handler in finally. Form tests reach private fields and
 * click handlers by reflection, and use a WinForms timer to close the box that a click opens. The
 * file-name test works in a fresh temp directory and deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ContactAngleMeter.Data;
using ContactAngleMeter.UI;
using Emgu.CV;
using Emgu.CV.Structure;
using Renvadex.CaptureLib;
using Xunit;
using DataUtility = ContactAngleMeter.Data.UtilityClass;
using Dir = ContactAngleMeter.Data.MyLine.AngleDirection;

namespace ContactAngleMeter.Tests
{
    /// <summary>Builders: points from flat coordinate lists, the level surface line, synthetic pictures.</summary>
    internal static class Rig
    {
        /// <summary>
        /// Most angle cases use this flag combination. With segment (0,10)-(10,0), the tests expect
        /// 45 under Default, -45 when Bottom2Top replaces Top2Bottom, and 135 when Left2Right
        /// replaces Right2Left.
        /// </summary>
        public const Dir Default = Dir.Top2Bottom | Dir.Right2Left;

        /// <summary>
        /// Pairs consecutive entries, so {20,90,50,50} becomes (20,90),(50,50). Because Length/2
        /// rounds down, an odd trailing value is ignored.
        /// </summary>
        public static List<MyPoint> Pts(int[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new MyPoint(xy[2 * i], xy[2 * i + 1])).ToList();

        /// <summary>
        /// Horizontal line at y 100 across the whole picture width. In screen coordinates, points
        /// with smaller y lie above it.
        /// </summary>
        public static MyLine Surface() => new MyLine(new MyPoint(0, 100), new MyPoint(200, 100));

        /// <summary>
        /// The caller owns the returned 24-bit bitmap. draw runs after the grey fill on the same
        /// Graphics, which is disposed before return.
        /// </summary>
        public static Bitmap Picture(int background, Action<Graphics> draw)
        {
            var bmp = new Bitmap(200, 200, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(background, background, background));
                draw(g);
            }
            return bmp;
        }

        /// <summary>
        /// Emgu's Data array is indexed row first, so y comes before x. Channel 0 is the only
        /// channel of a Gray image.
        /// </summary>
        public static byte Px(Image<Gray, byte> img, int x, int y) => img.Data[y, x, 0];
    }

    public class GeometryRuleTests
    {
        [Theory]
        [InlineData(0, 10, 10, 0, Rig.Default, 45.0)]
        [InlineData(10, 0, 0, 10, Rig.Default, 45.0)]
        [InlineData(0, 0, 10, 10, Rig.Default, -45.0)]
        [InlineData(0, 0, 3, 1, Rig.Default, -18.43)]
        [InlineData(0, 10, 10, 0, Dir.Bottom2Top | Dir.Right2Left, -45.0)]
        [InlineData(0, 10, 10, 0, Dir.Top2Bottom | Dir.Left2Right, 135.0)]
        public void LineAngleIsScreenAngleOfLeftToRightSegmentRoundedToTwoDecimals(int x1, int y1, int x2, int y2, Dir dir, double expected)
        {
            var line = new MyLine { TangentDirection = dir };
            line.StartPoint = new MyPoint(x1, y1);
            line.EndPoint = new MyPoint(x2, y2);

            Assert.Equal(expected, line.Angle);
            Assert.Equal(Math.Min(x1, x2), line.StartPoint.X);
            Assert.Equal(Math.Max(x1, x2), line.EndPoint.X);
        }

        /// <summary>
        /// Expects LockedEvent on every point assignment: false after only the start point, then
        /// true for each end assignment, even when the line was already locked. Angle reads
        /// double.MinValue while the line is unlocked, and Clear returns the line to that state.
        /// </summary>
        [Fact]
        public void LineLocksOnlyWithBothPointsAndReportsEveryAssignment()
        {
            var line = new MyLine();
            var seen = new List<bool>();
            line.LockedEvent += (s, e) => seen.Add(e.LockedStatus);

            line.StartPoint = new MyPoint(0, 10);
            Assert.False(line.Locked);
            Assert.Equal(double.MinValue, line.Angle);
            line.EndPoint = new MyPoint(10, 0);
            line.EndPoint = new MyPoint(20, 10);
            Assert.True(line.Locked);
            Assert.Equal(new[] { false, true, true }, seen);

            line.Clear();
            Assert.False(line.Locked);
            Assert.Equal(double.MinValue, line.Angle);
        }

        [Fact]
        public void ReversedPointsAreSwappedAndDerivedValuesFollowAMovedPoint()
        {
            // The constructor is given its points in reverse x order, and the test expects them
            // swapped so that (0,9) becomes the start.
            var line = new MyLine(new MyPoint(6, 4), new MyPoint(0, 9));
            Assert.Equal(new MyPoint(0, 9), line.StartPoint);

            // Moving the start to (3,0) gives the segment (3,0)-(6,4). Its dx is 3 and dy is 4, so
            // length is 5 and slope is 4/3. The intercept is 0 - 4/3·3 = -4, Y at x 9 is 12 - 4 =
            // 8, and X at y 8 is (8+4)·3/4 = 9. The midpoint x of 4.5 is expected as 4.
            line.StartPoint = new MyPoint(3, 0);

            Assert.Equal(new MyPoint(3, 0), line.StartPoint);
            Assert.Equal(new MyPoint(6, 4), line.EndPoint);
            Assert.Equal(5.0, line.Length, 9);
            Assert.Equal(4.0 / 3.0, line.mSlope, 9);
            Assert.Equal(-4.0, line.bIntercept, 9);
            Assert.Equal(new MyPoint(4, 2), line.MidPoint);
            Assert.Equal(8.0, line.YgivenX(9), 9);
            Assert.Equal(9.0, line.XgivenY(8), 9);
        }

        /// <summary>
        /// The line is given right-to-left along y 10. Points below it in screen terms (y 15) give
        /// a positive sign, and points above it (y 5) give a negative sign. (30,10) lies past the
        /// segment end yet still gives 0, so both checks treat the line as unbounded.
        /// </summary>
        [Theory]
        [InlineData(5, 15, 1)]
        [InlineData(5, 5, -1)]
        [InlineData(30, 10, 0)]
        public void PointPositionIsPositiveBelowNegativeAboveZeroOnLine(int x, int y, int sign)
        {
            var line = new MyLine(new MyPoint(20, 10), new MyPoint(0, 10));

            Assert.Equal(sign, Math.Sign(line.PointPositionwrtLine(new MyPoint(x, y))));
            Assert.Equal(sign, Math.Sign(line.PointPositionwrtLine(new Point(x, y))));
            Assert.Equal(sign == 0, MyLine.PointOnLine(new Point(0, 10), new Point(20, 10), new Point(x, y)));
        }

        /// <summary>
        /// On the segment (0,0)-(10,0), u is the projection x/10. At u -0.4 or 1.4 the distance is
        /// measured to the nearer end: sqrt(4²+3²) = 5. The perpendicular distance ignores the ends
        /// and stays 3 in every case.
        /// </summary>
        [Theory]
        [InlineData(5, 3, 0.5, 3.0)]
        [InlineData(-4, 3, -0.4, 5.0)]
        [InlineData(14, 3, 1.4, 5.0)]
        public void DistanceFromSegmentClampsToTheNearerEnd(int x, int y, double u, double distance)
        {
            var line = new MyLine(new MyPoint(0, 0), new MyPoint(10, 0));
            var pt = new MyPoint(x, y);

            Assert.Equal(u, line.isCloserTo(pt), 9);
            Assert.Equal(distance, line.DistanceFromPoint(pt), 9);
            Assert.Equal(3.0, line.PerpendicularDistanceFromLine(pt), 9);
        }

        /// <summary>
        /// X decides first, so (1,9) sorts before (2,0) despite its larger y. Only equal X falls
        /// back to Y. Equal points must also share a hash code.
        /// </summary>
        [Theory]
        [InlineData(1, 9, 2, 0, -1)]
        [InlineData(2, 0, 1, 9, 1)]
        [InlineData(2, 0, 2, 5, -1)]
        [InlineData(2, 5, 2, 5, 0)]
        public void PointsCompareByXThenYAndAreEqualOnSameCentre(int x1, int y1, int x2, int y2, int sign)
        {
            MyPoint a = new MyPoint(x1, y1), b = new MyPoint(x2, y2);

            Assert.Equal(sign, Math.Sign(a.CompareTo(b)));
            Assert.Equal(sign == 0, a.Equals(b));
            if (sign == 0)
                Assert.Equal(a.GetHashCode(), b.GetHashCode());
        }

        /// <summary>
        /// Expects an exception both for null and for a System.Drawing.Point with the same
        /// coordinates, while Equals simply returns false for the Point.
        /// </summary>
        [Fact]
        public void PointComparisonRejectsOtherTypes()
        {
            var a = new MyPoint(2, 5);

            Assert.Throws<ArgumentException>(() => a.CompareTo(null));
            Assert.Throws<ArgumentException>(() => a.CompareTo(new Point(2, 5)));
            Assert.False(a.Equals(new Point(2, 5)));
        }

        /// <summary>
        /// Around centre (10,20), hits count from x 8 to 12 and y 18 to 22 inclusive: 12,22 hits,
        /// while 13 and 17 miss. The expected BoundingRectangle is (X-2, 18, 4, 4). After X moves
        /// by 20, a hit at 32 and a miss at 10 show that the box follows the new X.
        /// </summary>
        [Theory]
        [InlineData(0, 8, 18, true)]
        [InlineData(0, 12, 22, true)]
        [InlineData(0, 13, 20, false)]
        [InlineData(0, 10, 17, false)]
        [InlineData(20, 32, 20, true)]
        [InlineData(20, 10, 20, false)]
        public void HitAreaIsFiveByFiveAroundTheCentreAndFollowsIt(int moveX, int x, int y, bool hit)
        {
            var p = new MyPoint(10, 20);
            p.X += moveX;

            Assert.Equal(hit, p.CheckBounds(new Point(x, y)));
            Assert.Equal(new Rectangle(p.X - 2, 18, 4, 4), p.BoundingRectangle);
        }

        /// <summary>
        /// A two-point input yields null from both overloads. In the five-point peak case, the
        /// split at (4,3) leaves (2,0) at distance |3·2-4·0|/5 = 1.2 from (0,0)-(4,3), and (6,0) at
        /// the same distance from the other side. So tolerance 1.0 keeps every point and 1.5 drops
        /// both.
        /// </summary>
        [Theory]
        [InlineData(new[] { 0, 0, 5, 5 }, 0.5, null)]
        [InlineData(new[] { 0, 0, 5, 1, 10, 0 }, 0.5, new[] { 0, 1, 2 })]
        [InlineData(new[] { 0, 0, 5, 1, 10, 0 }, 2.0, new[] { 0, 2 })]
        [InlineData(new[] { 0, 0, 2, 0, 4, 3, 6, 0, 8, 0 }, 1.0, new[] { 0, 1, 2, 3, 4 })]
        [InlineData(new[] { 0, 0, 2, 0, 4, 3, 6, 0, 8, 0 }, 1.5, new[] { 0, 2, 4 })]
        public void DouglasPeuckerKeepsEndsAndPointsBeyondTolerance(int[] xy, double tolerance, int[] kept)
        {
            List<MyPoint> input = Rig.Pts(xy);
            List<MyPoint> reduced = DataUtility.DouglasPeuckerReduction(input, tolerance);
            // The same points are run through the System.Drawing.Point overload, so the two
            // overloads are held to one result.
            List<Point> reducedPlain = DataUtility.DouglasPeuckerReduction(input.Select(p => (Point)p).ToList(), tolerance);

            if (kept == null)
            {
                Assert.Null(reduced);
                Assert.Null(reducedPlain);
                return;
            }
            Assert.Equal(kept.Select(i => input[i]), reduced);
            Assert.Equal(kept.Select(i => (Point)input[i]), reducedPlain);
        }

        [Theory]
        [InlineData(0, "a.png")]
        [InlineData(1, "a_1.png")]
        [InlineData(2, "a_2.png")]
        public void NonExistingFileNameAppendsTheFirstFreeCounter(int taken, string expected)
        {
            // A GUID-named directory keeps runs from seeing each other's files. The finally block
            // deletes it recursively even when the assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "cam-rule-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string path = Path.Combine(dir, "a.png");
                // Creates a.png first and then a_1.png, a_2.png and so on, so taken is the count
                // of names already in use. The expected result is the first free counter.
                for (int i = 0; i < taken; i++)
                    File.WriteAllText(i == 0 ? path : Path.Combine(dir, "a_" + i + ".png"), "");

                Assert.Equal(Path.Combine(dir, expected), DataUtility.GetNonExistingFileName(path));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    public class DropShapeRuleTests
    {
        /// <summary>
        /// Expected order is by decreasing y, nearest the surface line first. On the left side,
        /// (20,90),(50,50),(90,20) come out in that order whatever order they were added in. The
        /// right side mirrors this with x falling.
        /// </summary>
        [Theory]
        [InlineData(Position.Left, new[] { 50, 50, 90, 20, 20, 90 }, new[] { 20, 90, 50, 50, 90, 20 })]
        [InlineData(Position.Right, new[] { 150, 50, 110, 20, 180, 90 }, new[] { 180, 90, 150, 50, 110, 20 })]
        public void SideListsRunFromTheBaselineUpByAngleFromTheSurface(Position side, int[] added, int[] expected)
        {
            var list = new SortedPointsList(Rig.Surface(), side);
            foreach (MyPoint p in Rig.Pts(added))
                list.Add(p);

            // Reads the list through its conversion to List<MyPoint>, which is also how the later
            // tests compare whole lists.
            List<MyPoint> points = list;
            Assert.Equal(Rig.Pts(expected), points);
        }

        [Fact]
        public void TrimAndReduceKeepTheAnglesInStepForLaterAdds()
        {
            var trimmed = new SortedPointsList(Rig.Surface(), Position.Left);
            Rig.Pts(new[] { 20, 90, 50, 50, 90, 20 }).ForEach(trimmed.Add);
            // Trimming at y 60 must remove (50,50) and (90,20). The re-adds that follow only
            // succeed for removed points, since repeats are rejected, and they must land back in
            // baseline-up order.
            trimmed.Trim(new MyLine(new MyPoint(0, 60), new MyPoint(200, 60)));
            trimmed.Add(new MyPoint(90, 20));
            trimmed.Add(new MyPoint(50, 50));
            Assert.Equal(Rig.Pts(new[] { 20, 90, 50, 50, 90, 20 }), (List<MyPoint>)trimmed);

            var reduced = new SortedPointsList(Rig.Surface(), Position.Left);
            Rig.Pts(new[] { 10, 95, 20, 90, 30, 85, 40, 80, 50, 75 }).ForEach(reduced.Add);
            // The five collinear points, slope -1/2, reduce to their ends. The later (30,60) then
            // goes after (50,75) although its x is smaller, so later adds sort against the points
            // that remain.
            reduced.Reduce();
            reduced.Add(new MyPoint(30, 60));
            Assert.Equal(Rig.Pts(new[] { 10, 95, 50, 75, 30, 60 }), (List<MyPoint>)reduced);
        }

        /// <summary>
        /// The surface midpoint is x 100. x 100 is accepted on both sides, while 150 is refused on
        /// the left and 50 on the right. The second identical Add is ignored, so the count never
        /// exceeds 1.
        /// </summary>
        [Theory]
        [InlineData(Position.Left, 50, 50, 1)]
        [InlineData(Position.Left, 100, 50, 1)]
        [InlineData(Position.Left, 150, 50, 0)]
        [InlineData(Position.Right, 100, 50, 1)]
        [InlineData(Position.Right, 50, 50, 0)]
        public void SideListRejectsPointsPastTheMidpointAndRepeats(Position side, int x, int y, int count)
        {
            var list = new SortedPointsList(Rig.Surface(), side);
            list.Add(new MyPoint(x, y));
            list.Add(new MyPoint(x, y));

            Assert.Equal(count, list.Count);
        }

        /// <summary>
        /// One point leaves the tangent unlocked. The expected angles match the direction from
        /// list[0] to list[1]: (20,90) to (30,70) rises 20 over 10, and atan 2 is 63.43. The
        /// tangent is about 300 px long and centred within 1.5 px of list[0].
        /// </summary>
        [Theory]
        [InlineData(Position.Left, new[] { 20, 90 }, false, 0.0)]
        [InlineData(Position.Left, new[] { 20, 90, 40, 70, 45, 40 }, true, 45.0)]
        [InlineData(Position.Left, new[] { 20, 90, 30, 70, 40, 60, 60, 50 }, true, 63.43)]
        [InlineData(Position.Right, new[] { 180, 90, 170, 70, 160, 60, 140, 50 }, true, -63.43)]
        public void TangentRuns150PixelsEachWayFromTheBaselinePoint(Position side, int[] xy, bool locked, double angle)
        {
            var list = new SortedPointsList(Rig.Surface(), side);
            foreach (MyPoint p in Rig.Pts(xy))
                list.Add(p);

            MyLine tangent = list.GetTangent();

            Assert.Equal(locked, tangent.Locked);
            if (!locked)
                return;
            Assert.Equal(angle, tangent.Angle);
            Assert.InRange(tangent.Length, 298.0, 302.0);
            Assert.InRange(MyPoint.DistanceBetween(tangent.MidPoint, list[0]), 0.0, 1.5);
        }

        /// <summary>
        /// Unlike a bare SortedPointsList, the shape puts x 100 only on the right. A point below
        /// the surface line (y 150 &gt; 100) goes to neither part.
        /// </summary>
        [Theory]
        [InlineData(50, 50, 1, 0)]
        [InlineData(150, 50, 0, 1)]
        [InlineData(100, 50, 0, 1)]
        [InlineData(50, 150, 0, 0)]
        public void ShapeSortsPointsBySideOfMidpointAndDropsThoseBelowTheLine(int x, int y, int left, int right)
        {
            var shape = new DropShape(Rig.Surface());
            shape.AddPoint(new MyPoint(x, y));

            Assert.Equal(left, shape.LeftPart.Count);
            Assert.Equal(right, shape.RightPart.Count);
        }

        /// <summary>
        /// With points at x 50 and 150, x 60 finds the left point, 140 finds the right, and the
        /// equidistant 100 goes right. With only one side filled, the result is None with
        /// EmptyPoint.
        /// </summary>
        [Theory]
        [InlineData(true, 60, Position.Left, 50)]
        [InlineData(true, 140, Position.Right, 150)]
        [InlineData(true, 100, Position.Right, 150)]
        [InlineData(false, 50, Position.None, -1)]
        public void QueryReturnsTheNearestPointPrefersRightOnTiesAndNeedsBothSides(bool bothSides, int x, Position pos, int px)
        {
            var shape = new DropShape(Rig.Surface());
            shape.AddPoint(new MyPoint(50, 50));
            if (bothSides)
                shape.AddPoint(new MyPoint(150, 50));

            QueryResult r = shape.QueryPointPosition(new MyPoint(x, 50));

            Assert.Equal(pos, r.pos);
            Assert.Equal(bothSides ? new MyPoint(px, 50) : MyPoint.EmptyPoint, r.Pt);
        }

        [Fact]
        public void ReplacedPointMovesToTheSideOfItsNewPosition()
        {
            var shape = new DropShape(Rig.Surface());
            var moved = new MyPoint(50, 50);
            shape.AddPoint(moved);

            // The replacement lies right of the midpoint, so the point must leave LeftPart and
            // appear in RightPart.
            shape.ReplacePoint(moved, new MyPoint(150, 60));

            Assert.Equal(0, shape.LeftPart.Count);
            Assert.True(shape.RightPart.Contains(new MyPoint(150, 60)));
        }

        /// <summary>
        /// Around the stored (50,50), offsets up to 3 in x and y hit and 4 misses. Unlike
        /// QueryPointPosition, a hit needs only one side filled.
        /// </summary>
        [Theory]
        [InlineData(true, 53, 50, true)]
        [InlineData(true, 54, 50, false)]
        [InlineData(false, 47, 53, true)]
        [InlineData(false, 46, 50, false)]
        public void CheckPointHitsAnOutlinePointWhoseBoxOverlaps(bool bothSides, int x, int y, bool hit)
        {
            var shape = new DropShape(Rig.Surface());
            shape.AddPoint(new MyPoint(50, 50));
            if (bothSides)
                shape.AddPoint(new MyPoint(150, 50));

            MyPoint found = shape.CheckPoint(new MyPoint(x, y));

            Assert.Equal(hit ? new MyPoint(50, 50) : MyPoint.EmptyPoint, found);
        }
    }

    public class ImageRuleTests
    {
        [Fact]
        public void ProcessingStacksFrameAndEdgesAndClearingReturnsToTheOriginal()
        {
            // A black 100x100 square on grey 200, with its left edge at x 50.
            Bitmap bmp = Rig.Picture(200, g => g.FillRectangle(Brushes.Black, 50, 50, 100, 100));
            using (var proc = new ImageProcessing(bmp))
            {
                Image<Gray, byte> original = proc.UnProcessedImage;
                Assert.Same(original, proc.OriginalImage);
                // The edge image must be nonzero somewhere in columns 46-53 of row 100, around the
                // square's left edge. It must be zero inside the square (100,100) and in the
                // background (10,10).
                Assert.Contains(Enumerable.Range(46, 8), x => Rig.Px(proc.ProcessedImage, x, 100) != 0);
                Assert.Equal(0, Rig.Px(proc.ProcessedImage, 100, 100));
                Assert.Equal(0, Rig.Px(proc.ProcessedImage, 10, 10));

                // Built from the same bitmap, so the pixels are equal but the instance is
                // distinct. The Assert.Same checks depend on that identity.
                var second = new Image<Gray, byte>(bmp);
                proc.ProcessImage(second);
                Assert.Same(second, proc.UnProcessedImage);
                Assert.Same(original, proc.OriginalImage);

                proc.ClearStack();
                Assert.Same(original, proc.UnProcessedImage);
            }
        }

        [Fact]
        public void RotationLevelsTheSurfaceLineTogetherWithThePicture()
        {
            // Dark region under a line rising 40 px over 160 px through the centre.
            Bitmap bmp = Rig.Picture(200, g => g.FillPolygon(Brushes.Black,
                new[] { new Point(0, 125), new Point(200, 75), new Point(200, 200), new Point(0, 200) }));
            // The line's midpoint is (100,100) and it rises 40 over 160. Its half-length is
            // sqrt(80²+20²) ≈ 82.5, so once level it should run from about x 17.5 to 182.5 at y
            // 100.
            var line = new MyLine(new MyPoint(20, 120), new MyPoint(180, 80));
            using (var proc = new ImageProcessing(bmp))
            {
                proc.RotateImage(line);
                Image<Gray, byte> img = proc.UnProcessedImage;

                Assert.InRange(line.StartPoint.Y, 99, 101);
                Assert.InRange(line.EndPoint.Y, 99, 101);
                Assert.InRange(line.StartPoint.X, 16, 19);
                Assert.InRange(line.EndPoint.X, 181, 184);
                foreach (int x in new[] { 40, 160 })
                {
                    // After levelling, pixels 10 px below the line must be dark and pixels 10 px
                    // above it bright, at both x 40 and x 160.
                    Assert.InRange(Rig.Px(img, x, 110), 0, 60);
                    Assert.InRange(Rig.Px(img, x, 90), 150, 255);
                }
                // The corner (0,0) is expected to be pure white rather than the background grey
                // 200.
                Assert.Equal(255, Rig.Px(img, 0, 0));
            }
        }

        [Fact]
        public void FlipTurnsThePictureAboutTheLineMidpointAndKeepsTheLine()
        {
            // The dark block fills y 100-150, just below the line at y 100. After the flip about
            // (100,100), dark must appear at y 75 and bright at y 125.
            Bitmap bmp = Rig.Picture(200, g => g.FillRectangle(Brushes.Black, 60, 100, 80, 50));
            var line = new MyLine(new MyPoint(20, 100), new MyPoint(180, 100));
            using (var proc = new ImageProcessing(bmp))
            {
                proc.FlipImageVertical(line);
                Image<Gray, byte> img = proc.UnProcessedImage;

                Assert.InRange(line.StartPoint.X, 19, 21);
                Assert.InRange(line.EndPoint.X, 179, 181);
                Assert.InRange(line.StartPoint.Y, 99, 101);
                Assert.InRange(Rig.Px(img, 100, 75), 0, 60);
                Assert.InRange(Rig.Px(img, 100, 125), 150, 255);
            }
        }

        /// <summary>Dark drop on a dark substrate below y 150; the needle comes down to y 110.</summary>
        private static Bitmap DropPicture(bool needle)
        {
            // Background 220 against shapes at 40. The ellipse spans x 40-160 and y 100-200, and
            // the needle, x 90-110, overlaps the ellipse top from y 100 to 110.
            return Rig.Picture(220, g =>
            {
                using (var dark = new SolidBrush(Color.FromArgb(40, 40, 40)))
                {
                    g.FillEllipse(dark, 40, 100, 120, 100);
                    g.FillRectangle(dark, 0, 150, 200, 50);
                    if (needle)
                        g.FillRectangle(dark, 90, 0, 20, 110);
                }
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NeedleIsFoundByItsWallsOnRow12AndEndsAtTheDrop(bool hasNeedle)
        {
            using (var proc = new ImageProcessing(DropPicture(hasNeedle)))
            {
                var needle = new NeedleClass(proc);

                Assert.Equal(hasNeedle, needle.HasNeedle());
                if (hasNeedle)
                {
                    // The drawn needle is 20 px wide and meets the drop between y 100 and 110, so
                    // the ranges allow a few pixels of edge error.
                    Assert.InRange(needle.NeedleWidth, 18, 26);
                    Assert.InRange(needle.GetNeedleEndPosition(), 96, 115);
                }
                else
                {
                    // With no needle, width reads 0 and the end position reads 4.
                    Assert.Equal(0, needle.NeedleWidth);
                    Assert.Equal(4, needle.GetNeedleEndPosition());
                }
            }
        }
    }

    public class FormRuleTests
    {
        /// <summary>
        /// Binding flags for the private instance fields and handlers that the form tests read by
        /// reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        private static DropForm NewDropForm()
        {
            var form = new DropForm(Rig.Picture(220, g => { }));
            // Subscribes an empty handler so the form has a listener.
            // DropFormWithoutListenersTakesEditsAndCloses covers the case without one.
            form.OnModifyEvent += (s, e) => { };
            return form;
        }

        /// <summary>Clicks Find Angle (labelled text if given); returns the label after.</summary>
        private static string ClickFindTangent(DropForm form, string text = null)
        {
            // The button's Text selects which action the handler runs, so callers can preset it.
            // The text after the click shows the next mode. An exception thrown by the handler
            // arrives wrapped in TargetInvocationException.
            var button = (ToolStripButton)typeof(DropForm).GetField("findTangent", Private).GetValue(form);
            if (text != null)
                button.Text = text;
            typeof(DropForm).GetMethod("findTangent_Click", Private).Invoke(form, new object[] { form, EventArgs.Empty });
            return button.Text;
        }

        /// <summary>Text of the hysteresis box that show opens (closing it), or null.</summary>
        private static string CaptureHysteresisBox(Action show)
        {
            string text = null;
            // The WinForms timer ticks on the UI thread, so it can run while a modal box opened by
            // show pumps messages. If show returns without opening a box, text stays null and the
            // using block disposes the timer.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot, because closing a form changes OpenForms during
                    // enumeration.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f.Text != "Contact Angle Hysteresis")
                            continue;
                        // Takes the first private string field of the box that starts with
                        // "Hysteresis".
                        text = f.GetType().GetFields(Private).Where(fi => fi.FieldType == typeof(string))
                            .Select(fi => (string)fi.GetValue(f)).FirstOrDefault(v => v != null && v.StartsWith("Hysteresis"));
                        timer.Stop();
                        f.Close();
                    }
                };
                timer.Start();
                show();
            }
            return text;
        }

        /// <summary>
        /// Both tangents get the same line. A positive angle a gives left a and right 180-a, so 45
        /// gives 45/135. A negative one gives left 180+a and right -a, so -18.43 gives
        /// 161.57/18.43.
        /// </summary>
        [Theory]
        [InlineData(0, 10, 10, 0, 45.0, 135.0)]
        [InlineData(0, 0, 10, 10, 135.0, 45.0)]
        [InlineData(0, 0, 10, 0, 0.0, 0.0)]
        [InlineData(0, 0, 3, 1, 161.57, 18.43)]
        public void ContactAnglesFoldTheTangentAngleIntoTheDrop(int x1, int y1, int x2, int y2, double left, double right)
        {
            using (DropForm form = NewDropForm())
            {
                DropShape shape = form.DropDetails.WorkingDropShape;
                shape.LeftTangent = shape.RightTangent = new MyLine(new MyPoint(x1, y1), new MyPoint(x2, y2));

                Assert.Equal(left, double.Parse(form.LeftContactAngle), 9);
                Assert.Equal(right, double.Parse(form.RightContactAngle), 9);
            }
        }

        [Theory]
        [InlineData(true, "Find Hysteresis")]
        [InlineData(false, "Find Angle")]
        public void FindAngleOffersHysteresisOnlyOnceBothTangentsLock(bool bothSides, string text)
        {
            using (DropForm form = NewDropForm())
            {
                DropAnalysis drop = form.DropDetails;
                // Sets the surface line at y 100 through the form's own DropAnalysis, so that
                // AddPoint sorts against it.
                drop.SurfaceLine.StartPoint = new MyPoint(0, 100);
                drop.SurfaceLine.EndPoint = new MyPoint(200, 100);
                var xy = new[] { 20, 90, 30, 70, 40, 60, 60, 50, 180, 90, 170, 70, 160, 60, 140, 50 };
                // The first four points form the left side and the last four the right. Taking
                // four leaves the right tangent unlocked, so the button stays "Find Angle", while
                // the left angle is 63.43 either way.
                Rig.Pts(xy).Take(bothSides ? 8 : 4).ToList().ForEach(drop.WorkingDropShape.AddPoint);

                Assert.Equal(text, ClickFindTangent(form));
                Assert.Equal(63.43, double.Parse(form.LeftContactAngle), 9);
            }
        }

        [Fact]
        public void DropFormWithoutListenersTakesEditsAndCloses()
        {
            // No OnModifyEvent subscriber here. The click and the close must still work, and
            // closing must dispose the form and set WorkingDropShape to null.
            var form = new DropForm(Rig.Picture(220, g => { }));
            form.Show();
            Assert.Equal("Find Angle", ClickFindTangent(form));
            form.Close();
            Assert.True(form.IsDisposed);
            Assert.Null(form.DropDetails.WorkingDropShape);
        }

        [Theory]
        [InlineData(true, 26.57)]
        [InlineData(false, null)]
        public void HysteresisIsTheAngleDifferenceShownOnlyWithBothTangentsLocked(bool rightLocked, double? expected)
        {
            using (DropForm form = NewDropForm())
            {
                DropShape shape = form.DropDetails.WorkingDropShape;
                shape.LeftTangent = new MyLine(new MyPoint(0, 10), new MyPoint(10, 0)); // left 45
                // The right segment's angle is -18.43, giving a right contact angle of 18.43. The
                // expected hysteresis is 45 - 18.43 = 26.57. An unlocked right tangent must give
                // no box and "_" as the right angle.
                shape.RightTangent = rightLocked ? new MyLine(new MyPoint(0, 0), new MyPoint(3, 1)) : new MyLine(); // right 18.43

                string box = CaptureHysteresisBox(() => ClickFindTangent(form, "Find Hysteresis"));

                if (expected == null)
                {
                    Assert.Null(box);
                    Assert.Equal("_", form.RightContactAngle);
                }
                else
                    Assert.Equal(expected.Value, double.Parse(box.Substring("Hysteresis: ".Length)), 9);
            }
        }

        [Theory]
        [InlineData(" drop1 ", "drop1")]
        [InlineData("   ", "prev")]
        [InlineData("a/b", "prev")]
        [InlineData("a\0b", "prev")]
        public void FilePrefixIsTrimmedAndBlankOrInvalidNamesAreIgnored(string value, string expected)
        {
            using (var form = new PropertiesForm())
            {
                // Setting "prev" first makes a rejected value visible as the unchanged previous
                // name.
                form.DefaultFileName = "prev";
                // Surrounding spaces are trimmed. A blank value, a slash or a NUL character leaves
                // the previous name in place.
                form.DefaultFileName = value;

                Assert.Equal(expected, form.DefaultFileName);
            }
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void SetcameraRaisesItsEventOnlyWhenSetToTrue(bool value, int raised)
        {
            var senders = new List<object>();
            EventHandler handler = (s, e) => senders.Add(s);
            // ProjectSettings.Instance is shared by every test, so the handler is removed in
            // finally. Only setting true raises the event, and its sender is null.
            ProjectSettings.Instance.SetcameraStatusChanged += handler;
            try
            {
                ProjectSettings.Instance.Setcamera = value;

                Assert.Equal(raised, senders.Count);
                Assert.All(senders, Assert.Null);
                Assert.Equal(value, ProjectSettings.Instance.Setcamera);
            }
            finally
            {
                ProjectSettings.Instance.SetcameraStatusChanged -= handler;
            }
        }
    }

    public class ResolutionRuleTests
    {
        /// <summary>
        /// Width decides first (640 &gt; 320 gives 1), then height (360 &lt; 480 gives -1), then
        /// bit depth. Frame rate is ignored, so 15 versus 30 fps compares as 0.
        /// </summary>
        [Theory]
        [InlineData(640, 480, 24, 30, 320, 240, 24, 30, 1)]
        [InlineData(640, 360, 24, 30, 640, 480, 24, 30, -1)]
        [InlineData(640, 480, 32, 30, 640, 480, 24, 30, 1)]
        [InlineData(640, 480, 24, 30, 640, 480, 32, 30, -1)]
        [InlineData(640, 480, 24, 15, 640, 480, 24, 30, 0)]
        public void ResolutionOrderIsWidthHeightDepthIgnoringFrameRate(int w1, int h1, short b1, double f1, int w2, int h2, short b2, double f2, int sign)
        {
            var cmp = new ascendingSortResolution();

            Assert.Equal(sign, cmp.Compare(new Resolution(w1, h1, b1, f1), new Resolution(w2, h2, b2, f2)));
        }

        [Fact]
        public void DefaultSortPutsHighestFrameRateThenLargestFormatFirst()
        {
            var list = new List<Resolution>
            {
                new Resolution(640, 480, 24, 15), new Resolution(320, 240, 24, 30),
                new Resolution(1280, 720, 24, 30), new Resolution(640, 480, 16, 30), new Resolution(640, 480, 24, 30),
            };

            // The expected order puts frame rate first, highest first, so the 15 fps format comes
            // last. Within equal rates, larger width, height and depth come first.
            list.Sort(Resolution.AscendingSortResolutions());

            // ToString is expected in the form width x height x depth, then " @", the rate and
            // "fps".
            Assert.Equal(new[] { "1280x720x24 @30fps", "640x480x24 @30fps", "640x480x16 @30fps", "320x240x24 @30fps", "640x480x24 @15fps" },
                list.Select(r => r.ToString()));
        }

        /// <summary>
        /// A mismatch in any one of the four values breaks equality, and swapping width and height
        /// counts as a mismatch. Hash equality must follow equality for each of these cases.
        /// </summary>
        [Theory]
        [InlineData(640, 480, 24, 30.0, true)]
        [InlineData(640, 480, 24, 15.0, false)]
        [InlineData(640, 480, 16, 30.0, false)]
        [InlineData(480, 640, 24, 30.0, false)]
        public void ResolutionsAreEqualOnlyWhenAllFourValuesMatch(int w, int h, short bpp, double fps, bool equal)
        {
            var a = new Resolution(640, 480, 24, 30);
            var b = new Resolution(w, h, bpp, fps);

            Assert.Equal(equal, a.Equals(b));
            Assert.Equal(equal, a.GetHashCode() == b.GetHashCode());
        }
    }
}
