// Stand-in for DirectShowLib's structures, GUID tables and enumerations (only what Renvadex.CaptureLib uses).
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid Avi = new Guid("e436eb88-524f-11ce-9f53-0020af0ba770");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }

    public enum PinDirection { Input, Output }

    public enum VideoProcAmpProperty { Brightness, Contrast, Hue, Saturation, Sharpness, Gamma, ColorEnable, WhiteBalance, BacklightCompensation, Gain }

    [Flags]
    public enum VideoProcAmpFlags { None = 0, Auto = 1, Manual = 2 }

    public enum CameraControlProperty { Pan, Tilt, Roll, Zoom, Exposure, Iris, Focus }

    [Flags]
    public enum CameraControlFlags { None = 0, Auto = 1, Manual = 2 }

    [Flags]
    public enum VMR9Mode { Windowed = 1, Windowless = 2, Renderless = 4 }

    public enum VMR9AspectRatioMode { None, LetterBox }

    [Flags]
    public enum WindowStyle { ClipChildren = 0x02000000, ClipSiblings = 0x04000000, Child = 0x40000000 }

    public enum EventCode { Complete = 0x01, StepComplete = 0x24 }

    [Flags]
    public enum AMSeekingSeekingFlags { NoPositioning = 0, AbsolutePositioning = 1, RelativePositioning = 2, PositioningBitsMask = 3 }

    /// <summary>Media type; formatPtr points to CoTaskMem that DsUtils.FreeAMMediaType frees.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        [MarshalAs(UnmanagedType.Bool)] public bool fixedSizeSamples;
        [MarshalAs(UnmanagedType.Bool)] public bool temporalCompression;
        public int sampleSize;
        public Guid formatType;
        public IntPtr unkPtr;
        public int formatSize;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public int ClrUsed;
        public int ClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DsRect SrcRect = new DsRect();
        public DsRect TargetRect = new DsRect();
        public int BitRate;
        public int BitErrorRate;
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader = new BitmapInfoHeader();
    }

    [StructLayout(LayoutKind.Sequential)]
    public class DsRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public DsRect() { }

        public DsRect(int left, int top, int right, int bottom)
        {
            this.left = left; this.top = top; this.right = right; this.bottom = bottom;
        }

        public Rectangle ToRectangle()
        {
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static DsRect FromRectangle(Rectangle r)
        {
            return new DsRect(r.Left, r.Top, r.Right, r.Bottom);
        }
    }

    /// <summary>A REFERENCE_TIME (100 ns units) passed by pointer; null means "none".</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DsLong
    {
        private long Value;

        public DsLong(long value) { Value = value; }

        public long ToInt64() { return Value; }

        public static implicit operator DsLong(long value) { return new DsLong(value); }
    }

    /// <summary>A GUID passed by pointer; null means "any".</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DsGuid
    {
        private Guid guid;

        public DsGuid(Guid g) { guid = g; }

        public Guid ToGuid() { return guid; }

        public static implicit operator DsGuid(Guid g) { return new DsGuid(g); }
    }
}
