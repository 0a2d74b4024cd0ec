// Stand-in for DirectShow's Video Mixing Renderer 9 in windowless mode (paints the current frame into the
// clipping window, letterboxed, and hands out the current image as a DIB), the Color Space Converter
// (a pass-through) and the Sample Grabber (keeps the last frame it saw).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DirectShowLib.Simulation
{
    [ComVisible(true)]
    public class RendererImpl : FilterImpl, IVMRFilterConfig9, IVMRWindowlessControl9, IVMRMixerBitmap9
    {
        private readonly object _lock = new object();
        private Frame _current;
        private Bitmap _picture;
        private IntPtr _clipWindow;
        private Rectangle? _target;
        private VMR9AspectRatioMode _aspect = VMR9AspectRatioMode.None;
        private int _paintPending;

        public RendererImpl() : base("Video Mixing Renderer 9")
        {
            AddPin("VMR Input0", PinDirection.Input, Guid.Empty);
        }

        public override void Receive(PinImpl input, Frame frame)
        {
            if (State == RunState.Stopped) return;
            lock (_lock) { _current = frame; _picture = null; }
            Control window = Window(_clipWindow);
            if (window == null || Interlocked.Exchange(ref _paintPending, 1) == 1) return;
            try
            {
                window.BeginInvoke((MethodInvoker)delegate
                {
                    Interlocked.Exchange(ref _paintPending, 0);
                    Paint(window);
                });
            }
            catch (InvalidOperationException) { Interlocked.Exchange(ref _paintPending, 0); }
        }

        private static Control Window(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero) return null;
            Control c = Control.FromHandle(hwnd);
            return c == null || c.IsDisposed || !c.IsHandleCreated ? null : c;
        }

        private Bitmap Picture()
        {
            lock (_lock)
            {
                if (_picture == null && _current != null)
                {
                    Frame f = _current;
                    Bitmap b = new Bitmap(f.Width, f.Height, PixelFormat.Format24bppRgb);
                    BitmapData data = b.LockBits(new Rectangle(0, 0, f.Width, f.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    for (int y = 0; y < f.Height; y++)
                    {
                        Marshal.Copy(f.Data, (f.Height - 1 - y) * f.Stride, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), f.Width * 3);
                    }
                    b.UnlockBits(data);
                    _picture = b;
                }
                return _picture;
            }
        }

        private void Paint(Control window)
        {
            if (window.IsDisposed) return;
            Bitmap picture = Picture();
            if (picture == null) return;
            Rectangle target = _target ?? window.ClientRectangle;
            if (target.Width <= 0 || target.Height <= 0) return;
            Rectangle image = target;
            if (_aspect == VMR9AspectRatioMode.LetterBox)
            {
                double scale = Math.Min((double)target.Width / picture.Width, (double)target.Height / picture.Height);
                int w = (int)(picture.Width * scale), h = (int)(picture.Height * scale);
                image = new Rectangle(target.X + (target.Width - w) / 2, target.Y + (target.Height - h) / 2, w, h);
            }
            using (Graphics g = window.CreateGraphics())
            {
                using (Region border = new Region(target))
                {
                    border.Exclude(image);
                    g.FillRegion(Brushes.Black, border);
                }
                lock (_lock) g.DrawImage(picture, image);
            }
        }

        public int SetNumberOfStreams(int dwMaxStreams) { return dwMaxStreams >= 1 ? Hr.S_OK : Hr.E_INVALIDARG; }

        /// <summary>
        /// Only windowless mode is accepted here; the VMR-9 also takes windowed and renderless
        /// modes, which this stub answers with E_NOTIMPL.
        /// </summary>
        public int SetRenderingMode(VMR9Mode Mode) { return Mode == VMR9Mode.Windowless ? Hr.S_OK : Hr.E_NOTIMPL; }

        public int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
        {
            // The source rectangle is ignored, so the whole frame is always shown, while the VMR-9
            // crops the video to it.
            if (lpDSTRect != null) _target = lpDSTRect.ToRectangle();
            return Hr.S_OK;
        }

        public int SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode) { _aspect = AspectRatioMode; return Hr.S_OK; }

        public int SetVideoClippingWindow(IntPtr hwnd) { _clipWindow = hwnd; return Hr.S_OK; }

        public int RepaintVideo(IntPtr hwnd, IntPtr hdc)
        {
            // The hdc argument is unused: the frame is painted through the control's own Graphics,
            // while the VMR-9 repaints into the given device context.
            Control window = Window(hwnd) ?? Window(_clipWindow);
            if (window != null) Paint(window);
            return Hr.S_OK;
        }

        public int DisplayModeChanged()
        {
            lock (_lock) _picture = null;
            return Hr.S_OK;
        }

        /// <summary>The current frame as a CoTaskMem DIB: 40-byte header, 32-bit bottom-up rows, opaque.</summary>
        public int GetCurrentImage(out IntPtr lpDib)
        {
            lpDib = IntPtr.Zero;
            Frame f;
            lock (_lock) f = _current;
            if (f == null) return Hr.E_FAIL;
            byte[] pixels = new byte[f.Width * 4 * f.Height];
            for (int y = 0; y < f.Height; y++)
            {
                int src = y * f.Stride, dst = y * f.Width * 4;
                for (int x = 0; x < f.Width; x++, src += 3, dst += 4)
                {
                    pixels[dst] = f.Data[src]; pixels[dst + 1] = f.Data[src + 1]; pixels[dst + 2] = f.Data[src + 2]; pixels[dst + 3] = 255;
                }
            }
            BitmapInfoHeader header = new BitmapInfoHeader();
            header.Size = 40; header.Width = f.Width; header.Height = f.Height; header.Planes = 1; header.BitCount = 32; header.ImageSize = pixels.Length;
            lpDib = Marshal.AllocCoTaskMem(40 + pixels.Length);
            Marshal.StructureToPtr(header, lpDib, false);
            Marshal.Copy(pixels, 0, new IntPtr(lpDib.ToInt64() + 40), pixels.Length);
            return Hr.S_OK;
        }
    }

    [ComVisible(true)]
    public class ColourImpl : FilterImpl
    {
        public ColourImpl() : base("Color Space Converter")
        {
            AddPin("Input", PinDirection.Input, Guid.Empty);
            AddPin("XForm Out", PinDirection.Output, Guid.Empty);
        }

        /// <summary>
        /// The output type equals the input type and frames pass unchanged, unlike the real Color
        /// Space Converter, which converts between RGB formats.
        /// </summary>
        public override VideoFormat OutputFormat(PinImpl pin) { return Pins[0].Format; }

        public override void Receive(PinImpl input, Frame frame)
        {
            if (State != RunState.Stopped) Pins[1].Deliver(frame);
        }
    }

    [ComVisible(true)]
    public class SampleGrabberImpl : FilterImpl, ISampleGrabber
    {
        private bool _buffer;
        public Frame LastFrame;

        public SampleGrabberImpl() : base("SampleGrabber")
        {
            AddPin("Input", PinDirection.Input, Guid.Empty);
            AddPin("Output", PinDirection.Output, Guid.Empty);
        }

        public override VideoFormat OutputFormat(PinImpl pin) { return Pins[0].Format; }

        public override void Receive(PinImpl input, Frame frame)
        {
            if (State == RunState.Stopped) return;
            if (_buffer) LastFrame = frame;
            Pins[1].Deliver(frame);
        }

        public int SetMediaType(AMMediaType pmt)
        {
            if (pmt == null) return Hr.E_POINTER;
            // Only the major type is checked, and the type is not kept, so it never limits what
            // connects; the real Sample Grabber stores the whole type and accepts any major type.
            return pmt.majorType == Guid.Empty || pmt.majorType == MediaType.Video ? Hr.S_OK : Hr.VFW_E_INVALIDMEDIATYPE;
        }

        public int GetConnectedMediaType(out AMMediaType pmt)
        {
            VideoFormat format = Pins[0].Format;
            pmt = format == null ? null : format.ToMediaType();
            return format == null ? Hr.VFW_E_NOT_CONNECTED : Hr.S_OK;
        }

        public int SetBufferSamples(bool BufferThem) { _buffer = BufferThem; return Hr.S_OK; }
    }
}
