// Stand-in for the GMFBridge COM server: a sink filter in the camera graph and source filters in other
// graphs; BridgeGraphs routes the sink's frames to one source (or to none).
using System;
using System.Runtime.InteropServices;
using DirectShowLib.JALLENEX;

namespace DirectShowLib.Simulation
{
    [ComVisible(true)]
    public class BridgeControllerImpl : IGMFBridgeController
    {
        private readonly System.Collections.Generic.List<BridgeSinkImpl> _sinks = new System.Collections.Generic.List<BridgeSinkImpl>();

        /// <summary>
        /// AllowedTypes and bDiscardUnconnected are ignored, and the sink always drops frames while
        /// it is unbridged. GMFBridge blocks the source graph when bDiscardUnconnected is false,
        /// and it accepts audio streams, which give E_NOTIMPL here.
        /// </summary>
        public int AddStream(bool bVideo, eFormatType AllowedTypes, bool bDiscardUnconnected)
        {
            return bVideo ? Hr.S_OK : Hr.E_NOTIMPL;
        }

        public int InsertSinkFilter(object pGraph, out IBaseFilter ppFilter)
        {
            ppFilter = null;
            GraphImpl graph = ComWrapper.Unwrap(pGraph) as GraphImpl;
            if (graph == null) return Hr.E_POINTER;
            BridgeSinkImpl sink = new BridgeSinkImpl();
            graph.AddFilter(sink, "GMFBridge Sink");
            _sinks.Add(sink);
            ppFilter = (IBaseFilter)ComWrapper.Wrap(sink);
            return Hr.S_OK;
        }

        public int InsertSourceFilter(object pUnkSourceGraphSinkFilter, object pRenderGraph, out IBaseFilter ppFilter)
        {
            ppFilter = null;
            BridgeSinkImpl sink = ComWrapper.Unwrap(pUnkSourceGraphSinkFilter) as BridgeSinkImpl;
            GraphImpl graph = ComWrapper.Unwrap(pRenderGraph) as GraphImpl;
            if (sink == null || graph == null) return Hr.E_POINTER;
            BridgeSourceImpl source = new BridgeSourceImpl(sink);
            graph.AddFilter(source, "GMFBridge Source");
            ppFilter = (IBaseFilter)ComWrapper.Wrap(source);
            return Hr.S_OK;
        }

        public int BridgeGraphs(object pSourceGraphSinkFilter, object pRenderGraphSourceFilter)
        {
            BridgeSinkImpl sink = ComWrapper.Unwrap(pSourceGraphSinkFilter) as BridgeSinkImpl;
            BridgeSourceImpl source = ComWrapper.Unwrap(pRenderGraphSourceFilter) as BridgeSourceImpl;
            if (sink == null && source == null)
            {
                // Both null: every bridge is cut.
                foreach (BridgeSinkImpl s in _sinks) s.Target = null;
                return Hr.S_OK;
            }
            if (sink == null || source == null || source.Sink != sink) return Hr.E_INVALIDARG;
            sink.Target = source;
            return Hr.S_OK;
        }
    }

    [ComVisible(true)]
    public class BridgeSinkImpl : FilterImpl
    {
        public volatile BridgeSourceImpl Target;

        public BridgeSinkImpl() : base("GMFBridge Sink")
        {
            AddPin("Input 1", PinDirection.Input, Guid.Empty);
        }

        public override void Receive(PinImpl input, Frame frame)
        {
            BridgeSourceImpl target = Target;
            if (State == RunState.Running && target != null) target.Push(frame);
        }

        public VideoFormat Format { get { return Pins[0].Format; } }
    }

    [ComVisible(true)]
    public class BridgeSourceImpl : FilterImpl
    {
        public readonly BridgeSinkImpl Sink;

        public BridgeSourceImpl(BridgeSinkImpl sink) : base("GMFBridge Source")
        {
            Sink = sink;
            AddPin("Output 1", PinDirection.Output, Guid.Empty);
        }

        public override VideoFormat OutputFormat(PinImpl pin) { return Sink.Format; }

        public void Push(Frame frame)
        {
            if (State == RunState.Running) Pins[0].Deliver(frame);
        }
    }
}
