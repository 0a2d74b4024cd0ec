// Stand-in for Emgu CV 2.x: CvInvoke.cvMorphologyEx and StructuringElementEx (Emgu.CV), written in
// C# over the stand-in Image class instead of calling native OpenCV.
using System;
using System.Collections.Generic;
using System.Drawing;
using Emgu.CV.CvEnum;

namespace Emgu.CV
{
    /// <summary>
    /// A structuring element of the given size, anchor and shape.
    /// </summary>
    public class StructuringElementEx : IDisposable
    {
        /// <summary>
        /// Offsets of the element's pixels from its anchor.
        /// </summary>
        internal readonly Point[] Offsets;

        public StructuringElementEx(int cols, int rows, int anchorX, int anchorY, CV_ELEMENT_SHAPE shape)
        {
            List<Point> offsets = new List<Point>();
            double a = cols / 2.0, b = rows / 2.0;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    bool on;
                    switch (shape)
                    {
                        case CV_ELEMENT_SHAPE.CV_SHAPE_CROSS:
                            on = i == anchorY || j == anchorX;
                            break;
                        case CV_ELEMENT_SHAPE.CV_SHAPE_ELLIPSE:
                            // Ellipse with semi-axes cols/2 and rows/2 about the middle pixel.
                            double u = (j - cols / 2) / a, v = (i - rows / 2) / b;
                            on = u * u + v * v <= 1.0;
                            break;
                        default:
                            on = true;
                            break;
                    }
                    if (on)
                        offsets.Add(new Point(j - anchorX, i - anchorY));
                }
            }
            Offsets = offsets.ToArray();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The OpenCV functions the program calls directly.
    /// </summary>
    public static class CvInvoke
    {
        /// <summary>
        /// Morphological operation from src into dst (same size). CV_MOP_GRADIENT is the element's
        /// dilation minus its erosion, each repeated iterations times; pixels outside the image are
        /// left out of the max and min. temp is not needed.
        /// </summary>
        public static void cvMorphologyEx<TColor, TDepth>(Image<TColor, TDepth> src, Image<TColor, TDepth> dst, IntPtr temp,
            StructuringElementEx element, CV_MORPH_OP operation, int iterations)
            where TColor : struct, IColor
        {
            if (operation != CV_MORPH_OP.CV_MOP_GRADIENT)
                throw new NotSupportedException(operation.ToString());
            if (src.Width != dst.Width || src.Height != dst.Height)
                throw new ArgumentException("Source and destination must have the same size.");
            byte[,,] dilated = src.Data, eroded = src.Data;
            for (int n = 0; n < Math.Max(1, iterations); n++)
            {
                dilated = MinMax(dilated, element.Offsets, true);
                eroded = MinMax(eroded, element.Offsets, false);
            }
            byte[,,] result = dst.Data;
            for (int y = 0; y < src.Height; y++)
            {
                for (int x = 0; x < src.Width; x++)
                {
                    result[y, x, 0] = (byte)(dilated[y, x, 0] - eroded[y, x, 0]);
                }
            }
        }

        /// <summary>
        /// Dilation (max) or erosion (min) of one channel over the element's offsets.
        /// </summary>
        private static byte[,,] MinMax(byte[,,] src, Point[] offsets, bool max)
        {
            int h = src.GetLength(0), w = src.GetLength(1);
            byte[,,] dst = new byte[h, w, 1];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int value = max ? 0 : 255;
                    foreach (Point o in offsets)
                    {
                        int sx = x + o.X, sy = y + o.Y;
                        if (sx < 0 || sy < 0 || sx >= w || sy >= h)
                            continue;
                        int s = src[sy, sx, 0];
                        value = max ? Math.Max(value, s) : Math.Min(value, s);
                    }
                    dst[y, x, 0] = (byte)value;
                }
            }
            return dst;
        }
    }
}
