/*
 * Plays a media file through a DirectShow filter graph whose Video Mixing Renderer 9 draws
 * windowless into a WinForms panel, and offers play, pause, stop, seeking, frame stepping, rate
 * control and single-frame capture. OpenFile builds the graph and must run before the control
 * methods, most of which then use COM interfaces cast from that graph. CloseInterfaces tears the
 * graph down at the start of each OpenFile and when building fails. While the renderer exists,
 * panel paint, form move and resize, and display changes are passed to it through subscribed
 * handlers. The graph posts its events to the form as WM_GRAPHNOTIFY, and HandleGraphEvent drains
 * them and rewinds when playback completes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Renvadex.CaptureLib
{
    public class FrameGrabber
    {
        /// <summary>
        /// Message number handed to SetNotifyWindow; the graph posts it to MainForm whenever events
        /// are waiting for HandleGraphEvent.
        /// </summary>
        private const int WM_GRAPHNOTIFY = 1037;
        private IFilterGraph2 _graphBuilder = null;
        private IMediaControl _mediaControl = null;
        private IMediaEventEx _mediaEventEx = null;
        private IBaseFilter _vmr9 = null;
        /// <summary>
        /// Set in ConfigureVmr9InWindowlessMode and nulled in CloseInterfaces; the paint, resize
        /// and display handlers and SnapImage do nothing while it is null.
        /// </summary>
        private IVMRWindowlessControl9 _windowlessCtrl = null;
        private IBasicVideo _basicVideo = null;
        private IVideoWindow _videoWindow = null;
        private IMediaSeeking _mediaSeeking = null;
        private IMediaPosition _mediaPosition = null;
        /// <summary>
        /// Stays null when the graph cannot step, and then StepOneFrame and StepFrames do nothing
        /// and return 0.
        /// </summary>
        private IVideoFrameStep _frameStep = null;
        /// <summary>
        /// Guards RemoveHandlers so handlers are unsubscribed only after AddHandlers has run.
        /// </summary>
        private bool _handlersAdded = false;
        private IVMRMixerBitmap9 mixerBitmap = null;
        /// <summary>
        /// Set by OpenFile, Play, Pause, Stop and HandleGraphEvent; StepOneFrame and StepFrames
        /// read it to decide whether to pause first.
        /// </summary>
        public PlayState CurrentState { get; set; }
        /// <summary>
        /// Last rate accepted by ModifyRate or SetRate, starting at normal speed 1.0.
        /// </summary>
        private double _currentPlaybackRate = 1.0;
        private Form MainForm;
        Panel VideoPanel = null;

        public FrameGrabber(Form mainForm, Panel videoPanel)
        {
            VideoPanel = videoPanel;
            MainForm = mainForm;
        }

        /// <summary>
        /// The graph is stopped and the form and panel handlers are removed before the renderer is
        /// released, so no paint or resize reaches a released filter. _windowlessCtrl, _mediaControl
        /// and _mediaEventEx are casts of objects released here, so they are only nulled.
        /// </summary>
        private void CloseInterfaces()
        {
            if (_mediaControl != null)
            {
                _mediaControl.Stop();
            }

            if ( _handlersAdded )
            {
                RemoveHandlers();
            }

            if( _vmr9 != null )
            {
                Marshal.ReleaseComObject(_vmr9); _vmr9 = null;
                _windowlessCtrl = null;
            }

            if( _basicVideo != null )
            {
                Marshal.ReleaseComObject(_basicVideo); _basicVideo = null;
            }

            if( _videoWindow != null )
            {
                Marshal.ReleaseComObject(_videoWindow); _videoWindow = null;
            }

            if( _mediaSeeking != null )
            {
                Marshal.ReleaseComObject(_mediaSeeking); _mediaSeeking = null;
            }

            if( _mediaPosition != null )
            {
                Marshal.ReleaseComObject(_mediaPosition); _mediaPosition = null;
            }

            if(_frameStep != null )
            {
                Marshal.ReleaseComObject(_frameStep); _frameStep = null;
            }

            if( _graphBuilder != null )
            {
                Marshal.ReleaseComObject(_graphBuilder); _graphBuilder = null;
                _mediaControl = null;
                _mediaEventEx = null;
            }
        }

        public void OpenFile(string fileName)
        {
            // Tearing down first lets OpenFile be called again on a new file; an empty name then
            // returns with no graph built.
            CloseInterfaces();

            if( fileName == string.Empty )
            {
                return;
            }

            try
            {
                _graphBuilder = (IFilterGraph2)new FilterGraph();

                _mediaControl = (IMediaControl)_graphBuilder;

                IBaseFilter colorSpaceConverter = (IBaseFilter)new Colour();

                _vmr9 = (IBaseFilter)new VideoMixingRenderer9();

                // Windowless mode must be set before the renderer is connected. This also
                // subscribes the form and panel handlers, which the catch block removes again
                // through CloseInterfaces.
                ConfigureVmr9InWindowlessMode();

                // RenderFile tries filters already in the graph before others, so adding both here
                // lets the video path end in the windowless renderer set up above.
                int hr = _graphBuilder.AddFilter(colorSpaceConverter, "Color Space Converter"); 
                DsError.ThrowExceptionForHR(hr);

                hr = _graphBuilder.AddFilter(_vmr9, "Video Mixing Renderer 9");
                DsError.ThrowExceptionForHR(hr);

                mixerBitmap = (IVMRMixerBitmap9)_vmr9;

                hr = _graphBuilder.RenderFile(fileName, null);
                DsError.ThrowExceptionForHR(hr);

                _mediaControl = (IMediaControl)_graphBuilder;
                _mediaEventEx = (IMediaEventEx)_graphBuilder;
                _mediaSeeking = (IMediaSeeking)_graphBuilder;
                _mediaPosition = (IMediaPosition)_graphBuilder;

                // as gives null when the graph does not expose these interfaces, which
                // NotifyOwnerWindow checks for.
                _videoWindow = _graphBuilder as IVideoWindow;
                _basicVideo = _graphBuilder as IBasicVideo;

                // From here the graph posts WM_GRAPHNOTIFY to MainForm's handle, with no extra
                // parameter, whenever events are queued.
                hr = _mediaEventEx.SetNotifyWindow(MainForm.Handle, WM_GRAPHNOTIFY, IntPtr.Zero);
                DsError.ThrowExceptionForHR(hr);

                CurrentState = PlayState.Init;

                // Its result is ignored; a graph that cannot step just leaves _frameStep null.
                GetFrameStepInterface();

            }
            catch (Exception e)
            {
                // The graph fields are released before the exception is logged and rethrown, so a
                // failed open leaves no graph behind.
                CloseInterfaces();
                LoggerClass.Instance.ErrorException("An error occurred during the graph building :",e);
                throw e;
            }
        }

        private bool GetFrameStepInterface()
        {
            int hr = 0;
            IVideoFrameStep frameStepTest = null;

            // Get the frame step interface, if supported
            frameStepTest = (IVideoFrameStep)_graphBuilder;

            // Check if this decoder can step
            hr = frameStepTest.CanStep(0, null);
            // CanStep(0, null) asks whether stepping is possible at all; only S_OK (0) counts, so
            // any other success code also leaves stepping off.
            if (hr == 0)
            {
                _frameStep = frameStepTest;
                return true;
            }
            else
            {
                _frameStep = null;
                return false;
            }
        }

        public void HandleGraphEvent()
        {
            int hr = 0;
            EventCode evCode;
            IntPtr evParam1, evParam2;

            if (_mediaEventEx == null)
                return;

            // Timeout 0 makes GetEvent fail as soon as the queue is empty, so the loop drains only
            // what is already queued without blocking.
            while (_mediaEventEx.GetEvent(out evCode, out evParam1, out evParam2, 0) == 0)
            {
                // Parameters are freed at once because only the event code is used below.
                hr = _mediaEventEx.FreeEventParams(evCode, evParam1, evParam2);

                // On completion the stream is rewound to 0 and the graph stopped, ready to play
                // from the start; the return leaves any later events for the next call.
                if (evCode == EventCode.Complete)
                {
                    DsLong pos = new DsLong(0);
                    hr = _mediaSeeking.SetPositions(
                        pos, AMSeekingSeekingFlags.AbsolutePositioning,
                        null, AMSeekingSeekingFlags.NoPositioning);
                    // If the seek fails, the graph is cycled through Stop and Run before the final
                    // Stop.
                    if (hr < 0)
                    {
                        hr = _mediaControl.Stop();
                        hr = _mediaControl.Run();
                    }
                    hr = _mediaControl.Stop();
                    CurrentState = PlayState.Stopped;
                    return;
                }
            }
        }


        private void ConfigureVmr9InWindowlessMode()
        {
            int hr = 0;
            IVMRFilterConfig9 filterConfig = (IVMRFilterConfig9)_vmr9;

            // VMR-9 accepts the stream count and rendering mode only before its input pins
            // connect, so this must run before RenderFile.
            hr = filterConfig.SetNumberOfStreams(1);
            DsError.ThrowExceptionForHR(hr);

            hr = filterConfig.SetRenderingMode(VMR9Mode.Windowless);
            DsError.ThrowExceptionForHR(hr);

            _windowlessCtrl = (IVMRWindowlessControl9)_vmr9;
            // Video is drawn into the panel's window; LetterBox keeps the source aspect ratio and
            // pads the rest of the panel.
            hr = _windowlessCtrl.SetVideoClippingWindow(VideoPanel.Handle);
            DsError.ThrowExceptionForHR(hr);

            hr = _windowlessCtrl.SetAspectRatioMode(VMR9AspectRatioMode.LetterBox);
            DsError.ThrowExceptionForHR(hr);

            AddHandlers();
            // Called once with null arguments so the video rectangle matches the panel before any
            // resize or move event fires.
            MainForm_ResizeMove(null, null);
        }


        private void AddHandlers()
        {
            VideoPanel.Paint += new PaintEventHandler(VideoPanel_Paint);
            MainForm.Resize += new EventHandler(MainForm_ResizeMove);
            MainForm.Move += new EventHandler(MainForm_ResizeMove);
            // DisplaySettingsChanged is a static event, so until RemoveHandlers runs it keeps this
            // instance reachable.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            _handlersAdded = true;
        }


        private void RemoveHandlers()
        {
            _handlersAdded = false;
            // Removal with new delegate instances works because delegates compare equal when they
            // share target and method.
            VideoPanel.Paint -= new PaintEventHandler(VideoPanel_Paint);
            MainForm.Resize -= new EventHandler(MainForm_ResizeMove);
            MainForm.Move -= new EventHandler(MainForm_ResizeMove);
            SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
        }


        public void Play()
        {
            // With no graph the call is skipped but CurrentState still becomes Running; Pause and
            // Stop behave the same way.
            if (_mediaControl != null)
            {
                int hr = _mediaControl.Run();
                DsError.ThrowExceptionForHR(hr);
            }
            CurrentState = PlayState.Running;
        }

        public void Stop()
        {
            if (_mediaControl != null)
            {
                int hr = _mediaControl.Stop();

                // Position 0 with AbsolutePositioning rewinds; NoPositioning leaves the stop
                // position unchanged.
                DsLong pos = new DsLong(0);
                hr = _mediaSeeking.SetPositions(
                    pos, AMSeekingSeekingFlags.AbsolutePositioning,
                    null, AMSeekingSeekingFlags.NoPositioning);
                // A failed seek throws after the graph has already stopped, so CurrentState keeps
                // its previous value.
                DsError.ThrowExceptionForHR(hr);

                // Stop and reset postion to beginning
                hr = _mediaControl.StopWhenReady();
            }
            CurrentState = PlayState.Stopped;
        }


        public int GetDuration()
        {
            double pDuration;
            // IMediaPosition reports seconds as a double; multiplying by 1000 and casting
            // truncates to whole milliseconds, e.g. 12.3456 s gives 12345.
            _mediaPosition.get_Duration(out pDuration);
            return ((int)(pDuration * 1000));
        }

        public int GetCurrentPosition()
        {
            double ppos;
            _mediaPosition.get_CurrentPosition(out ppos);
            return ((int)(ppos * 1000));
        }

        public bool SetCurrentPosition(double ppos)
        {
            // Unlike GetCurrentPosition, which returns milliseconds, the argument is in seconds as
            // IMediaPosition expects, so 90 ms from the getter is passed as 0.09.
            int hr = _mediaPosition.put_CurrentPosition(ppos);
            // Any HRESULT other than S_OK, including other success codes, calls StopWhenReady and
            // returns false.
            if (hr != 0)
            {
                hr = _mediaControl.StopWhenReady();
                return false;
            }
            return true;
        }

        public string GetCurrentTimeFromPosition(int position)
        {
            // Splits milliseconds into fields, e.g. 3723456 gives 456 ms and 3723 s, then 1 hour,
            // (3723 - 3600) / 60 = 2 minutes and 3 seconds, formatted as 01:02:03.456.
            int currentTimeMS = position % 1000;
            int currentTime = position / 1000;
            int hours, mins, secs;
            hours = currentTime / 3600;
            mins = (currentTime - hours * 3600) / 60;
            secs = currentTime - (hours * 3600 + mins * 60);
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}",hours,mins,secs,currentTimeMS);
        }
        #region Events

        /// <summary>
        /// Important because VMR9 must redraw when the video panel needs redrawing
        /// </summary>
        private void VideoPanel_Paint(object sender, PaintEventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                // The device context must be released before the Graphics object is used again, so
                // RepaintVideo sits between GetHdc and ReleaseHdc.
                IntPtr hdc = e.Graphics.GetHdc();
                _windowlessCtrl.RepaintVideo(VideoPanel.Handle, hdc);
                e.Graphics.ReleaseHdc(hdc);
            }
        }


        private void MainForm_ResizeMove(object sender, EventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                // A null source rectangle keeps the whole video frame; the destination is the
                // panel's client area, inside which LetterBox fits the picture.
                _windowlessCtrl.SetVideoPosition(null, DsRect.FromRectangle(VideoPanel.ClientRectangle));
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                _windowlessCtrl.DisplayModeChanged();
            }
        }

        public Bitmap SnapImage()
        {
            IntPtr current = IntPtr.Zero;
            Bitmap b = null;

            if( _windowlessCtrl != null )
            {
                try
                {
                    // The buffer is a header followed by pixels in task memory. The Bitmap built
                    // over it does not copy the pixels, so a copy is returned and the buffer is
                    // freed in the finally block.
                    int hr = _windowlessCtrl.GetCurrentImage(out current);
                    DsError.ThrowExceptionForHR(hr);

                    if( current != IntPtr.Zero )
                    {
                        BitmapInfoHeader coreHeader = new BitmapInfoHeader();
                        Marshal.PtrToStructure(current, coreHeader);
                        // Stride is bytes per pixel times width, e.g. 32 bits at 640 pixels gives
                        // 4 * 640 = 2560 bytes per row; pixels start right after the header, and
                        // the format is taken as 32-bit ARGB whatever BitCount holds.
                        b = new Bitmap(coreHeader.Width, 
                            coreHeader.Height, 
                            ((coreHeader.BitCount / 8) * coreHeader.Width), 
                            PixelFormat.Format32bppArgb, 
                            new IntPtr(current.ToInt64() + Marshal.SizeOf(coreHeader)));
                        // Rotate180FlipX is a vertical flip, turning the bottom-up rows of the
                        // image into the top-down order Bitmap uses.
                        b.RotateFlip(RotateFlipType.Rotate180FlipX);
                        Bitmap frame = b;
                        b = new Bitmap(frame);
                        frame.Dispose();

                        return b;
                    }
                }
                catch (Exception e)
                {
                    LoggerClass.Instance.ErrorException("Error in snapImage: ", e);
                    if(b  != null)
                        b.Dispose();
                }
                finally
                {
                    // Runs on every path, including the return above; FreeCoTaskMem does nothing
                    // for IntPtr.Zero when no image was obtained.
                    Marshal.FreeCoTaskMem(current);
                }
            }
            return b;
        }

        public void Pause()
        {
            if (_mediaControl != null)
            {
                int hr = _mediaControl.Pause();
                DsError.ThrowExceptionForHR(hr);
            }
            CurrentState = PlayState.Paused;
        }

        public void NotifyOwnerWindow(Message m)
        {
            if (_videoWindow != null)
            {
                // Nothing happens when the graph exposes no IVideoWindow.
                _videoWindow.NotifyOwnerMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
            }
        }
        #endregion
        #region Frame Stepping

        public int StepOneFrame()
        {
            int hr = 0;

            if (_frameStep != null)
            {
                // The frame step interface only works if the graph is paused
                if (CurrentState != PlayState.Paused)
                    Pause();

                // Step one frame
                hr = _frameStep.Step(1, null);
            }

            // Returns the HRESULT of Step, or 0 when stepping is unavailable, so 0 alone does not
            // prove a frame moved.
            return hr;
        }

        public int StepFrames(int nFramesToStep)
        {
            int hr = 0;

            if (_frameStep != null)
            {
                // Check if we can step N frames
                hr = _frameStep.CanStep(nFramesToStep, null);
                // When the graph cannot step N frames, the CanStep code is returned and nothing is
                // paused.
                if (hr == 0)
                {
                    // The frame step interface only works if the graph is paused
                    if (CurrentState != PlayState.Paused)
                        Pause();

                    // Step N frames
                    hr = _frameStep.Step(nFramesToStep, null);
                }
            }

            return hr;
        }
        #endregion

        #region Play Rate

        public int ModifyRate(double dRateAdjust)
        {
            int hr = 0;
            
            // If the Rate object is null, we can't set the rate
            if ((_mediaPosition != null) && (dRateAdjust != 0))
            {
                // Save the intial Rate, and test for error
                double pRateInital;
                hr = _mediaPosition.get_Rate(out pRateInital);

                // The increment is added to the rate the graph reports, e.g. 1.0 with dRateAdjust
                // 0.5 gives 1.5; a zero adjustment is skipped and returns 0.
                if (hr == 0)
                {
                    // Add the increment
                    double playbackRate = pRateInital + dRateAdjust;

                    // Set the playback rate
                    hr = _mediaPosition.put_Rate(playbackRate);

                    if (hr == 0)
                    {
                        // Saved the current playback rate
                        _currentPlaybackRate = playbackRate;
                    }
                }
            }

            return hr;
        }

        public int SetRate(double rate)
        {
            int hr = 0;

            // If the Rate object is null, we cannot play fast
            if (_mediaPosition != null)
            {
                // Set the playback rate
                hr = _mediaPosition.put_Rate(rate);

                // Unlike ModifyRate, any success code is accepted here before the rate is saved.
                if (hr >= 0)
                {
                    // Saved the current playback rate
                    _currentPlaybackRate = rate;
                }
            }
            return hr;
        }
        #endregion
    }
}
