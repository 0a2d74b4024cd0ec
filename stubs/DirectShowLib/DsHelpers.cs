// Stand-in for DirectShowLib's helper classes: device enumeration (one simulated camera), pin lookup,
// the Running Object Table entry, HRESULT checks and media type release.
using System;
using System.Runtime.InteropServices;
using DirectShowLib.Simulation;

namespace DirectShowLib
{
    /// <summary>A device moniker; binding it creates the device's capture filter.</summary>
    public class DsMoniker
    {
        private readonly string _displayName;

        internal DsMoniker(string displayName) { _displayName = displayName; }

        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            if (riidResult != typeof(IBaseFilter).GUID) throw new COMException("No such interface", unchecked((int)0x80004002));
            ppvResult = new SimulatedCaptureDevice();
        }

        public override string ToString() { return _displayName; }
    }

    public class DsDevice : IDisposable
    {
        private static readonly Guid SimulatedCameraClsid = new Guid("6E3A1C52-0F4B-4C8E-9D21-7B5A3E8F0C11");

        public DsMoniker Mon { get; private set; }
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public Guid ClassID { get; private set; }

        private DsDevice(string name, string path)
        {
            Name = name; DevicePath = path; ClassID = SimulatedCameraClsid; Mon = new DsMoniker("@device:pnp:" + path);
        }

        /// <summary>The devices of a category: the simulated camera is the only video input device.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            // Only the video input category yields a device here, and always this one fixed
            // simulated camera; other categories give an empty array, whereas DirectShowLib
            // enumerates the devices installed on the system.
            if (filterCategory != FilterCategory.VideoInputDevice) return new DsDevice[0];
            return new[] { new DsDevice(SimulatedCameraImpl.DeviceName, @"\\?\simulated#vid_0000&pid_0001#0#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global") };
        }

        public override string ToString() { return Name + " (" + DevicePath + ")"; }

        public void Dispose() { Mon = null; }
    }

    public static class DsFindPin
    {
        private static IPin Find(IBaseFilter filter, Predicate<PinImpl> match)
        {
            FilterImpl impl = ComWrapper.Unwrap(filter) as FilterImpl;
            PinImpl pin = impl == null ? null : impl.Pins.Find(match);
            return pin == null ? null : (IPin)ComWrapper.Wrap(pin);
        }

        public static IPin ByName(IBaseFilter vSource, string vPinName)
        {
            return Find(vSource, p => p.Name == vPinName);
        }

        public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
        {
            int n = 0;
            return Find(vSource, p => p.Direction == vDir && n++ == iIndex);
        }
    }

    /// <summary>Registration of a graph in the Running Object Table (kept in-process here).</summary>
    public class DsROTEntry : IDisposable
    {
        private static readonly System.Collections.Generic.List<IFilterGraph> Table = new System.Collections.Generic.List<IFilterGraph>();
        private IFilterGraph _graph;

        public DsROTEntry(IFilterGraph graph)
        {
            if (graph == null) throw new ArgumentNullException("graph");
            _graph = graph;
            lock (Table) Table.Add(graph);
        }

        public void Dispose()
        {
            if (_graph == null) return;
            lock (Table) Table.Remove(_graph);
            _graph = null;
        }
    }

    public static class DsError
    {
        public static string GetErrorText(int hr)
        {
            switch (hr)
            {
                case unchecked((int)0x8004022F): return "The file format is invalid.";
                case unchecked((int)0x80040204): return "The pin is already connected.";
                case unchecked((int)0x80040209): return "The pin is not connected.";
                case unchecked((int)0x80070002): return "The system cannot find the file specified.";
                // Only these four codes get text; DirectShowLib asks DirectShow's AMGetErrorText
                // for any code, so messages for other codes differ from it.
                default: return string.Format("HRESULT 0x{0:X8}", hr);
            }
        }

        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0) throw new COMException(GetErrorText(hr), hr);
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mt)
        {
            if (mt == null) return;
            if (mt.formatPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(mt.formatPtr);
            mt.formatPtr = IntPtr.Zero;
            mt.formatSize = 0;
            if (mt.unkPtr != IntPtr.Zero) Marshal.Release(mt.unkPtr);
            mt.unkPtr = IntPtr.Zero;
        }
    }
}
