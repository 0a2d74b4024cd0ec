using System;

namespace Renvadex.CaptureLib
{
    /// <summary>
    /// Enumeration Describing the four Modes in which the Camera operate
    /// </summary>
    [Flags]
    public enum CameraOpMode
    {
        /// <summary>
        /// Powers of two allow combinations, e.g. PREVIEW | VIDEO = 5; NONE is the empty set.
        /// </summary>
        NONE = 0, PREVIEW = 1, SNAPSHOT = 2, VIDEO = 4
    } ;

    /// <summary>
    /// Enumeration discribing the three states in which the capture software may exist
    /// </summary>
    [Flags]
    public enum VideoState
    {
        UNINITIALIZED = 0, CAPTURING = 1, STOPPED = 2
    } ;

    /// <summary>
    /// Enumeration discribing the states in which the FrameGrabber
    /// </summary>
    public enum PlayState
    {
        /// <summary>
        /// Init is set once a file's graph is built, before any playback.
        /// </summary>
        Stopped,
        Paused,
        Running,
        Init
    }
}
