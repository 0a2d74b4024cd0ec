// Stand-in for Emgu CV 2.x: Emgu.CV.Image<TColor, TDepth> with the members the program calls. The
// pixels are one byte channel (the program only uses Image<Gray, byte>), kept in Data[y, x, 0].
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// An 8-bit, one-channel image. ROI limits SetValue, Copy and CopyBlank; the other operations
    /// work on the whole image.
    /// </summary>
    public class Image<TColor, TDepth> : IDisposable
        where TColor : struct, IColor
    {
        private byte[,,] _data;
        private Rectangle _roi = Rectangle.Empty;

        /// <summary>
        /// A black image of the given size.
        /// </summary>
        public Image(int width, int height)
        {
            _data = new byte[height, width, 1];
        }

        /// <summary>
        /// The bitmap converted to gray (0.299 R + 0.587 G + 0.114 B).
        /// </summary>
        public Image(Bitmap bmp)
        {
            int w = bmp.Width, h = bmp.Height;
            _data = new byte[h, w, 1];
            using (Bitmap argb = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(argb))
                {
                    g.DrawImage(bmp, new Rectangle(0, 0, w, h));
                }
                BitmapData bd = argb.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    byte[] row = new byte[w * 4];
                    for (int y = 0; y < h; y++)
                    {
                        Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row, 0, row.Length);
                        for (int x = 0; x < w; x++)
                        {
                            // Memory order is B, G, R, A.
                            _data[y, x, 0] = (byte)((114 * row[4 * x] + 587 * row[4 * x + 1] + 299 * row[4 * x + 2] + 500) / 1000);
                        }
                    }
                }
                finally
                {
                    argb.UnlockBits(bd);
                }
            }
        }

        private Image(byte[,,] data)
        {
            _data = data;
        }

        public int Width
        {
            get { return _data.GetLength(1); }
        }

        public int Height
        {
            get { return _data.GetLength(0); }
        }

        public int Cols
        {
            get { return Width; }
        }

        public int Rows
        {
            get { return Height; }
        }

        /// <summary>
        /// The pixels themselves (not a copy), indexed [y, x, channel].
        /// </summary>
        public byte[,,] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Region of interest; Rectangle.Empty (or a rectangle clipped to nothing) means the whole
        /// image. Reading it gives the whole image rectangle when none is set.
        /// </summary>
        public Rectangle ROI
        {
            get { return _roi.IsEmpty ? new Rectangle(0, 0, Width, Height) : _roi; }
            set { _roi = Rectangle.Intersect(value, new Rectangle(0, 0, Width, Height)); }
        }

        /// <summary>
        /// A new 24-bit bitmap showing the pixels.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                int w = Width, h = Height;
                Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                try
                {
                    byte[] row = new byte[w * 3];
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = _data[y, x, 0];
                        }
                        Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row.Length);
                    }
                }
                finally
                {
                    bmp.UnlockBits(bd);
                }
                return bmp;
            }
        }

        /// <summary>
        /// Sets every pixel of the ROI to value (clamped to 0..255).
        /// </summary>
        public void SetValue(double value)
        {
            byte v = Algorithms.ClampByte(value);
            Rectangle r = ROI;
            for (int y = r.Top; y < r.Bottom; y++)
            {
                for (int x = r.Left; x < r.Right; x++)
                {
                    _data[y, x, 0] = v;
                }
            }
        }

        /// <summary>
        /// A new image holding a copy of the ROI.
        /// </summary>
        public Image<TColor, TDepth> Copy()
        {
            Rectangle r = ROI;
            byte[,,] data = new byte[r.Height, r.Width, 1];
            for (int y = 0; y < r.Height; y++)
            {
                for (int x = 0; x < r.Width; x++)
                {
                    data[y, x, 0] = _data[r.Y + y, r.X + x, 0];
                }
            }
            return new Image<TColor, TDepth>(data);
        }

        /// <summary>
        /// A black image the size of the ROI.
        /// </summary>
        public Image<TColor, TDepth> CopyBlank()
        {
            return new Image<TColor, TDepth>(ROI.Width, ROI.Height);
        }

        /// <summary>
        /// A copy of the whole image with the same ROI.
        /// </summary>
        public Image<TColor, TDepth> Clone()
        {
            Image<TColor, TDepth> clone = new Image<TColor, TDepth>((byte[,,])_data.Clone());
            clone._roi = _roi;
            return clone;
        }

        /// <summary>
        /// Canny edge image: 255 on edges, 0 elsewhere. thresh is the gradient (Sobel, L1) that starts
        /// an edge, threshLinking the lower one that continues it.
        /// </summary>
        public Image<Gray, byte> Canny(TColor thresh, TColor threshLinking)
        {
            return new Image<Gray, byte>(Algorithms.Canny(_data, thresh.Intensity, threshLinking.Intensity));
        }

        /// <summary>
        /// The outer borders of the nonzero regions (only CV_RETR_EXTERNAL), linked through HNext;
        /// null when the image is black. The image is not changed.
        /// </summary>
        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type)
        {
            return FindContours(method, type, new MemStorage());
        }

        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type, MemStorage storage)
        {
            return Algorithms.FindExternalContours(_data, method, storage);
        }

        /// <summary>
        /// Moves the closed contour's points in place toward the image's edges (greedy snake);
        /// window is the odd-sized neighbourhood searched at each step.
        /// </summary>
        public void Snake(Point[] contour, float alpha, float beta, float gamma, Size windowSize, MCvTermCriteria tc, bool calculateGradient)
        {
            Algorithms.Snake(_data, contour, alpha, beta, gamma, windowSize, tc, calculateGradient);
        }

        /// <summary>
        /// Probabilistic Hough transform of this binary image: the segments found, one array per
        /// channel.
        /// </summary>
        public LineSegment2D[][] HoughLinesBinary(double rhoResolution, double thetaResolution, int threshold,
            double minLineWidth, double gapBetweenLines)
        {
            return new LineSegment2D[][]
            {
                Algorithms.HoughLinesP(_data, rhoResolution, thetaResolution, threshold, minLineWidth, gapBetweenLines)
            };
        }

        /// <summary>
        /// The image moved by the affine matrix into a new image of the same size.
        /// </summary>
        public Image<TColor, TDepth> WarpAffine<TMapDepth>(RotationMatrix2D<TMapDepth> mapMatrix, INTER interpolationType,
            WARP warpType, TColor backgroundColor)
        {
            return new Image<TColor, TDepth>(Algorithms.WarpAffine(_data, mapMatrix.M, interpolationType, warpType, backgroundColor.Intensity));
        }

        /// <summary>
        /// Draws the segment in the colour with the given thickness.
        /// </summary>
        public void Draw(LineSegment2D line, TColor color, int thickness)
        {
            Algorithms.DrawLine(_data, line.P1, line.P2, Algorithms.ClampByte(color.Intensity), thickness);
        }

        /// <summary>
        /// Lets go of the pixels; the image must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _data = null;
        }
    }
}
