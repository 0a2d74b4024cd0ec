/*
 * Drives a DirectShow camera for live preview, still images and AVI recording. The constructor
 * lists video input devices and, when asked, binds one and reads the resolutions its capture pin
 * supports. StartCaptureGraph or StartVideoGraph then builds and runs a base graph that sends the
 * camera's preview output to a windowless VMR9 renderer drawn into a WinForms panel and its
 * capture output into a GMFBridge sink. SetSnapshotMode and SetVideoMode each build a second graph
 * whose bridge source reads from that sink, feeding a picture grabber or an AVI writer, and each
 * first tears down the other mode's graph. BaseGraphSetup holds the capture pin off with a
 * never-start time; the downstream setups turn it on, and their teardowns turn it off again. The
 * base graph has to run before either mode, recording or the property methods are used, because
 * the bridge objects and control interfaces are filled only there.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NLog;
using DirectShowLib;
using System.Drawing;
using System.Drawing.Imaging;
using DirectShowLib.JALLENEX;
#endregion

namespace Renvadex.CaptureLib
{
    /// <summary>
    /// Owns the camera filter, its pins and up to three graphs; Dispose and every Start method tear
    /// graphs down snapshot first, then video, then base, because the downstream teardowns still
    /// call the bridge controller and capture pin that the base teardown releases.
    /// </summary>
    public class Camera : IDisposable
    {

        #region Member Declarations
        /// <summary>
        /// Passed to IAMStreamControl.StartAt as the start time meaning never, which keeps the
        /// capture output pin from delivering samples into the bridge sink; StartAt(null, 0)
        /// reverses it and starts delivery at once.
        /// </summary>
        const long NEVER = long.MaxValue;
        /// <summary>
        /// Running Object Table registration of the base graph, so an external graph viewer can
        /// attach while it exists; disposed together with that graph.
        /// </summary>
        private DsROTEntry _baseGraphDebug;


        /// <summary>
        /// Running Object Table registration of the snapshot graph; disposed in
        /// DisposeSnapshotGraphMembers.
        /// </summary>
        private DsROTEntry _snapShotGraphDebug;


        /// <summary>
        /// Running Object Table registration of the recording graph; disposed in
        /// DisposeVideoCaptureGraphMembers.
        /// </summary>
        private DsROTEntry _videoCaptureGraphDebug;


        /// <summary>
        /// Looked up by the exact pin name "Capture" in the constructor; its capabilities supply
        /// the resolution list and SetResolution writes the selected size into it.
        /// </summary>
        private IPin _cameraCapturePin; // capture output of camera
        private IPin _cameraStillPin; //still pin of the camera
        /// <summary>
        /// The bound camera filter, null when the constructor ran with cameraSelect false; base
        /// graph setup, snapshot setup, video setup and StartCapture all throw while it is null.
        /// </summary>
        private IBaseFilter _cameraDevice;
        /// <summary>
        /// Filled and sorted ascending only when a device is bound; otherwise it stays null.
        /// </summary>
        private List<Resolution> _cameraResolutions;
        /// <summary>
        /// Read when a graph is started, so a new value takes effect only on the next
        /// StartCaptureGraph or StartVideoGraph, not on a graph already running.
        /// </summary>
        private Resolution _selectedResolution;
        /// <summary>
        /// BaseGraphSetup and SnapshotGraphSetup set SNAPSHOT, VideoCaptureGraphSetup sets VIDEO,
        /// both downstream teardowns set PREVIEW and the base teardown sets NONE.
        /// </summary>
        private CameraOpMode _cameraOperationMode;
        /// <summary>
        /// Becomes STOPPED when a recording graph is built, CAPTURING while StartCapture has it
        /// bridged, and UNINITIALIZED when that graph is torn down.
        /// </summary>
        private VideoState _stateOfVideoCapture;
        /// <summary>
        /// The long-lived graph holding the camera, the color space converter, the VMR9 preview
        /// renderer and the bridge sink.
        /// </summary>
        private IGraphBuilder _baseSourceGraph;
        /// <summary>
        /// Created anew with each base graph; it inserts the sink here and the source filters into
        /// downstream graphs, and its BridgeGraphs call switches which downstream source the sink
        /// feeds, or none.
        /// </summary>
        private IGMFBridgeController _bridgeController;
        /// <summary>
        /// End point of the camera's capture stream in the base graph; the snapshot and recording
        /// graphs create their bridge sources against it.
        /// </summary>
        private IBaseFilter _baseGraphSinkFilter;
        /// <summary>
        /// The camera's video capture output pin; when it exposes IAMStreamControl, StartAt on it
        /// gates whether frames reach the bridge sink.
        /// </summary>
        private IPin _capOutputCam;
        /// <summary>
        /// The VMR9 renderer and its windowless control below are the same COM object, so teardown
        /// releases the filter once and only clears the control reference.
        /// </summary>
        private IBaseFilter _vmr9;
        private IVMRWindowlessControl9 _windowlessCtrl;

        /// <summary>
        /// Null when the constructor did not bind a device.
        /// </summary>
        public List<Resolution> ResolutionsSupportedByCamera
        {
            get { return _cameraResolutions; }
        }

        /// <summary>
        /// Not checked here; StartCaptureGraph throws when it is still null at start time.
        /// </summary>
        public Resolution SelectedResolution
        {
            get { return _selectedResolution; }
            set { _selectedResolution = value; }
        }

        /// <summary>
        /// Reports the last value set by the graph setup and teardown methods.
        /// </summary>
        public CameraOpMode CameraOperationMode
        {
            get { return _cameraOperationMode; }
        }

        public VideoState StateOfVideoCapture
        {
            get { return _stateOfVideoCapture; }
        }

        #endregion



        // Video control and Camera Control properties
        VideoProcAmpProperty[] videoProperties = new VideoProcAmpProperty[] { VideoProcAmpProperty.Brightness, VideoProcAmpProperty.BacklightCompensation,
            VideoProcAmpProperty.ColorEnable,   VideoProcAmpProperty.Contrast, VideoProcAmpProperty.Gain,   VideoProcAmpProperty.Gamma,   VideoProcAmpProperty.Hue,
            VideoProcAmpProperty.Saturation,VideoProcAmpProperty.Sharpness, VideoProcAmpProperty.WhiteBalance, };// Array to hold all the Video Properties.
        /// <summary>
        /// Together with videoProperties, fixes the order of the names the capability lists return
        /// and the set of names FindProperty accepts; no name appears in both arrays, so each maps
        /// to one interface.
        /// </summary>
        CameraControlProperty[] cameraProperties = new CameraControlProperty[] { CameraControlProperty.Focus, CameraControlProperty.Exposure, CameraControlProperty.Zoom,
        CameraControlProperty.Iris,CameraControlProperty.Pan, CameraControlProperty.Roll, CameraControlProperty.Tilt  }; // Array to hold all the camera properties.
        #region Camera Interfaces and Pins
        /// <summary>
        /// Filled in BaseGraphSetup by casting the camera filter, so it stays null until a base
        /// graph is built and stays null on a device that lacks the interface.
        /// </summary>
        private IAMCameraControl _cameraControl;
        private IAMVideoProcAmp _videoControl; // interface for camera video proc. controls. differemt form camera control

        /// <summary>
        /// Cast from the camera filter in BaseGraphSetup like the two interfaces above.
        /// </summary>
        private IAMVideoControl _cameraVideoControl;


        #endregion

        #region Snapshot Graph Members
        /// <summary>
        /// Downstream graph for snapshots; non-null only between SnapshotGraphSetup and
        /// DisposeSnapshotGraphMembers.
        /// </summary>
        private IGraphBuilder _snapshotCaptureGraph;
        /// <summary>
        /// Bridge source created against the base graph's sink; it is the only input of the
        /// snapshot graph.
        /// </summary>
        private IBaseFilter _snapshotGraphSourceFilter; //bridgefilter








        /// <summary>
        /// Picture grabber placed either in the snapshot graph or, with a still pin, in the base
        /// graph; DisposeSnapshotGraphMembers disposes it in both cases.
        /// </summary>
        private PictureGrabber _snapShotFilter;
        private IntPtr _picPointer = IntPtr.Zero;
        #endregion

        #region Video Capture Graph Members
        /// <summary>
        /// Downstream graph for recording; VideoCaptureGraphSetup builds it stopped and only
        /// StartCapture runs it.
        /// </summary>
        private IGraphBuilder _videoCaptureGraph;
        /// <summary>
        /// Bridge source feeding the recording graph; StartCapture bridges the sink to it and
        /// StopCapture unbridges.
        /// </summary>
        private IBaseFilter _videoGraphSourceFilter;
        #endregion

        #region Overlay Mixer Members
        IVMRMixerBitmap9 mixerBitmap;
        #endregion

        /// <summary>
        /// Enumerates every video input device into deviceNames. When cameraSelect is false,
        /// nothing is bound and the object has no device. Throws NoRenvadexCameraException when no
        /// device exists.
        /// </summary>
        public Camera(out List<string> deviceNames, bool cameraSelect, int deviceNo)
        {
            // Declared outside the try so the finally can dispose every enumerated device on
            // success and on the throw paths alike.
            DsDevice[] capDevices = null;
            DsDevice device = null;
            object df = null;
            try
            {
                LoggerClass.Instance.Trace("Scanning For Cameras in the system");
                deviceNames = new List<string>();
                capDevices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
                LoggerClass.Instance.Info("Found {0} devices", capDevices.Length);
                // With no devices the constructor throws before anything is bound.
                if (capDevices.Length == 0)
                {
                    throw new NoRenvadexCameraException();
                }
                foreach (DsDevice dv in capDevices)
                {
                    LoggerClass.Instance.Info("Name:{0}", dv.Name);
                    LoggerClass.Instance.Info("Moniker:{0}  ", dv.Mon);
                    LoggerClass.Instance.Info("DevicePath:{0}", dv.DevicePath);
                    LoggerClass.Instance.Info("ClassID:{0}", dv.ClassID);
                    LoggerClass.Instance.Info(() => dv.ToString());
                    deviceNames.Add(dv.Name);
                }

                // With more than one device, deviceNo is used as given and must index capDevices;
                // with exactly one device it is forced to 0.
                if (cameraSelect)
                {
                    if (deviceNames.Count > 1)
                    { // more than one camera connected to the system
                        // select Renvadex Camera from the list
                        // selection of Camera from List Box Currently not sure as a secondary camera is not available.
                        // the following code does nothing
                        int i;
                        for (i = 0; i < deviceNames.Count; i++)
                        {
                            if (i.Equals(deviceNo))
                            {
                                break;
                            }
                        }
                    }
                    else
                        deviceNo = 0;
                    // Binding the moniker with IBaseFilter's interface id returns the camera as a
                    // DirectShow filter that the graphs add later.
                    Guid filterId = typeof(IBaseFilter).GUID;

                    device = capDevices[deviceNo];
                    device.Mon.BindToObject(null, null, ref filterId, out df);
                    _cameraDevice = (IBaseFilter)df;
                    // Only a pin named exactly "Capture" is found; when there is none and no still
                    // pin either, the constructor throws.
                    _cameraCapturePin = DsFindPin.ByName(_cameraDevice, "Capture");
                    
                    if (_cameraCapturePin != null)
                    {
                        _cameraResolutions = GetSupportedResolutions(_cameraCapturePin);
                    }
                    else if (_cameraStillPin != null)
                    {
                        _cameraResolutions = GetSupportedResolutions(_cameraStillPin);
                    }
                    else
                    {
                        throw new Exception("Camera doesn't support streaming?!?!");
                    }
                    // The order given by Resolution's comparer is the order callers see through
                    // ResolutionsSupportedByCamera.
                    _cameraResolutions.Sort(Resolution.AscendingSortResolutions());
                    LoggerClass.Instance.Info("Using camera:{0}", device.Name);
                }
            }
            finally
            {
                // Only the DsDevice wrappers are disposed here; the filter obtained from
                // BindToObject stays in _cameraDevice and is released by Dispose.
                if (capDevices != null)
                {
                    foreach (DsDevice dv in capDevices)
                    {
                        dv.Dispose();
                    }
                    capDevices = null;
                }
                if (device != null)
                {
                    device.Dispose();
                    device = null;
                }
            }
        }


        /// <summary>
        /// Runs the same teardown as Dispose when Dispose was never called.
        /// </summary>
        ~Camera()
        {
            if (!_isDisposed) Dispose();
        }

        bool _isDisposed = false;
        /// <summary>
        /// Downstream graphs are released before the base graph because their teardown calls
        /// BridgeGraphs and StartAt on base-graph objects; the device is released last, after the
        /// pins taken from it.
        /// </summary>
        public void Dispose()
        {
            LoggerClass.Instance.Trace("Starting Dispose Camera Class");
            DisposeSnapshotGraphMembers();
            DisposeVideoCaptureGraphMembers();
            DisposeBaseGraphMembers();

            if (_cameraControl != null)
            {
                _cameraControl = null; // same COM object as _cameraDevice, released below
            }
            // _videoControl is cast from the same camera filter, so clearing the reference is
            // enough here too.
            if (_videoControl != null)
            {
                _videoControl = null;
            }
            if (_cameraVideoControl != null)
            {
                _cameraVideoControl = null; // same COM object as _cameraDevice, released below
            }
            if (_cameraCapturePin != null)
            {
                Marshal.ReleaseComObject(_cameraCapturePin); _cameraCapturePin = null;
            }
            if (_cameraStillPin != null)
            {
                Marshal.ReleaseComObject(_cameraStillPin); _cameraStillPin = null;
            }
            if (_cameraDevice != null)
            {
                // FinalReleaseComObject drops every runtime reference to the filter, including the
                // interfaces cast from it above.
                Marshal.FinalReleaseComObject(_cameraDevice); _cameraDevice = null;
            }
            // Set last so the finalizer skips a second teardown after an explicit Dispose.
            _isDisposed = true;
            LoggerClass.Instance.Trace("Disposed Camera Class");
        }

        #region Base Graph Functions

        // starts the capture graph 
        public void StartCaptureGraph(Panel panel)
        {
            // Removes any snapshot, video and base graphs in that order before applying
            // SelectedResolution; a null SelectedResolution throws after the old graphs are gone,
            // leaving no running graph.
            LoggerClass.Instance.Trace("Starting Capture Graph");
            LoggerClass.Instance.Trace("Disposing Previous Capture Graph Members");
            DisposeSnapshotGraphMembers();
            DisposeVideoCaptureGraphMembers();
            DisposeBaseGraphMembers();
            LoggerClass.Instance.Trace("Disposed Previous Capture Graph Members");
            if (SelectedResolution != null)
            {
                LoggerClass.Instance.Trace("Setting Resolution");
                if (_cameraStillPin != null)
                {
                    SetResolution(_cameraStillPin, SelectedResolution);
                }
               
                if (_cameraCapturePin != null)
                {
                    SetResolution(_cameraCapturePin, SelectedResolution);
                }
                LoggerClass.Instance.Trace("Resolution Set");
            }
            else
            {
                LoggerClass.Instance.Error("Resolution = null?");
                throw new Exception("Resolution is Null !!! Select a Resolution");
            }
            try
            {
                BaseGraphSetup(panel);
            }
            catch
            {
                throw;
            }
        }

        public void StartVideoGraph(Panel panel)
        {
            // Same teardown and rebuild as StartCaptureGraph without the null check;
            // BaseGraphSetup still writes SelectedResolution to the capture pin when one is set.
            DisposeSnapshotGraphMembers();
            DisposeVideoCaptureGraphMembers();
            DisposeBaseGraphMembers();
            BaseGraphSetup(panel);
        }

        IPin CameraStillPin { get; set; }
        /// <summary>
        /// Builds and runs the base graph, drawing preview into panel; any failure releases the
        /// partly built graph through DisposeBaseGraphMembers and rethrows, and a missing device
        /// throws before anything is created.
        /// </summary>
        private void BaseGraphSetup(Panel panel)
        {
            LoggerClass.Instance.Trace("Starting Base Graph Setup");
            int hr;

            ICaptureGraphBuilder2 cgraph = null; // capture the frames from the specified device
            if (_cameraDevice == null)
            {
                throw new Exception("No Camera Device Present/Selected");
            }
            // The format is written before any connection is made, so the RenderStream calls below
            // negotiate at the selected size.
            if (_cameraCapturePin != null && SelectedResolution != null)
            {
                SetResolution(_cameraCapturePin, SelectedResolution);
            }
            try
            {
                _baseSourceGraph = (IGraphBuilder)new FilterGraph();
                // Added to the graph but not connected by this code; any link to it is made by
                // RenderStream's own filter search.
                IBaseFilter colorSpaceConverter = (IBaseFilter)new Colour();

                // Registered so an external graph viewer can attach, as the log line says.
                _baseGraphDebug = new DsROTEntry((IFilterGraph)_baseSourceGraph);
                LoggerClass.Instance.Debug("Connected to Running Object Table: You can use GraphEdit to connect to remote graph!");

                _bridgeController = (IGMFBridgeController)new GMFBridgeController();

                // The sink inserted below takes its inputs from the streams declared on the
                // controller, so the stream is declared first.
                hr = _bridgeController.AddStream(true, eFormatType.MuxInputs, true);
                DsError.ThrowExceptionForHR(hr);
               
                // The name is only the filter's label within this graph.
                hr = _baseSourceGraph.AddFilter(_cameraDevice, "Renvadex Camera");
                DsError.ThrowExceptionForHR(hr);

                hr = _baseSourceGraph.AddFilter(colorSpaceConverter, "Color Space Converter");
                DsError.ThrowExceptionForHR(hr);
                
                // Retrieve the IAMCameraControl and IAMVIdeoProcAmp interfaces
                _cameraControl = _cameraDevice as IAMCameraControl;
                _videoControl = _cameraDevice as IAMVideoProcAmp;
                _cameraVideoControl = _cameraDevice as IAMVideoControl;
                
                // This sink is where the snapshot and recording graphs later read from through
                // their bridge sources.
                hr = _bridgeController.InsertSinkFilter(_baseSourceGraph, out _baseGraphSinkFilter);
                DsError.ThrowExceptionForHR(hr);
                cgraph = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();


                _vmr9 = (IBaseFilter)new VideoMixingRenderer9();

                // The renderer is set to windowless mode before it is added and connected, because
                // VMR9's rendering mode has to be chosen before its pins connect.
                ConfigureVmr9InWindowlessMode(panel);
                
                hr = _baseSourceGraph.AddFilter(_vmr9, "Video Mixing Renderer 9");
                DsError.ThrowExceptionForHR(hr);
                
                hr = cgraph.SetFiltergraph(_baseSourceGraph);
                DsError.ThrowExceptionForHR(hr);
                
                // Preview goes to the renderer and capture to the bridge sink, so the on-screen
                // picture comes from its own pin whatever downstream graph the sink is bridged to.
                hr = cgraph.RenderStream(PinCategory.Preview, MediaType.Video, _cameraDevice, null, _vmr9);
                DsError.ThrowExceptionForHR(hr);
                
                hr = cgraph.RenderStream(PinCategory.Capture, MediaType.Video, _cameraDevice, null, _baseGraphSinkFilter);
                DsError.ThrowExceptionForHR(hr);
                
                /*
                Go through the snapshot sink filter to the dshow sample grabber - seems unnecessary??
                -----Snapshot Sink does not fit in to the Base Camera Pipeline.
                -----In camera there can only be one filter type and the snapshot filter already inserted in to the base graph takes this option
                -----meaning we cannot again insert a snapshot sink filter
                -----Hence we disable still Pin in the Camera class to avoid this problem. 
                -----Try to use stillPin, but doesnt work well
              
                */
                if (_cameraStillPin != null)//StillPin
                {
                    // With a still pin the grabber lives inside the base graph, connected straight
                    // to that pin, and SnapshotGraphSetup later builds no separate graph.
                    _snapShotFilter = new PictureGrabber();
                    IBaseFilter snapshotGrabberBaseFilter = _snapShotFilter.Grabber as IBaseFilter;


                    hr = _baseSourceGraph.AddFilter(snapshotGrabberBaseFilter, "Snapshot Grabber Filter");
                    DsError.ThrowExceptionForHR(hr);

                    // We could potentially stream straight from the still pin, but I've had mixed results.
                    // The problem with the still pin is that often when you ask for a still image, it stops
                    // the live streaming output
                    hr = _baseSourceGraph.Connect(_cameraStillPin, DsFindPin.ByDirection(snapshotGrabberBaseFilter, PinDirection.Input, 0));
                    DsError.ThrowExceptionForHR(hr);

                    _snapShotFilter.SaveSizeInfo();
                }
                // The capture output pin is looked up through the builder; a failed lookup is not
                // treated as an error and just leaves stream control unused.
                hr = cgraph.FindPin(_cameraDevice, PinDirection.Output, PinCategory.Capture, MediaType.Video, false, 0, out _capOutputCam);

                // Until a downstream graph is bridged, the capture pin is told never to start, so
                // no samples flow into the sink.
                if (hr >= 0 && _capOutputCam is IAMStreamControl)
                {
                    IAMStreamControl sc = (IAMStreamControl)_capOutputCam;
                    sc.StartAt(new DsLong(NEVER), 0);
                }
                // The graph runs only after every connection is made; a failure anywhere before
                // this lands in the catch, which releases the partial graph.
                IMediaControl mctrl = (IMediaControl)_baseSourceGraph;
                hr = mctrl.Run();
                DsError.ThrowExceptionForHR(hr);
                // Mode reads SNAPSHOT right after setup, before any snapshot graph exists.
                _cameraOperationMode = CameraOpMode.SNAPSHOT;
            }
            catch
            {
                LoggerClass.Instance.Error("Error in Base Graph Setup");
                DisposeBaseGraphMembers();
                throw;
            }
            finally
            {

                // The builder is needed only while streams are rendered, so its reference is
                // dropped on success and failure alike.
                if (cgraph != null)
                {
                    Marshal.ReleaseComObject(cgraph);
                }
            }
            LoggerClass.Instance.Trace("Exiting Base Graph Setup");
        }

        /// <summary>
        /// Sets VMR9 to one input stream and windowless rendering, clipped to the panel and
        /// letterboxed to fill its client area as sized at the time of the call; later size changes
        /// reach it through VideoPanelResizeEvent.
        /// </summary>
        private void ConfigureVmr9InWindowlessMode(Panel panel)
        {
            try
            {
                LoggerClass.Instance.Trace("Started Configure VMR9");
                int hr = 0;
                IVMRFilterConfig9 filterConfig = (IVMRFilterConfig9)_vmr9;
                hr = filterConfig.SetNumberOfStreams(1);
                DsError.ThrowExceptionForHR(hr);
                hr = filterConfig.SetRenderingMode(VMR9Mode.Windowless);
                DsError.ThrowExceptionForHR(hr);
                _windowlessCtrl = (IVMRWindowlessControl9)_vmr9;
                hr = _windowlessCtrl.SetVideoClippingWindow(panel.Handle);
                DsError.ThrowExceptionForHR(hr);
                hr = _windowlessCtrl.SetVideoPosition(null, DsRect.FromRectangle(panel.ClientRectangle));
                hr = _windowlessCtrl.SetAspectRatioMode(VMR9AspectRatioMode.LetterBox);
                DsError.ThrowExceptionForHR(hr);

            }
            catch
            {
                LoggerClass.Instance.Error("Error Configuring VMR9");
                throw;
            }
            LoggerClass.Instance.Trace("Completed Configuring VMR9");
        }
        #region Video Panel Events
        /// <summary>
        /// Meant for the panel's Paint event; a windowless renderer draws only when asked, so each
        /// paint hands it the panel's device context, released right after. Does nothing before a
        /// base graph exists.
        /// </summary>
        public void VideoPanelPaintEvent(object sender, PaintEventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                IntPtr hdc = e.Graphics.GetHdc();
                _windowlessCtrl.RepaintVideo(((Panel)sender).Handle, hdc);
                e.Graphics.ReleaseHdc(hdc);
            }
        }
        /// <summary>
        /// Meant for the panel's Resize event; sender must be the panel, whose new client rectangle
        /// becomes the video destination.
        /// </summary>
        public void VideoPanelResizeEvent(object sender, EventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                _windowlessCtrl.SetVideoPosition(null, DsRect.FromRectangle(((Panel)sender).ClientRectangle));
            }
        }
        /// <summary>
        /// Forwards a display settings change to the renderer; does nothing when no renderer
        /// exists.
        /// </summary>
        public void DisplaySettingsChangedEvent(object sender, EventArgs e)
        {
            if (_windowlessCtrl != null)
            {
                _windowlessCtrl.DisplayModeChanged();
            }
        }
        #endregion
        /// <summary>
        /// Releases base-graph objects and sets the mode to NONE; the camera filter and its pins
        /// are left alone because they live as long as the object. It must run after the downstream
        /// teardowns, which still use the bridge controller, sink and capture pin.
        /// </summary>
        private void DisposeBaseGraphMembers()
        {
            LoggerClass.Instance.Trace("Disposing Base Graph Members");
            if (_baseGraphDebug != null)
            {
                _baseGraphDebug.Dispose();
                _baseGraphDebug = null;
            }

            if (_bridgeController != null)
            {
                Marshal.ReleaseComObject(_bridgeController);
                _bridgeController = null;
            }
            if (_baseGraphSinkFilter != null)
            {
                Marshal.ReleaseComObject(_baseGraphSinkFilter);
                _baseGraphSinkFilter = null;
            }
            if (_capOutputCam != null)
            {
                Marshal.ReleaseComObject(_capOutputCam);
                _capOutputCam = null;
            }

            if (_vmr9 != null)
            {
                Marshal.ReleaseComObject(_vmr9);
                _vmr9 = null;
                // The windowless control is the renderer itself, so it is cleared without a
                // release of its own.
                _windowlessCtrl = null;
            }
            if (_baseSourceGraph != null)
            {
                Marshal.ReleaseComObject(_baseSourceGraph);
                _baseSourceGraph = null;
            }
            _cameraOperationMode = CameraOpMode.NONE;
            LoggerClass.Instance.Trace("Finished Disposing Base Graph Members");
        }
        private void ConfigurePreviewWindow(Panel panel)
        {
            // configures the video display window
            LoggerClass.Instance.Trace("Configuring Preview Window");
            try
            {
                int hr;
                IntPtr ip = panel.Handle;
                if (ip != IntPtr.Zero)
                {
                    int width, height;
                    IBasicVideo _basicVideo = (IBasicVideo)_baseSourceGraph;
                    hr = _basicVideo.GetVideoSize(out width, out height);
                    DsError.ThrowExceptionForHR(hr);

                    // change the panel size to change the aspect ratio of the window
                    // linking the panel size to displayed video
                    panel.Size = new Size(width, height);

                    // change video output window style
                    // position to main form as parent
                    // and the size of the window to the panel size
                    IVideoWindow _videoWindow = (IVideoWindow)_baseSourceGraph;
                    hr = _videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren);
                    DsError.ThrowExceptionForHR(hr);
                    hr = _videoWindow.put_Owner(ip);
                    DsError.ThrowExceptionForHR(hr);
                    hr = _videoWindow.SetWindowPosition(0, 0, width, height);
                    DsError.ThrowExceptionForHR(hr);
                }
            }
            catch
            {
                LoggerClass.Instance.Error("Error Configuring Preview Window");
                throw;
            }
            LoggerClass.Instance.Trace("Finished Configuring Preview Window");
        }
        #endregion

        #region Snapshot Graph Functions

        /// <summary>
        /// Needs a built base graph, since it uses _bridgeController, _baseGraphSinkFilter and
        /// _capOutputCam from it; without a camera device it throws.
        /// </summary>
        private void SnapshotGraphSetup()
        {
            LoggerClass.Instance.Trace("Entering Snapshot Graph Setup");

            int hr;
            IPin bridgeSourcePin = null;
            IPin grabberInputPin = null;
            if (_cameraDevice != null)
            {
                try
                {

                    // Without a still pin, snapshots come through the bridge: a fresh graph whose
                    // bridge source feeds a picture grabber.
                    if (_cameraStillPin == null)
                    {
                        // A snapshot graph left from an earlier call is released first.
                        DisposeSnapshotGraphMembers();
                        _snapshotCaptureGraph = (IGraphBuilder)new FilterGraph();
                        _snapShotGraphDebug = new DsROTEntry((IFilterGraph)_snapshotCaptureGraph);
                        // The source filter is created against the base graph's sink so it carries
                        // what that sink receives.
                        hr = _bridgeController.InsertSourceFilter(_baseGraphSinkFilter, _snapshotCaptureGraph, out _snapshotGraphSourceFilter);
                        DsError.ThrowExceptionForHR(hr);
                        hr = _snapshotCaptureGraph.AddFilter(_snapshotGraphSourceFilter, "Snapshot Bridge Source");
                        DsError.ThrowExceptionForHR(hr);

                        bridgeSourcePin = DsFindPin.ByDirection(_snapshotGraphSourceFilter, PinDirection.Output, 0);

                        _snapShotFilter = new PictureGrabber();
                        IBaseFilter snapshotGrabberBaseFilter = _snapShotFilter.Grabber as IBaseFilter;
                        hr = _snapshotCaptureGraph.AddFilter(snapshotGrabberBaseFilter, "Snapshot Grabber Filter");
                        DsError.ThrowExceptionForHR(hr);
                        grabberInputPin = DsFindPin.ByDirection(snapshotGrabberBaseFilter, PinDirection.Input, 0);

                        hr = _snapshotCaptureGraph.Connect(bridgeSourcePin, grabberInputPin);
                        DsError.ThrowExceptionForHR(hr);

                        _snapShotFilter.SaveSizeInfo();

                        // The capture pin is released to flow, and the snapshot graph runs before
                        // BridgeGraphs connects it, so samples coming over the bridge meet a
                        // running graph.
                        if (_capOutputCam is IAMStreamControl)
                        {
                            IAMStreamControl sc = (IAMStreamControl)_capOutputCam;
                            sc.StartAt(null, 0);
                        }
                        IMediaControl mctrl = (IMediaControl)_snapshotCaptureGraph;
                        hr = mctrl.Run();
                        DsError.ThrowExceptionForHR(hr);

                        hr = _bridgeController.BridgeGraphs(_baseGraphSinkFilter, _snapshotGraphSourceFilter);
                        DsError.ThrowExceptionForHR(hr);

                        _cameraOperationMode = CameraOpMode.SNAPSHOT;
                    }
                    else
                    {
                        // With a still pin the grabber already sits in the base graph, so only the
                        // capture output is turned on.
                        if (_capOutputCam is IAMStreamControl)
                        {
                            IAMStreamControl sc = (IAMStreamControl)_capOutputCam;
                            sc.StartAt(null, 0);
                        }

                        _cameraOperationMode = CameraOpMode.SNAPSHOT;
                    }
                }
                catch
                {
                    LoggerClass.Instance.Error("Error in Snapshot Graph Setup");
                    // A failed setup releases the partial snapshot graph, which also holds the
                    // capture pin off again.
                    DisposeSnapshotGraphMembers();
                    throw;
                }
                finally
                {
                    // Pin references taken for the connection are dropped on every path; the graph
                    // keeps its own connections.
                    if (bridgeSourcePin != null)
                    {
                        Marshal.ReleaseComObject(bridgeSourcePin);
                        bridgeSourcePin = null;
                    }
                    if (grabberInputPin != null)
                    {
                        Marshal.ReleaseComObject(grabberInputPin);
                        grabberInputPin = null;
                    }

                }
            }
            else
            {
                LoggerClass.Instance.Error("Device not selected");
                throw new Exception("Device not selected");
            }
            LoggerClass.Instance.Trace("Finished Snapshot Graph Setup");
        }

        /// <summary>
        /// Can be called when no snapshot graph exists, as the Start methods do; the bridge and
        /// stream-control steps then are skipped and only the releases run. The mode ends as
        /// PREVIEW in every case.
        /// </summary>
        private void DisposeSnapshotGraphMembers()
        {
            LoggerClass.Instance.Trace("Disposing Snapshot Graph Members");
            // tell the bridge we're going away, and release our stream control stuf before we release the bridge object
            try
            {
                // Unbridging first stops the base sink feeding this graph before it stops, then
                // the capture pin is held off again; errors here are logged and swallowed so the
                // releases below still run.
                if (_snapshotCaptureGraph != null)
                {
                    int hr = _bridgeController.BridgeGraphs(null, null);
                    DsError.ThrowExceptionForHR(hr);
                    IMediaControl pControl = (IMediaControl)_snapshotCaptureGraph;
                    hr = pControl.Stop();
                    DsError.ThrowExceptionForHR(hr);
                    if (_capOutputCam is IAMStreamControl)
                    {
                        IAMStreamControl sc = (IAMStreamControl)_capOutputCam;
                        sc.StartAt(new DsLong(NEVER), 0);
                    }

                }
            }
            catch { LoggerClass.Instance.Error("Error Disposing snapshotCaptureGraph"); }
            if (_snapShotGraphDebug != null)
            {
                _snapShotGraphDebug.Dispose();
                _snapShotGraphDebug = null;
            }
            if (_snapshotGraphSourceFilter != null)
            {
                Marshal.ReleaseComObject(_snapshotGraphSourceFilter);
                _snapshotGraphSourceFilter = null;
            }

            if (_snapShotFilter != null)
            {
                // Also covers the still-pin grabber that BaseGraphSetup put into the base graph.
                _snapShotFilter.Dispose();
                _snapShotFilter = null;
            }
            if (_snapshotCaptureGraph != null)
            {
                Marshal.ReleaseComObject(_snapshotCaptureGraph);
                _snapshotCaptureGraph = null;
            }
            if (_picPointer != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(_picPointer);
                _picPointer = IntPtr.Zero;
            }
            _cameraOperationMode = CameraOpMode.PREVIEW;
            LoggerClass.Instance.Trace("Disposed Snapshot Graph Members");
        }

        // to set the Camera in to Snapshot Mode
        public void SetSnapshotMode()
        {
            // Removes any recording graph first, stopping an active recording, because
            // BridgeGraphs links the sink to one source at a time; then builds the snapshot path.
            LoggerClass.Instance.Trace("Setting Snapshot Mode");
            try
            {
                DisposeVideoCaptureGraphMembers();
                SnapshotGraphSetup();
            }
            catch
            {
                throw;
            }
            LoggerClass.Instance.Trace("Finished Snapshot Mode");
        }

        //click function opens the current image of the grabber present in the video renderer
        // allows for taking images of the image in the video renderer
        public Bitmap Click()
        {
            // Copies the frame the renderer is showing, not a grabber sample; returns null when no
            // renderer exists or reading fails, and a failure also shows a message box.
            Bitmap bm = null;

            if (_windowlessCtrl != null)
            {
                IntPtr pDib = IntPtr.Zero;
                try
                {
                    // GetCurrentImage returns a packed DIB: a 40-byte BITMAPINFOHEADER followed by
                    // the pixel rows, in memory the caller must free.
                    int hr = _windowlessCtrl.GetCurrentImage(out pDib);
                    DsError.ThrowExceptionForHR(hr);

                    if (pDib != IntPtr.Zero)
                    {
                        BitmapInfoHeader header = new BitmapInfoHeader();
                        Marshal.PtrToStructure(pDib, header);

                        // Pixels start 40 bytes in and the stride is bytes per pixel times width:
                        // a 640 by 480 frame at 32 bits gives 4 × 640 = 2560 bytes per row and
                        // 2560 × 480 = 1,228,800 pixel bytes.
                        System.Drawing.Imaging.PixelFormat pixelFormat;
                        // Only 24, 32 and 48 bits per pixel map to a GDI+ format; any other depth
                        // throws and ends in the message box with a null result.
                        switch (header.BitCount)
                        {
                            case 24: pixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb; break;
                            case 32: pixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppRgb; break;
                            case 48: pixelFormat = System.Drawing.Imaging.PixelFormat.Format48bppRgb; break;
                            default: throw new Exception("BitCount Unknown");
                        }

                        // The image is copied out of the unmanaged buffer,
                        // so it stays valid once the buffer has been freed.
                        using (Bitmap frame = new Bitmap(header.Width, header.Height,
                            (header.BitCount / 8) * header.Width,
                            pixelFormat, new IntPtr((long)pDib + 40)))
                        {
                            frame.RotateFlip(RotateFlipType.Rotate180FlipX); // flipped before the copy: libgdiplus skips flips of copies
                            bm = new Bitmap(frame);
                        }
                        // DIB rows are stored bottom-up. A 180-degree turn plus a horizontal flip
                        // is the same as a vertical flip, which puts the image upright.
                        // The caller of GetCurrentImage allocates the memory.
                        // In accordance with the method's documentation we need to free it.
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception Getting Image from Webcam: " + ex.ToString());
                }
                finally
                {
                    // FreeCoTaskMem does nothing for IntPtr.Zero, so this also runs when
                    // GetCurrentImage failed before filling pDib.
                    Marshal.FreeCoTaskMem(pDib);
                }
            }
            return bm;
        }
        #endregion

        #region VideoCaptureGraphFunctions



        /// <summary>
        /// The value "_" selects a generated name starting with Renvadex and ending in .avi; any
        /// other string is used as the output path as given. A missing camera device throws.
        /// </summary>
        private void VideoCaptureGraphSetup(string filename)
        {

            LoggerClass.Instance.Trace("Starting Video Capture Graph Setup");
            int hr;
            ICaptureGraphBuilder2 _captureGraphBuilder = null;
            IBaseFilter _fileSinkBaseFilter = null;
            IFileSinkFilter _fileSinkFilter = null;
            string fname = "Renvadex" + UtilityClass.GetRandomFilename + ".avi";
            if (!filename.Equals("_"))
            {
                fname = filename;
            }
            if (_cameraDevice != null)
            {
                // A video graph left from an earlier call is released first, and a recording
                // into it is stopped.
                DisposeVideoCaptureGraphMembers();
                // Created outside the try, but any failure below releases it through
                // DisposeVideoCaptureGraphMembers.
                _videoCaptureGraph = (IGraphBuilder)new FilterGraph();
                try
                {


                    _videoCaptureGraphDebug = new DsROTEntry((IFilterGraph)_videoCaptureGraph);
                    // The source is created against the base graph's sink, so this graph records
                    // what the camera's capture pin sends once bridged.
                    hr = _bridgeController.InsertSourceFilter(_baseGraphSinkFilter, _videoCaptureGraph, out _videoGraphSourceFilter);
                    DsError.ThrowExceptionForHR(hr);
                    _captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
                    hr = _captureGraphBuilder.SetFiltergraph(_videoCaptureGraph);
                    DsError.ThrowExceptionForHR(hr);

                    // SetOutputFileName adds an AVI mux and a file writer for fname and returns
                    // the mux as _fileSinkBaseFilter and the writer's IFileSinkFilter.
                    hr = _captureGraphBuilder.SetOutputFileName(MediaSubType.Avi, fname, out _fileSinkBaseFilter, out _fileSinkFilter);
                    DsError.ThrowExceptionForHR(hr);

                    // Null category and type let the builder route whatever the bridge source
                    // outputs into the mux.
                    hr = _captureGraphBuilder.RenderStream(null, null, _videoGraphSourceFilter, null, _fileSinkBaseFilter);
                    DsError.ThrowExceptionForHR(hr);
                    // The graph is left stopped and unbridged; recording begins only when
                    // StartCapture runs and bridges it.
                    _cameraOperationMode = CameraOpMode.VIDEO;
                    _stateOfVideoCapture = VideoState.STOPPED;
                }
                catch
                {
                    LoggerClass.Instance.Error("Error in Video Capture Graph Setup");
                    DisposeVideoCaptureGraphMembers();
                    throw;
                }
                finally
                {
                    // These are local references only; the graph holds its own references to the
                    // filters it contains, so they stay in it.
                    if (_captureGraphBuilder != null)
                    {
                        Marshal.ReleaseComObject(_captureGraphBuilder);
                    }
                    if (_fileSinkBaseFilter != null)
                    {
                        Marshal.ReleaseComObject(_fileSinkBaseFilter);
                    }
                    if (_fileSinkFilter != null)
                    {
                        Marshal.ReleaseComObject(_fileSinkFilter);
                    }
                }
            }
            else
            {
                LoggerClass.Instance.Error("cameraDevice Null?");
                throw new Exception("Device not selected");
            }
            LoggerClass.Instance.Trace("Finished Video Capture Graph Setup");
        }


        /// <summary>
        /// Stops an active recording first, which unbridges it and holds the capture pin; the state
        /// then becomes UNINITIALIZED, so StartCapture refuses until SetVideoMode builds a new
        /// graph.
        /// </summary>
        private void DisposeVideoCaptureGraphMembers()
        {
            LoggerClass.Instance.Trace("Starting Dispose Video Capture Graph Members");
            if (_stateOfVideoCapture == VideoState.CAPTURING)
            {
                StopCapture();
            }

            if (_videoCaptureGraphDebug != null)
            {
                _videoCaptureGraphDebug.Dispose();
                _videoCaptureGraphDebug = null;
            }
            if (_videoGraphSourceFilter != null)
            {
                Marshal.ReleaseComObject(_videoGraphSourceFilter);
                _videoGraphSourceFilter = null;
            }
            if (_videoCaptureGraph != null)
            {
                Marshal.ReleaseComObject(_videoCaptureGraph);
                _videoCaptureGraph = null;
            }
            _stateOfVideoCapture = VideoState.UNINITIALIZED;
            _cameraOperationMode = CameraOpMode.PREVIEW;
            LoggerClass.Instance.Trace("Finsihed Disposing Video Capture Graph Members");
        }
        //starts capture of video only if the current state of video is stopped
        public void StartCapture()
        {
            // Needs a recording graph in STOPPED state, which only VideoCaptureGraphSetup sets;
            // UNINITIALIZED or an active CAPTURING state throws without touching the graph.
            LoggerClass.Instance.Trace("Entered StartCapture");
            if (_cameraDevice != null)
            {
                if (_stateOfVideoCapture == VideoState.STOPPED)
                {
                    try
                    {
                        int hr;
                        if (_capOutputCam is IAMStreamControl)
                        {
                            IAMStreamControl sc = _capOutputCam as IAMStreamControl;
                            sc.StartAt(null, 0);
                        }
                        IMediaControl mctrl = (IMediaControl)_videoCaptureGraph;
                        hr = mctrl.Run();
                        DsError.ThrowExceptionForHR(hr);
                        // Bridging comes last so the sink starts feeding a graph that is already
                        // running.
                        hr = _bridgeController.BridgeGraphs(_baseGraphSinkFilter, _videoGraphSourceFilter);
                        DsError.ThrowExceptionForHR(hr);
                        _stateOfVideoCapture = VideoState.CAPTURING;
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.ErrorException("Error Starting Capture", ex);
                        // The recording did not start: the graph is stopped, the capture pin is
                        // held again and the caller gets the error.
                        ((IMediaControl)_videoCaptureGraph).Stop();
                        if (_capOutputCam is IAMStreamControl)
                        {
                            ((IAMStreamControl)_capOutputCam).StartAt(new DsLong(NEVER), 0);
                        }
                        throw;
                    }
                }
                else
                {
                    LoggerClass.Instance.Error("VideoState is " + _stateOfVideoCapture.ToString());
                    throw new Exception("VideoState is " + _stateOfVideoCapture.ToString());
                }
            }
            else
            {
                LoggerClass.Instance.Error("camera Device null?");
                throw new Exception("Device not selected");
            }
            LoggerClass.Instance.Trace("Finished StartCapture");
        }
        // stop the video capture
        //only if the video is running should we be able to stop the capture
        public void StopCapture()
        {
            // Does nothing unless CAPTURING; the steps undo StartCapture in reverse order:
            // unbridge, stop the file graph, hold the capture pin. The graph itself is kept, and
            // the state returns to STOPPED so StartCapture accepts it again.
            LoggerClass.Instance.Trace("Started StopCapture");
            try
            {
                if (_stateOfVideoCapture == VideoState.CAPTURING)
                {
                    int hr = _bridgeController.BridgeGraphs(null, null);
                    DsError.ThrowExceptionForHR(hr);
                    IMediaControl pControl = (IMediaControl)_videoCaptureGraph;
                    hr = pControl.Stop();
                    DsError.ThrowExceptionForHR(hr);
                    if (_capOutputCam is IAMStreamControl)
                    {
                        IAMStreamControl sc = (IAMStreamControl)_capOutputCam;
                        sc.StartAt(new DsLong(NEVER), 0);
                    }
                    _stateOfVideoCapture = VideoState.STOPPED;
                }
            }
            catch
            {
                LoggerClass.Instance.Error("Error Stopping in StopCapture");
                throw;
            }
            LoggerClass.Instance.Trace("Finished StopCapture");
        }

        /// <summary>
        /// Removes the snapshot path first so the sink has no other graph bridged, then builds a
        /// stopped recording graph; StartCapture must follow to record.
        /// </summary>
        public void SetVideoMode(string filename="_")
        {
            try
            {
                DisposeSnapshotGraphMembers();
                VideoCaptureGraphSetup(filename);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Resolution Setting Functions
           /// <summary>
           /// Overwrites the pin's current format with the requested size and depth. Throws when
           /// the pin does not take it.
           /// </summary>
           private void SetResolution(IPin pin, Resolution res)
        {
            // Only width, height and bit depth are written, each only when positive: a Resolution
            // of 1280 by 960 with Bpp 0 changes the size and keeps the pin's current bit count.
            // The format block is read as a VIDEOINFOHEADER, so the pin's format must use that
            // layout.
            LoggerClass.Instance.Trace("Setting resolution {0} to Pin: {1}", res.ToString(), pin.ToString());
            int hr;
            AMMediaType pmt = null;
            try
            {
                // The pin must expose IAMStreamConfig.
                IAMStreamConfig config = pin as IAMStreamConfig;
                hr = config.GetFormat(out pmt);
                DsError.ThrowExceptionForHR(hr);
                VideoInfoHeader v = new VideoInfoHeader();
                Marshal.PtrToStructure(pmt.formatPtr, v);

                if (res.Width > 0)
                    v.BmiHeader.Width = res.Width;
                if (res.Height > 0)
                    v.BmiHeader.Height = res.Height;
                if (res.Bpp > 0)
                    v.BmiHeader.BitCount = res.Bpp;

                // The edited header is written back into the same format buffer, so SetFormat
                // receives the change without a new media type.
                Marshal.StructureToPtr(v, pmt.formatPtr, false);

                hr = config.SetFormat(pmt);
                DsError.ThrowExceptionForHR(hr);
            }
            catch
            {
                LoggerClass.Instance.Error("Unable to Set Resolution");
                throw;
            }
            finally
            {
                // The media type from GetFormat belongs to the caller and is freed on success and
                // failure.
                if (pmt != null)
                {
                    DsUtils.FreeAMMediaType(pmt);
                }
                pmt = null;
            }
            LoggerClass.Instance.Trace("Resolution is set ");
        }

        private void PrintResolutionsSupported(ArrayList res)
        {
            foreach (Resolution r in res)
            {
                LoggerClass.Instance.Debug(r.ToString());
            }
        }
        // function to find the Resolutions supported by the connected camera.
        private List<Resolution> GetSupportedResolutions(IPin pin)
        {
            // Walks every capability of the pin, turns each positive-size entry into a Resolution
            // and keeps one of each set of equal entries, as judged by Resolution's equality
            // through Contains.
            LoggerClass.Instance.Trace("Entering Resolution Enumerating Function");
            List<Resolution> resolutionsAvail = new List<Resolution>();
            IAMStreamConfig videoStreamConfig = pin as IAMStreamConfig;
            int count = 0, size = 0;
            videoStreamConfig.GetNumberOfCapabilities(out count, out size);
            VideoInfoHeader vi;
            // GetStreamCaps writes a capability structure of the size reported above into this
            // buffer; only the returned media type is read here.
            IntPtr ptr = Marshal.AllocCoTaskMem(size);
            AMMediaType mediaType = null;
            LoggerClass.Instance.Info("Resolutions Supported : ");
            for (int i = 0; i < count; i++)
            {
                // Each call replaces mediaType with a new structure, so the one from the pass
                // before is freed first. The last one is freed after the loop ends.
                DsUtils.FreeAMMediaType(mediaType);
                videoStreamConfig.GetStreamCaps(i, out mediaType, ptr);
                vi = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                // AvgTimePerFrame is in 100-nanosecond units, so 10,000,000 divided by it is
                // frames per second, truncated: 333,333 gives 30 and 400,000 gives 25. Zero skips
                // the division and falls to the table below.
                long TotalFrameRate = vi.AvgTimePerFrame != 0 ? 10000000 / vi.AvgTimePerFrame : 0;
                if (TotalFrameRate == 0)
                {
                    // For example, a 1920 by 1080 entry with zero AvgTimePerFrame is listed at 9,
                    // while a size missing from this table gets 4.
                    if (vi.BmiHeader.Width == 2592 && vi.BmiHeader.Height == 1944)
                        TotalFrameRate = 4;
                    else if (vi.BmiHeader.Width == 2048 && vi.BmiHeader.Height == 1536)
                        TotalFrameRate = 6;
                    else if (vi.BmiHeader.Width == 1920 && vi.BmiHeader.Height == 1080)
                        TotalFrameRate = 9;
                    else if (vi.BmiHeader.Width == 1280 && vi.BmiHeader.Height == 960)
                        TotalFrameRate = 10;
                    else if (vi.BmiHeader.Width == 640 && vi.BmiHeader.Height == 480)
                        TotalFrameRate = 17;
                    else
                        TotalFrameRate = 4;
                    // for Logitech Quickcam Pro 9000 and Microsoft Camera
                    // For no reason the average time per frame option is 0
                    // so we cannot get the value.
                    // the video has been seen to work at 4 fps
                }
                // Entries without a positive width and height are dropped.
                if (vi.BmiHeader.Width > 0 && vi.BmiHeader.Height > 0)
                {
                    try
                    {
                        Resolution resolution = new Resolution(vi.BmiHeader.Width,
                            vi.BmiHeader.Height, vi.BmiHeader.BitCount, TotalFrameRate);


                        if (!resolutionsAvail.Contains(resolution))
                        {
                            resolutionsAvail.Add(resolution);
                            LoggerClass.Instance.Info(resolution.ToString());
                        }
                    }
                    catch
                    {
                        // An entry whose Resolution constructor throws is written to the console
                        // and skipped, so one bad capability does not end the enumeration.
                        Console.WriteLine("Camera Contains invalid resolution! {0} x {1} x {2} x {3}",
                        vi.BmiHeader.Width, vi.BmiHeader.Height, vi.BmiHeader.BitCount, vi.AvgTimePerFrame);
                    }
                }
            }
            Marshal.FreeCoTaskMem(ptr);
            DsUtils.FreeAMMediaType(mediaType);

            LoggerClass.Instance.Trace("Exiting Resolution Enumeration");
            return resolutionsAvail;
        }
        #endregion

        #region UI Control Functions
        /// <summary>
        /// Return the IAMVideoProcAmp capabilities of the device.
        /// </summary>
        /// <returns>A list of capability strings: (from the enumeration)
        /// VideoProcAmpProperty.(Brightness, BacklightCompensation, ColorEnable, Contrast, Gain, Gamma,
        /// Hue, Saturation, Sharpness, WhiteBalance)</returns>
        public List<string> GetVideoControlCapabilities()
        {
            // Names come out in videoProperties order and are the enum names that FindProperty
            // matches later, so they can be passed straight to GetPropertyValues and
            // SetPropertyValues.
            List<String> properties = new List<string>();

            foreach (VideoProcAmpProperty property in videoProperties)
            {
                if (CapabilityChecker(property))
                {
                    properties.Add(property.ToString());
                }
            }
            LoggerClass.Instance.Info("Video Capabilities : ");
            foreach (String p in properties)
            {
                LoggerClass.Instance.Info("   " + p);
            }
            return properties;
        }
        /// <summary>
        /// Return the IAMCameraControl capabilities of the device.
        /// </summary>
        /// <returns>A list of capability strings:
        /// CameraControlProperty.(Focus, Exposure, Zoom, Iris, Pan, Roll, Tilt)</returns>
        public List<string> GetCameraControlCapabilities()
        {
            // Names come out in cameraProperties order and are the enum names that FindProperty
            // matches later.
            List<String> properties = new List<string>();
            
            foreach (CameraControlProperty property in cameraProperties)
            {
                if (CapabilityChecker(property)) 
                {
                    properties.Add(property.ToString());
                }
            }
            LoggerClass.Instance.Info("Camera Capabilities : ");
            foreach (String p in properties) 
            {
                LoggerClass.Instance.Info("   " + p);
            }
            return properties;
        }

        /// <summary>
        /// Checks whether a particular property is supported by the camera class
        /// </summary>
        /// <param name="property">
        /// An enumeration taken from VideoProcAmpProperty OR CameraControlProperty
        /// </param>
        private bool CapabilityChecker(Object property) 
        {
            LoggerClass.Instance.Trace("Checking Capabitility of {0} ", property);
            int pMin, pMax, pSteppingDelta, pDefault;
            // Camera-control properties count as supported when the device reports any flags.
            // Video proc-amp properties count as supported when their range is non-empty and has a
            // nonzero step. Without the control interface (base graph not started yet, or a device
            // that lacks it) nothing is supported.
            if (property is CameraControlProperty)
            {
                CameraControlFlags flags;
                if (_cameraControl == null)
                    return false;
                _cameraControl.GetRange((CameraControlProperty)property, out pMin,
                                       out pMax, out pSteppingDelta, out pDefault, out flags);
                LoggerClass.Instance.Trace(property + " :: " + flags);
                // For camera properties the range is not tested; any flag value other than None,
                // even with minimum equal to maximum, means supported.
                if (flags == CameraControlFlags.None)
                {
                    return false;
                }
            }
            else 
            {
                VideoProcAmpFlags flags;
                if (_videoControl == null)
                    return false;
                _videoControl.GetRange((VideoProcAmpProperty)property, out pMin,
                                       out pMax, out pSteppingDelta, out pDefault, out flags);
                LoggerClass.Instance.Trace(property + " :: " + flags);
                // Flags are logged but not tested here: a range of 0 to 255 with step 1 counts as
                // supported, while 50 to 50, or any range with step 0, does not.
                if (pMin == pMax || pSteppingDelta == 0)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// A quick function to pinpoint the property we are interested in using.
        /// This checks both videoProperties and cameraProperties.
        /// </summary>
        /// <param name="propName">
        /// The actual property name, taken from the videoProperties and cameraProperties 
        /// lists in the GetVideoControlCapabilities and GetCameraControlCapabilities
        /// respectively.
        /// </param>
        /// <returns>
        /// An enumeration object according to the given property name.
        /// Return null if error.
        /// </returns>
        private Object FindProperty(string propName) 
        {
            // Matches case-sensitively against enum names, proc-amp names first; the result is a
            // boxed enum that callers test with is to pick the interface.
            foreach (VideoProcAmpProperty property in videoProperties)
            {
                if (property.ToString().Equals(propName))
                {
                    return property;
                }
            }
            foreach (CameraControlProperty property in cameraProperties)
            {
                if (property.ToString().Equals(propName))
                {
                    return property;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a lot of information about the property which is being queried.
        /// </summary>
        /// <param name="property">
        /// The property we would like to query.
        /// </param>
        /// <param name="minVal">
        /// The minimum acceptable value.
        /// </param>
        /// <param name="maxVal">
        /// The maximum acceptable value.
        /// </param>
        /// <param name="pStepVal">
        /// The step by which to increment the value.
        /// </param>
        /// <param name="pDefault">
        /// The default system value.
        /// </param>
        /// <param name="auto">
        /// Aotu or manual control.
        /// </param>
        public void GetPropertyValues(string property, out int minVal, out int maxVal,
                out int pStepVal, out int pDefault, out bool auto)
        {
            // auto comes back true only when the flags are exactly Auto plus Manual; Auto alone,
            // Manual alone or None all give false. For example, Focus reporting Auto|Manual gives
            // true.
            LoggerClass.Instance.Trace("Getting Property Values of {0} ", property);
            Object propObject = FindProperty(property);
            CameraControlFlags ccFlags = 0;
            VideoProcAmpFlags vpFlags = 0;

            // A name that isn't found gives null. It reads as an empty manual range, and nothing is
            // asked of the device.
            if (propObject == null)
            {
                minVal = maxVal = pStepVal = pDefault = 0;
                auto = false;
                return;
            }
            // A known name calls the device interface directly, so a base graph must have been
            // built first for that interface to be filled.
            if (propObject is CameraControlProperty)
            {
                _cameraControl.GetRange((CameraControlProperty)propObject, out minVal,
                    out maxVal, out pStepVal, out pDefault, out ccFlags);
                LoggerClass.Instance.Debug(property + ":: Min : {0} , Max : {1} , Step : {2} , Default : {3} , Flags : {4} ", minVal, maxVal, pStepVal, pDefault, ccFlags);
                switch (ccFlags)
                {
                    case CameraControlFlags.None:
                        auto = false;
                        break;
                    case CameraControlFlags.Auto | CameraControlFlags.Manual:
                        auto = true;
                        break;
                    case CameraControlFlags.Manual:
                        auto = false;
                        break;
                    default:
                        auto = false;
                        break;
                }
            }
            else
            {
                _videoControl.GetRange((VideoProcAmpProperty)propObject, out minVal,
                    out maxVal, out pStepVal, out pDefault, out vpFlags);
                LoggerClass.Instance.Debug(property + ":: Min : {0} , Max : {1} , Step : {2} , Default : {3} , Flags : {4} ", minVal, maxVal, pStepVal, pDefault, vpFlags);
                switch (vpFlags)
                {
                    case VideoProcAmpFlags.None:
                        auto = false;
                        break;
                    case VideoProcAmpFlags.Auto | VideoProcAmpFlags.Manual:
                        auto = true;
                        break;
                    case VideoProcAmpFlags.Manual:
                        auto = false;
                        break;
                    default:
                        auto = false;
                        break;
                }
            }
            LoggerClass.Instance.Trace("Got property values of {0}", property);
        }


        public void SetPropertyValues(string propName, int value, Boolean auto)
        {
            // value is sent with either flag; auto true sends Auto and false sends Manual, and an
            // unknown name is logged as a warning with nothing sent. The matching control
            // interface must come from a built base graph.
            LoggerClass.Instance.Trace("Set Value of Property : {0}", propName);
            Object propObject = FindProperty(propName);
            LoggerClass.Instance.Debug("Setting " + propObject + ":: Value : {0} , Auto : {1} ", value, auto);
            if (propObject == null)
            {
                LoggerClass.Instance.Warn("Trying to Set " + propName + " to :: Value : {0} , Auto : {1} -- but is NULL", value, auto);
                return;
            }
            if (propObject is VideoProcAmpProperty)
            {
                VideoProcAmpFlags flags;
                if (auto)
                    flags = VideoProcAmpFlags.Auto;
                else
                    flags = VideoProcAmpFlags.Manual;
                _videoControl.Set((VideoProcAmpProperty)propObject, value, flags);
            }
            else if (propObject is CameraControlProperty)
            {
                CameraControlFlags flags;
                if (auto)
                    flags = CameraControlFlags.Auto;
                else
                    flags = CameraControlFlags.Manual;
                _cameraControl.Set((CameraControlProperty)propObject, value, flags);
            }
            LoggerClass.Instance.Trace("Value of Property :{0} Set", propName);
        }

        #endregion

    }
}
