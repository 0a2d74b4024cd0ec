/*
 * A video player window that opens an AVI file into a FrameGrabber, which draws into videoPanel,
 * and can hand back a snapshot of the current frame as a Bitmap. Play, pause, stop, seek, rate and
 * frame-step requests all go to the grabber. The private VideoStatus setter is where the grabber
 * is started, paused or stopped and the three buttons are re-enabled and checked, and it raises
 * OnMediaStatusEvent afterwards. While the video plays, trackBarTimer copies the grabber position
 * into the trackbar and then into the time label. Closing the window only hides it, so the same
 * instance and its grabber can be shown again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvadex.CaptureLib;
using ContactAngleMeter.Data;
using NLog;

using System.IO;
using System.Threading;

namespace ContactAngleMeter.UI
{
    public class VideoToImageForm : Form
    {
        public void OpenVideo(string savedLocation)
        {
            try
            {
                // A pending tick would read the position of the file being replaced, so polling
                // stops before the grabber switches files.
                if (trackBarTimer.Enabled)
                {
                    trackBarTimer.Stop();
                }
                framegrabber.OpenFile(savedLocation);
                videoTrackbar.Minimum = 0;
                // Trackbar units match the grabber's position units, which the scroll handler
                // divides by 1000 to get seconds.
                videoTrackbar.Maximum = framegrabber.GetDuration();
                totalDurationLabel.Text = framegrabber.GetCurrentTimeFromPosition(videoTrackbar.Maximum);
                videoControlsToolStrip.Visible = true;
                videoTrackbar.Visible = true;
                // Going through the setter stops the grabber and leaves only Play enabled, so a
                // new file always starts from the stopped state.
                VideoStatus = MediaStatus.Stopped;
            }
            catch
            {
                // Any failure is reported and swallowed, not rethrown. The grabber has closed the
                // earlier file, so the player controls are hidden as before any file was opened.
                videoControlsToolStrip.Visible = false;
                videoTrackbar.Visible = false;
                MessageBox.Show(String.Format("Could not open {0}", savedLocation));
            }
        }

        FrameGrabber framegrabber;

        /// <summary>
        /// The controls stay hidden and the buttons stay disabled until OpenVideo succeeds, because
        /// the VideoStatus setter is not run here. The grabber is created last and is given this
        /// form and the panel.
        /// </summary>
        public VideoToImageForm()
        {
            InitializeComponent();
            videoControlsToolStrip.Visible = false;
            videoTrackbar.Visible = false;
            playButton.Enabled = false;
            pauseButton.Enabled = false;
            stopButton.Enabled = false;
            totalDurationLabel.Text = "00:00:00.000";
            currentPositionLabel.Text = "00:00:00.000";
            framegrabber = new FrameGrabber(this, videoPanel);
        }

        private MediaStatus _videoStatus;
        /// <summary>
        /// There is no check for an unchanged value, so each assignment calls the grabber again and
        /// raises the event again. The event fires even for a value that matches none of the three
        /// branches.
        /// </summary>
        private MediaStatus VideoStatus
        {
            get
            {
                return _videoStatus;
            }
            set
            {
                _videoStatus = value;
                if (_videoStatus == MediaStatus.Running)
                {
                    framegrabber.Play();
                    pauseButton.Enabled = true;
                    pauseButton.Checked = false;
                    stopButton.Enabled = true;
                    stopButton.Checked = false;
                    playButton.Enabled = false;
                    playButton.Checked = true;
                }
                else if (_videoStatus == MediaStatus.Paused)
                {
                    framegrabber.Pause();
                    pauseButton.Enabled = false;
                    pauseButton.Checked = true;
                    stopButton.Enabled = true;
                    stopButton.Checked = false;
                    playButton.Enabled = true;
                    playButton.Checked = false;
                }
                else if (_videoStatus == MediaStatus.Stopped)
                {
                    framegrabber.Stop();
                    pauseButton.Enabled = false;
                    pauseButton.Checked = false;
                    stopButton.Enabled = false;
                    stopButton.Checked = true;
                    playButton.Enabled = true;
                    playButton.Checked = false;
                }
                if (OnMediaStatusEvent != null)
                    OnMediaStatusEvent(this, new MediaStatusArgs(_videoStatus));
            }
        }

        public delegate void HiddenEventHandler(object sender, EventArgs e);
        public event HiddenEventHandler OnHideEvent;

        public delegate void MediaStatusHandler(object sender, MediaStatusArgs e);
        public event MediaStatusHandler OnMediaStatusEvent;

        /// <summary>
        /// A message number in the application range above 0x0400, used to tell the form that graph
        /// events are waiting.
        /// </summary>
        const int WM_GRAPHNOTIFY = 0x0400 + 13;
        const int WM_PARENTNOTIFY = 0x0210;

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = "AVI Files (*.avi)|*.avi";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                OpenVideo(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Every message, not only the graph notification, is passed to NotifyOwnerWindow before
        /// the default handling runs.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_GRAPHNOTIFY:
                    framegrabber.HandleGraphEvent();
                    break;
            }
            framegrabber.NotifyOwnerWindow(m);
            base.WndProc(ref m);
        }

        /// <summary>
        /// The close is cancelled so the form survives. The window is restored to Normal first, so
        /// the next Show does not reappear minimized or maximized. Subscribers receive the same
        /// CancelEventArgs.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            base.OnClosing(e);
            this.WindowState = FormWindowState.Normal;
            this.Hide();
            if (OnHideEvent != null)
                OnHideEvent(this, e);
        }

        /// <summary>
        /// Pausing goes through the setter, so the buttons update and the event fires before the
        /// frame is captured. The timer is left running here; its next tick stops it once the
        /// grabber reports Paused.
        /// </summary>
        public Bitmap GetImage()
        {
            VideoStatus = MediaStatus.Paused;
            return framegrabber.SnapImage();
        }

        /// <summary>
        /// Close ends in OnClosing, which hides the form instead of destroying it.
        /// </summary>
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (VideoStatus == MediaStatus.Running || VideoStatus == MediaStatus.Paused)
            {
                VideoStatus = MediaStatus.Stopped;
            }
            Close();
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            VideoStatus = MediaStatus.Running;
            trackBarTimer.Start();
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            // The timer stops and one final refresh shows the exact paused position.
            VideoStatus = MediaStatus.Paused;
            trackBarTimer.Stop();
            UpdateTrackBar();
            UpdateStatusBar();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            VideoStatus = MediaStatus.Stopped;
            trackBarTimer.Stop();
            UpdateTrackBar();
            UpdateStatusBar();
        }

        private void trackBarTimer_Tick(object sender, EventArgs e)
        {
            UpdateTrackBar();
            UpdateStatusBar();
            // One last update runs before the timer stops itself, for example when playback
            // reaches the end and the grabber reports Stopped.
            if (framegrabber.CurrentState == PlayState.Paused || framegrabber.CurrentState == PlayState.Stopped)
            {
                trackBarTimer.Stop();
            }
        }

        private void UpdateTrackBar()
        {
            // The grabber position must lie between 0 and the Maximum set in OpenVideo, because
            // TrackBar rejects any value outside its range.
            videoTrackbar.Value = framegrabber.GetCurrentPosition();
        }

        private void UpdateStatusBar()
        {
            // The label is derived from the trackbar value, not read from the grabber, so it shows
            // the last UpdateTrackBar call or the user's drag.
            currentPositionLabel.Text = framegrabber.GetCurrentTimeFromPosition(videoTrackbar.Value);
        }

        /// <summary>
        /// Returns the label's formatted text as of the last update, not a fresh reading from the
        /// grabber.
        /// </summary>
        public String CurrentPosition
        {
            get
            {
                return currentPositionLabel.Text;
            }
        }

        private void videoTrackbar_Scroll(object sender, EventArgs e)
        {
            VideoStatus = MediaStatus.Paused;
            if (framegrabber.CurrentState == PlayState.Running)
            {
                trackBarTimer.Stop();
            }
            // For example, a trackbar value of 2500 seeks to 2.5 seconds.
            double time = (videoTrackbar.Value / 1000d);
            framegrabber.SetCurrentPosition(time);
            UpdateStatusBar();
        }

        private void rateUpButton_Click(object sender, EventArgs e)
        {
            // Each click passes a step of 0.25 to ModifyRate; rateDownButton passes -0.25.
            framegrabber.ModifyRate(0.25);
        }

        private void rateDownButton_Click(object sender, EventArgs e)
        {
            framegrabber.ModifyRate(-0.25);
        }

        /// <summary>
        /// The designer sets this button to Visible = false, so the handler runs only if the button
        /// is made visible.
        /// </summary>
        private void stepFrameButton_Click(object sender, EventArgs e)
        {
            VideoStatus = MediaStatus.Paused;
            framegrabber.StepOneFrame();
            UpdateTrackBar();
            UpdateStatusBar();
        }

        /// <summary>
        /// Owns trackBarTimer, which is released in Dispose.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout uses a four-row table: the menu at 24 px, the video filling the
        /// rest, the trackbar at 35 px and the player controls at 33 px.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoToImageForm));
            this.openFileDialog = new OpenFileDialog();
            this.trackBarTimer = new System.Windows.Forms.Timer(this.components);
            this.videoPanel = new Panel();
            this.menuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new ToolStripMenuItem();
            this.mainTableLayoutPanel = new TableLayoutPanel();
            this.videoControlsToolStrip = new ToolStrip();
            this.playButton = new ToolStripButton();
            this.pauseButton = new ToolStripButton();
            this.stopButton = new ToolStripButton();
            this.totalDurationLabel = new ToolStripLabel();
            this.seperatorLabel = new ToolStripLabel();
            this.currentPositionLabel = new ToolStripLabel();
            this.rateUpButton = new ToolStripButton();
            this.rateDownButton = new ToolStripButton();
            this.videoTrackbar = new TrackBar();
            this.stepFrameButton = new ToolStripButton();
            this.menuStrip.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.videoControlsToolStrip.SuspendLayout();
            ((ISupportInitialize)(this.videoTrackbar)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Renvadex";
            // 
            // trackBarTimer
            // 
            this.trackBarTimer.Tick += new EventHandler(this.trackBarTimer_Tick);
            // 
            // videoPanel
            // 
            this.videoPanel.Dock = DockStyle.Fill;
            this.videoPanel.Location = new Point(3, 27);
            this.videoPanel.Name = "videoPanel";
            this.videoPanel.Size = new Size(478, 264);
            this.videoPanel.TabIndex = 11;
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = SystemColors.Control;
            this.menuStrip.Dock = DockStyle.None;
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = ToolStripRenderMode.Professional;
            this.menuStrip.Size = new Size(45, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.openToolStripMenuItem,
            this.exitToolStripMenuItem1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(103, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new Size(103, 22);
            this.exitToolStripMenuItem1.Text = "E&xit";
            this.exitToolStripMenuItem1.Click += new EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this.menuStrip, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.videoPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.videoControlsToolStrip, 0, 3);
            this.mainTableLayoutPanel.Controls.Add(this.videoTrackbar, 0, 2);
            this.mainTableLayoutPanel.Dock = DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new Point(0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 4;
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this.mainTableLayoutPanel.Size = new Size(484, 362);
            this.mainTableLayoutPanel.TabIndex = 11;
            // 
            // videoControlsToolStrip
            // 
            this.videoControlsToolStrip.BackColor = SystemColors.Control;
            this.videoControlsToolStrip.Dock = DockStyle.Fill;
            this.videoControlsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.videoControlsToolStrip.ImageScalingSize = new Size(36, 36);
            this.videoControlsToolStrip.Items.AddRange(new ToolStripItem[] {
            this.playButton,
            this.pauseButton,
            this.stopButton,
            this.totalDurationLabel,
            this.seperatorLabel,
            this.currentPositionLabel,
            this.rateUpButton,
            this.rateDownButton,
            this.stepFrameButton});
            this.videoControlsToolStrip.Location = new Point(0, 329);
            this.videoControlsToolStrip.Name = "videoControlsToolStrip";
            this.videoControlsToolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.videoControlsToolStrip.Size = new Size(484, 33);
            this.videoControlsToolStrip.TabIndex = 13;
            // 
            // playButton
            // 
            this.playButton.AutoSize = false;
            this.playButton.BackColor = Color.Transparent;
            this.playButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.playButton.Image = ((Image)(resources.GetObject("playButton.Image")));
            this.playButton.ImageTransparentColor = Color.Magenta;
            this.playButton.Name = "playButton";
            this.playButton.Size = new Size(36, 33);
            this.playButton.Text = "Play Video";
            this.playButton.Click += new EventHandler(this.playButton_Click);
            // 
            // pauseButton
            // 
            this.pauseButton.AutoSize = false;
            this.pauseButton.BackColor = Color.Transparent;
            this.pauseButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.pauseButton.Image = global::ContactAngleMeter.Properties.Resources.pause_camera;
            this.pauseButton.ImageTransparentColor = Color.Magenta;
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new Size(36, 33);
            this.pauseButton.Text = "Pause";
            this.pauseButton.Click += new EventHandler(this.pauseButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.AutoSize = false;
            this.stopButton.BackColor = Color.Transparent;
            this.stopButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.stopButton.Image = ((Image)(resources.GetObject("stopButton.Image")));
            this.stopButton.ImageTransparentColor = Color.Magenta;
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(36, 33);
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // totalDurationLabel
            // 
            this.totalDurationLabel.Alignment = ToolStripItemAlignment.Right;
            this.totalDurationLabel.Name = "totalDurationLabel";
            this.totalDurationLabel.Size = new Size(70, 30);
            this.totalDurationLabel.Text = "00:00:00.000";
            // 
            // seperatorLabel
            // 
            this.seperatorLabel.Alignment = ToolStripItemAlignment.Right;
            this.seperatorLabel.Name = "seperatorLabel";
            this.seperatorLabel.Size = new Size(12, 30);
            this.seperatorLabel.Text = "/";
            // 
            // currentPositionLabel
            // 
            this.currentPositionLabel.Alignment = ToolStripItemAlignment.Right;
            this.currentPositionLabel.Name = "currentPositionLabel";
            this.currentPositionLabel.Size = new Size(70, 30);
            this.currentPositionLabel.Text = "00:00:00.000";
            // 
            // rateUpButton
            // 
            this.rateUpButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.rateUpButton.Image = ((Image)(resources.GetObject("rateUpButton.Image")));
            this.rateUpButton.ImageTransparentColor = Color.Magenta;
            this.rateUpButton.Name = "rateUpButton";
            this.rateUpButton.Size = new Size(23, 30);
            this.rateUpButton.Text = "+";
            this.rateUpButton.Click += new EventHandler(this.rateUpButton_Click);
            // 
            // rateDownButton
            // 
            this.rateDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.rateDownButton.Image = ((Image)(resources.GetObject("rateDownButton.Image")));
            this.rateDownButton.ImageTransparentColor = Color.Magenta;
            this.rateDownButton.Name = "rateDownButton";
            this.rateDownButton.Size = new Size(23, 30);
            this.rateDownButton.Text = "-";
            this.rateDownButton.Click += new EventHandler(this.rateDownButton_Click);
            // 
            // videoTrackbar
            // 
            this.videoTrackbar.Dock = DockStyle.Fill;
            this.videoTrackbar.Location = new Point(3, 297);
            this.videoTrackbar.Name = "videoTrackbar";
            this.videoTrackbar.Size = new Size(478, 29);
            this.videoTrackbar.TabIndex = 14;
            this.videoTrackbar.TickFrequency = 100;
            this.videoTrackbar.TickStyle = TickStyle.TopLeft;
            this.videoTrackbar.Scroll += new EventHandler(this.videoTrackbar_Scroll);
            // 
            // stepFrameButton
            // 
            this.stepFrameButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.stepFrameButton.Image = ((Image)(resources.GetObject("stepFrameButton.Image")));
            this.stepFrameButton.ImageTransparentColor = Color.Magenta;
            this.stepFrameButton.Name = "stepFrameButton";
            this.stepFrameButton.Size = new Size(70, 30);
            this.stepFrameButton.Text = "Step Frame";
            this.stepFrameButton.Visible = false;
            this.stepFrameButton.Click += new EventHandler(this.stepFrameButton_Click);
            // 
            // VideoToImageForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(484, 362);
            this.Controls.Add(this.mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new Size(500, 400);
            this.Name = "VideoToImageForm";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Video Player";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.videoControlsToolStrip.ResumeLayout(false);
            this.videoControlsToolStrip.PerformLayout();
            ((ISupportInitialize)(this.videoTrackbar)).EndInit();
            this.ResumeLayout(false);
        }

        private OpenFileDialog openFileDialog;
        /// <summary>
        /// No Interval is set, so the WinForms default of 100 ms sets how often the position is
        /// polled.
        /// </summary>
        private System.Windows.Forms.Timer trackBarTimer;
        private Panel videoPanel;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem1;
        private TableLayoutPanel mainTableLayoutPanel;
        private ToolStrip videoControlsToolStrip;
        private ToolStripButton playButton;
        private ToolStripButton pauseButton;
        private ToolStripButton stopButton;
        private TrackBar videoTrackbar;
        private ToolStripLabel totalDurationLabel;
        private ToolStripLabel currentPositionLabel;
        private ToolStripLabel seperatorLabel;
        private ToolStripButton rateUpButton;
        private ToolStripButton rateDownButton;
        private ToolStripButton stepFrameButton;
    }
}
