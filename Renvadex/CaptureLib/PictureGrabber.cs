using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace Renvadex.CaptureLib
{
    /// <summary>
    /// Wraps a DirectShow sample grabber that keeps the last RGB24 frame it receives. After the
    /// grabber's input is connected, SaveSizeInfo reads the size of the connected stream.
    /// </summary>
    public class PictureGrabber : IDisposable
    {
        #region Member Declarations
        private ISampleGrabber _grabber;

        public ISampleGrabber Grabber
        {
            get { return _grabber; }
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// Bytes per row, e.g. 640 pixels at 24 bits give 1920.
        /// </summary>
        public int Stride { get; private set; }
        #endregion

        public PictureGrabber()
        {
            _grabber = (ISampleGrabber)new SampleGrabber();
            AMMediaType media = new AMMediaType();
            try
            {
                media.majorType = MediaType.Video;
                media.subType = MediaSubType.RGB24;
                media.formatType = FormatType.VideoInfo;
                int hr = _grabber.SetMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                hr = _grabber.SetBufferSamples(true);
                DsError.ThrowExceptionForHR(hr);
            }
            finally
            {
                DsUtils.FreeAMMediaType(media);
            }
        }

        /// <summary>
        /// Reads width, height and stride from the connected media type. The grabber must be
        /// connected.
        /// </summary>
        public void SaveSizeInfo()
        {
            AMMediaType media;
            int hr = _grabber.GetConnectedMediaType(out media);
            DsError.ThrowExceptionForHR(hr);
            try
            {
                if (media.formatType != FormatType.VideoInfo || media.formatPtr == IntPtr.Zero)
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }
                VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                Width = videoInfoHeader.BmiHeader.Width;
                Height = videoInfoHeader.BmiHeader.Height;
                Stride = Width * (videoInfoHeader.BmiHeader.BitCount / 8);
                LoggerClass.Instance.Debug("Grabber size {0} x {1}, stride {2}", Width, Height, Stride);
            }
            finally
            {
                DsUtils.FreeAMMediaType(media);
            }
        }

        public void Dispose()
        {
            if (_grabber != null)
            {
                Marshal.ReleaseComObject(_grabber);
                _grabber = null;
            }
        }
    }
}
