// Stand-in for Emgu CV 2.x: the structures of Emgu.CV.Structure that the program uses (Gray,
// LineSegment2D, LineSegment2DF, MCvTermCriteria) and the IColor interface of Emgu.CV.
using System.Drawing;
using Emgu.CV.CvEnum;

namespace Emgu.CV
{
    /// <summary>
    /// A pixel colour. The stand-in keeps one channel, so a colour is a single value.
    /// </summary>
    public interface IColor
    {
        /// <summary>
        /// The value of the colour's one channel, 0 to 255 for byte images.
        /// </summary>
        double Intensity { get; }
    }
}

namespace Emgu.CV.Structure
{
    /// <summary>
    /// Gray colour: one intensity channel.
    /// </summary>
    public struct Gray : IColor
    {
        private double _intensity;

        public Gray(double intensity)
        {
            _intensity = intensity;
        }

        public double Intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }
    }

    /// <summary>
    /// A line segment between two integer points.
    /// </summary>
    public struct LineSegment2D
    {
        public LineSegment2D(Point p1, Point p2)
            : this()
        {
            P1 = p1;
            P2 = p2;
        }

        public Point P1 { get; set; }

        public Point P2 { get; set; }
    }

    /// <summary>
    /// A line segment between two floating-point points.
    /// </summary>
    public struct LineSegment2DF
    {
        public LineSegment2DF(PointF p1, PointF p2)
            : this()
        {
            P1 = p1;
            P2 = p2;
        }

        public PointF P1 { get; set; }

        public PointF P2 { get; set; }
    }

    /// <summary>
    /// Termination criteria of an iterative algorithm: stop after max_iter iterations (when type
    /// has CV_TERMCRIT_ITER) or when the change falls to epsilon (when type has CV_TERMCRIT_EPS).
    /// </summary>
    public struct MCvTermCriteria
    {
        public TERMCRIT type;
        public int max_iter;
        public double epsilon;
    }
}
