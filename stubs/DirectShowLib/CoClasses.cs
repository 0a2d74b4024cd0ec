// Stand-in for DirectShowLib's coclasses (FilterGraph, CaptureGraphBuilder2, Colour, VideoMixingRenderer9,
// SampleGrabber, the GMFBridge controller and the simulated camera filter) and the COM plumbing behind them.
// Each coclass is a real runtime-callable wrapper around a plain [ComVisible] implementation object, so
// casts, "as" and Marshal.ReleaseComObject behave as with real COM objects under Mono.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DirectShowLib.Simulation;

namespace DirectShowLib
{
    /// <summary>The single imported class every coclass wrapper derives from (through StandInComObject).</summary>
    [ComImport, Guid("5C0B7F8E-3D7A-4B55-9E0B-6A1F2D4C8E31")]
    public class StandInComObjectRoot { }

    public class StandInComObject : StandInComObjectRoot { }

    public class FilterGraph : StandInComObject
    {
        static FilterGraph() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new GraphImpl())); }
    }

    public class CaptureGraphBuilder2 : StandInComObject
    {
        static CaptureGraphBuilder2() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new CaptureGraphBuilderImpl())); }
    }

    public class Colour : StandInComObject
    {
        static Colour() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new ColourImpl())); }
    }

    public class VideoMixingRenderer9 : StandInComObject
    {
        static VideoMixingRenderer9() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new RendererImpl())); }
    }

    public class SampleGrabber : StandInComObject
    {
        static SampleGrabber() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new SampleGrabberImpl())); }
    }

    /// <summary>The filter a video input device's moniker binds to.</summary>
    public class SimulatedCaptureDevice : StandInComObject
    {
        static SimulatedCaptureDevice() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new SimulatedCameraImpl())); }
    }
}

namespace DirectShowLib.JALLENEX
{
    public class GMFBridgeController : DirectShowLib.StandInComObject
    {
        static GMFBridgeController() { ExtensibleClassFactory.RegisterObjectCreationCallback(p => Marshal.GetIUnknownForObject(new BridgeControllerImpl())); }
    }
}

namespace DirectShowLib.Simulation
{
    /// <summary>
    /// Turns implementation objects into runtime-callable wrappers for objects handed out through
    /// interface out-parameters or helper calls (pins, bridge filters, file writer), and back.
    /// Mono hands a managed object back as itself when its COM pointer crosses an interface call, so a
    /// wrapped object's pointers are copies of Mono's own COM interface blocks (same vtable and owner
    /// slot) at other addresses, handed out by our QueryInterface.
    /// </summary>
    public static class ComWrapper
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int QueryInterfaceFn(IntPtr self, ref Guid iid, out IntPtr ppv);

        private static readonly QueryInterfaceFn _qi = QueryInterface;
        private static readonly IntPtr _qiPtr = Marshal.GetFunctionPointerForDelegate(_qi);
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly Dictionary<Guid, int> _slots = new Dictionary<Guid, int>();
        // copy pointer -> identity (IUnknown) copy of the same object
        private static readonly Dictionary<IntPtr, IntPtr> _identity = new Dictionary<IntPtr, IntPtr>();

        static ComWrapper()
        {
            foreach (Type t in typeof(ComWrapper).Assembly.GetTypes())
            {
                if (t.IsInterface && t.IsImport) _slots[t.GUID] = 3 + t.GetMethods().Length;
            }
        }

        private static IntPtr Copy(IntPtr itf, IntPtr unk, int slots)
        {
            IntPtr vtable = Marshal.AllocHGlobal(slots * IntPtr.Size);
            IntPtr original = Marshal.ReadIntPtr(itf);
            for (int i = 0; i < slots; i++)
            {
                Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.ReadIntPtr(original, i * IntPtr.Size));
            }
            Marshal.WriteIntPtr(vtable, 0, _qiPtr);
            IntPtr block = Marshal.AllocHGlobal(3 * IntPtr.Size);
            Marshal.WriteIntPtr(block, 0, vtable);
            Marshal.WriteIntPtr(block, IntPtr.Size, Marshal.ReadIntPtr(itf, IntPtr.Size));
            Marshal.WriteIntPtr(block, 2 * IntPtr.Size, unk);
            return block;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            IntPtr unk = Marshal.ReadIntPtr(self, 2 * IntPtr.Size);
            IntPtr identity;
            lock (_identity) identity = _identity[self];
            if (iid == IID_IUnknown)
            {
                Marshal.AddRef(unk);
                ppv = identity;
                return 0;
            }
            IntPtr real;
            int hr = Marshal.QueryInterface(unk, ref iid, out real);
            int slots;
            if (hr != 0 || !_slots.TryGetValue(iid, out slots))
            {
                ppv = real;
                return hr;
            }
            ppv = Copy(real, unk, slots);
            lock (_identity) _identity[ppv] = identity;
            return 0;
        }

        /// <summary>A new runtime-callable wrapper for impl.</summary>
        public static object Wrap(object impl)
        {
            IntPtr unk = Marshal.GetIUnknownForObject(impl);
            IntPtr identity = Copy(unk, unk, 3);
            lock (_identity) _identity[identity] = identity;
            object rcw = Marshal.GetObjectForIUnknown(identity);
            Marshal.Release(unk);
            return rcw;
        }

        /// <summary>The implementation object behind a wrapper (or the object itself when it is one).</summary>
        public static object Unwrap(object o)
        {
            if (o == null || !Marshal.IsComObject(o)) return o;
            IntPtr p = Marshal.GetIUnknownForObject(o);
            bool copied;
            lock (_identity) copied = _identity.ContainsKey(p);
            object impl = Marshal.GetObjectForIUnknown(copied ? Marshal.ReadIntPtr(p, 2 * IntPtr.Size) : p);
            Marshal.Release(p);
            return impl;
        }

        /// <summary>True when no COM reference to impl is held any more (the program released it).</summary>
        public static bool IsReleased(object impl)
        {
            IntPtr unk = Marshal.GetIUnknownForObject(impl);
            int count = Marshal.Release(unk);
            return count <= 0;
        }
    }
}
