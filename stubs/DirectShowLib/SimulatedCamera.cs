// Stand-in for a video input device (a webcam and its DirectShow capture filter): a simulated camera whose
// frames show a dark sessile drop on a baseline under a needle, on a light background; the drop's contact
// angle breathes a little from frame to frame. Capture and Preview output pins; the Capture pin offers
// a few 24-bit sizes (IAMStreamConfig) and stream control (IAMStreamControl); camera-control and
// video-proc-amp ranges with stored values; Brightness and Contrast act on the picture.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

namespace DirectShowLib.Simulation
{
    [ComVisible(true)]
    public class CapturePinImpl : PinImpl, IAMStreamConfig, IAMStreamControl
    {
        private readonly SimulatedCameraImpl _camera;
        private long _startAt = long.MinValue;

        public CapturePinImpl(SimulatedCameraImpl camera) : base(camera, "Capture", PinDirection.Output, PinCategory.Capture)
        {
            _camera = camera;
        }

        /// <summary>True when frames at the given stream time (100 ns since Run) pass.</summary>
        public bool Passes(long streamTime) { return streamTime >= Interlocked.Read(ref _startAt); }

        public int SetFormat(AMMediaType pmt)
        {
            if (pmt == null || pmt.formatPtr == IntPtr.Zero) return Hr.E_POINTER;
            // A graph the program has released no longer holds the camera.
            if (_camera.Graph != null && _camera.Graph.IsReleased) _camera.Detach();
            if (Connected != null || _camera.State != RunState.Stopped) return Hr.VFW_E_WRONG_STATE;
            VideoInfoHeader vi = (VideoInfoHeader)Marshal.PtrToStructure(pmt.formatPtr, typeof(VideoInfoHeader));
            int index = SimulatedCameraImpl.Formats.FindIndex(f => f.Width == vi.BmiHeader.Width && Math.Abs(vi.BmiHeader.Height) == f.Height);
            // The request's frame time and subtype are neither checked nor used, so the frame rate
            // always comes from the listed format, while a real capture pin takes a requested
            // AvgTimePerFrame within its range.
            if (index < 0 || vi.BmiHeader.BitCount != 24) return Hr.VFW_E_INVALIDMEDIATYPE;
            _camera.FormatIndex = index;
            return Hr.S_OK;
        }

        public int GetFormat(out AMMediaType pmt)
        {
            pmt = _camera.Format.ToMediaType();
            return Hr.S_OK;
        }

        public int GetNumberOfCapabilities(out int piCount, out int piSize)
        {
            piCount = SimulatedCameraImpl.Formats.Count;
            piSize = 128; // VIDEO_STREAM_CONFIG_CAPS
            return Hr.S_OK;
        }

        public int GetStreamCaps(int iIndex, out AMMediaType ppmt, IntPtr pSCC)
        {
            ppmt = null;
            if (iIndex < 0 || iIndex >= SimulatedCameraImpl.Formats.Count) return Hr.S_FALSE;
            VideoFormat f = SimulatedCameraImpl.Formats[iIndex];
            ppmt = f.ToMediaType();
            if (pSCC != IntPtr.Zero)
            {
                byte[] caps = new byte[128];
                MediaType.Video.ToByteArray().CopyTo(caps, 0);
                int[] values = { f.Width, f.Height, f.Width, f.Height, f.Width, f.Height, 1, 1, 8, 8 };
                // Only the GUID, input size, cropping sizes, cropping granularity and cropping
                // alignment are filled in; output sizes, frame intervals and bit rates stay zero,
                // while a real capture pin reports its own values.
                for (int i = 0; i < values.Length; i++) BitConverter.GetBytes(values[i]).CopyTo(caps, 20 + 4 * i);
                Marshal.Copy(caps, 0, pSCC, caps.Length);
            }
            return Hr.S_OK;
        }

        public int StartAt(DsLong ptStart, int dwCookie)
        {
            // null starts now; a time starts the stream when the graph's stream time reaches it
            // (long.MaxValue: never).
            Interlocked.Exchange(ref _startAt, ptStart == null ? long.MinValue : ptStart.ToInt64());
            return Hr.S_OK;
        }
    }

    [ComVisible(true)]
    public class SimulatedCameraImpl : FilterImpl, IAMCameraControl, IAMVideoProcAmp
    {
        public const string DeviceName = "Renvadex Simulated Camera";

        public static readonly List<VideoFormat> Formats = new List<VideoFormat>
        {
            new VideoFormat(320, 240, 333333), new VideoFormat(640, 480, 333333),
            new VideoFormat(800, 600, 666666), new VideoFormat(1280, 960, 1000000)
        };

        private sealed class Setting
        {
            public int Min, Max, Step, Default, Value, Flags, Caps;
            public Setting(int min, int max, int step, int def, int caps) { Min = min; Max = max; Step = step; Default = def; Value = def; Caps = caps; Flags = caps & 2; if (Flags == 0) Flags = caps; }
        }

        private readonly Dictionary<VideoProcAmpProperty, Setting> _video = new Dictionary<VideoProcAmpProperty, Setting>
        {
            { VideoProcAmpProperty.Brightness, new Setting(-64, 64, 1, 0, 2) },
            { VideoProcAmpProperty.Contrast, new Setting(0, 100, 1, 50, 2) },
            { VideoProcAmpProperty.Saturation, new Setting(0, 100, 1, 64, 2) },
            { VideoProcAmpProperty.Sharpness, new Setting(0, 7, 1, 2, 2) },
            { VideoProcAmpProperty.Gamma, new Setting(72, 500, 1, 100, 2) },
            { VideoProcAmpProperty.WhiteBalance, new Setting(2800, 6500, 10, 4600, 3) },
            { VideoProcAmpProperty.Gain, new Setting(0, 100, 1, 10, 2) },
            { VideoProcAmpProperty.BacklightCompensation, new Setting(0, 1, 1, 1, 2) },
        };

        private readonly Dictionary<CameraControlProperty, Setting> _camera = new Dictionary<CameraControlProperty, Setting>
        {
            { CameraControlProperty.Exposure, new Setting(-11, -2, 1, -6, 3) },
            { CameraControlProperty.Focus, new Setting(0, 250, 5, 30, 3) },
            { CameraControlProperty.Zoom, new Setting(100, 400, 10, 150, 2) },
        };

        public int FormatIndex = 1;
        private readonly CapturePinImpl _capture;
        private readonly PinImpl _preview;
        private Thread _thread;
        private volatile bool _streaming;
        private long _frameNumber;

        public SimulatedCameraImpl() : base(DeviceName)
        {
            _capture = (CapturePinImpl)AddPin(new CapturePinImpl(this));
            _preview = AddPin("Preview", PinDirection.Output, PinCategory.Preview);
        }

        public VideoFormat Format { get { return Formats[FormatIndex]; } }

        public override VideoFormat OutputFormat(PinImpl pin) { return Format; }

        public override void SetState(RunState state)
        {
            State = state;
            // A live source streams only while running.
            if (state == RunState.Running && !_streaming)
            {
                _streaming = true;
                ManualResetEvent first = new ManualResetEvent(false);
                _thread = new Thread(() => Stream(first)) { IsBackground = true, Name = "Simulated camera" };
                _thread.Start();
                first.WaitOne(2000);
            }
            else if (state != RunState.Running && _streaming)
            {
                _streaming = false;
                if (_thread != Thread.CurrentThread) _thread.Join(2000);
            }
        }

        private void Stream(ManualResetEvent first)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long n = 0;
            VideoFormat format = Format;
            while (_streaming)
            {
                GraphImpl graph = Graph;
                // A graph the program has released (without stopping it) no longer runs.
                if (graph == null || (n % 30 == 29 && graph.IsReleased)) { _streaming = false; break; }
                Frame frame = Draw(format, Interlocked.Increment(ref _frameNumber));
                _preview.Deliver(frame);
                // The start time is compared with the time since this streaming thread began, not
                // with the stream time of the graph's reference clock, as a real pin does.
                if (_capture.Passes(clock.Elapsed.Ticks)) _capture.Deliver(frame);
                if (n++ == 0) first.Set();
                long due = n * format.FrameTime;
                int wait = (int)((due - clock.Elapsed.Ticks) / 10000);
                if (wait > 0) Thread.Sleep(wait);
            }
            first.Set();
        }

        /// <summary>
        /// Only Brightness and Contrast reach the picture; the other video and camera settings are
        /// stored and reported but, unlike a real camera's, change nothing.
        /// </summary>
        private int Level(int gray)
        {
            int brightness = _video[VideoProcAmpProperty.Brightness].Value;
            int contrast = _video[VideoProcAmpProperty.Contrast].Value;
            return Math.Max(0, Math.Min(255, 128 + (gray - 128) * contrast / 50 + brightness));
        }

        /// <summary>Draws frame number n: needle, drop cap resting on the baseline, substrate.</summary>
        private Frame Draw(VideoFormat format, long n)
        {
            int w = format.Width, h = format.Height;
            Frame frame = new Frame(w, h);
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    int light = Level(225), dark = Level(35), plate = Level(150);
                    g.Clear(Color.FromArgb(light, light, light));
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    float baseY = h * 0.7f, radius = w * 0.16f;
                    double theta = (100 + 4 * Math.Sin(n * 0.2)) * Math.PI / 180;
                    float cx = w / 2f, cy = baseY + radius * (float)Math.Cos(theta);
                    using (Brush b = new SolidBrush(Color.FromArgb(plate, plate, plate))) g.FillRectangle(b, 0, baseY, w, h - baseY);
                    using (Brush b = new SolidBrush(Color.FromArgb(dark, dark, dark)))
                    {
                        g.SetClip(new RectangleF(0, 0, w, baseY));
                        g.FillEllipse(b, cx - radius, cy - radius, 2 * radius, 2 * radius);
                        g.ResetClip();
                        float needle = w * 0.03f;
                        g.FillRectangle(b, cx - needle / 2, 0, needle, cy - radius + 2);
                    }
                    using (Pen p = new Pen(Color.FromArgb(dark, dark, dark), Math.Max(2, h / 240))) g.DrawLine(p, 0, baseY, w, baseY);
                }
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), frame.Data, (h - 1 - y) * frame.Stride, w * 3);
                }
                bmp.UnlockBits(data);
            }
            return frame;
        }

        #region IAMCameraControl, IAMVideoProcAmp
        private static int Range(Setting s, out int min, out int max, out int step, out int def, out int caps)
        {
            min = max = step = def = caps = 0;
            if (s == null) return Hr.E_PROP_ID_UNSUPPORTED;
            min = s.Min; max = s.Max; step = s.Step; def = s.Default; caps = s.Caps;
            return Hr.S_OK;
        }

        private static int Store(Setting s, int value, int flags)
        {
            if (s == null) return Hr.E_PROP_ID_UNSUPPORTED;
            if ((flags & ~s.Caps) != 0 || flags == 0) return Hr.E_INVALIDARG;
            if ((flags & 1) == 0 && (value < s.Min || value > s.Max)) return Hr.E_INVALIDARG;
            if ((flags & 1) == 0) s.Value = value;
            s.Flags = flags;
            return Hr.S_OK;
        }

        private static Setting Find<T>(Dictionary<T, Setting> table, T key)
        {
            Setting s;
            return table.TryGetValue(key, out s) ? s : null;
        }

        public int GetRange(CameraControlProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out CameraControlFlags pCapsFlags)
        {
            int caps;
            int hr = Range(Find(_camera, Property), out pMin, out pMax, out pSteppingDelta, out pDefault, out caps);
            pCapsFlags = (CameraControlFlags)caps;
            return hr;
        }

        public int Set(CameraControlProperty Property, int lValue, CameraControlFlags Flags)
        {
            return Store(Find(_camera, Property), lValue, (int)Flags);
        }

        public int Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags)
        {
            Setting s = Find(_camera, Property);
            lValue = s == null ? 0 : s.Value;
            Flags = s == null ? CameraControlFlags.None : (CameraControlFlags)s.Flags;
            return s == null ? Hr.E_PROP_ID_UNSUPPORTED : Hr.S_OK;
        }

        public int GetRange(VideoProcAmpProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out VideoProcAmpFlags pCapsFlags)
        {
            int caps;
            int hr = Range(Find(_video, Property), out pMin, out pMax, out pSteppingDelta, out pDefault, out caps);
            pCapsFlags = (VideoProcAmpFlags)caps;
            return hr;
        }

        public int Set(VideoProcAmpProperty Property, int lValue, VideoProcAmpFlags Flags)
        {
            return Store(Find(_video, Property), lValue, (int)Flags);
        }

        public int Get(VideoProcAmpProperty Property, out int lValue, out VideoProcAmpFlags Flags)
        {
            Setting s = Find(_video, Property);
            lValue = s == null ? 0 : s.Value;
            Flags = s == null ? VideoProcAmpFlags.None : (VideoProcAmpFlags)s.Flags;
            return s == null ? Hr.E_PROP_ID_UNSUPPORTED : Hr.S_OK;
        }
        #endregion
    }
}
