// Stand-in for DirectShowLib's COM interface declarations: only the members Renvadex.CaptureLib calls.
// Declared flat (no interface inheritance) so that each COM vtable is exactly the listed members.
// Out-parameter structures use "out" rather than caller-allocated [Out] pointers, which Mono's COM
// marshaller does not fill in.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    [ComImport, Guid("56a86895-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseFilter { }

    [ComImport, Guid("56a86891-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPin { }

    [ComImport, Guid("56a8689f-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph { }

    [ComImport, Guid("56a868a9-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGraphBuilder
    {
        [PreserveSig] int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        [PreserveSig] int Connect([In] IPin ppinOut, [In] IPin ppinIn);
    }

    [ComImport, Guid("36b73882-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph2
    {
        [PreserveSig] int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);
        [PreserveSig] int RenderFile([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFile, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrPlayList);
    }

    /// <summary>
    /// DirectShow derives IMediaControl from IDispatch and DirectShowLib declares it
    /// InterfaceIsDual; here it is IUnknown-based, so its vtable has no IDispatch slots.
    /// </summary>
    [ComImport, Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaControl
    {
        [PreserveSig] int Run();
        [PreserveSig] int Pause();
        [PreserveSig] int Stop();
        [PreserveSig] int StopWhenReady();
    }

    /// <summary>
    /// IMediaEventEx is a dual IDispatch interface in DirectShow and DirectShowLib, but
    /// IUnknown-based here, with no IMediaEvent base members in its vtable.
    /// </summary>
    [ComImport, Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaEventEx
    {
        [PreserveSig] int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        [PreserveSig] int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
        [PreserveSig] int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
    }

    [ComImport, Guid("36b73880-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaSeeking
    {
        [PreserveSig] int SetPositions([In, MarshalAs(UnmanagedType.LPStruct)] DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags,
            [In, MarshalAs(UnmanagedType.LPStruct)] DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    /// <summary>
    /// IMediaPosition is a dual IDispatch interface in DirectShow and DirectShowLib; here it is
    /// IUnknown-based.
    /// </summary>
    [ComImport, Guid("56a868b2-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaPosition
    {
        [PreserveSig] int get_Duration(out double pLength);
        [PreserveSig] int put_CurrentPosition(double llTime);
        [PreserveSig] int get_CurrentPosition(out double pllTime);
        [PreserveSig] int put_Rate(double dRate);
        [PreserveSig] int get_Rate(out double pdRate);
    }

    [ComImport, Guid("e46a9787-2b71-444d-a4b5-1fab7b708d6a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVideoFrameStep
    {
        [PreserveSig] int Step(int dwFrames, [In, MarshalAs(UnmanagedType.IUnknown)] object pStepObject);
        [PreserveSig] int CanStep(int bMultiple, [In, MarshalAs(UnmanagedType.IUnknown)] object pStepObject);
    }

    /// <summary>
    /// IBasicVideo is a dual IDispatch interface in DirectShow and DirectShowLib; here it is
    /// IUnknown-based.
    /// </summary>
    [ComImport, Guid("56a868b5-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBasicVideo
    {
        [PreserveSig] int GetVideoSize(out int pWidth, out int pHeight);
    }

    /// <summary>
    /// IVideoWindow is a dual IDispatch interface in DirectShow and DirectShowLib; here it is
    /// IUnknown-based.
    /// </summary>
    [ComImport, Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVideoWindow
    {
        [PreserveSig] int put_WindowStyle(WindowStyle windowStyle);
        [PreserveSig] int put_Owner(IntPtr owner);
        [PreserveSig] int SetWindowPosition(int left, int top, int width, int height);
        [PreserveSig] int NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
    }

    [ComImport, Guid("93E5A4E0-2D50-11d2-ABFA-00A0C9C6E38D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaptureGraphBuilder2
    {
        [PreserveSig] int SetFiltergraph([In] IGraphBuilder pfg);
        [PreserveSig] int SetOutputFileName([In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pType, [In, MarshalAs(UnmanagedType.LPWStr)] string lpstrFile,
            out IBaseFilter pbf, out IFileSinkFilter ppSink);
        [PreserveSig] int RenderStream([In, MarshalAs(UnmanagedType.LPStruct)] DsGuid PinCategory, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid MediaType,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pSource, [In] IBaseFilter pfCompressor, [In] IBaseFilter pfRenderer);
        [PreserveSig] int FindPin([In, MarshalAs(UnmanagedType.IUnknown)] object pSource, PinDirection pindir,
            [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid PinCategory, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid MediaType,
            [In, MarshalAs(UnmanagedType.Bool)] bool fUnconnected, int ZeroBasedIndex, out IPin ppPin);
    }

    [ComImport, Guid("a2104830-7c70-11cf-8bce-00aa00a3f1a6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSinkFilter { }

    [ComImport, Guid("C6E13340-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMStreamConfig
    {
        [PreserveSig] int SetFormat([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
        [PreserveSig] int GetFormat(out AMMediaType pmt);
        [PreserveSig] int GetNumberOfCapabilities(out int piCount, out int piSize);
        [PreserveSig] int GetStreamCaps(int iIndex, out AMMediaType ppmt, IntPtr pSCC);
    }

    [ComImport, Guid("36b73881-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMStreamControl
    {
        [PreserveSig] int StartAt([In, MarshalAs(UnmanagedType.LPStruct)] DsLong ptStart, int dwCookie);
    }

    [ComImport, Guid("C6E13370-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMCameraControl
    {
        [PreserveSig] int GetRange(CameraControlProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out CameraControlFlags pCapsFlags);
        [PreserveSig] int Set(CameraControlProperty Property, int lValue, CameraControlFlags Flags);
        [PreserveSig] int Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags);
    }

    [ComImport, Guid("C6E13360-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMVideoProcAmp
    {
        [PreserveSig] int GetRange(VideoProcAmpProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out VideoProcAmpFlags pCapsFlags);
        [PreserveSig] int Set(VideoProcAmpProperty Property, int lValue, VideoProcAmpFlags Flags);
        [PreserveSig] int Get(VideoProcAmpProperty Property, out int lValue, out VideoProcAmpFlags Flags);
    }

    [ComImport, Guid("6a2e0670-28e4-11d0-a18c-00a0c9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMVideoControl { }

    [ComImport, Guid("5a804648-4f66-4867-9c43-4f5c822cf1b8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVMRFilterConfig9
    {
        [PreserveSig] int SetNumberOfStreams(int dwMaxStreams);
        [PreserveSig] int SetRenderingMode(VMR9Mode Mode);
    }

    [ComImport, Guid("8f537d09-f85e-4414-b23b-502e54c79927"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVMRWindowlessControl9
    {
        [PreserveSig] int SetVideoPosition([In, MarshalAs(UnmanagedType.LPStruct)] DsRect lpSRCRect, [In, MarshalAs(UnmanagedType.LPStruct)] DsRect lpDSTRect);
        [PreserveSig] int SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode);
        [PreserveSig] int SetVideoClippingWindow(IntPtr hwnd);
        [PreserveSig] int RepaintVideo(IntPtr hwnd, IntPtr hdc);
        [PreserveSig] int DisplayModeChanged();
        [PreserveSig] int GetCurrentImage(out IntPtr lpDib);
    }

    [ComImport, Guid("ced175e5-1935-4820-81bd-ff6ad00c9108"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVMRMixerBitmap9 { }

    [ComImport, Guid("6B652FFF-11FE-4fce-92AD-0266B5D7C78F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISampleGrabber
    {
        [PreserveSig] int SetMediaType([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
        [PreserveSig] int GetConnectedMediaType(out AMMediaType pmt);
        [PreserveSig] int SetBufferSamples([In, MarshalAs(UnmanagedType.Bool)] bool BufferThem);
    }
}

namespace DirectShowLib.JALLENEX
{
    /// <summary>GMFBridge controller: joins a sink in one graph to sources in other graphs.</summary>
    [ComImport, Guid("8C4D8054-FCBA-4783-865A-7E8B3C814011"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGMFBridgeController
    {
        [PreserveSig] int AddStream([MarshalAs(UnmanagedType.Bool)] bool bVideo, eFormatType AllowedTypes, [MarshalAs(UnmanagedType.Bool)] bool bDiscardUnconnected);
        [PreserveSig] int InsertSinkFilter([MarshalAs(UnmanagedType.IUnknown)] object pGraph, out IBaseFilter ppFilter);
        [PreserveSig] int InsertSourceFilter([MarshalAs(UnmanagedType.IUnknown)] object pUnkSourceGraphSinkFilter,
            [MarshalAs(UnmanagedType.IUnknown)] object pRenderGraph, out IBaseFilter ppFilter);
        [PreserveSig] int BridgeGraphs([MarshalAs(UnmanagedType.IUnknown)] object pSourceGraphSinkFilter, [MarshalAs(UnmanagedType.IUnknown)] object pRenderGraphSourceFilter);
    }
}
