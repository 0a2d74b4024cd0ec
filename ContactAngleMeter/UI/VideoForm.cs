using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Renvadex.CaptureLib;
using ContactAngleMeter.Data;
using ContactAngleMeter.UserControl;

namespace ContactAngleMeter.UI
{
    /// <summary>
    /// Camera window: live preview, camera property controls, capture, timer and video recording.
    /// Closing only hides it, so the bound camera and a running preview live on until the form is
    /// disposed.
    /// </summary>
    public partial class VideoForm : Form
    {
        #region Variables

        /// <summary>
        /// Camera bound in the constructor. Stopping the preview disposes it and binds a new one,
        /// since the camera has no stop of its own.
        /// </summary>
        private Camera _camera;

        private bool _isPlaying = false;
        private bool _isRecording = false;

        /// <summary>
        /// Set when a recording ends, cleared each time the window is shown.
        /// </summary>
        private bool _videoRecorded = false;

        private string _videoLocation = null;

        /// <summary>
        /// Elapsed time of the timer, kept while stopped until Reset.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public event EventHandler<WindowStateEventArgs> StateChanged;

        public delegate void TimerEventHandler(object sender, TimerEventArgs e);
        public event TimerEventHandler OnTimerEvent;

        public delegate void CaptureEventHandler(object sender, CaptureEventArgs e);
        public event CaptureEventHandler OnCaptureEvent;

        #endregion

        /// <summary>
        /// Binds the camera chosen in ProjectSettings. Throws when the system has no camera.
        /// </summary>
        public VideoForm()
        {
            InitializeComponent();
            BindCamera();
            FillCameraList();

            ProjectSettings.Instance.SetcameraStatusChanged += new EventHandler(ProjectSettings_SetcameraStatusChanged);
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            elapsedTimeLabel.Text = TimerString;
            UpdateControls();
        }

        #region Public

        public bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public bool TimerStarted
        {
            get { return _stopwatch.IsRunning; }
        }

        /// <summary>
        /// Elapsed time of the timer as "HH:mm:ss".
        /// </summary>
        public string TimerString
        {
            get { return _stopwatch.Elapsed.ToString(@"hh\:mm\:ss"); }
        }

        /// <summary>
        /// Full path of the last recorded video; null before the first recording.
        /// </summary>
        public string VideoLocation
        {
            get { return _videoLocation; }
        }

        /// <summary>
        /// Current frame of the preview; null when nothing is shown.
        /// </summary>
        public Bitmap CaptureImage()
        {
            return _camera.Click();
        }

        #endregion

        #region Camera

        /// <summary>
        /// Binds the camera numbered DeviceNo, stores the camera names in ProjectSettings and lists
        /// its resolutions, keeping the chosen row where the new list has it.
        /// </summary>
        private void BindCamera()
        {
            List<string> names;
            _camera = new Camera(out names, true, ProjectSettings.Instance.DeviceNo);
            ProjectSettings.Instance.CameraList = names;

            int selected = resolutionComboBox.SelectedIndex;
            resolutionComboBox.Items.Clear();
            foreach (Resolution resolution in _camera.ResolutionsSupportedByCamera)
            {
                resolutionComboBox.Items.Add(resolution);
            }
            if (resolutionComboBox.Items.Count > 0)
            {
                resolutionComboBox.SelectedIndex = Math.Max(0, Math.Min(selected, resolutionComboBox.Items.Count - 1));
            }
        }

        private void FillCameraList()
        {
            cameraDropDown.DropDownItems.Clear();
            List<string> names = ProjectSettings.Instance.CameraList;
            for (int i = 0; i < names.Count; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(names[i]);
                item.Tag = i;
                // A single camera is always bound, whatever DeviceNo says.
                item.Checked = (names.Count == 1 || i == ProjectSettings.Instance.DeviceNo);
                item.Click += new EventHandler(cameraItem_Click);
                cameraDropDown.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Disposes the camera and binds the one DeviceNo names, with fresh property controls on
        /// the next start.
        /// </summary>
        private void RebindCamera()
        {
            ClearPropertyControls();
            _camera.Dispose();
            BindCamera();
        }

        /// <summary>
        /// One control box per property the camera supports. The control interfaces exist only
        /// once the graph is built.
        /// </summary>
        private void AddPropertyControls()
        {
            ClearPropertyControls();
            List<string> names = _camera.GetVideoControlCapabilities();
            names.AddRange(_camera.GetCameraControlCapabilities());
            propertiesPanel.SuspendLayout();
            foreach (string name in names)
            {
                propertiesPanel.Controls.Add(new PropertyControlBox(ref _camera, name));
            }
            propertiesPanel.ResumeLayout();
        }

        /// <summary>
        /// Each box stores its value in CameraSettings as it is disposed.
        /// </summary>
        private void ClearPropertyControls()
        {
            while (propertiesPanel.Controls.Count > 0)
            {
                Control box = propertiesPanel.Controls[0];
                propertiesPanel.Controls.RemoveAt(0);
                box.Dispose();
            }
        }

        private void StopPreview()
        {
            if (_isRecording)
            {
                StopRecording();
            }
            RebindCamera();
            _isPlaying = false;
            UpdateControls();
            videoPanel.Invalidate();
            RaiseCaptureEvent(CaptureEvents.Stopped);
        }

        private void StopRecording()
        {
            _camera.StopCapture();
            _camera.SetSnapshotMode();
            _isRecording = false;
            _videoRecorded = true;
            UpdateControls();
        }

        /// <summary>
        /// Called from Dispose. The property boxes store their values before CameraSettings is
        /// saved.
        /// </summary>
        private void CloseCamera()
        {
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
            ProjectSettings.Instance.SetcameraStatusChanged -= ProjectSettings_SetcameraStatusChanged;
            ClearPropertyControls();
            if (_camera != null)
            {
                _camera.Dispose();
                _camera = null;
            }
            if (Properties.Settings.Default.SaveProperty)
            {
                Properties.CameraSettings.Default.Save();
            }
        }

        #endregion

        #region Helpers

        private void UpdateControls()
        {
            startPreviewButton.Enabled = !_isPlaying;
            stopPreviewButton.Enabled = _isPlaying;
            resolutionComboBox.Enabled = !_isPlaying;
            captureButton.Enabled = _isPlaying;
            startRecordButton.Enabled = _isPlaying && !_isRecording;
            stopRecordButton.Enabled = _isRecording;
            timerStartButton.Enabled = !_stopwatch.IsRunning;
            timerStopButton.Enabled = _stopwatch.IsRunning;
        }

        private void RaiseCaptureEvent(CaptureEvents e)
        {
            if (OnCaptureEvent != null)
                OnCaptureEvent(this, new CaptureEventArgs(e));
        }

        private void RaiseTimerEvent(TimerEvents e)
        {
            if (OnTimerEvent != null)
                OnTimerEvent(this, new TimerEventArgs(e));
        }

        #endregion

        #region Events

        private void cameraItem_Click(object sender, EventArgs e)
        {
            int index = (int)((ToolStripMenuItem)sender).Tag;
            ProjectSettings.Instance.DeviceNo = index;
            Properties.CameraSettings.Default.CamNo = index;
            ProjectSettings.Instance.IndexChange = true;
            ProjectSettings.Instance.Setcamera = true;
        }

        private void ProjectSettings_SetcameraStatusChanged(object sender, EventArgs e)
        {
            if (_isPlaying)
            {
                StopPreview();
            }
            else
            {
                RebindCamera();
            }
            FillCameraList();
        }

        private void startPreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                _camera.SelectedResolution = (Resolution)resolutionComboBox.SelectedItem;
                _camera.StartCaptureGraph(videoPanel);
                _camera.SetSnapshotMode();
                _isPlaying = true;
                AddPropertyControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Cannot start the camera: " + ex.Message, "Camera", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            UpdateControls();
            if (_isPlaying)
            {
                RaiseCaptureEvent(CaptureEvents.Started);
            }
        }

        private void stopPreviewButton_Click(object sender, EventArgs e)
        {
            StopPreview();
        }

        private void captureButton_Click(object sender, EventArgs e)
        {
            RaiseCaptureEvent(CaptureEvents.Clicked);
        }

        /// <summary>
        /// Records into the default folder, named as captures are: with prefix "drop" a start at
        /// "05/03/2024 09:15:02 AM" writes "drop_05_03_2024_09_15_02_AM.avi".
        /// </summary>
        private void startRecordButton_Click(object sender, EventArgs e)
        {
            string save_folder = Properties.Settings.Default.DefaultFolder;
            if (save_folder.Equals("none"))
            {
                save_folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            string startTime = DateTime.Now.ToString(ContactAngleMeter.Data.UtilityClass.DatePatt);
            string fileName = Path.Combine(save_folder, Properties.Settings.Default.DefaultFilePrefix + "_" + startTime.Replace(":", "_").Replace(",", "_").Replace(" ", "_").Replace("/", "_") + ".avi");
            fileName = ContactAngleMeter.Data.UtilityClass.GetNonExistingFileName(fileName);
            try
            {
                _camera.SetVideoMode(fileName);
                _camera.StartCapture();
                // StartCapture throws when the recording does not start; the state is checked too.
                if (_camera.StateOfVideoCapture != VideoState.CAPTURING)
                {
                    throw new Exception("The recording did not start.");
                }
                _videoLocation = fileName;
                _isRecording = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Cannot record " + fileName + ": " + ex.Message, "Recording...", MessageBoxButtons.OK);
            }
            UpdateControls();
        }

        private void stopRecordButton_Click(object sender, EventArgs e)
        {
            StopRecording();
        }

        private void timerStartButton_Click(object sender, EventArgs e)
        {
            _stopwatch.Start();
            elapsedTimer.Start();
            UpdateControls();
            RaiseTimerEvent(TimerEvents.Start);
        }

        private void timerStopButton_Click(object sender, EventArgs e)
        {
            _stopwatch.Stop();
            elapsedTimer.Stop();
            elapsedTimeLabel.Text = TimerString;
            UpdateControls();
            RaiseTimerEvent(TimerEvents.Stop);
        }

        /// <summary>
        /// Sets the elapsed time back to zero; a running timer keeps running from there.
        /// </summary>
        private void timerResetButton_Click(object sender, EventArgs e)
        {
            bool running = _stopwatch.IsRunning;
            _stopwatch.Reset();
            if (running)
            {
                _stopwatch.Start();
            }
            elapsedTimeLabel.Text = TimerString;
            RaiseTimerEvent(TimerEvents.Reset);
        }

        private void elapsedTimer_Tick(object sender, EventArgs e)
        {
            elapsedTimeLabel.Text = TimerString;
        }

        /// <summary>
        /// The preview is drawn by the camera's renderer, which repaints only when asked.
        /// </summary>
        private void videoPanel_Paint(object sender, PaintEventArgs e)
        {
            if (_camera != null)
                _camera.VideoPanelPaintEvent(sender, e);
        }

        private void videoPanel_Resize(object sender, EventArgs e)
        {
            if (_camera != null)
                _camera.VideoPanelResizeEvent(sender, e);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            if (_camera != null)
                _camera.DisplaySettingsChangedEvent(sender, e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                _videoRecorded = false;
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing only hides the window, as for the table and the video player. A recording
            // still running is finished first, so the file is complete when it is opened.
            e.Cancel = true;
            base.OnClosing(e);
            if (_isRecording)
            {
                StopRecording();
            }
            this.WindowState = FormWindowState.Normal;
            this.Hide();
            if (StateChanged != null)
                StateChanged(this, new WindowStateEventArgs(_videoRecorded ? VideoFormState.CLOSING_WITH_DATA : VideoFormState.CLOSING));
        }

        #endregion
    }
}
