// Stand-in for DirectShow's AVI Mux + File Writer (writes the frames it receives as an uncompressed
// 24-bit AVI with an idx1 index) and for the AVI source that RenderFile builds (reads uncompressed
// 24/32-bit AVI files and plays them in real time at the set rate, seeks and steps).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace DirectShowLib.Simulation
{
    [ComVisible(true)]
    public class AviWriterImpl : FilterImpl, IFileSinkFilter
    {
        private readonly string _fileName;
        private readonly object _lock = new object();
        private BinaryWriter _out;
        private VideoFormat _format;
        private readonly List<long> _chunks = new List<long>();
        private int _frameBytes;
        private const int MoviFourCC = 220, TotalFramesAt = 48, LengthAt = 140;

        /// <summary>
        /// The AVI Mux adds an input pin each time one is connected. This stub has a single video
        /// pin, so audio cannot be muxed.
        /// </summary>
        public AviWriterImpl(string fileName) : base("AVI Mux")
        {
            _fileName = fileName;
            AddPin("Input 01", PinDirection.Input, Guid.Empty);
        }

        public override void SetState(RunState state)
        {
            lock (_lock)
            {
                if (state != RunState.Stopped && _out == null && Pins[0].Format != null) Begin(Pins[0].Format);
                State = state;
                if (state == RunState.Stopped && _out != null) Finish();
            }
        }

        public override void Receive(PinImpl input, Frame frame)
        {
            lock (_lock)
            {
                if (State != RunState.Running || _out == null || frame.Width != _format.Width || frame.Height != _format.Height) return;
                _chunks.Add(_out.BaseStream.Position);
                Chunk("00db", _frameBytes);
                _out.Write(frame.Data);
            }
        }

        private void FourCC(string id) { _out.Write(Encoding.ASCII.GetBytes(id)); }

        private void Chunk(string id, int size) { FourCC(id); _out.Write(size); }

        /// <summary>
        /// Frames are always stored as 24-bit uncompressed DIBs, and only an idx1 index with 32-bit
        /// offsets is written. The AVI Mux keeps the connected format and can also write an OpenDML
        /// index.
        /// </summary>
        private void Begin(VideoFormat format)
        {
            _format = format;
            _frameBytes = ((format.Width * 3 + 3) & ~3) * format.Height;
            _chunks.Clear();
            _out = new BinaryWriter(new FileStream(_fileName, FileMode.Create, FileAccess.Write));
            Chunk("RIFF", 0); FourCC("AVI ");
            Chunk("LIST", 192); FourCC("hdrl");
            Chunk("avih", 56);
            _out.Write((int)(format.FrameTime / 10)); _out.Write((int)(_frameBytes * 10000000L / format.FrameTime)); _out.Write(0); _out.Write(0x10);
            _out.Write(0); _out.Write(0); _out.Write(1); _out.Write(_frameBytes); _out.Write(format.Width); _out.Write(format.Height);
            _out.Write(new byte[16]);
            Chunk("LIST", 116); FourCC("strl");
            Chunk("strh", 56);
            FourCC("vids"); FourCC("DIB "); _out.Write(0); _out.Write((short)0); _out.Write((short)0); _out.Write(0);
            _out.Write((int)format.FrameTime); _out.Write(10000000); _out.Write(0); _out.Write(0); _out.Write(_frameBytes); _out.Write(-1); _out.Write(0);
            _out.Write((short)0); _out.Write((short)0); _out.Write((short)format.Width); _out.Write((short)format.Height);
            Chunk("strf", 40);
            _out.Write(40); _out.Write(format.Width); _out.Write(format.Height); _out.Write((short)1); _out.Write((short)24);
            _out.Write(0); _out.Write(_frameBytes); _out.Write(0); _out.Write(0); _out.Write(0); _out.Write(0);
            Chunk("LIST", 4); FourCC("movi");
        }

        private void Finish()
        {
            long moviEnd = _out.BaseStream.Position;
            Chunk("idx1", 16 * _chunks.Count);
            foreach (long at in _chunks)
            {
                FourCC("00db"); _out.Write(0x10); _out.Write((int)(at - MoviFourCC)); _out.Write(_frameBytes);
            }
            long end = _out.BaseStream.Position;
            Patch(4, (int)(end - 8));
            Patch(MoviFourCC - 4, (int)(moviEnd - MoviFourCC));
            Patch(TotalFramesAt, _chunks.Count);
            Patch(LengthAt, _chunks.Count);
            _out.Close();
            _out = null;
        }

        private void Patch(long at, int value)
        {
            _out.Seek((int)at, SeekOrigin.Begin);
            _out.Write(value);
            _out.Seek(0, SeekOrigin.End);
        }
    }

    [ComVisible(true)]
    public class AviReaderImpl : FilterImpl, ISeekableSource
    {
        private readonly FileStream _file;
        private readonly List<long> _offsets = new List<long>();
        private int _width, _height, _bits = -1, _compression = -1, _videoStream = -1, _streams;
        private long _scale, _rate, _microSecPerFrame;
        private readonly long _frameTime;
        private readonly object _lock = new object();
        private long _position, _basePosition;
        private double _playRate = 1.0;
        private readonly Stopwatch _clock = new Stopwatch();
        private Thread _thread;
        private volatile bool _playing;
        private int _shown = -1;

        /// <summary>Opens an uncompressed AVI; throws for anything else.</summary>
        public AviReaderImpl(string fileName) : base("AVI Source")
        {
            _file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                BinaryReader r = new BinaryReader(_file);
                if (FourCC(r) != "RIFF") throw new InvalidDataException("not a RIFF file");
                long end = Math.Min(_file.Length, 8 + (long)r.ReadUInt32());
                if (FourCC(r) != "AVI ") throw new InvalidDataException("not an AVI file");
                Parse(r, end, false);
                if (_videoStream < 0 || _width <= 0 || _height == 0) throw new InvalidDataException("no video stream");
                if (_compression != 0 || (_bits != 24 && _bits != 32)) throw new InvalidDataException("compressed video");
                if (_offsets.Count == 0) throw new InvalidDataException("no frames");
                _frameTime = _rate > 0 && _scale > 0 ? _scale * 10000000L / _rate : _microSecPerFrame * 10;
                if (_frameTime <= 0) _frameTime = 333333;
            }
            catch
            {
                _file.Close();
                throw;
            }
            AddPin("Output", PinDirection.Output, Guid.Empty);
        }

        private static string FourCC(BinaryReader r) { return Encoding.ASCII.GetString(r.ReadBytes(4)); }

        private int FrameBytes { get { return ((_width * _bits / 8 + 3) & ~3) * Math.Abs(_height); } }

        private void Parse(BinaryReader r, long end, bool movi)
        {
            while (_file.Position + 8 <= end)
            {
                string id = FourCC(r);
                long size = r.ReadUInt32(), data = _file.Position;
                if (id == "LIST" && size >= 4)
                {
                    string type = FourCC(r);
                    Parse(r, Math.Min(end, data + size), movi || type == "movi");
                }
                else if (movi)
                {
                    if (_videoStream >= 0 && id.StartsWith(_videoStream.ToString("00")) && (id.EndsWith("db") || id.EndsWith("dc")) && size >= FrameBytes)
                        _offsets.Add(data);
                }
                else if (id == "avih" && size >= 4) _microSecPerFrame = r.ReadUInt32();
                else if (id == "strh" && size >= 32)
                {
                    _streams++;
                    if (FourCC(r) == "vids" && _videoStream < 0)
                    {
                        _videoStream = _streams - 1;
                        r.ReadBytes(16);
                        _scale = r.ReadUInt32(); _rate = r.ReadUInt32();
                    }
                }
                else if (id == "strf" && size >= 40 && _videoStream == _streams - 1 && _bits < 0)
                {
                    r.ReadInt32(); _width = r.ReadInt32(); _height = r.ReadInt32(); r.ReadInt16(); _bits = r.ReadInt16(); _compression = r.ReadInt32();
                }
                _file.Position = data + size + (size & 1);
            }
        }

        private Frame ReadFrame(int index)
        {
            byte[] raw;
            lock (_file)
            {
                _file.Position = _offsets[index];
                raw = new byte[FrameBytes];
                _file.Read(raw, 0, raw.Length);
            }
            int h = Math.Abs(_height), stride = (_width * _bits / 8 + 3) & ~3;
            Frame frame = new Frame(_width, h);
            for (int y = 0; y < h; y++)
            {
                int src = (_height < 0 ? h - 1 - y : y) * stride, dst = y * frame.Stride;
                // 32-bit frames are cut to 24 bits here. The AVI splitter delivers the stored
                // format.
                if (_bits == 24) { Buffer.BlockCopy(raw, src, frame.Data, dst, _width * 3); continue; }
                for (int x = 0; x < _width; x++, src += 4, dst += 3)
                {
                    frame.Data[dst] = raw[src]; frame.Data[dst + 1] = raw[src + 1]; frame.Data[dst + 2] = raw[src + 2];
                }
            }
            return frame;
        }

        public override VideoFormat OutputFormat(PinImpl pin) { return new VideoFormat(_width, Math.Abs(_height), _frameTime); }

        public long Duration { get { return _offsets.Count * _frameTime; } }

        public long Position
        {
            get
            {
                lock (_lock)
                {
                    if (!_playing) return _position;
                    return Math.Min(Duration, _basePosition + (long)(_clock.Elapsed.Ticks * _playRate));
                }
            }
        }

        public double Rate
        {
            get { return _playRate; }
            set
            {
                lock (_lock)
                {
                    if (_playing) { _basePosition = Position; _clock.Restart(); }
                    _playRate = value;
                }
            }
        }

        private int IndexAt(long position) { return (int)Math.Min(_offsets.Count - 1, Math.Max(0, position / _frameTime)); }

        private void Show(int index, bool always)
        {
            if (index == _shown && !always) return;
            _shown = index;
            Pins[0].Deliver(ReadFrame(index));
        }

        public void Seek(long position)
        {
            lock (_lock)
            {
                position = Math.Max(0, Math.Min(Duration, position));
                _position = position;
                if (_playing) { _basePosition = position; _clock.Restart(); }
            }
            if (State == RunState.Paused) Show(IndexAt(position), true);
        }

        public void Step(int frames)
        {
            if (State != RunState.Paused) return;
            int index = Math.Max(0, Math.Min(_offsets.Count - 1, IndexAt(_position) + frames));
            lock (_lock) _position = index * _frameTime;
            Show(index, true);
        }

        public override void SetState(RunState state)
        {
            if (state == RunState.Running && !_playing)
            {
                lock (_lock)
                {
                    if (_position >= Duration) _position = 0;
                    _basePosition = _position;
                    _clock.Restart();
                    _playing = true;
                }
                _thread = new Thread(Play) { IsBackground = true, Name = "AVI playback" };
                _thread.Start();
            }
            else if (state != RunState.Running && _playing)
            {
                lock (_lock) { _position = Position; _playing = false; }
                if (_thread != Thread.CurrentThread) _thread.Join(2000);
            }
            State = state;
            if (state == RunState.Paused) Show(IndexAt(_position), true);
        }

        private void Play()
        {
            while (_playing)
            {
                long position = Position;
                if (position >= Duration)
                {
                    lock (_lock) { _position = Duration; _playing = false; }
                    Show(_offsets.Count - 1, false);
                    GraphImpl graph = Graph;
                    if (graph != null) graph.PostEvent(EventCode.Complete);
                    break;
                }
                Show(IndexAt(position), false);
                long next = (IndexAt(position) + 1) * _frameTime - position;
                Thread.Sleep((int)Math.Max(1, Math.Min(20, next / 10000 / _playRate)));
            }
        }
    }
}
