// Stand-in for DirectShow's filter graph manager and capture graph builder: filters, pins, connections,
// running state, the event queue with its notify window, seeking, rate and frame stepping.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DirectShowLib.Simulation
{
    internal static class Hr
    {
        public const int S_OK = 0, S_FALSE = 1;
        public const int E_NOTIMPL = unchecked((int)0x80004001), E_POINTER = unchecked((int)0x80004003);
        public const int E_ABORT = unchecked((int)0x80004004), E_FAIL = unchecked((int)0x80004005);
        public const int E_INVALIDARG = unchecked((int)0x80070057), E_PROP_ID_UNSUPPORTED = unchecked((int)0x80070490);
        public const int VFW_E_INVALIDMEDIATYPE = unchecked((int)0x80040200), VFW_E_ALREADY_CONNECTED = unchecked((int)0x80040204);
        public const int VFW_E_NOT_CONNECTED = unchecked((int)0x80040209), VFW_E_CANNOT_RENDER = unchecked((int)0x80040218);
        public const int VFW_E_INVALID_FILE_FORMAT = unchecked((int)0x8004022F), VFW_E_NOT_FOUND = unchecked((int)0x80040216);
        public const int VFW_E_WRONG_STATE = unchecked((int)0x80040227);
    }

    public enum RunState { Stopped, Paused, Running }

    /// <summary>One uncompressed video frame: 24-bit BGR rows, bottom-up, each padded to 4 bytes.</summary>
    public sealed class Frame
    {
        public readonly int Width, Height;
        public readonly byte[] Data;

        public Frame(int width, int height)
        {
            Width = width; Height = height; Data = new byte[Stride * height];
        }

        public int Stride { get { return (Width * 3 + 3) & ~3; } }
    }

    /// <summary>Size and frame time (100 ns units) of a video stream.</summary>
    public sealed class VideoFormat
    {
        public readonly int Width, Height;
        public readonly long FrameTime;

        public VideoFormat(int width, int height, long frameTime) { Width = width; Height = height; FrameTime = frameTime; }

        /// <summary>A CoTaskMem media type (RGB24, VideoInfoHeader) describing this format.</summary>
        public AMMediaType ToMediaType()
        {
            VideoInfoHeader vi = new VideoInfoHeader();
            vi.AvgTimePerFrame = FrameTime;
            vi.BmiHeader.Size = 40; vi.BmiHeader.Width = Width; vi.BmiHeader.Height = Height;
            vi.BmiHeader.Planes = 1; vi.BmiHeader.BitCount = 24; vi.BmiHeader.ImageSize = ((Width * 3 + 3) & ~3) * Height;
            vi.TargetRect = new DsRect(0, 0, Width, Height);
            vi.BitRate = (int)Math.Min(int.MaxValue, vi.BmiHeader.ImageSize * 8L * 10000000L / Math.Max(1, FrameTime));
            AMMediaType mt = new AMMediaType();
            mt.majorType = MediaType.Video; mt.subType = MediaSubType.RGB24; mt.formatType = FormatType.VideoInfo;
            mt.fixedSizeSamples = true; mt.sampleSize = vi.BmiHeader.ImageSize;
            mt.formatSize = Marshal.SizeOf(typeof(VideoInfoHeader));
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(vi, mt.formatPtr, false);
            return mt;
        }
    }

    [ComVisible(true)]
    public class PinImpl : IPin
    {
        public readonly FilterImpl Filter;
        public readonly string Name;
        public readonly PinDirection Direction;
        public readonly Guid Category;
        public PinImpl Connected;

        public PinImpl(FilterImpl filter, string name, PinDirection direction, Guid category)
        {
            Filter = filter; Name = name; Direction = direction; Category = category;
        }

        /// <summary>The stream format: the filter's for an output pin, the upstream pin's for an input pin.</summary>
        public VideoFormat Format
        {
            get
            {
                if (Direction == PinDirection.Output) return Filter.OutputFormat(this);
                PinImpl c = Connected;
                return c == null ? null : c.Format;
            }
        }

        /// <summary>Pushes a frame to the connected input pin's filter.</summary>
        public void Deliver(Frame frame)
        {
            PinImpl c = Connected;
            if (c != null) c.Filter.Receive(c, frame);
        }

        public override string ToString() { return Filter.Name + "." + Name; }
    }

    [ComVisible(true)]
    public abstract class FilterImpl : IBaseFilter
    {
        public string Name;
        public GraphImpl Graph;
        public readonly List<PinImpl> Pins = new List<PinImpl>();
        public volatile RunState State;

        protected FilterImpl(string name) { Name = name; }

        protected PinImpl AddPin(PinImpl pin) { Pins.Add(pin); return pin; }

        protected PinImpl AddPin(string name, PinDirection direction, Guid category)
        {
            return AddPin(new PinImpl(this, name, direction, category));
        }

        public virtual VideoFormat OutputFormat(PinImpl pin) { return null; }

        public virtual void Receive(PinImpl input, Frame frame) { }

        /// <summary>Moves to the given state (called by the graph in stream order).</summary>
        public virtual void SetState(RunState state) { State = state; }

        /// <summary>Leaves the current graph: every pin is disconnected and the filter stopped.</summary>
        public void Detach()
        {
            if (State != RunState.Stopped) SetState(RunState.Stopped);
            foreach (PinImpl p in Pins)
            {
                if (p.Connected != null) { p.Connected.Connected = null; p.Connected = null; }
            }
            if (Graph != null) Graph.Filters.Remove(this);
            Graph = null;
        }
    }

    /// <summary>A filter that can play a file: the graph seeks and steps through it.</summary>
    public interface ISeekableSource
    {
        long Duration { get; }
        long Position { get; }
        double Rate { get; set; }
        void Seek(long position);
        void Step(int frames);
    }

    [ComVisible(true)]
    public class GraphImpl : IGraphBuilder, IFilterGraph, IFilterGraph2, IMediaControl, IMediaEventEx, IMediaSeeking, IMediaPosition, IVideoFrameStep
    {
        public readonly List<FilterImpl> Filters = new List<FilterImpl>();
        public RunState State;
        private readonly Queue<EventCode> _events = new Queue<EventCode>();
        private IntPtr _notifyWindow;
        private int _notifyMessage;
        private IntPtr _notifyData;
        private static readonly MethodInfo WndProcMethod = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        private ISeekableSource Source
        {
            get { foreach (FilterImpl f in Filters.ToArray()) if (f is ISeekableSource) return (ISeekableSource)f; return null; }
        }

        /// <summary>True once the program released every reference to this graph.</summary>
        public bool IsReleased { get { return ComWrapper.IsReleased(this); } }

        public int AddFilter(FilterImpl filter, string name)
        {
            if (filter == null) return Hr.E_POINTER;
            if (filter.Graph == this) return Hr.S_OK;
            // A filter joining a new graph leaves the one it was in (which the program has let go).
            filter.Detach();
            filter.Graph = this;
            if (!string.IsNullOrEmpty(name)) filter.Name = name;
            Filters.Add(filter);
            if (State != RunState.Stopped) filter.SetState(State);
            return Hr.S_OK;
        }

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            return AddFilter(ComWrapper.Unwrap(pFilter) as FilterImpl, pName);
        }

        public int ConnectPins(PinImpl output, PinImpl input)
        {
            if (output == null || input == null) return Hr.E_POINTER;
            if (output.Direction != PinDirection.Output || input.Direction != PinDirection.Input) return Hr.E_INVALIDARG;
            if (output.Connected != null || input.Connected != null) return Hr.VFW_E_ALREADY_CONNECTED;
            if (output.Filter.Graph != this || input.Filter.Graph != this) return Hr.VFW_E_NOT_FOUND;
            output.Connected = input;
            input.Connected = output;
            return Hr.S_OK;
        }

        /// <summary>
        /// Joins the two pins directly, with no media type check and no inserted filters, unlike
        /// DirectShow's Connect, which falls back to intelligent connect.
        /// </summary>
        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            return ConnectPins(ComWrapper.Unwrap(ppinOut) as PinImpl, ComWrapper.Unwrap(ppinIn) as PinImpl);
        }

        /// <summary>
        /// Only files AviReaderImpl can open render here, and the reader's pin goes straight to a
        /// renderer with no decoder between, where DirectShow builds a full chain. The playlist
        /// argument is ignored, and any load error other than a missing file returns
        /// VFW_E_INVALID_FILE_FORMAT.
        /// </summary>
        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            AviReaderImpl reader;
            try
            {
                reader = new AviReaderImpl(lpcwstrFile);
            }
            catch (System.IO.FileNotFoundException) { return unchecked((int)0x80070002); }
            catch (Exception) { return Hr.VFW_E_INVALID_FILE_FORMAT; }
            PinImpl input = null;
            foreach (FilterImpl f in Filters)
            {
                if (f is RendererImpl) input = f.Pins.Find(p => p.Direction == PinDirection.Input && p.Connected == null);
                if (input != null) break;
            }
            if (input == null)
            {
                RendererImpl renderer = new RendererImpl();
                AddFilter(renderer, "Video Renderer");
                input = renderer.Pins[0];
            }
            AddFilter(reader, System.IO.Path.GetFileName(lpcwstrFile));
            return ConnectPins(reader.Pins[0], input);
        }

        #region IMediaControl
        private int ChangeState(RunState state)
        {
            // Downstream filters change first, so they are ready when their sources start pushing.
            List<FilterImpl> order = new List<FilterImpl>(Filters);
            order.Sort((a, b) => Depth(b).CompareTo(Depth(a)));
            foreach (FilterImpl f in order) f.SetState(state);
            State = state;
            return Hr.S_OK;
        }

        private static int Depth(FilterImpl f)
        {
            int depth = 0;
            for (FilterImpl cur = f; depth < 32; depth++)
            {
                PinImpl input = cur.Pins.Find(p => p.Direction == PinDirection.Input && p.Connected != null);
                if (input == null) break;
                cur = input.Connected.Filter;
            }
            return depth;
        }

        /// <summary>
        /// Goes straight to Running even from Stopped, whereas DirectShow's filter graph manager
        /// pauses the graph first in that case.
        /// </summary>
        public int Run() { return ChangeState(RunState.Running); }

        public int Pause() { return ChangeState(RunState.Paused); }

        public int Stop() { return ChangeState(RunState.Stopped); }

        public int StopWhenReady()
        {
            // Pausing cues the current frame into the renderer; then everything stops.
            ChangeState(RunState.Paused);
            return ChangeState(RunState.Stopped);
        }
        #endregion

        #region IMediaEventEx
        /// <summary>
        /// msTimeout is ignored, so an empty queue returns E_ABORT at once where DirectShow waits
        /// that long; both event parameters are always zero.
        /// </summary>
        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lParam1 = IntPtr.Zero; lParam2 = IntPtr.Zero;
            lock (_events)
            {
                if (_events.Count == 0) { lEventCode = 0; return Hr.E_ABORT; }
                lEventCode = _events.Dequeue();
            }
            return Hr.S_OK;
        }

        public int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2) { return Hr.S_OK; }

        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            _notifyWindow = hwnd; _notifyMessage = lMsg; _notifyData = lInstanceData;
            return Hr.S_OK;
        }

        /// <summary>Queues an event and sends the notify message to the window's WndProc on its UI thread.</summary>
        public void PostEvent(EventCode code)
        {
            lock (_events) _events.Enqueue(code);
            IntPtr hwnd = _notifyWindow;
            if (hwnd == IntPtr.Zero) return;
            Control window = Control.FromHandle(hwnd);
            if (window == null || window.IsDisposed || !window.IsHandleCreated) return;
            // The notify message reaches only a window that is a WinForms Control of this process,
            // through its WndProc, rather than being posted to any window as DirectShow does.
            Message m = Message.Create(hwnd, _notifyMessage, IntPtr.Zero, _notifyData);
            try
            {
                window.BeginInvoke((MethodInvoker)delegate
                {
                    if (!window.IsDisposed) WndProcMethod.Invoke(window, new object[] { m });
                });
            }
            catch (InvalidOperationException) { }
        }
        #endregion

        #region IMediaSeeking, IMediaPosition, IVideoFrameStep
        /// <summary>
        /// The stop position and its flags are ignored, unlike DirectShow's IMediaSeeking; a null
        /// current position or one without absolute or relative flags returns S_OK without moving.
        /// </summary>
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            ISeekableSource source = Source;
            if (source == null) return Hr.E_NOTIMPL;
            AMSeekingSeekingFlags how = dwCurrentFlags & AMSeekingSeekingFlags.PositioningBitsMask;
            if (pCurrent != null && how == AMSeekingSeekingFlags.AbsolutePositioning) source.Seek(pCurrent.ToInt64());
            else if (pCurrent != null && how == AMSeekingSeekingFlags.RelativePositioning) source.Seek(source.Position + pCurrent.ToInt64());
            return Hr.S_OK;
        }

        public int get_Duration(out double pLength)
        {
            ISeekableSource source = Source;
            pLength = source == null ? 0 : source.Duration / 1e7;
            return source == null ? Hr.E_NOTIMPL : Hr.S_OK;
        }

        public int put_CurrentPosition(double llTime)
        {
            ISeekableSource source = Source;
            if (source == null) return Hr.E_NOTIMPL;
            if (llTime < 0 || double.IsNaN(llTime)) return Hr.E_INVALIDARG;
            source.Seek((long)(llTime * 1e7));
            return Hr.S_OK;
        }

        public int get_CurrentPosition(out double pllTime)
        {
            ISeekableSource source = Source;
            pllTime = source == null ? 0 : source.Position / 1e7;
            return source == null ? Hr.E_NOTIMPL : Hr.S_OK;
        }

        public int put_Rate(double dRate)
        {
            ISeekableSource source = Source;
            if (source == null) return Hr.E_NOTIMPL;
            if (!(dRate > 0) || dRate > 16) return Hr.E_INVALIDARG;
            source.Rate = dRate;
            return Hr.S_OK;
        }

        public int get_Rate(out double pdRate)
        {
            ISeekableSource source = Source;
            pdRate = source == null ? 1.0 : source.Rate;
            return source == null ? Hr.E_NOTIMPL : Hr.S_OK;
        }

        /// <summary>
        /// pStepObject is ignored, and StepComplete is queued at once rather than after the frame
        /// is shown as in DirectShow.
        /// </summary>
        public int Step(int dwFrames, object pStepObject)
        {
            ISeekableSource source = Source;
            if (source == null) return Hr.E_NOTIMPL;
            if (State != RunState.Paused) return Hr.VFW_E_WRONG_STATE;
            source.Step(dwFrames);
            PostEvent(EventCode.StepComplete);
            return Hr.S_OK;
        }

        public int CanStep(int bMultiple, object pStepObject)
        {
            return Source == null ? Hr.S_FALSE : Hr.S_OK;
        }
        #endregion
    }

    [ComVisible(true)]
    public class CaptureGraphBuilderImpl : ICaptureGraphBuilder2
    {
        private GraphImpl _graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            _graph = ComWrapper.Unwrap(pfg) as GraphImpl;
            return _graph == null ? Hr.E_POINTER : Hr.S_OK;
        }

        /// <summary>
        /// Only the AVI subtype is accepted; one writer object stands in for both the mux returned
        /// in pbf and the file writer returned in ppSink, where DirectShow adds two separate
        /// filters.
        /// </summary>
        public int SetOutputFileName(DsGuid pType, string lpstrFile, out IBaseFilter pbf, out IFileSinkFilter ppSink)
        {
            pbf = null; ppSink = null;
            if (_graph == null) return Hr.E_FAIL;
            if (pType == null || pType.ToGuid() != MediaSubType.Avi) return Hr.E_NOTIMPL;
            if (string.IsNullOrEmpty(lpstrFile)) return Hr.E_INVALIDARG;
            AviWriterImpl writer = new AviWriterImpl(lpstrFile);
            _graph.AddFilter(writer, "AVI Mux");
            pbf = (IBaseFilter)ComWrapper.Wrap(writer);
            ppSink = (IFileSinkFilter)ComWrapper.Wrap(writer);
            return Hr.S_OK;
        }

        private static List<PinImpl> Matching(object source, PinDirection dir, DsGuid category, bool unconnected)
        {
            List<PinImpl> pins = new List<PinImpl>();
            FilterImpl filter = ComWrapper.Unwrap(source) as FilterImpl;
            if (filter == null) return pins;
            foreach (PinImpl p in filter.Pins)
            {
                if (p.Direction == dir && (category == null || p.Category == category.ToGuid()) && (!unconnected || p.Connected == null))
                    pins.Add(p);
            }
            return pins;
        }

        /// <summary>
        /// MediaType and pfCompressor are ignored, and the first free matching output is joined
        /// directly to the first free renderer input; DirectShow's builder can insert the
        /// compressor and other intermediate filters.
        /// </summary>
        public int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            if (_graph == null) return Hr.E_FAIL;
            FilterImpl renderer = ComWrapper.Unwrap(pfRenderer) as FilterImpl;
            List<PinImpl> outputs = Matching(pSource, PinDirection.Output, PinCategory, true);
            if (renderer == null || outputs.Count == 0) return Hr.E_FAIL;
            List<PinImpl> inputs = Matching(renderer, PinDirection.Input, null, true);
            if (inputs.Count == 0) return Hr.E_FAIL;
            if (outputs[0].Filter.Graph != _graph) _graph.AddFilter(outputs[0].Filter, null);
            if (renderer.Graph != _graph) _graph.AddFilter(renderer, null);
            return _graph.ConnectPins(outputs[0], inputs[0]);
        }

        /// <summary>
        /// MediaType is ignored here, unlike DirectShow, which also selects pins by it.
        /// </summary>
        public int FindPin(object pSource, PinDirection pindir, DsGuid PinCategory, DsGuid MediaType, bool fUnconnected, int ZeroBasedIndex, out IPin ppPin)
        {
            List<PinImpl> pins = Matching(pSource, pindir, PinCategory, fUnconnected);
            ppPin = ZeroBasedIndex >= 0 && ZeroBasedIndex < pins.Count ? (IPin)ComWrapper.Wrap(pins[ZeroBasedIndex]) : null;
            return ppPin == null ? Hr.E_FAIL : Hr.S_OK;
        }
    }
}
