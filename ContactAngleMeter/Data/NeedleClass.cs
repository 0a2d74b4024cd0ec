/*
 * Finds the two side edges of the dosing needle in a grayscale image and the boxes around them.
 * The constructor stores the ImageProcessing source and runs AnalyzeNeedle. AnalyzeNeedle first
 * scans one row of ProcessedImage from both ends to get two edge points and their gap. Only when
 * that gap is positive does it build an edge image from UnProcessedImage, find short vertical
 * segments in it, and keep the contour boxes that contain those points. HasNeedle and
 * GetNeedleEndPosition then read the points and boxes left by that run.
 */
using System;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using ContactAngleMeter.Data;

namespace ContactAngleMeter.Data
{
    /// <summary>
    /// Needle Class to Identify Dosing Needle in the image
    /// </summary>
    public class NeedleClass
    {
        /// <summary>
        ///  image object of image porcessing class
        /// </summary>
        ImageProcessing _Image;
        /// <summary>
        /// Width Between Left and Right Needle
        /// </summary>
        public int NeedleWidth { get; set; }
        /// <summary>
        /// Point of LeftNeedle
        /// </summary>
        private Point leftNeedle;
        /// <summary>
        /// Point of RIghtNeedle
        /// </summary>
        private Point rightNeedle;
        /// <summary>
        /// Rectangle of Left Needle
        /// </summary>
        Rectangle LeftNeedle;
        /// <summary>
        ///  Rectangle of RightNeedle
        /// </summary>
        Rectangle RightNeedle;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="img"></param>
        /// 
        public NeedleClass(ImageProcessing img)
        {
            NeedleWidth = 0;
            _Image = img;
            // Analysis runs at construction, so the points, boxes and width are ready as soon as
            // the object exists.
            AnalyzeNeedle();
        }
        /// <summary>
        /// sets image 
        /// </summary>
        /// <param name="img"></param>
        private void SetImage(ImageProcessing img)
        {
            NeedleWidth = 0;
            _Image = img;
            AnalyzeNeedle();

        }
        /// <summary>
        /// gets width between left and rightNeedle
        /// </summary>
        /// <returns></returns>
        public int GetNeedleWidth()
        {
            Image<Gray, byte> original = _Image.ProcessedImage;
            Image<Gray, byte> processedImage = new Image<Gray, byte>(original.Width, original.Height);
            StructuringElementEx StrElement = new StructuringElementEx(2, 2, 1, 1, CV_ELEMENT_SHAPE.CV_SHAPE_ELLIPSE);
            // The morphological gradient with a small ellipse leaves non-zero pixels only where
            // intensity changes, so the scan below hits needle outlines rather than filled areas.
            CvInvoke.cvMorphologyEx(original, processedImage, IntPtr.Zero, StrElement, CV_MORPH_OP.CV_MOP_GRADIENT, 1);
            byte[, ,] data = processedImage.Data;

            // Zero serves as the "not found" marker, so a hit in column 0 counts as no hit.
            int FirstNeedle = 0, SecondNeedle = 0;
            int YPos = 12;
            int i = 0, ipos = original.Cols - 1;
            // Walks inward from both ends at once: i from the left, ipos from the right, with i +
            // ipos fixed at Cols - 1. For example, with 100 columns and edges at 40 and 60,
            // SecondNeedle becomes 60 when i is 39, and FirstNeedle becomes 40 on the next step.
            // Both are then set and differ, so the loop breaks and the method returns 20.
            while (i < original.Cols - 1)
            {
                if (FirstNeedle == 0 && data[YPos, i, 0] != 0)
                    FirstNeedle = i;
                if (SecondNeedle == 0 && data[YPos, ipos, 0] != 0)
                    SecondNeedle = ipos;
                if (((i > ipos) && (SecondNeedle - FirstNeedle) == 0) || ((SecondNeedle - FirstNeedle) != 0 && FirstNeedle != 0 && SecondNeedle != 0)
                    || (SecondNeedle != 0 && SecondNeedle == FirstNeedle))
                    break;
                i++;
                ipos--;
            }
            leftNeedle = new Point(FirstNeedle, YPos);
            rightNeedle = new Point(SecondNeedle, YPos);
            processedImage.Dispose();
            StrElement.Dispose();
            // Returns 0 when nothing was found, which makes AnalyzeNeedle stop early.
            return SecondNeedle - FirstNeedle;
        }
        /// <summary>
        ///  image to EvaluateNeedle Position
        /// </summary>
        public Image<Gray, byte> AnalyzedImage { get; set; }
        /// <summary>
        /// /analyze Image into black and white image
        /// </summary>
        /// <returns></returns>
        private Image<Gray, byte> AnalyzeImage()
        {
            System.Drawing.Size size = new System.Drawing.Size(_Image.UnProcessedImage.Width, _Image.UnProcessedImage.Height);
            Image<Gray, byte> UnProcessedImage = _Image.UnProcessedImage.Copy();
            int distanceFromEdge = 5;
            UnProcessedImage.ROI = new Rectangle(0, 0, size.Width, distanceFromEdge);
            // Fills the top 5 rows with white before edge detection; ROI is reset after each fill
            // so later steps act on the whole image.
            UnProcessedImage.SetValue(255);
            UnProcessedImage.ROI = Rectangle.Empty;
            // Canny returns a new image; the using disposes the pre-Canny copy once the variable
            // points to the result.
            using (Image<Gray, byte> copied = UnProcessedImage)
                UnProcessedImage = copied.Canny(new Gray(180), new Gray(120));
            // Blanks 5-pixel strips on the right, left and bottom of the edge image, so no edges
            // remain along those borders.
            UnProcessedImage.ROI = new Rectangle(0 + size.Width - distanceFromEdge, 0, distanceFromEdge, size.Height);
            UnProcessedImage.SetValue(0);
            UnProcessedImage.ROI = Rectangle.Empty;
            UnProcessedImage.ROI = new Rectangle(0, 0, distanceFromEdge, UnProcessedImage.Height);
            UnProcessedImage.SetValue(0);
            UnProcessedImage.ROI = Rectangle.Empty;
            UnProcessedImage.ROI = new Rectangle(0, size.Height - distanceFromEdge, size.Width, distanceFromEdge);
            UnProcessedImage.SetValue(0);
            UnProcessedImage.ROI = Rectangle.Empty;
            Image<Gray, byte> processedImage = new Image<Gray, byte>(UnProcessedImage.Width, UnProcessedImage.Height);
            StructuringElementEx StrElement = new StructuringElementEx(2, 2, 1, 1, CV_ELEMENT_SHAPE.CV_SHAPE_ELLIPSE);
            CvInvoke.cvMorphologyEx(UnProcessedImage, processedImage, IntPtr.Zero, StrElement, CV_MORPH_OP.CV_MOP_GRADIENT, 1);
            UnProcessedImage.Dispose();
            StrElement.Dispose();
            return processedImage;
        }
        /// <summary>
        /// evaluate needle position
        /// </summary>
        public void AnalyzeNeedle()
        {
            NeedleWidth = GetNeedleWidth();
            if (NeedleWidth <= 0)
                return;
            AnalyzedImage = AnalyzeImage();
            // With an angle step of π only one angle is tested, so only vertical segments at least
            // 5 pixels long are returned.
            LineSegment2D[] lines = AnalyzedImage.HoughLinesBinary(
                            1, //Distance resolution in pixel-related units
                            Math.PI, //Angle resolution measured in radians.
                            5, //threshold
                            5, //min Line width
                            1 //gap between lines
                 )[0]; //Get the lines from the first channel   
            using (Image<Gray, Byte> triangleRectangleImage = AnalyzedImage.CopyBlank())
            {
                foreach (LineSegment2D line in lines)
                {
                    // Segments are redrawn on a blank image so that contours are traced around the
                    // line pattern alone.
                    triangleRectangleImage.Draw(line, new Gray(100), 1);
                }
                for (Contour<System.Drawing.Point> contours = triangleRectangleImage.FindContours(
                      Emgu.CV.CvEnum.CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE,
                      Emgu.CV.CvEnum.RETR_TYPE.CV_RETR_EXTERNAL); contours != null; contours = contours.HNext)
                {
                    Seq<System.Drawing.Point> approx = contours.ApproxPoly(contours.Perimeter * 0.05, contours.Storage);
                    // Stops once both boxes are set. The first contour box that contains a needle
                    // point wins, and the left point is checked first.
                    if (RightNeedle != Rectangle.Empty && LeftNeedle != Rectangle.Empty)
                        break;
                    if (approx.BoundingRectangle.Contains(leftNeedle))
                        LeftNeedle = approx.BoundingRectangle;
                    else if (approx.BoundingRectangle.Contains(rightNeedle))
                        RightNeedle = approx.BoundingRectangle;
                }

            }
        }
        /// <summary>
        /// gtes needle end position
        /// </summary>
        /// <returns>needle end position</returns>
        public int GetNeedleEndPosition()
        {
            int position = 0;
            if (HasNeedle())
            {
                // Takes the lower of the two box bottoms (Y + Height). For example, left 0 + 30
                // and right 2 + 31 give 33, and the method returns 37.
                position = this.LeftNeedle.Y + this.LeftNeedle.Height;
                if (position < this.RightNeedle.Y + this.RightNeedle.Height)
                    position = this.RightNeedle.Y + this.RightNeedle.Height;
            }
            // The 4-pixel margin is always added, so the result is 4 when no needle is found.
            return position + 4;
        }
        /// <summary>
        /// check whether needle is present in given image
        /// </summary>
        /// <returns></returns>
        public bool HasNeedle()
        {
            // Both points always carry Y = 12, so they never equal Point.Empty; in practice the
            // positive X gap decides the result.
            if (leftNeedle != Point.Empty && rightNeedle != Point.Empty && (rightNeedle.X - leftNeedle.X) > 0)
                return true;
            return false;
        }
    }
}
