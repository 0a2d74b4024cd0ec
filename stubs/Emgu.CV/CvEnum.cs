// Stand-in for Emgu CV 2.x: the enums of Emgu.CV.CvEnum that the program names, with OpenCV's values.
using System;

namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Shape of a structuring element.
    /// </summary>
    public enum CV_ELEMENT_SHAPE
    {
        CV_SHAPE_RECT = 0,
        CV_SHAPE_CROSS = 1,
        CV_SHAPE_ELLIPSE = 2
    }

    /// <summary>
    /// Morphological operation; the gradient is dilation minus erosion.
    /// </summary>
    public enum CV_MORPH_OP
    {
        CV_MOP_GRADIENT = 4
    }

    /// <summary>
    /// Interpolation used when warping.
    /// </summary>
    public enum INTER
    {
        CV_INTER_NN = 0,
        CV_INTER_LINEAR = 1,
        CV_INTER_AREA = 3
    }

    /// <summary>
    /// Warp flags: with CV_WARP_FILL_OUTLIERS, pixels mapped from outside the source get the fill value.
    /// </summary>
    [Flags]
    public enum WARP
    {
        CV_WARP_DEFAULT = 0,
        CV_WARP_FILL_OUTLIERS = 8
    }

    /// <summary>
    /// How contour points are stored: CV_CHAIN_APPROX_SIMPLE keeps only the ends of straight
    /// horizontal, vertical and diagonal runs.
    /// </summary>
    public enum CHAIN_APPROX_METHOD
    {
        CV_CHAIN_APPROX_NONE = 1,
        CV_CHAIN_APPROX_SIMPLE = 2
    }

    /// <summary>
    /// Which contours are retrieved: CV_RETR_EXTERNAL gives only the outermost ones.
    /// </summary>
    public enum RETR_TYPE
    {
        CV_RETR_EXTERNAL = 0
    }

    /// <summary>
    /// Termination criteria type.
    /// </summary>
    [Flags]
    public enum TERMCRIT
    {
        CV_TERMCRIT_ITER = 1,
        CV_TERMCRIT_EPS = 2
    }
}
