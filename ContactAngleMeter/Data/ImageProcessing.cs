/*
 * Keeps a stack of grayscale images in which each raw frame is pushed followed by its edge map, so
 * the top holds the latest edge map and the entry below it holds the raw frame it came from. The
 * constructor and ProcessImage push such a pair. RotateImage and FlipImageVertical warp the
 * current raw frame, push the result as a new pair, and move a caller's surface line with the same
 * matrix so it lines up with the new frame. ClearStack drops back to the first pair, and Dispose
 * releases the images left on the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing;
using System.Diagnostics;

namespace ContactAngleMeter.Data
{
    public class ImageProcessing : IDisposable
    {
        /// <summary>
        /// Kept between calls so the previous matrix can be disposed before a new one replaces it.
        /// </summary>
        RotationMatrix2D<double> rotationMatrix;

        /// Some class level variables for holding image data
        private Stack<Image<Gray, Byte>> _imageStack;

        public Int32 Width
        {
            get { return ProcessedImage.Width; }
        }

        private Int32 Height
        {
            get { return ProcessedImage.Height; }
        }

        /// <summary>
        /// After this the stack is null, so the object must not be used again.
        /// </summary>
        public void Dispose()
        {
            if (_imageStack != null)
            {
                while (_imageStack.Count > 0)
                {
                    _imageStack.Pop().Dispose();
                }
                _imageStack = null;
            }
        }

        /// <summary>
        /// Canny with thresholds 180 and 120 returns a new image, so the caller's img is left as it
        /// was. A morphological gradient (dilation minus erosion) with a 2x2 cross then widens each
        /// thin edge into an outline. The result is written back into the Canny image, which is
        /// pushed as the new top.
        /// </summary>
        private void PreprocessImage(Image<Gray, Byte> img)
        {

            Image<Gray, Byte> preprocessedImage = img; //this is a refrence for our mask, we will do all the mask ourseslf since img is a shared ference and changing it will alter our orignal image

            {
                //Process the image uding the canny algorithm to detect the edges
                preprocessedImage = preprocessedImage.Canny(new Gray(180), new Gray(120));
                //find the mask by using the new canny image ifself
                Image<Gray, Byte> mask = preprocessedImage.Copy();


                StructuringElementEx selement = new StructuringElementEx(2, 2, 1, 1, Emgu.CV.CvEnum.CV_ELEMENT_SHAPE.CV_SHAPE_CROSS);

                // The Canny output is copied first because the gradient reads from mask while it
                // writes into preprocessedImage.
                CvInvoke.cvMorphologyEx(mask, preprocessedImage, IntPtr.Zero, selement, Emgu.CV.CvEnum.CV_MORPH_OP.CV_MOP_GRADIENT, 1);
                mask.Dispose();
                selement.Dispose();
            }
            _imageStack.Push(preprocessedImage);
        }

        



        // Get the current image.
        public Image<Gray, Byte> ProcessedImage
        {
            get { return _imageStack.Peek(); }
            set
            {
                _imageStack.Pop();
                _imageStack.Push(value);
            }
        }

        // Get the current image.
        public Image<Gray, Byte> UnProcessedImage
        {
            // ToArray lists a stack from top to bottom, so index 1 is the raw frame pushed just
            // before the current edge map; the stack needs at least two entries.
            get { return _imageStack.ToArray()[1]; }
        }


        public Image<Gray, Byte> OriginalImage
        {
            // The last array element is the bottom of the stack, which is the first raw image the
            // constructor pushed.
            get { return _imageStack.ToArray()[_imageStack.Count - 1]; }
        }




        /// <summary>
        /// Creates the processor and processes the given image.
        /// </summary>
        /// <param name="img"></param>
        public ImageProcessing(Bitmap img)
        {
            _imageStack = new Stack<Image<Gray, byte>>();
            ProcessImage(new Image<Gray, Byte>(img));

        }

        /// <summary>
        /// The raw image goes in first, so its edge map ends up on top and the raw one at index 1,
        /// where UnProcessedImage looks for it.
        /// </summary>
        public void ProcessImage(Image<Gray, Byte> image)
        {
            _imageStack.Push(image);
            PreprocessImage(image);
        }

        public void ClearStack()
        {
            // Pops until only the two oldest entries remain: the constructor's raw image and its
            // edge map.
            while (_imageStack.Count > 2)
            {//Leave the first element, and the top element
                _imageStack.Pop();
            }
        }

        public void RotateImage(MyLine surfaceLine)
        {
            Point surfaceLineMidPoint = surfaceLine.MidPoint;

            Double angle = surfaceLine.Angle;

            LineSegment2DF[] lineToRotate = new LineSegment2DF[] { new LineSegment2DF((Point)surfaceLine.StartPoint, (Point)surfaceLine.EndPoint) };

            // The pivot is the image centre, taken from the edge map, which has the same size as
            // the raw frame.
            PointF center = new PointF((Single)(Width * 0.5), (Single)(Height * 0.5));
            if (rotationMatrix != null)
                rotationMatrix.Dispose();
            // The line's endpoints go through the same matrix, so their coordinates match the
            // warped image; they are then truncated to whole pixels.
            rotationMatrix = new RotationMatrix2D<double>(center, -angle, 1.0);
            rotationMatrix.RotateLines(lineToRotate);

            surfaceLine.StartPoint = new MyPoint((Int32)lineToRotate[0].P1.X, (Int32)lineToRotate[0].P1.Y);
            surfaceLine.EndPoint = new MyPoint((Int32)lineToRotate[0].P2.X, (Int32)lineToRotate[0].P2.Y);

            
            Image<Gray, byte> rotatedImage = null;

            try
            {
                // Pixels that map from outside the source are filled with white (255), and area
                // interpolation resamples the rest.
                rotatedImage = UnProcessedImage.WarpAffine(rotationMatrix, Emgu.CV.CvEnum.INTER.CV_INTER_AREA, Emgu.CV.CvEnum.WARP.CV_WARP_FILL_OUTLIERS, new Gray(255));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }



            // Pushes the warped frame and its new edge map, so a later warp starts from this frame
            // and not from the original.
            ProcessImage(rotatedImage);
        }

        public void FlipImageVertical(MyLine surfaceLine)
        {
            Point surfaceLineMidPoint = surfaceLine.MidPoint;

            Double angle = surfaceLine.Angle;

            LineSegment2DF[] lineToRotate = new LineSegment2DF[] { new LineSegment2DF((Point)surfaceLine.StartPoint, (Point)surfaceLine.EndPoint) };

            // The pivot is the surface line's midpoint, so the 180-degree turn keeps that point
            // fixed and swaps where the line's two ends lie.
            PointF center = new PointF((Single)surfaceLine.MidPoint.X, (Single)surfaceLine.MidPoint.Y);
            if (rotationMatrix != null)
                rotationMatrix.Dispose();
            rotationMatrix = new RotationMatrix2D<double>(center, -180, 1.0);
            rotationMatrix.RotateLines(lineToRotate);

            surfaceLine.StartPoint = new MyPoint((Int32)lineToRotate[0].P1.X, (Int32)lineToRotate[0].P1.Y);
            surfaceLine.EndPoint = new MyPoint((Int32)lineToRotate[0].P2.X, (Int32)lineToRotate[0].P2.Y);


            Image<Gray, byte> rotatedImage = null;

            try
            {
                rotatedImage = UnProcessedImage.WarpAffine(rotationMatrix, Emgu.CV.CvEnum.INTER.CV_INTER_AREA, Emgu.CV.CvEnum.WARP.CV_WARP_FILL_OUTLIERS, new Gray(255));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }



            ProcessImage(rotatedImage);
        }
    }
}
