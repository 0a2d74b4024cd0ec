/*
 * Static helpers for the measuring code: angle conversion constants, contour-to-list conversion,
 * Base64 image encoding, timestamp and collision-free file names, and Douglas-Peucker polyline
 * thinning. The thinning comes in two identical copies, one for MyPoint lists and one for Point
 * lists. In each copy the public entry point fixes the two endpoints, the recursive overload adds
 * the index of the farthest point beyond tolerance and splits there, and PerpendicularDistance
 * measures each point's distance from the current chord.
 */
using Emgu.CV;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace ContactAngleMeter.Data
{
    public static class UtilityClass
    {
        public const double Rad2Deg = 180.0 / Math.PI;
        public const double Deg2Rad = Math.PI / 180.0;
        public static TimeSpan OneSecond =new TimeSpan(0, 0, 1);
        /// <summary>
        /// A 12-hour clock pattern whose tt adds the AM/PM designator.
        /// </summary>
        public static String DatePatt = "dd/MM/yyyy hh:mm:ss tt";


        static internal List<Point> ContourToListConversion(Contour<Point> contour)
        {
            // A null contour gives an empty list rather than null.
            if (contour == null) return new List<Point>();

            return new List<Point>(contour.ToArray());
        }

        //CONVERT base64 String to image class


        private static Image Base64ToImage(String base64String)
        {
            byte[] imageBytes = Convert.FromBase64String(base64String);
            MemoryStream ms = new MemoryStream(imageBytes);

            // The stream is not disposed because an Image from Image.FromStream needs its stream
            // for as long as the image lives; true asks GDI+ to validate the data.
            return Image.FromStream(ms, true);
        }

        private static String ImageToBase64(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            String base64String = null;
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                Byte[] imageBytes = ms.ToArray();

                base64String = Convert.ToBase64String(imageBytes);
            }

            return base64String;
        }

        //GET FILE NAME USTIL DATE AND TIME
        public static String GetRandomFilename
        {
            get
            {
                DateTime dtNow = DateTime.Now;
                // Fields are not zero-padded and Hour is on a 24-hour clock; two calls within the
                // same second give the same name.
                return dtNow.Day + "_" + dtNow.Month + "_" + dtNow.Year + "_" + dtNow.Hour + "_" + dtNow.Minute + "_" + dtNow.Second;
            }
        }

        /// <summary>
        /// Returns path unchanged when no such file exists. Otherwise it appends _1, _2 and so on
        /// to the original base name, so "scan.png" becomes "scan_1.png", then "scan_2.png", until
        /// a name is free.
        /// </summary>
        public static String GetNonExistingFileName(String path)
        {
            if (File.Exists(path))
            {
                int i = 1;
                string newFileName;
                do
                {
                    newFileName = Path.GetFileNameWithoutExtension(path) + "_" + i++;
                    newFileName = Path.Combine(Path.GetDirectoryName(path), newFileName + Path.GetExtension(path));

                } while (File.Exists(newFileName));

                path = newFileName;
            }

            return path;
        }


        //DOUGLAS PEUCKER SAMPLING ADAPTED FOR MY POINTS
        public static List<MyPoint> DouglasPeuckerReduction(List<MyPoint> inputPoints, Double Tolerance)
        {
            List<MyPoint> Results = new List<MyPoint>();

            // Returns null rather than a list for fewer than three points, and callers must check
            // for it.
            if (inputPoints == null || inputPoints.Count < 3)
                return null;

            Int32 firstPoint = 0;
            Int32 lastPoint = inputPoints.Count - 1;
            List<Int32> pointIndexsToKeep = new List<Int32>();

            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            // When the last point repeats the first, as on a closed contour, the chord would have
            // zero length, so the end moves back to the last distinct point. The original last
            // index stays in the kept list.
            while (inputPoints[firstPoint].X == inputPoints[lastPoint].X && inputPoints[firstPoint].Y == inputPoints[lastPoint].Y)
                lastPoint--;

            DouglasPeuckerReduction(inputPoints, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);

            // Sorting the kept indexes restores input order, because the recursion adds them in
            // split order.
            pointIndexsToKeep.Sort();
            foreach (Int32 Index in pointIndexsToKeep)
            {
                Results.Add(inputPoints[Index]);
            }
            return Results;
        }

        /// <summary>
        /// Scans firstPoint up to lastPoint-1 for the point farthest from the chord. If that
        /// distance exceeds tolerance, it keeps that point and recurses on both halves; otherwise
        /// every point inside the range is dropped. For example, with (0,0),(1,1),(2,0) and
        /// tolerance 0.5, point 1 lies at distance 1 and is kept.
        /// </summary>
        public static void DouglasPeuckerReduction(List<MyPoint> points, Int32 firstPoint, Int32 lastPoint, Double tolerance, ref List<Int32> pointIndexsToKeep)
        {
            Double maxDistance = 0;
            Int32 indexFarthest = 0;

            for (Int32 index = firstPoint; index < lastPoint; index++)
            {
                Double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // indexFarthest stays 0 when no point lies off the chord, which also stops the
            // recursion.
            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// Height of the triangle formed by the chord and the point, found as twice the area over
        /// the base. For (0,0),(2,0),(1,1) the area is 1 and the base 2, so the height is 1. The
        /// base must be non-zero.
        /// </summary>
        private static double PerpendicularDistance(MyPoint Point1, MyPoint Point2, MyPoint Point)
        {
            //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
            //Base = sqrt((x1-x2)²+(y1-y2)²)                            *Base of Triangle*
            //Area = .5*Base*H                                          *Solve for height
            //Height = Area/.5/Base
            Double area = Math.Abs(.5 * (Point1.X * Point2.Y + Point2.X * Point.Y + Point.X * Point1.Y - Point2.X * Point1.Y - Point.X * Point2.Y - Point1.X * Point.Y));
            Double bottom = Math.Sqrt(Math.Pow(Point1.X - Point2.X, 2) + Math.Pow(Point1.Y - Point2.Y, 2));
            Double height = area / bottom * 2;
         
            return height;
        }

        /// <summary>
        /// The same reduction for System.Drawing.Point lists, with the same null result below three
        /// points and the same handling of a repeated end point.
        /// </summary>
        public static List<Point> DouglasPeuckerReduction(List<Point> inputPoints, Double Tolerance)
        {
            List<Point> Results = new List<Point>();

            if (inputPoints == null || inputPoints.Count < 3)
                return null;

            Int32 firstPoint = 0;
            Int32 lastPoint = inputPoints.Count - 1;
            List<Int32> pointIndexsToKeep = new List<Int32>();

            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            while (inputPoints[firstPoint].X == inputPoints[lastPoint].X && inputPoints[firstPoint].Y == inputPoints[lastPoint].Y)
                lastPoint--;

            DouglasPeuckerReduction(inputPoints, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);

            pointIndexsToKeep.Sort();
            foreach (Int32 Index in pointIndexsToKeep)
            {
                Results.Add(inputPoints[Index]);
            }
            return Results;
        }

        /// <summary>
        /// Recursive split for Point lists, identical in rule and order to the MyPoint overload.
        /// </summary>
        public static void DouglasPeuckerReduction(List<Point> points, Int32 firstPoint, Int32 lastPoint, Double tolerance, ref List<Int32> pointIndexsToKeep)
        {
            Double maxDistance = 0;
            Int32 indexFarthest = 0;

            for (Int32 index = firstPoint; index < lastPoint; index++)
            {
                Double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// The same triangle-height distance for Point; the coordinates are ints, so the products
        /// are computed in int before the scale by .5.
        /// </summary>
        private static double PerpendicularDistance(Point Point1, Point Point2, Point Point)
        {
            //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
            //Base = sqrt((x1-x2)²+(y1-y2)²)                            *Base of Triangle*
            //Area = .5*Base*H                                          *Solve for height
            //Height = Area/.5/Base
            Double area = Math.Abs(.5 * (Point1.X * Point2.Y + Point2.X * Point.Y + Point.X * Point1.Y - Point2.X * Point1.Y - Point.X * Point2.Y - Point1.X * Point.Y));
            Double bottom = Math.Sqrt(Math.Pow(Point1.X - Point2.X, 2) + Math.Pow(Point1.Y - Point2.Y, 2));
            Double height = area / bottom * 2;

            return height;
        }


    }
}
